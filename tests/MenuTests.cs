/*
 * Checks menu navigation: the home button saves and returns to the main menu. Escape steps back
 * from a level, a popup and the farm, and from the menu's popups, before asking the host to quit.
 * The shop pauses time, the news overlay toggles, and the social buttons answer with a link or a
 * warning.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void HomeSavesAndReturnsToTheMenu()
    {
        NewGame();
        Data.AddMoney(5);
        string screen = Run("click HomeButton\nwait 60\nlook");
        Assert.Contains("level: _lvl_mainmenu", screen);
        Assert.Contains("popup: MainMenu", screen);
        // The starting 1 coin plus 5 in the save file shows the game was written on the way home.
        Assert.Equal(6, Saved().GetMoney());
    }

    [Fact]
    public void EscapeGoesBackClosesPopupsAndQuits()
    {
        NewGame();
        Assert.Contains("level: _lvl_farm", Run("click house_saddlehouse\nwait 100\nkey Escape\nwait 60\nlook"));
        Assert.Contains("popup: none", Run("click AchievementButton\nwait 30\nkey Escape\nwait 5\nlook"));
        Assert.Contains("level: _lvl_mainmenu", Run("key Escape\nwait 60\nlook"));
        // Here Escape closes the popup opened by the play button and returns to the main menu
        // popup.
        Assert.Contains("popup: MainMenu", Run("click PlayButton\nwait 30\nkey Escape\nwait 5\nlook"));
        Assert.False(Host.quitRequested);
        Run("key Escape");
        Assert.True(Host.quitRequested);
        // Reset so the Menu key's quit request is seen on its own.
        Host.quitRequested = false;
        Run("key Menu");
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void ShopPausesNewsShowsAndLinksOpen()
    {
        Run("wait 5");
        Assert.Contains("popup: Shop", Run("click ShopButton\nwait 5\nlook"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("popup: MainMenu", Run("click CloseButton\nwait 30\nlook"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("news: shown", Run("click NewsButton\nlook"));
        Assert.DoesNotContain("news: shown", Run("key Escape\nlook"));
        Run("click FacebookButton\nclick MoreGamesButton");
        Assert.Contains("open url: http://www.facebook.com/examplegamestudio", log.ToString());
        // The more-games button is answered only by this warning.
        Assert.Contains("Warning: unknown menu button clicked", log.ToString());
    }
}
