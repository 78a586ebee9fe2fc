using System;

[Serializable]
public class Achievement
{
    public int id;
    public string nameLocaId;
    public AchievementType type;
    // only for StrokeGameCount
    public MinigameType minigameType;
    // the count to reach
    public float amount;
}
