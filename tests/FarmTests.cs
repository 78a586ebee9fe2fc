/*
 * Walks the farm from the main menu: the welcome notice, the check that restores a missing second
 * horse, and entering and leaving each house's level. It also checks the HUD's energy, xp, level
 * and money after a change, with its sounds and the xp icon blinking after a level up.
 */
using Xunit;

public class FarmTests : Play
{
    [Fact]
    public void WelcomeChecksThePremiumHorseAndEachHouseEntersItsLevel()
    {
        string farm = Run("wait 5\nclick PlayButton\nwait 10\nlook");
        Assert.Contains("popup: Notify", farm);
        Assert.Contains("Welcome to your farm!", farm);
        // Cutting the save down to one horse makes the next notice add the second horse back.
        Data.horses = new[] { Data.horses[0] };
        Assert.Contains("A second horse has joined", Run("click ContinueButton\nwait 5\nlook"));
        Assert.Equal(2, Data.horses.Length);
        Run("click ContinueButton\nwait 30");
        foreach (string house in new[] { "stable", "ridinghall", "outdoor", "saddlehouse", "rideselection" })
        {
            Assert.Contains("level: _lvl_" + house, Run("click house_" + house + "\nwait 100\nlook"));
            Assert.Contains("level: _lvl_farm", Run("click ContinueButton\nwait 5\nclick BackToFarmButton\nwait 100\nlook"));
        }
    }

    [Fact]
    public void HudFollowsTheSaveAndBlinksAtANewLevel()
    {
        NewGame();
        Run("click house_stable\nwait 10\nclick ContinueButton\nwait 5");
        HorseManager.GetHorse().energy = 50;
        // 25 xp passes level 2's 20, so the level rises.
        Data.AddXp(25);
        string hud = Run("wait 2\nlook");
        // The xp bar is the share of the way from level 2's 20 to level 3's 50: (25 - 20) / 30 =
        // 0.17.
        foreach (string shown in new[] { "bar EnergyBar: 0.50", "bar XpBar: 0.17", "text LevelText: 2", "text MoneyText: 2" })
        {
            Assert.Contains(shown, hud);
        }
        foreach (string sound in new[] { "BONUS_ICON\n", "BONUS_ICON_2", "LEVEL_UP" })
        {
            Assert.Contains("play sound: " + sound, log.ToString());
        }
        bool blinked = false;
        // The icon is sampled every frame for 30 frames because blinking turns it off only part of
        // the time.
        for (int i = 0; i < 30; i++)
        {
            blinked |= !Find<IngameUI>().xpIcon.enabled;
            Run("wait 1");
        }
        Assert.True(blinked);
        Run("wait 240");
        // After 240 more frames the blinking has ended with the icon shown.
        Assert.True(Find<IngameUI>().xpIcon.enabled);
    }
}
