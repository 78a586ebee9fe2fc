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
        MinigameInfo[] minigameInfoArray = new MinigameInfo[19];
        for (int index = 0; index < minigameInfoArray.Length; ++index)
        {
            MinigameInfo minigameInfo = new MinigameInfo();
            minigameInfo.minigameType = (MinigameType) index;
            minigameInfoArray[index] = minigameInfo;
        }
        return minigameInfoArray;
    }

    public static MinigameInfo GetMinigameInfo(MinigameType _minigameType, Horse _horse)
    {
        if (_horse.minigames.Length < 19)
        {
            Debug.LogWarning((object) "savegame migration: updating list of minigame info");
            MinigameInfo[] minigameInfoArray = MinigameInfo.InitDefaultArray();
            int length = Mathf.Min(_horse.minigames.Length, minigameInfoArray.Length);
            for (int index = 0; index < length; ++index)
            {
                minigameInfoArray[index].numPlayed = _horse.minigames[index].numPlayed;
                minigameInfoArray[index].cooldownSeconds = _horse.minigames[index].cooldownSeconds;
            }
            _horse.minigames = minigameInfoArray;
        }
        return _horse.minigames[(int) _minigameType];
    }

    public static int GetNumPlayedAll(MinigameType _minigameType)
    {
        int num = 0;
        foreach (Horse horse in Game.GetSaveData().horses)
        {
            MinigameInfo minigameInfo = MinigameInfo.GetMinigameInfo(_minigameType, horse);
            num += minigameInfo.numPlayed;
        }
        return num;
    }
}
