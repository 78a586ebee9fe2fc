/*
 * Serializable settings for a sine shake: movement amplitude, rotation delta and speed.
 */
using UnityEngine;

[System.Serializable]
public class SinusShakeInfo
{
  public Vector3 maxMovement;
  public Vector3 rotationDelta;
  public float speed = 4; 
}
