/*
 * Shows the decoration items of one tab as a scrollable purchase list and handles buying them.
 * SetTab highlights the new tab button and stores the old tab's scroll position in PlayerPrefs,
 * under a key made from the object name and tab. It then restores the new tab's scroll and
 * rebuilds the list. An element is flagged new when its id exceeds the saved highestKnownDecoId.
 * Destroying the popup raises that value to the current maximum, so items count as new until the
 * popup is closed once.
 */
using UnityEngine;

public class DecorationPopup : AdScrollableList, IPurchasableListPopup
{
  public PurchasableListElement prefab;

  DecoTab tab;

  protected void Start()
  {
    SetTab(DecoTab.SaddleCloth);
  }

  void SetTab(DecoTab _tab)
  {
    // On the first call from Start, tab still holds the enum's default value, so that tab is
    // deselected and its scroll stored before the new tab takes over.
    SetTabSelected((int)tab, false);
    SetTabSelected((int)_tab, true);

    PlayerPrefs.SetFloat(gameObject.name + "_scrollBackup_" + tab.ToString(), scroll);
    scroll = PlayerPrefs.GetFloat(gameObject.name + "_scrollBackup_" + _tab.ToString());

    tab = _tab;

    ClearList();
    AddItems();
  }

  void AddItems()
  {
    AddNewsBanner();

    DecoItem[] items = DecoManager.decoItems;

    int highestKnownItem = Game.GetSaveData().highestKnownDecoId;

    //reverted order
    for (int i = items.Length - 1; i >= 0; --i)
    {
      DecoItem item = items[i];
      if (item.tab != tab)
      {
        continue;
      }

      PurchasableListElement element = (PurchasableListElement)AddElement(prefab);

      SaveData saveData = Game.GetSaveData();
      // Default items count as owned without a purchase.
      bool hasItem = item.isDefaultItem || DecoManager.OwnsDeco(item);
      element.Setup(
        (int) item.tab,
        item, 
        hasItem,
        saveData.GetMoney(), 
        item.id > highestKnownItem);
    }
  }

  public void OnClickedTab(EventInfo _info)
  {
    DecoTab selectedTab = (DecoTab) _info.userData.intData;
    SetTab(selectedTab);
  }

  void SetTabSelected(int _tab, bool _selected)
  {
    EventListener[] tabsCalling = GetComponentsInChildren<EventListener>();
    foreach (EventListener tabCalling in tabsCalling)
    {
      if (tabCalling.userData.intData == _tab &&
          tabCalling.callback == "OnClickedTab")
      {
        UIButton uiButton = tabCalling.GetComponent<UIButton>();
        uiButton.SetSelected(_selected);

        return;
      }
    }
  }

  //-------------------------------------------------
  // IPurchasableListPopup
  //-------------------------------------------------
  public void OnElementClicked(int _type, PurchasableItem _item, PurchasableListElement _element)
  {
    SaveData saveData = Game.GetSaveData();
    
    // Ownership, money and the purchase flag are all updated before saving. SetTab(tab) then
    // rebuilds the list, so the element shows as owned and the other elements see the new balance.
    DecoManager.BuyDeco((DecoItem) _item);
    saveData.AddMoney(-_item.price);
    saveData.hasPurchasedDecoItem = true;
    Game.Save();

    SoundPlayer.Instance.Play(SoundPlayer.ESound.UiPositive);

    SetTab(tab);
  }

  protected override void Awake()
  {
    ClipCameraPlanes();
  }

  protected override void OnDestroy()
  {
    UndoClip();

    // Skipped when no save data exists.
    if (Game.GetSaveData() != null)
    {
      Game.GetSaveData().highestKnownDecoId = DecoManager.GetMaxDecoId();
      Game.Save();
    }

    // After the popup closes, the house selection on the current level, if any, checks for pending
    // message popups.
    HouseSelection selection = Game.level != null ? Game.level.GetComponent<HouseSelection>() : null;
    if (selection != null)
    {
      selection.CheckMessagePopups();
    }
  }
}
