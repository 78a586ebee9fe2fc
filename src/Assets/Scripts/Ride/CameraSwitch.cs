/*
 * Cycles through a set of cameras and keeps only the chosen one's object tree active. The index is
 * static, so the choice carries over between instances. The horse's rider is enabled only when
 * index 1 is active.
 */
using UnityEngine;
using System.Collections;

public class CameraSwitch : MonoBehaviour 
{
  public Camera[] cameras;
  static int activeCamIndex = 0;
  protected IEnumerator Start()
  {
    // Cameras after the first are disabled for the first frame and re-enabled after it, before
    // UpdateCam deactivates all but the chosen one.
    for(int i = 1; i < cameras.Length; ++i)
    {
      cameras[i].enabled = false;
    }

    yield return new WaitForEndOfFrame();

    for(int i = 1; i < cameras.Length; ++i)
    {
      cameras[i].enabled = true;
    }

    UpdateCam();
  }

  void UpdateCam()
  {
    for(int i = 0; i < cameras.Length; ++i)
    {
      Utils.SetActiveRecursively(cameras[i].gameObject, false);
    }
    
    // Wraps to 0 after the last camera; this also covers a stored index larger than this array.
    if(activeCamIndex >= cameras.Length)
    {
      activeCamIndex = 0;
    }
    
    Utils.SetActiveRecursively(cameras[activeCamIndex].gameObject, true);

    RidingHorse horse = (RidingHorse) FindObjectOfType(typeof(RidingHorse));
    if (horse != null)
    {
      horse.SetRiderEnabled(activeCamIndex == 1);
    }
  }

  public void OnNextCam(EventInfo _info)
  {
    activeCamIndex ++;
    UpdateCam();
  }
}
