/*
 * Lists the riding hall challenges for the current level's group as selectable slots. Awake keeps
 * the previous scrolling only when the group matches the last one shown; otherwise it resets the
 * scroll and the highlighted index. Each slot's EventListener calls OnChallangeSelected with the
 * challenge id. That method checks horse energy, remembers the slot index for highlighting, closes
 * the popup and starts the challenge.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeOverviewPopup : ScrollableList
{
  public ScrollableListElement elementPrefab;
  /// <summary>
  /// Static, so the group comparison in Awake spans popup instances.
  /// </summary>
  static ChallengeGroup lastChallengeGroup = ChallengeGroup.Ridinghall;
  public static int lastChallengeIndex = -1;

  RidingHall ridingHall;

  protected override void Awake()
  {
    ridingHall = Game.level.GetComponent<RidingHall>();
    if (lastChallengeGroup != ridingHall.challengeGroup)
    {
      ResetScrolling();
      lastChallengeIndex = -1;
    }
    else
    {
      base.Awake();
    }
    lastChallengeGroup = ridingHall.challengeGroup;
  }

  protected void Start()
  {
    CreateButtons();
  }

  private void CreateButtons()
  {
    List<GateChallenge> challanges = new List<GateChallenge>();
    int numChallanges = RidingHall.GetNumChallenges();
    for (int i = 0; i < numChallanges; ++i)
    {
      GateChallenge challenge = RidingHall.GetChallenge(i);
      // Challenge pack entries join the Ridinghall group only when the pack product is available.
      if (ridingHall.challengeGroup == challenge.challengeGroup || IsChallengePack(challenge))
      {
        challanges.Add(challenge);
      }
    }

    for (int i = 0; i < challanges.Count; ++i)
    {
      ChallengeSlot newObj = (ChallengeSlot)AddElement(elementPrefab);
      // The slot index is the position in the filtered list, not the challenge id.
      newObj.Setup(challanges[i], i);
      EventListener listener = newObj.GetComponent<EventListener>();
      listener.target = gameObject;
      listener.callback = "OnChallangeSelected";
      listener.userData.intData = challanges[i].id;
    }
  }

  private bool IsChallengePack(GateChallenge _challenge)
  {
    return ridingHall.challengeGroup == ChallengeGroup.Ridinghall &&
           _challenge.challengeGroup == ChallengeGroup.ChallengePack && 
           Game.IsProductAvailable(InAppType.ChallangePack);
  }

  void OnChallangeSelected(EventInfo _info)
  {
    int id = _info.caller.userData.intData;

    if (!HasEnoughEnergy(id))
    {
      Debug.LogWarning("not allowed to start");
      string txt = LocaManager.GetString("LESS_ENERGY");
      // When energy is short, the notification targets ShowChallengeOverview on the hall, and the
      // popup is not closed here.
      Game.GetMenuController().Notify(txt, ridingHall.gameObject, "ShowChallengeOverview");
      return;
    }

    lastChallengeIndex = _info.caller.GetComponent<ChallengeSlot>().index;

    MenuController.ClosePopup();

    ridingHall.StartChallenge(id);
  }

  bool HasEnoughEnergy(int _challengeId)
  {
    GateChallenge gateChallenge = RidingHall.GetChallenge(_challengeId);
    float energy = HorseManager.GetHorse().energy;
    // The horse may start when its energy is at least the challenge's cost, equality included.
    bool result = energy >= gateChallenge.energyCost;
    return result;
  }
}
