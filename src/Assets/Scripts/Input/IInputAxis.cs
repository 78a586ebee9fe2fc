/*
 * Gives a two-dimensional delta from some input source.
 */
using UnityEngine;

public interface IInputAxis
{
	Vector2 GetDelta();
}
