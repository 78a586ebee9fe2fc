/*
 * Shows this object's children only when the riding hall's current challenge has a jump gate; the
 * object itself stays active, so Update keeps running.
 */
using UnityEngine;

public class JumpButton : MonoBehaviour
{
  RidingHall ridingHall;
  protected void Start()
  {
    ridingHall = (RidingHall)FindObjectOfType(typeof(RidingHall));
  }

  protected void Update()
  {
    GateChallenge challenge = ridingHall.GetChallange();
    if (challenge != null)
    {
      bool show = challenge.HasJumpGate();
      Utils.SetActiveRecursively(gameObject, show);
      gameObject.SetActive(true);
    }
  }
}
