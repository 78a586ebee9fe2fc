// what an achievement counts (the counters of AchievementData)
public enum AchievementType
{
    CorrectGates,
    StrokeGameCount,
    TravelledDistance,
    FreerideDistance,
    ClickedAchievementButton,
}
