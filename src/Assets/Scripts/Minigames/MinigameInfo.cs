/*
 * Per-horse, per-minigame play count and cooldown, kept in an array indexed by MinigameType.
 * GetMinigameInfo extends arrays from older saves that hold fewer entries than there are types,
 * and GetNumPlayedAll sums one type's play count over all horses in the save data.
 */
using System;
using UnityEngine;

[Serializable]
public class MinigameInfo
{
    public MinigameType minigameType;
    public int numPlayed;
    public float cooldownSeconds;

    public static MinigameInfo[] InitDefaultArray()
    {
        // One entry per type, with the array index equal to the type's numeric value.
        MinigameInfo[] minigames = new MinigameInfo[(int) MinigameType.COUNT];
        for (int index = 0; index < minigames.Length; ++index)
        {
            MinigameInfo minigameInfo = new MinigameInfo();
            minigameInfo.minigameType = (MinigameType) index;
            minigames[index] = minigameInfo;
        }
        return minigames;
    }

    public static MinigameInfo GetMinigameInfo(MinigameType _minigameType, Horse _horse)
    {
        // Example: a saved array of 3 entries with 5 types is replaced by a new 5-entry array
        // whose first 3 entries copy numPlayed and cooldownSeconds and whose last 2 stay at zero.
        // Arrays at least as long as the type count are left unchanged.
        if (_horse.minigames.Length < (int) MinigameType.COUNT)
        {
            Debug.LogWarning("savegame migration: updating list of minigame info");
            MinigameInfo[] minigames = MinigameInfo.InitDefaultArray();
            int numKept = Mathf.Min(_horse.minigames.Length, minigames.Length);
            for (int index = 0; index < numKept; ++index)
            {
                minigames[index].numPlayed = _horse.minigames[index].numPlayed;
                minigames[index].cooldownSeconds = _horse.minigames[index].cooldownSeconds;
            }
            _horse.minigames = minigames;
        }
        return _horse.minigames[(int) _minigameType];
    }

    public static int GetNumPlayedAll(MinigameType _minigameType)
    {
        int numPlayed = 0;
        // Each lookup may migrate the horse's array inside the save data as a side effect.
        foreach (Horse horse in Game.GetSaveData().horses)
        {
            numPlayed += MinigameInfo.GetMinigameInfo(_minigameType, horse).numPlayed;
        }
        return numPlayed;
    }
}
