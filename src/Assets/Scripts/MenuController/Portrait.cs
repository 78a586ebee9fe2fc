/*
 * Serializable portraits with fixed values; Stable uses Portrait.Stable.
 */
using System;

[Serializable]
public enum Portrait {
	None	= 0,
	Stable	= 1,
	Riding	= 2,
	SaddleHouse	= 3,
	Farm	= 4,
}
