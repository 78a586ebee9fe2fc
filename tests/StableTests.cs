/*
 * Drives the stable scene. Tapping a horse box makes that horse active and opens the minigame
 * selection, whose buttons depend on XP and on each minigame's cooldown. Stroke minigames such as
 * grooming fill a progress bar from drags across the horse, then pay energy, XP, money and
 * achievement counts. Cooldowns drain only for the active horse and stop while the shop popup is
 * open.
 */
using UnityEngine;
using Xunit;

public class StableTests : Play
{
    [Fact]
    public void TappingABoxSelectsItsHorseAndOpensTheMinigames()
    {
        NewGame();
        Run("click house_stable\nwait 10\nclick ContinueButton");
        // With two horses, box_2 is not active.
        Assert.Contains("no active object named box_2", Run("click box_2"));
        Assert.Contains("popup: MinigameSelection", Run("click box_1\nwait 70\nlook"));
        Assert.Equal(1, Data.activeHorseSlot);
        Assert.Equal("box_1", CameraControl.GetInstance().currentTarget.name);
        Assert.Equal(HorseType.BigWhiteHorse, Find<Stable>().GetBoxes()[1].GetComponentInChildren<HorsePrefab>().horseType);
        // The first back button only closes the popup; the second leaves for the farm.
        Assert.Contains("popup: none", Run("click BackToFarmButton\nwait 70\nlook"));
        Assert.Contains("level: _lvl_farm", Run("click BackToFarmButton\nwait 70\nlook"));
    }

    [Fact]
    public void MinigameButtonsNeedXpAndWaitForTheirCooldown()
    {
        NewGame();
        // the brush button has no cooldown bar
        Transform brush = ((GameObject)Resources.Load("popups/PopupMinigameSelection")).transform.FindChild("BrushButton");
        // Removing the bar from the loaded prefab checks that a button without one still works and
        // logs no exception.
        Object.DestroyImmediate(brush.FindChild("BrushCooldown").gameObject);
        string selection = EnterStable();
        Assert.Contains("button GroomButton: normal", selection);
        Assert.Contains("button BrushButton: disabled", selection);
        Assert.DoesNotContain("Exception", log.ToString());
        Groom();
        string cooling = Run("click ContinueButton\nwait 70\nlook");
        Assert.Contains("button GroomButton: disabled", cooling);
        // Right after grooming, the bar shows 0.8 of the cooldown left and the button stays
        // disabled.
        Assert.Contains("bar GroomCooldown: 0.8", cooling);
        // The extra XP unlocks brushing, and after 600 waits the groom cooldown has run out and
        // its bar is hidden.
        Data.AddXp(20);
        string cooled = Run("wait 600\nlook");
        Assert.Contains("button GroomButton: normal", cooled);
        Assert.DoesNotContain("GroomCooldown", cooled);
        Assert.Contains("button BrushButton: normal", cooled);
    }

    [Fact]
    public void GroomingOnTheHorseFillsTheBarAndRewards()
    {
        NewGame();
        EnterStable();
        // Starting 5 XP short of level 2, the 10 XP reward both levels up and pays a coin.
        Data.m_xp = 15;
        Assert.Contains("text InfoText: Groom your horse", Run("click GroomButton\nwait 70\nlook"));
        // off the horse adds nothing: one stroke over it after still leaves the bar where one stroke puts it
        Assert.Contains("bar StrokeProgress: 0.78", Run("click ContinueButton\ndrag 10 10 100 10 40\ndrag 300 384 700 384 40\nlook"));
        string done = Run("drag 300 384 700 384 40\nwait 5\nlook");
        Horse horse = HorseManager.GetHorse();
        Assert.Equal(20, horse.energy);
        // Some of the cooldown has already ticked away during the wait, hence a range.
        Assert.InRange(horse.minigames[0].cooldownSeconds, 9, 10);
        Assert.Equal(1, horse.minigames[0].numPlayed);
        Assert.Equal(1, Data.achievementData.strokeGameCounts[0]);
        Assert.Equal(25, Saved().GetXp());
        Assert.Equal(2, Saved().GetMoney());
        Assert.Contains("text AchievementName: Groomer", done);
    }

    [Fact]
    public void WashIsFollowedByFeedAndInfoShowsTheImage()
    {
        NewGame();
        EnterStable();
        Run("click WashButton\nwait 70\nclick ContinueButton");
        Assert.Contains("popup: InfoImage", Run("click InfoButton\nwait 5\nlook"));
        // Two strokes finish the wash, and after the wait the feed minigame follows without
        // another click.
        string feed = Run("click CloseButton\nwait 30\ndrag 300 384 700 384 40\ndrag 300 384 700 384 40\nwait 120\nlook");
        Assert.Contains("text InfoText: Feed your horse", feed);
        Assert.Equal(MinigameType.Feed, Find<StrokeMinigame>().currentVariation.minigameType);
    }

    [Fact]
    public void CooldownsTickToZeroForTheActiveHorseUnlessPaused()
    {
        NewGame();
        MinigameInfo[] active = Data.horses[0].minigames, other = Data.horses[1].minigames;
        active[0].cooldownSeconds = 1;
        active[1].cooldownSeconds = 0.5f;
        other[0].cooldownSeconds = 1;
        Run("wait 45");
        // 45 waits take 0.75 s off, one sixtieth of a second each, and the second cooldown stops
        // at zero instead of going negative.
        Assert.Equal(0.25f, active[0].cooldownSeconds, 2);
        Assert.Equal(0, active[1].cooldownSeconds);
        Assert.Equal(1, other[0].cooldownSeconds);
        Game.GetMenuController().ShowPopup(PopupType.Shop, PopupBehavior.SkipIfAlreadyPresent);
        Run("wait 30");
        // While the shop popup is open nothing ticks; after closing, 30 more waits clear the
        // remaining 0.25 s.
        Assert.Equal(0.25f, active[0].cooldownSeconds, 2);
        MenuController.ClosePopup();
        Run("wait 30");
        Assert.Equal(0, active[0].cooldownSeconds);
    }
}
