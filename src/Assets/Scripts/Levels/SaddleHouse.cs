/*
 * Runs the saddle-house screen, where the player browses owned decoration items by tab and equips
 * at most one per tab on a display horse. Start filters the items down to owned ones and maps the
 * horse's saved ids to indices in that list. It then spawns the display horse and item model and
 * opens the popup whose tab and arrow buttons call OnSelectType, OnNext and OnPrev; swipes act
 * like the arrows. Each index change saves ids to the horse and re-shows models. The static
 * UpdateItems and SyncAnis let other levels show the same equipped models on their own horse.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaddleHouse : HouseInside
{
    public CameraTarget[] cameraTargets;
    public GameObject pimpItemsPrefab;
    public Transform horseContainer;

    /// <summary>
    /// Static and rebuilt by every FindDecoItems call; the entries in equippedIndices are positions
    /// in this array.
    /// </summary>
    private static DecoItem[] decoItems;
    private int[] equippedIndices; // one for each Deco tab
    private int activeTab;

    private GameObject pimpModel;
    private Animation horseAnim;

    private UIButton arrowPrev;
    private UIButton arrowNext;

    private static string animName = "idle";

    private Popup popup;

    protected override void Start ()
    {
        base.Start();

        FlurryHandler.LogEvent( "enter_saddlehouse" );

        Debug.Log( "purchased items: " + Utils.IntArrayToString( Game.GetSaveData().purchasedDecoIds ) );

        Horse horse = HorseManager.GetHorse();
        if (horse.equippedItems == null)
        {
            horse.equippedItems = DecoManager.GetDefaultEquipment();
        }

        Game.Save();

        MenuController mc = Game.GetMenuController();
        mc.ShowPopup( PopupType.PimpMyHorse, PopupBehavior.ReopenIfAlreadyPresent );
        popup = mc.GetPopup();
        arrowPrev = popup.transform.FindChild( "button_prevItem" ).GetComponent<UIButton>();
        arrowNext = popup.transform.FindChild( "button_nextItem" ).GetComponent<UIButton>();

        pimpModel = (GameObject)Instantiate( pimpItemsPrefab );
        pimpModel.transform.parent = horseContainer;
        pimpModel.transform.localPosition = Vector3.zero;

        HideAllModels( pimpModel.transform );

        // start with nothing selected, so that we can load the players' equipped items
        // if a given tab setting is -1, we'll leave that item tab set to nothing
        equippedIndices = new int[(int)DecoTab.All] { -1, -1, -1, -1 };

        FindDecoItems();

        Debug.Log( "loading horse item ids: " + Utils.IntArrayToString( horse.equippedItems ) );
        // Ids not among owned items leave their tab at -1, and if two ids share a tab the later
        // one wins.
        for (int i = 0; i < horse.equippedItems.Length; ++i)
        {
            int itemId = horse.equippedItems[i];
            
            // search the loaded decoitems
            for (int j = 0; j < decoItems.Length; ++j)
            {
                if (decoItems[j].id == itemId)
                {
                    // found it, store it in the item index for that tab
                    equippedIndices[(int)decoItems[j].tab] = j;
                    break;
                }
            }
        }

        CreateHorse();
        SetTabsButtonState();
        SetTab((int)DecoTab.Fun);
        UpdateItems( pimpModel.transform, false, horseAnim );
    }

    void Update ()
    {
        SyncAnis( pimpModel.transform, horseAnim );
    }

    /// <summary>
    /// Matches the EventListener whose callback is OnSelectType and whose intData equals the tab
    /// number; logs and returns null if none does.
    /// </summary>
    UIButton GetTabButton (int _tab)
    {
        EventListener[] listeners = popup.GetComponentsInChildren<EventListener>();
        foreach(EventListener el in listeners)
        {
            if (el.userData.intData == _tab && el.callback == "OnSelectType")
            {
                return el.GetComponent<UIButton>();
            }
        }
        Debug.LogError("tab button not found: " + (DecoTab)_tab);
        return null;
    }

    void SetTabsButtonState ()
    {
        for (int i = 0; i < (int)DecoTab.All; ++i)
        {
            UIButton button = GetTabButton(i);
            // A tab is enabled only with at least two owned items, so a tab with one item is
            // disabled.
            bool haveItem = GetNumItems(i) > 1;
            button.SetState(haveItem ? ButtonState.normal : ButtonState.disabled);
        }
    }

    static void FindDecoItems ()
    {
        decoItems = DecoManager.decoItems;

        // remove items the player doesn't have
        List<DecoItem> itemsList = new List<DecoItem>();
        for (int i = 0; i < decoItems.Length; ++i)
        {
            if (DecoManager.OwnsDeco(decoItems[i]))
            {
                itemsList.Add(decoItems[i]);
            }              
        }
        decoItems = itemsList.ToArray();
    }

    void CreateHorse()
    {
        HorsePrefab horsePrefab = HorseManager.GetCurrentHorseModel();
        if (horsePrefab == null)
        {
            Debug.LogError( "no horse prefab found!" );
        }

        HorsePrefab pimpHorsePrefab = (HorsePrefab)Instantiate( horsePrefab );
        pimpHorsePrefab.transform.parent = horseContainer;
        pimpHorsePrefab.transform.localPosition = Vector3.zero;

        // The clone plays idle, and Update copies its time onto the item model each frame.
        horseAnim = pimpHorsePrefab.horseRide.animation;
        horseAnim.Play( animName );

        for (int i = 0; i < pimpHorsePrefab.hideObjects.Length; ++i)
        {
            Destroy( pimpHorsePrefab.hideObjects[i].gameObject );
        }
        
        Destroy( pimpHorsePrefab.horseStable.gameObject );
    }

    public void OnSelectType (EventInfo _info)
    {
        SetTab(_info.userData.intData);
    }

    void SetTab (int _tab)
    {
        // activeTab starts at 0, so the first call deselects tab 0 before selecting the requested
        // tab.
        SetTabSelected(activeTab, false);

        activeTab = _tab;

        // An offset of 0 moves nothing but saves, refreshes the models and updates the arrows for
        // the new tab.
        ChangeIndex(0);

        CameraControl.GetInstance().SetTarget(cameraTargets[activeTab].gameObject);

        Debug.Log("selected item type: " + (DecoTab)activeTab);

        SetTabSelected(_tab, true);
    }

    void SetTabSelected (int _tab, bool _selected)
    {
        UIButton tabButton = GetTabButton(_tab);
        tabButton.SetSelected(_selected);
    }

    void ChangeIndex(int _offset)
    {
        // change index up and down, skipping items that don't match the currently selected type
        int equipped = equippedIndices[activeTab];
        // Walks from equipped+offset in the offset's direction to the first item in the active
        // tab, and stays put if none is found. With tabs [A, B, A], active A, equipped 0 and
        // offset +1, i=1 is skipped and 2 is chosen. From -1 the start is clamped to 0.
        for (int i = Mathf.Max(0, equipped+_offset); i >= 0 && i < decoItems.Length && _offset != 0; i += _offset)
        {
            if ((int)decoItems[i].tab == activeTab)
            {
                equippedIndices[activeTab] = i;
                break;
            }
        }
        int index = equippedIndices[activeTab];
        Debug.Log("changed index: " + index);

        Save();

        UpdateItems(pimpModel.transform, false, horseAnim);
        Debug.Log("newIndex:" + index + 
            " highest:" + GetHighestIndex((DecoTab)activeTab) + 
            " lowest:" + GetSmallestIndex((DecoTab)activeTab));

        // The arrows show while an item of this tab lies beyond the index. Example: index -1 with
        // the tab's only item at 2 shows next and hides prev.
        bool isNextVisible = index < GetHighestIndex((DecoTab)activeTab);
        bool isPrevVisible = index > GetSmallestIndex((DecoTab)activeTab);
        arrowNext.gameObject.SetActive(isNextVisible);
        arrowPrev.gameObject.SetActive(isPrevVisible);
    }

    int GetHighestIndex (DecoTab _type)
    {
        for (int i = decoItems.Length - 1; i >= 0; --i)
        {
            if (_type == decoItems[i].tab)
            {
                return i;
            }
        }
        return -1;
    }

    int GetSmallestIndex (DecoTab _type)
    {
        for (int i = 0; i < decoItems.Length; ++i)
        {
            if (_type == decoItems[i].tab)
            {
                return i;				
            }
        }
        // For a tab with no items this returns the last index, or 0 when the list is empty.
        return Mathf.Max( 0, decoItems.Length - 1 );
    }

    /// <summary>
    /// Converts tab indices back to item ids, keeping -1 for empty tabs, and writes them to the
    /// horse before saving.
    /// </summary>
    void Save ()
    {
        Horse horse = HorseManager.GetHorse();
        int[] itemIDs = new int[(int)DecoTab.All];

        for (int i = 0; i < equippedIndices.Length; ++i)
        {
            // -1 stands for none, so we must check for that and store -1 if we do have any
            int index = equippedIndices[i];
            itemIDs[i] = (index == -1) ? -1 : decoItems[index].id;
        }

        horse.equippedItems = itemIDs;
        Game.Save();
    }

    int GetNumItems (int _tab)
    {
        int num = 0;
        for (int i = 0; i < decoItems.Length; ++i)
        {
            if ((int)decoItems[i].tab == _tab)
            {
                num++;
            }
        }
        return num;
    }

    #region static methods for use in other scripts

    /// <summary>
    /// Hides every child of _model, then activates the child named for each equipped id, using the
    /// riding or saddle-house model name. Ids the player doesn't own are not shown, because the
    /// item list is filtered again first.
    /// </summary>
    public static void UpdateItems (Transform _model, bool _levelIsRiding, Animation _horseAnimation)
    {
        HideAllModels( _model );

        FindDecoItems();

        Horse horse = HorseManager.GetHorse();
        for (int i = 0; i < horse.equippedItems.Length; ++i)
        {
            int itemId = horse.equippedItems[i];

            for (int j = 0; j < decoItems.Length; ++j)
            {
                if (decoItems[j].id == itemId)
                {
                    string modelName = _levelIsRiding ? decoItems[j].modelNameRiding : decoItems[j].modelNameSaddleHouse;
                    ShowModel(_model, modelName);
                    break;
                }
            }
        }

        SyncAnis( _model, _horseAnimation );
    }

    /// <summary>
    /// Copies the horse's idle time onto the item model so both move in step; both Animations need
    /// an "idle" state.
    /// </summary>
    public static void SyncAnis (Transform _model, Animation _horseAnimation)
    {
        AnimationState horseAnimState = _horseAnimation[animName];
        AnimationState pimpAnimState = _model.animation[animName];
        pimpAnimState.time = horseAnimState.time;
    }

    static void ShowModel (Transform _model, string _childName)
    {
        Transform toShow = _model.FindChild(_childName);
        if (toShow != null)
        {
            Utils.SetActiveRecursively( toShow.gameObject, true );
        }
    }

    static void HideAllModels (Transform _model)
    {
        Utils.SetActiveRecursively( _model.gameObject, false );
        _model.gameObject.SetActive(true); // root should STAY enabled, so oly it's children are disabled
    }

    #endregion

    public void OnNext (EventInfo _info)
    {
        ChangeIndex(1);
    }

    public void OnPrev (EventInfo _info)
    {
        ChangeIndex(-1);
    }

    protected void OnEnable ()
    {
        FingerGestures.OnSwipe += new FingerGestures.SwipeEventHandler( OnSwipe );
    }

    protected void OnDisable ()
    {
        FingerGestures.OnSwipe -= new FingerGestures.SwipeEventHandler( OnSwipe );
    }

    void OnSwipe (Vector2 _startPos, FingerGestures.SwipeDirection _direction, float _velocity)
    {
        // Swiping left acts as next and swiping right as previous.
        if (_direction == FingerGestures.SwipeDirection.Left)
        {
            ChangeIndex( 1 );
        }
        else if (_direction == FingerGestures.SwipeDirection.Right)
        {
            ChangeIndex( -1 );
        }
    }
}
