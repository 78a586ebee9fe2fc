/*
 * Tracks one finger's drag inside a normalized screen rectangle and exposes its offset from the
 * touch-down point as an axis delta. OnDragStart claims the first finger that starts moving inside
 * trackingArea, OnMove recomputes delta for that finger, and OnFingerUp or OnDisable releases it.
 * A startFingerIndex of -1 means no finger is claimed.
 */
using UnityEngine;

public class VirtualAxis : MonoBehaviour, IInputAxis
{
	public Rect trackingArea = new Rect( 0, 0, 1, 1 );

	Vector2 fingerDownPos;
	Vector2 delta;
	
	int startFingerIndex = -1;

	public Vector2 GetDelta ()
	{
		return delta;
	}

	protected void OnEnable ()
	{
		FingerGestures.OnFingerMoveBegin += new FingerGestures.FingerMoveEventHandler( OnDragStart );
		FingerGestures.OnFingerMove += new FingerGestures.FingerMoveEventHandler( OnMove );
		FingerGestures.OnFingerUp += new FingerGestures.FingerUpEventHandler( OnFingerUp );
	}

	protected void OnDisable ()
	{
		fingerDownPos = Vector2.zero;
		startFingerIndex = -1;

		FingerGestures.OnFingerMoveBegin -= new FingerGestures.FingerMoveEventHandler( OnDragStart );
		FingerGestures.OnFingerMove -= new FingerGestures.FingerMoveEventHandler( OnMove );
		FingerGestures.OnFingerUp -= new FingerGestures.FingerUpEventHandler( OnFingerUp );
	}

	protected void OnDragStart (int _fingerIndex, Vector2 _fingerPos)
	{
		if (startFingerIndex != -1)
			return;

		Vector2 pos01 = GetPos01( _fingerPos );

		if (trackingArea.Contains( pos01 ))
		{
			fingerDownPos = pos01;
			startFingerIndex = _fingerIndex;
		}
	}

	protected void OnMove (int _fingerIndex, Vector2 _fingerPos)
	{
		// While finger 0 is claimed and something else holds focus, moves are ignored, so delta
		// keeps its last value.
		if (startFingerIndex == 0 && !FocusManager.IsFocusEmpty())
			return;

		Vector2 pos01 = GetPos01( _fingerPos );

		// update tracked delta
		if (_fingerIndex == startFingerIndex && trackingArea.Contains( pos01 ))
		{
			delta = pos01 - fingerDownPos;
		}
		else if (_fingerIndex == startFingerIndex)
		{
			// Leaving the area zeroes delta but keeps the finger claimed, so coming back in
			// resumes from the original down point.
			delta = Vector2.zero;
		}
	}

	protected void OnFingerUp (int _fingerIndex, Vector2 _fingerPos, float _timeHeldDown)
	{
		if (_fingerIndex == startFingerIndex)
		{
			fingerDownPos = Vector2.zero;
			startFingerIndex = -1;
			delta = Vector2.zero;
		}
	}

	/// <summary>
	/// Dividing by the screen size puts positions in the same 0..1 space as trackingArea: (480,
	/// 160) on a 960x640 screen gives (0.5, 0.25).
	/// </summary>
	Vector2 GetPos01 (Vector2 _pos)
	{
		return new Vector2( _pos.x / Screen.width, _pos.y / Screen.height );
	}
}
