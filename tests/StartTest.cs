/*
 * Checks that launch lands in the main menu level with its popup, and that the menu music fades in
 * and plays.
 */
using Xunit;

public class StartTest : Play
{
    [Fact]
    public void StartsIntoTheMainMenuWithItsMusic()
    {
        string screen = Run("wait 5\nlook");
        Assert.Contains("level: _lvl_mainmenu", screen);
        Assert.Contains("popup: MainMenu", screen);
        Assert.Contains("music fade in", log.ToString());
        Assert.True(Find<MusicTheme>().audio.isPlaying);
    }
}
