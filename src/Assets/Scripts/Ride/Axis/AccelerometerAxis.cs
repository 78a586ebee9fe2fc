/*
 * Gives a horizontal steering delta from device tilt scaled by sensitivity, with the arrow keys
 * overriding it at ±0.1.
 */
using UnityEngine;

public class AccelerometerAxis : MonoBehaviour, IInputAxis
{
  Vector2 delta = new Vector2(0, 0);
  public float sensitivity = 0.1f;
  
  public Vector2 GetDelta()
  {
    return delta;
  }
  
  protected void Update()
  {
    delta.x = Input.acceleration.x * sensitivity;

    if (Input.GetKey(KeyCode.LeftArrow))
    {
      delta.x = -0.1f;
    }
    else if (Input.GetKey(KeyCode.RightArrow))
    {
      delta.x = +0.1f;
    }
    else
    {
      // Without a key, the tilt value just written is damped by 10% each frame; y stays zero.
      delta *= 0.9f;
    }
  }
}
