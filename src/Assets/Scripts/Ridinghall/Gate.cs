/*
 * Defines RunMode, the riding settings for each walk type, and a Gate that judges whether the
 * horse passes a trigger box correctly. Gate disables itself in Awake and finds the horse once.
 * While enabled, Update sets passedCorrectly when the controller point is in the box with an
 * allowed walk type and a heading within range. It sets passedWrong when the horse leaves the box
 * after entering without meeting those conditions. Either flag stops further checks.
 */
using UnityEngine;

[System.Serializable]
public class RunMode 
{
  public WalkType walkType;

  public float speed;
  public float slowdownDistance;
  public Texture2D texture;
  public SinusShakeInfo shakeInfo;

  public string animLeft;
  public string animCenter;
  public string animRight;

  public AudioClip sound;
}

public class Gate : MonoBehaviour
{
  public BoxCollider triggerBox;

  [HideInInspector]
  public bool passedCorrectly;

  [HideInInspector]
  public bool passedWrong;

  public WalkType[] allowedWalkTypes;

  public string messageLocaId;

  public SoundPlayer.ESound soundPassedGate;
  public SoundPlayer.ESound soundFailedGate;

  public GameObject arrowsToGate;

  protected RidingHorse horse;
 
  protected bool enteredTrigger;
  float angleRange = 90f;

  protected void Awake()
  {
    horse = (RidingHorse) FindObjectOfType(typeof(RidingHorse));
    enabled = false;
  }

  public void SetArrowsVisible(bool _visible)
  {
    if (arrowsToGate != null)
    {
      Utils.SetActiveRecursively(arrowsToGate, _visible);
    }
  }

  protected void Update()
  {
    if (passedCorrectly || passedWrong)
    {
      return;
    }

    // Inside the box with a wrong walk type or angle, only enteredTrigger is set; leaving
    // afterwards marks the gate wrong.
    if(IsInTrigger())
    {
      enteredTrigger = true;
      if(!IsCurrentRunModeAllowed())
      {
        return;
      }
      if(!IsAngleCorrect())
      {
        Debug.Log("GATE: angle is wrong");
        return;
      }
      passedCorrectly = true;
    }
    else if(enteredTrigger)
    {
      passedWrong = true;


      Debug.Log("expected speed: " + WalkModeToString(allowedWalkTypes) + 
                " used speed: " + horse.runMode.walkType);
    }
  }

  protected bool IsInTrigger()
  {
    return triggerBox.bounds.Contains(
      horse.GetControllerPos());
  }

  protected bool IsAngleCorrect()
  {
    // Quaternion.Angle returns 0 to 180, so headings up to 90 degrees from the gate's rotation
    // pass.
    float angle = Quaternion.Angle(transform.rotation, horse.transform.rotation);
    return angle <= angleRange && angle >= -angleRange;
  }

  public bool IsCurrentRunModeAllowed()
  {
    foreach(WalkType allowedWalk in allowedWalkTypes)
    {
      // WalkType.All in the list accepts any walk type; an empty list accepts none.
      if(allowedWalk == horse.runMode.walkType || allowedWalk == WalkType.All)
      {
        return true;
      }
    }

    return false;
  }

  static string WalkModeToString(WalkType[] _walkTypes)
  {
    // Formats for the log; for example, two types A and B give "[A, B]", and an empty array gives
    // "[]".
    string result = "[";
    if (_walkTypes.Length > 0)
    {
      result += _walkTypes[0];
    }

    for (int i = 1; i < _walkTypes.Length; ++i)
    {
      result += ", " + _walkTypes[i];
    }

    result += "]";
    return result;
  }
}
