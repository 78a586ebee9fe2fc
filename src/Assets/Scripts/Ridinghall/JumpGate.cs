/*
 * A gate that must be jumped. EndJump judges the landing: it passes only inside the landing zone
 * with an allowed walk type, and otherwise fails and plays the tumble animations and sound. Update
 * fails the gate if the horse reaches the landing zone without jumping before any landing is
 * recorded. TumbleAnimObject pairs an Animation with the clip to play.
 */
using UnityEngine;

[System.Serializable]
public class TumbleAnimObject
{
  public Animation animObject;
  public string animName;
}

public class JumpGate : Gate
{
  public BoxCollider landingZone;
 
  bool hasLanded;

  public TumbleAnimObject[] tumbleObjects;
  public AudioSource tumbleSound;

  public bool CanJumpNow()
  { 
    // Reuses the base trigger-box and heading tests to decide whether a jump may start.
    return IsInTrigger() && IsAngleCorrect();
  }
  
  protected void Update()
  {
    // Checked every frame until EndJump records a landing.
    if (!hasLanded && 
        !horse.IsJumping() && 
        IsInLandingZone())
    {
      Debug.LogError("passed without jumping");
      passedWrong = true;
      PlayDropAni();
    }
  }

  public void EndJump()
  {
    Debug.Log("end jump");
    hasLanded = true;
    if(IsInLandingZone() && IsCurrentRunModeAllowed())
    {
      passedCorrectly = true;
      Debug.Log("LANDING CORRECT!");
    }
    else
    {
      passedWrong = true;
      Debug.Log("LANDING WRONG!");
      PlayDropAni();
    }
  }

  bool IsInLandingZone()
  {
    // Uses the horse's transform position, while the base trigger test uses its controller
    // position.
    return landingZone.bounds.Contains(horse.transform.position);
  }

  void PlayDropAni()
  {
    if(tumbleSound != null)
    {
      tumbleSound.Play();
    }
    else
    {
      Debug.LogError("no tumble sound specified");
    }

    for(int i = 0; i < tumbleObjects.Length; ++i)
    {
      PlayAnim(tumbleObjects[i].animObject, tumbleObjects[i].animName);
    }
  }

  void PlayAnim(Animation _animObject, string _animName)
  {
    // Entries with no Animation or an empty clip name are logged and skipped.
    if(_animObject != null &&
       _animName != null && _animName != string.Empty)
    {
      _animObject.Play(_animName);
    }
    else
    {
      Debug.LogError("anim object is not set or anim name is empty");
    }
  }
}
