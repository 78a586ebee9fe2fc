/*
 * Runs the farm level. On start it shows the in-game UI and at most one message popup, and a tap
 * on a house loads the level named on that house.
 */
using UnityEngine;

// the farm: its houses enter their levels
public class HouseSelection : Level
{
  protected override void Start()
  {
    base.Start();
    Game.GetMenuController().ShowIngameUi();
    CheckMessagePopups();
  }

  public void OnHouseClicked(EventInfo _info)
  {
    House house = _info.caller.GetComponent<House>();
    Debug.Log("house clicked: " + house.levelName);
    Game.LoadLevel(house.levelName);
  }

  public void CheckMessagePopups()
  {
    SaveData saveData = Game.GetSaveData();
    // Each message is flagged as seen and saved at once, so it shows only one time. The welcome
    // message comes first, so the saddle house message waits for a later start.
    if (!saveData.hasSeenWelcomeMessage)
    {
      saveData.hasSeenWelcomeMessage = true;
      Game game = (Game)FindObjectOfType(typeof(Game));
      Game.GetMenuController().Notify(LocaManager.GetString("FARM_WELCOME"), game.gameObject, "OnCloseWelcomeMessage");
      Game.Save();
    }
    else if (saveData.hasPurchasedDecoItem && !saveData.hasSeenSaddleHouseUnlockMessage)
    {
      saveData.hasSeenSaddleHouseUnlockMessage = true;
      saveData.saddleHouseUnlocked = true;
      InfoTextPopup popup = InfoTextPopup.ShowPopup();
      popup.Setup(Portrait.SaddleHouse, "FARM_SADDLEHOUSE_OPEN");
      Game.Save();
    }
  }
}
