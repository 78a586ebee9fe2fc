/*
 * Ride selection screen: Start fades in the menu music, clears the selection flag and logs an
 * analytics event. Clicking a House icon loads its level and fades the music out.
 */
using UnityEngine;

public class RideSelection : HouseInside
{
  /// <summary>
  /// Static, so further clicks are ignored once a level is chosen, until the next Start resets it.
  /// </summary>
  public static bool levelSelected;

  protected override void Start()
  {
	  base.Start ();
    MenuController control = Game.GetMenuController();
    control.musicTheme.FadeIn();

    levelSelected = false;

    FlurryHandler.LogEvent("enter_ride_selection");
  }

  public void OnIconClicked(EventInfo _info)
  {
    Debug.Log("clicked icon: " + _info.caller);

    House selectedIcon = _info.caller.GetComponent<House>();
    // Callers without a House component are ignored.
    if (selectedIcon != null && !levelSelected)
    {
      Debug.Log("load level: " + selectedIcon.levelName);
      levelSelected = true;
      Game.LoadLevel(selectedIcon.levelName);

      MenuController control = Game.GetMenuController();
      control.musicTheme.FadeOut();
    }
  }
}
