/*
 * Runs one timed gate course. Start orders the child gates by object name, activates only the
 * first, places the riding horse at the challenge's pose and takes the energy cost. Update counts
 * time, and when the active gate reports a correct or wrong pass, it counts that pass, moves on to
 * the next gate, and ends the ride after the last one. EndRiding turns time, penalties and wrong
 * gates into stars, stores the best and last results, unlocks the group's next challenge, adds
 * distance and XP, and opens the results popup.
 */
using UnityEngine;

public class GateChallenge : MonoBehaviour
{
  public int id;
  public ChallengeGroup challengeGroup;
  public bool needsUnlock;
  public float energyCost;
  public float targetTimeSeconds;
  public Texture overviewImage;
  // time added for a gate passed wrong
  public float penaltySeconds;

  Gate[] gates = new Gate[0];
  int currentGate;
  float time;
  float penalty;
  int numWrongGates;
  RidingHorse horse;

  protected void Start()
  {
    GateWrapper[] wrappers = GetComponentsInChildren<GateWrapper>(true);
    for (int i = 0; i < wrappers.Length; ++i)
    {
      wrappers[i].Apply();
    }

    gates = GetComponentsInChildren<Gate>(true);
    // Ordinal name order sets the riding order, so Gate01 comes before Gate02, and a name like
    // Gate10 sorts before Gate2.
    System.Array.Sort(gates, (a, b) => string.CompareOrdinal(a.gameObject.name, b.gameObject.name));
    for (int i = 0; i < gates.Length; ++i)
    {
      SetGateActive(gates[i], false);
    }
    SetGateActive(gates[0], true);

    // the horse's Start has run by now (it was created before the challenge)
    horse = (RidingHorse) FindObjectOfType(typeof(RidingHorse));
    horse.transform.position = transform.position;
    horse.SetRotation(transform.rotation);

    HorseManager.GetHorse().energy -= energyCost;
  }

  public Gate GetCurrentGate()
  {
    return currentGate < gates.Length ? gates[currentGate] : null;
  }

  public bool HasJumpGate()
  {
    return GetComponentInChildren<JumpGate>() != null;
  }

  protected void Update()
  {
    time += Time.deltaTime;
    horse.timeText.SetText(Utils.GetFormattedTime(time));

    Gate gate = GetCurrentGate();
    // A gate's pass flags are read only while that gate is current, and the index advances right
    // afterwards, so each pass is counted once.
    if (gate.passedCorrectly)
    {
      Game.GetSaveData().achievementData.numCorrectGates++;
      SoundPlayer.Instance.Play(gate.soundPassedGate);
    }
    else if (gate.passedWrong)
    {
      numWrongGates++;
      // Penalties add up: with penaltySeconds 5, two wrong gates show +10 and add 10 seconds to
      // the lap time.
      penalty += penaltySeconds;
      horse.penaltyText.SetText("+" + penalty);
      horse.gateMessage.SetLocalizedText(gate.messageLocaId);
      SoundPlayer.Instance.Play(gate.soundFailedGate);
    }
    else
    {
      return;
    }

    SetGateActive(gate, false);
    ++currentGate;
    if (currentGate < gates.Length)
    {
      SetGateActive(gates[currentGate], true);
    }
    else
    {
      EndRiding();
    }
  }

  void SetGateActive(Gate _gate, bool _active)
  {
    _gate.enabled = _active;
    _gate.SetArrowsVisible(_active);
  }

  void EndRiding()
  {
    enabled = false;
    horse.Stop();

    RidingResult result = new RidingResult();
    result.laptime = time + penalty;
    result.numWrongGates = numWrongGates;
    Debug.Log("challenge " + id + " finished: " + result.laptime + "s, wrong gates: " + numWrongGates);

    SaveData saveData = Game.GetSaveData();
    RidingChallengeInfo info = saveData.GetChallengeInfo(id);
    int stars = XP.CalculateStars(result);
    int bestStars = XP.CalculateStars(info.best);
    info.last = result;
    // More stars win, and equal stars keep the faster lap. A best that was never ridden has
    // laptime 999999, so any finished lap with equal stars replaces it.
    if (stars > bestStars || (stars == bestStars && result.laptime < info.best.laptime))
    {
      info.best = result;
    }

    // unlock the next challenge of this group
    for (int i = id + 1; stars > 0 && i < RidingHall.GetNumChallenges(); ++i)
    {
      if (RidingHall.GetChallenge(i).challengeGroup == challengeGroup)
      {
        saveData.UnlockChallenge(i);
        break;
      }
    }

    if (challengeGroup == ChallengeGroup.Freeride || challengeGroup == ChallengeGroup.FreerideBeach)
    {
      saveData.achievementData.travelledDistanceFreeride += horse.travelledDistance;
    }
    else
    {
      saveData.achievementData.travelledDistance += horse.travelledDistance;
    }

    // saves the game
    saveData.AddXp(stars * XP.XP_PER_STAR);
    AchievementSystem.GetInstance().UpdateAchievements();

    MenuController menuController = Game.GetMenuController();
    menuController.ShowPopup(PopupType.ChallengeResults, PopupBehavior.ReopenIfAlreadyPresent);
    menuController.GetPopup().GetComponent<ChallengeResultsPopup>().SetChallenge(this, ChallengeOverviewPopup.lastChallengeIndex);
    InfoTextPopup.ShowAchievementsIfRequired();
  }
}
