/*
 * Checks achievement completion in the running example. A counter preset in the save data
 * completes an achievement when a ride ends. Opening the list shows all five achievements, and the
 * button click completes a second one. Repeated updates neither complete nor announce an
 * achievement twice.
 */
using System.Collections.Generic;
using Xunit;

public class AchievementTests : Play
{
    [Fact]
    public void AchievementsCompleteFromTheDataAreAnnouncedAndListed()
    {
        NewGame();
        Data.achievementData.numCorrectGates = 1;
        EnterHall();
        string results = Ride(1);
        Assert.Contains("text InfoText: Well done! You have completed an achievement.", results);
        Assert.Contains("text AchievementName: Gate master", results);
        Assert.Equal(new[] { 0 }, Saved().achievementData.completedAchievements);
        // Opening the list runs UpdateAchievements, and the button click itself counts, so
        // achievement 4 completes beside 0.
        string list = Run("click BackButton\nwait 30\nclick ShittyHackCloseButton\nwait 60\nclick AchievementButton\nwait 30\nlook");
        Assert.Equal(5, Count(list, "text AchievementName"));
        Assert.Equal(2, Count(list, "mark Completed"));
        Assert.Equal(new[] { 0, 4 }, Saved().achievementData.completedAchievements);
    }

    [Fact]
    public void AnAchievementCompletesOnlyOnce()
    {
        NewGame();
        AchievementSystem system = AchievementSystem.GetInstance();
        // 30 reaches achievement 2's amount; the second update must find it already completed and
        // add nothing to pendingIds or the log.
        Data.achievementData.travelledDistance = 30;
        system.UpdateAchievements();
        system.UpdateAchievements();
        Assert.Equal(new[] { 2 }, Data.achievementData.completedAchievements);
        Assert.Equal(new List<int> { 2 }, system.pendingIds);
        Assert.Equal(1, Count(log.ToString(), "achievement completed"));
    }
}
