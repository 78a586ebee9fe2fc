using UnityEngine;

public static class XP
{
    // xp a ride earns per star
    public static int XP_PER_STAR = 10;

    // the xp each level starts at (level 1 at index 0)
    private static int[] levelXp = { 0, 20, 50, 90, 140, 200, 270, 350, 440, 540, 650, 770, 900, 1040, 1190, 1350, 1520, 1700, 1890, 2090 };

    // challenge id -> xp that unlocked the challenge before version 1.3
    public static int[] requiredXP = { 0, 0, 30, 70, 120, 180, 250, 330 };

    public static int GetXpForLevel(int _level)
    {
        int ix = Mathf.Max(0, _level - 1);
        int last = levelXp.Length - 1;
        if (ix <= last)
        {
            return levelXp[ix];
        }
        // past the table every level keeps the last step
        return levelXp[last] + (ix - last) * (levelXp[last] - levelXp[last - 1]);
    }

    public static int GetLevelFromXp(int _xp)
    {
        int level = 1;
        while (GetXpForLevel(level + 1) <= _xp)
        {
            level++;
        }
        return level;
    }

    public static int CalculateStars(RidingResult _result)
    {
        // never played
        if (_result.laptime > 100000f)
        {
            return 0;
        }
        return Mathf.Max(1, 3 - _result.numWrongGates);
    }

    public static bool HasMedal(RidingResult _result, GateChallenge _challenge)
    {
        return CalculateStars(_result) == 3 && _result.laptime <= _challenge.targetTimeSeconds;
    }
}
