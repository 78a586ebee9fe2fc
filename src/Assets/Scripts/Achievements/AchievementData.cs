/*
 * Serializable record of achievement progress: counters for gates, coins, distances and button
 * clicks, per-minigame stroke counts, and the ids of completed achievements.
 */
using System;

[Serializable]
public class AchievementData
{
    public int numCorrectGates;
    public int[] strokeGameCounts;
    public int[] completedAchievements;
    public float travelledDistance;
    public float travelledDistanceFreeride;
    public int numCollectedCoins;
    public int numClickedAchievementButton;

    public AchievementData()
    {
        // An empty array is what InfoTextPopup.ShowPendingAchievements reads as "no achievement
        // earned yet".
        this.completedAchievements = new int[0];
        // One counter per minigame type, indexed by the type's value.
        this.strokeGameCounts = new int[(int) MinigameType.COUNT];
    }
}
