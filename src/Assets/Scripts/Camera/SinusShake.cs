/*
 * Each frame moves and rotates the object by shakeInfo amounts times the sine of an advancing
 * phase; a timeScale of 0 halts it.
 */
using UnityEngine;
	
public class SinusShake : MonoBehaviour 
{	
	public SinusShakeInfo shakeInfo;
	float iterator = 2;
	
	protected void Update () 
	{
		iterator += shakeInfo.speed * Time.deltaTime;
		float sin = Mathf.Sin(iterator) * Time.timeScale;
		transform.Translate(shakeInfo.maxMovement * sin);
		transform.Rotate(shakeInfo.rotationDelta * sin);
	}
}
