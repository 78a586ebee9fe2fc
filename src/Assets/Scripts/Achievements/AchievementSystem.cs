/*
 * Checks the achievements set in the inspector against the counters in the save's AchievementData,
 * marks each newly reached one as completed and queues its id in pendingIds to be announced later.
 * The plain UpdateAchievements runs the coroutine form to its end in a single call, while the
 * coroutine form can pause a frame after each new completion. The game is saved once at the end,
 * and only if something was completed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementSystem : MonoBehaviour
{
    public Achievement[] achievements;

    // completed and not announced yet
    [HideInInspector]
    public List<int> pendingIds = new List<int>();

    public static AchievementSystem GetInstance()
    {
        // Searches the scene on every call rather than caching, and yields null when no
        // AchievementSystem exists.
        return (AchievementSystem)FindObjectOfType(typeof(AchievementSystem));
    }

    public Achievement GetAchievement(int _id)
    {
        foreach (Achievement achievement in achievements)
        {
            if (achievement.id == _id)
            {
                return achievement;
            }
        }
        Debug.LogError("achievement not found: " + _id);
        return null;
    }

    public void UpdateAchievements()
    {
        IEnumerator update = UpdateAchievements(false);
        while (update.MoveNext())
        {
        }
    }

    // marks the achievements the save now reaches; delayed: a frame after each new one
    public IEnumerator UpdateAchievements(bool _delayed)
    {
        AchievementData data = Game.GetSaveData().achievementData;
        bool completedAny = false;
        foreach (Achievement achievement in achievements)
        {
            // Ids already completed are skipped, so each achievement is added and queued only
            // once. A counter equal to amount counts as reached: amount 10 with 10 correct gates
            // completes it.
            if (System.Array.IndexOf(data.completedAchievements, achievement.id) >= 0 || GetCount(achievement, data) < achievement.amount)
            {
                continue;
            }

            // The completed ids are stored as an array, so they are copied to a list, grown by one
            // and written back.
            List<int> completed = new List<int>(data.completedAchievements);
            completed.Add(achievement.id);
            data.completedAchievements = completed.ToArray();
            pendingIds.Add(achievement.id);
            completedAny = true;
            Debug.Log("achievement completed: " + achievement.id + " " + achievement.nameLocaId);

            if (_delayed)
            {
                yield return null;
            }
        }

        if (completedAny)
        {
            Game.Save();
        }
    }

    private float GetCount(Achievement _achievement, AchievementData _data)
    {
        switch (_achievement.type)
        {
            case AchievementType.CorrectGates:
                return _data.numCorrectGates;
            case AchievementType.StrokeGameCount:
                // The enum's integer value indexes the per-minigame counts, so the array needs an
                // entry for every MinigameType that is used.
                return _data.strokeGameCounts[(int)_achievement.minigameType];
            case AchievementType.TravelledDistance:
                return _data.travelledDistance;
            case AchievementType.FreerideDistance:
                return _data.travelledDistanceFreeride;
            default:
                return _data.numClickedAchievementButton;
        }
    }
}
