/*
 * Tests MenuController's popups, with a Recorder component as the callback target. Notify and
 * Confirm call the named methods from their buttons. ShowPopup's behaviors decide whether a popup
 * of the same type is kept, replaced or closed.
 */
using UnityEngine;
using Xunit;

// records the popup buttons' callbacks
public class Recorder : MonoBehaviour
{
    /// <summary>
    /// Each callback appends its word here, so the order and count of calls can be compared.
    /// </summary>
    public string calls = "";

    /// <summary>
    /// Ok closes the popup itself, so Notify's continue button leaves no popup.
    /// </summary>
    void Ok(EventInfo _info)
    {
        calls += "ok ";
        MenuController.ClosePopup();
    }

    void Yes(EventInfo _info)
    {
        calls += "yes ";
    }

    void No(EventInfo _info)
    {
        calls += "no ";
    }
}

public class PopupTests : Play
{
    [Fact]
    public void NotifyAndConfirmCallBackFromTheirButtons()
    {
        NewGame();
        Recorder recorder = new GameObject("recorder").AddComponent<Recorder>();
        MenuController menu = Game.GetMenuController();
        menu.Notify("hello", recorder.gameObject, "Ok");
        Assert.Contains("text NotifyText: hello", Run("look"));
        Assert.Contains("popup: none", Run("click ContinueButton\nwait 2\nlook"));
        menu.Confirm("sure?", recorder.gameObject, "Yes", "No");
        // Yes and No do not close the popup, so both clicks land on the same confirm.
        Assert.Contains("text ConfirmText: sure?", Run("click YesButton\nclick NoButton\nlook"));
        Assert.Equal("ok yes no ", recorder.calls);
        // Closed by hand since neither callback closes it.
        MenuController.ClosePopup();
        Run("wait 1");
        // With empty method names a click records nothing, and the popup still closes.
        menu.Confirm("plain", recorder.gameObject, "", "");
        Assert.Contains("popup: none", Run("click YesButton\nwait 30\nlook"));
        Assert.Equal("ok yes no ", recorder.calls);
    }

    [Fact]
    public void ShowPopupSkipsReopensOrClosesTheSameType()
    {
        NewGame();
        MenuController menu = Game.GetMenuController();
        menu.ShowPopup(PopupType.Notify, PopupBehavior.CloseIfAlreadyPresent);
        Popup first = menu.GetPopup();
        Assert.Equal(PopupType.Notify, first.type);
        menu.ShowPopup(PopupType.Notify, PopupBehavior.SkipIfAlreadyPresent);
        Assert.Same(first, menu.GetPopup());
        menu.ShowPopup(PopupType.Notify, PopupBehavior.ReopenIfAlreadyPresent);
        // Reopening builds a new popup in place of the first one.
        Assert.NotSame(first, menu.GetPopup());
        Run("wait 1");
        // Unity's equality reports the destroyed first popup as null one frame later.
        Assert.True(first == null);
        menu.ShowPopup(PopupType.Notify, PopupBehavior.CloseIfAlreadyPresent);
        // Closing removes the present popup of the same type and opens none.
        Assert.Null(menu.GetPopup());
        menu.ShowPopup(PopupType.Confirm, PopupBehavior.SkipIfAlreadyPresent);
        // Skipping applies only to the same type, so Notify replaces the open Confirm.
        menu.ShowPopup(PopupType.Notify, PopupBehavior.SkipIfAlreadyPresent);
        Assert.Contains("popup: Notify", Run("wait 1\nlook"));
    }
}
