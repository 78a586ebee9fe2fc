/*
 * Displays one challenge in a list: number, overview image, lock state, energy badge, time, stars
 * and medal. Setup stores the challenge and index, then Populate reads the challenge's info from
 * save data. showHighscore switches between two modes. It either shows the best result with the
 * highlight arrow, or the last result with its lap time. showStarsDelayedAndWithSound paces the
 * stars and the medal one second apart, with sounds. Both flags must be set before Setup, because
 * Setup populates at once.
 */
using UnityEngine;
using System.Collections;

public class ChallengeSlot : ScrollableListElement
{

  public UITextField numberText;
  public UITextField timeText;
  public UIElement medal;
  public UIElement energyGood;
  public UIElement energyBad;
  public UITexture overview;
  public UITextField lastTimeText;
  public UIElement arrow;
  public bool showStarsDelayedAndWithSound;
  public UIElement timeIcon;

  public bool showHighscore = true;


  GateChallenge challenge;
  public int index;

  public void Setup(GateChallenge _challenge, int _index)
  {
    challenge = _challenge;
    index = _index;

    Populate();
  }

  public override void Populate()
  {
    SaveData saveData = Game.GetSaveData();
    RidingChallengeInfo info = saveData.GetChallengeInfo(challenge.id);
    
    // The displayed number is one-based: index 0 shows 1.
    numberText.SetText("" + (index + 1));

    overview.texture = challenge.overviewImage;

    bool isLocked = IsLocked();
    UIButton uiButton = GetComponent<UIButton>();
    uiButton.SetState(isLocked ? ButtonState.disabled : ButtonState.normal);
    // An active locked slot deactivates its whole tree, then reactivates itself, the number and
    // the image only, leaving stars, badges and times hidden.
    if (isLocked && gameObject.activeInHierarchy)
    {
      Utils.SetActiveRecursively(gameObject, false);
      gameObject.SetActive(true);

      numberText.gameObject.SetActive(true);
      overview.gameObject.SetActive(true);

      return;
    }

    // The good badge shows when energy covers the cost, equality included.
    bool showEnergyBadge = HorseManager.GetHorse().energy >= challenge.energyCost;
    energyGood.gameObject.SetActive(showEnergyBadge);
    energyBad.gameObject.SetActive(!showEnergyBadge);

    int highlightedChallenge = ChallengeOverviewPopup.lastChallengeIndex;
    // The arrow is only switched off here; on the matching slot in highscore mode it keeps its
    // prefab state.
    if (index != highlightedChallenge || !showHighscore)
    {
      Utils.SetActiveRecursively(arrow.gameObject, false);
    }

    // The object is activated so StartCoroutine in ShowResult can run, and its earlier state is
    // then restored.
    bool origState = gameObject.activeInHierarchy;
    gameObject.SetActive(true);
    ShowResult(info);
    gameObject.SetActive(origState);
  }

  bool IsLocked()
  {
    SaveData saveData = Game.GetSaveData();
    bool isUnlocked = saveData.IsChallengeUnlocked(challenge);
    return !isUnlocked;
  }
  
  public override void SetOffset(Vector2 _offset)
  {
    GetComponent<UIElement>().offset = _offset;
  }

  void ShowResult(RidingChallengeInfo _info)
  {
    // Stars and the medal use the best result in highscore mode, otherwise the last.
    RidingResult actual = showHighscore ? _info.best : _info.last;

    // The time text uses the best lap time in both modes.
    float lapTimeToShow = _info.best.laptime; 
    
    //max time if never played
    if (lapTimeToShow > 100000f)
    {
      lapTimeToShow = 0f;
    }

    // In results mode the shown time is capped at the target; for example, a best of 75 s with a
    // 60 s target shows 60 s.
    if (!showHighscore && lapTimeToShow > challenge.targetTimeSeconds)
    {
      lapTimeToShow = challenge.targetTimeSeconds;
    }

    timeText.SetText(Utils.GetFormattedTime(lapTimeToShow));
    
    // A one-second delay per step when pacing is on. Otherwise the delay is 0, so there are no
    // yields and everything appears at once without sound.
    float delay = showStarsDelayedAndWithSound ? 1 : 0;
    StartCoroutine(ShowStarsAndMedal(actual, delay));

    if (showHighscore)
    {
      Utils.SetActiveRecursively(lastTimeText.gameObject, false);
      Utils.SetActiveRecursively(timeIcon.gameObject, false);
    }
    else
    {
      ShowLastTime();
    }
  }

  public void ShowLastTime()
  {
    Utils.SetActiveRecursively(lastTimeText.gameObject, true);
    SaveData saveData = Game.GetSaveData();
    RidingChallengeInfo info = saveData.GetChallengeInfo(challenge.id);
    float time = info.last.laptime;
    if (time > 100000f)
    {
      time = 0f;
    }

    lastTimeText.SetText(Utils.GetFormattedTime(time));
    // Turns the text red when the last lap was slower than the best.
    if (info.last.laptime > info.best.laptime)
    {
      lastTimeText.fontColor = Color.red;
    }
  }

  IEnumerator ShowStarsAndMedal(RidingResult _result, float _delay)
  {
    //hide elements
    for (int i = 1; i <= 3; ++i)
    {
      // Stars are found by child name, star1 to star3.
      Transform star = transform.Find("star" + i);
      star.gameObject.SetActive(false);
    }
    medal.gameObject.SetActive(false);

    //show elements
    int stars = XP.CalculateStars(_result);
    for (int i = 1; i <= 3; ++i)
    {
      if(_delay > 0f)
        yield return new WaitForSeconds(_delay);
      Transform star = transform.Find("star" + i);
      if (i <= stars)
      {
        star.gameObject.SetActive(true);
        if(_delay > 0f)
        {
          SoundPlayer.Instance.Play(SoundPlayer.ESound.UiPositive);
        }
      }
    }

    if(_delay > 0f)
      yield return new WaitForSeconds(_delay);

    // After one more delay, the medal shows if XP.HasMedal accepts the result for this challenge.
    bool hasMedal = XP.HasMedal(_result, challenge);
    if (hasMedal)
    {
      medal.gameObject.SetActive(true);
      if(_delay > 0)
      {
        SoundPlayer.Instance.Play(SoundPlayer.ESound.MedalUnlocked);
      }
    }
  }
}
