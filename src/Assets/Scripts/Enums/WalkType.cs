public enum WalkType
{
	None,
	All,
	Idle,
	Strode,
	Trod,
	Gallop,
	Reverse, // NOTE: make sure the name of the walktype is the first part of the animation clip name (e.g. "Gallop" -> "GallopBreak")
	
	/// <summary>
	/// COUNT stays last so it equals the number of walk types, None included.
	/// </summary>
	COUNT
}
