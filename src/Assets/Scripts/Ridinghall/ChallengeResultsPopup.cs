/*
 * Builds the results view for a finished challenge. It creates a fresh slot that shows the last
 * run, reveals stars with delays and sounds, and hides the energy badges. It also activates and
 * refreshes the in-game UI and picks a random tip. BackToChallengeOverview ends the ride through
 * the level's RidingHall.
 */
using UnityEngine;

public class ChallengeResultsPopup : MonoBehaviour
{
  public ChallengeSlot slotPrefab;
  public Transform slotContainer;

  ChallengeSlot slot;

  public int numRandomTips = 4;

  public void SetChallenge(GateChallenge _challenge, int _index)
  {
    slot = (ChallengeSlot) Instantiate(slotPrefab);
    slot.transform.parent = slotContainer;

    // The flags are set before Setup because Setup populates the slot at once.
    slot.showHighscore = false;
    slot.showStarsDelayedAndWithSound = true;
    slot.Setup(_challenge, _index);

    Utils.SetActiveRecursively(slot.energyBad.gameObject, false);
    Utils.SetActiveRecursively(slot.energyGood.gameObject, false);

    IngameUI ingameUI = Game.GetMenuController().uiIngame.GetComponent<IngameUI>();
    Utils.SetActiveRecursively(ingameUI.gameObject, true);
    ingameUI.Update();

    InfoTextPopup tip = GetComponentInChildren<InfoTextPopup>();
    // Random.Range with int bounds excludes the maximum, so with 4 the tip is TIP_1 to TIP_4.
    int rnd = Random.Range(1, numRandomTips + 1);
    tip.Setup(Portrait.Riding, "TIP_" + rnd);
  }

  public void BackToChallengeOverview(EventInfo _info)
  {
    RidingHall ridingHall = Game.level.GetComponent<RidingHall>();
    ridingHall.OnEndRiding(null);
  }
}
