/*
 * Checks the level and reward rules: levels come from the XP table and keep rising past its end,
 * each new level adds one coin, and riding results turn lap time and wrong gates into stars and a
 * medal.
 */
using Xunit;

public class RulesTests : Play
{
    [Fact]
    public void XpLevelsFollowTheTableThenItsLastStepAndEachGivesACoin()
    {
        Assert.Equal(1, XP.GetLevelFromXp(19));
        Assert.Equal(2, XP.GetLevelFromXp(20));
        Assert.Equal(20, XP.GetLevelFromXp(2289));
        Assert.Equal(21, XP.GetLevelFromXp(2290));
        // Past the table each level costs the last step, so 2290 gives 21 and 200 more gives 22.
        Assert.Equal(22, XP.GetLevelFromXp(2490));
        Assert.Equal(0, XP.GetXpForLevel(0));
        NewGame();
        Data.AddXp(19);
        Assert.Equal(1, Data.GetMoney());
        Data.AddXp(1);
        // The third point stays on level 2, so money stays at 2.
        Data.AddXp(1);
        Assert.Equal(2, Data.GetMoney());
    }

    [Fact]
    public void StarsCountWrongGatesAndTheMedalWantsThreeInTime()
    {
        Run("wait 1");
        Assert.Equal(0, XP.CalculateStars(new RidingResult()));
        Assert.Equal(3, XP.CalculateStars(new RidingResult { laptime = 50 }));
        Assert.Equal(2, XP.CalculateStars(new RidingResult { laptime = 5, numWrongGates = 1 }));
        Assert.Equal(1, XP.CalculateStars(new RidingResult { laptime = 5, numWrongGates = 4 }));
        GateChallenge challenge = RidingHall.GetChallenge(0);
        Assert.True(XP.HasMedal(new RidingResult { laptime = 12 }, challenge));
        Assert.False(XP.HasMedal(new RidingResult { laptime = 12.1f }, challenge));
        Assert.False(XP.HasMedal(new RidingResult { laptime = 5, numWrongGates = 1 }, challenge));
    }
}
