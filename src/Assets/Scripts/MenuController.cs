/*
 * Controls the menu and ingame UI roots, the single open popup and the Android back and menu keys.
 * Popups are prefabs loaded by type from Resources and placed under uiPopups. Only one exists at a
 * time, held in popup, and the static ClosePopup reaches it through the instance the constructor
 * stores. Opening a popup can hide the ingame UI and pause time. Closing it restores the UI when
 * ingame and sets timeScale from the popup's pauseOnClose. Button clicks arrive in OnUpdateMenu
 * and are routed by the clicked object's name. The back key runs through a fixed order of checks
 * each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuController : MonoBehaviour
{
    [HideInInspector]
    public MusicTheme musicTheme;

    public GameObject uiMenu;
    /// <summary>
    /// Must carry an IngameUI component: Awake reads it, and Update uses its back buttons.
    /// </summary>
    public GameObject uiIngame;
    public GameObject uiPopups;

    public string facebookUrl = "fb://profile/000000000000000";

    public string facebookBrowserUrl = "http://www.facebook.com/examplegamestudio";

    private IngameUI ingameUi;

    /// <summary>
    /// Set in the constructor; the static ClosePopup dereferences it, so it needs a constructed
    /// controller.
    /// </summary>
    private static MenuController instance = null;
    /// <summary>
    /// True from HideMainMenu and false from ShowMainMenu. Game.Save refuses to write while it is
    /// false, and ClosePopup only restores the ingame UI while it is true.
    /// </summary>
    public bool isIngame = false;

    /// <summary>
    /// The only open popup, or null when none is shown.
    /// </summary>
    private Popup popup;

    public MenuController()
    {
        instance = this;
    }

    /// <summary>
    /// Both UI roots start hidden; StartPlaying and ShowMainMenu decide which one appears.
    /// </summary>
    protected void Awake()
    {
        ingameUi = uiIngame.GetComponent<IngameUI>();

        Utils.SetActiveRecursively(uiIngame, false);
        Utils.SetActiveRecursively(uiMenu, false);

        musicTheme = GetComponent<MusicTheme>();
    }

    /// <summary>
    /// Routing goes by the caller's GameObject name, so a renamed button falls through to the
    /// warning in the default case.
    /// </summary>
    public void OnUpdateMenu(EventInfo _info)
    {
        GameObject caller = _info.caller.gameObject;

        switch (caller.name)
        {
            case "PlayButton":
                AdjustIoHandler.LogCustomEvent("PlayButton");
                ShowPopup(PopupType.LoadAndSave);
                break;
            case "HomeButton":
                print("back to main menu clicked");
                AdjustIoHandler.LogCustomEvent("HomeButton");
                GoHome();
                break;
            case "ShopButton":
                AdjustIoHandler.LogCustomEvent("ShopButton");
                FlurryHandler.LogEvent("ShopButton");
                ShowPopup(PopupType.Shop);
                break;
            case "NewsButton":
            case "NewsButton_FREE":
            case "NewsButton_FULL":
                FlurryHandler.LogEvent(caller.name);
                NewsSystem.ShowNews(true);
                break;
            case "BackToFarmButton":
            case "ShittyHackCloseButton":
                GoBackInLevel();
                break;
            case "AchievementButton":
                AdjustIoHandler.LogCustomEvent("AchievementButton");
                FlurryHandler.LogEvent("AchievementButton");
                Game.GetSaveData().achievementData.numClickedAchievementButton++;
                ShowPopup(PopupType.Achievements);
                break;
            case "DecoShopButton":
                AdjustIoHandler.LogCustomEvent("DecoShopButton");
                FlurryHandler.LogEvent("DecoShopButton");
                ShowPopup(PopupType.Decoration);
                break;
            case "FacebookButton":
                AdjustIoHandler.LogCustomEvent("FacebookButton");
                FlurryHandler.LogEvent("FacebookButton");
                Utils.OpenFBLink(facebookUrl, facebookBrowserUrl);
                break;
            default:
                Debug.LogWarning("unknown menu button clicked");
                break;
        }
    }

    /// <summary>
    /// Returns true only when the current level has a HouseInside and its OnBack was called; Update
    /// uses this to know the back key was used up.
    /// </summary>
    private bool GoBackInLevel()
    {
        if (Game.level != null)
        {
            HouseInside houseInside = Game.level.GetComponent<HouseInside>();
            if (houseInside != null)
            {
                houseInside.OnBack();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Save must come first: StopPlaying clears the savegame, and the menu shown afterwards makes
    /// Save refuse to write.
    /// </summary>
    private void GoHome()
    {
        // save and dump game
        Game.Save();

        Game.StopPlaying();
    }

    public void ShowIngameUi()
    {
        Utils.SetActiveRecursively(uiIngame, true);
    }

    public void HideIngameUi()
    {
        Utils.SetActiveRecursively(uiIngame, false);
    }

    /// <summary>
    /// Marks the game as ingame and hides both roots; the ingame UI is shown later through
    /// ShowIngameUi.
    /// </summary>
    public void HideMainMenu()
    {
        isIngame = true;
        Utils.SetActiveRecursively(uiMenu, false);
        Utils.SetActiveRecursively(uiIngame, false);

        gameObject.SetActive(true);
    }

    public void ShowMainMenu()
    {
        isIngame = false;
        Utils.SetActiveRecursively(uiMenu, true);
        Utils.SetActiveRecursively(uiIngame, false);

        ShowPopup(PopupType.MainMenu);

        musicTheme.FadeIn();
    }

    public Popup GetPopup()
    {
        return popup;
    }

    private void ShowPopup(PopupType _type)
    {
        ShowPopup(_type, PopupBehavior.SkipIfAlreadyPresent);
    }

    /// <summary>
    /// A different type closes the current popup and opens the new one. The same type follows
    /// _behavior: skip, reopen or close. Example: with Shop open, ShowPopup(Shop,
    /// CloseIfAlreadyPresent) leaves no popup open.
    /// </summary>
    public void ShowPopup(PopupType _type, PopupBehavior _behavior)
    {
        // is the same popuptype already present?
        bool popupAlreadyPresent = popup != null && popup.type == _type;

        // skip request
        if (!popupAlreadyPresent)
        {
            ClosePopup();
            OpenPopup(_type);
        }
        else
        {
            switch (_behavior)
            {
                case PopupBehavior.SkipIfAlreadyPresent:
                    print("skipping popup request, popup is already active");
                    break;
                case PopupBehavior.ReopenIfAlreadyPresent:
                    print("reopening the popup, even though it was already present");
                    ClosePopup();
                    OpenPopup(_type);
                    break;
                case PopupBehavior.CloseIfAlreadyPresent:
                    print("popup already there, closing it");
                    ClosePopup();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// When the prefab is missing this returns early; callers have already closed the previous
    /// popup, so none is left open.
    /// </summary>
    private void OpenPopup(PopupType _type)
    {
        Popup prefab = GetPopupPrefab(_type);
        if (prefab == null)
        {
            Debug.LogError("popup not found: " + _type);
            return;
        }

        GameObject popupObject = (GameObject)Instantiate(prefab.gameObject);
        popup = popupObject.GetComponent<Popup>();
        // Parenting under uiPopups keeps every popup inside the popup UI root.
        popup.gameObject.transform.parent = uiPopups.transform;

        PlayAnimation(popup.gameObject, true);

        // ClosePopup undoes this only while isIngame is true, for both the ingame root and the
        // RidingHorse UI.
        if (popup.hideIngameMenuWhenOpen)
        {
            Utils.SetActiveRecursively(uiIngame, false);

            // if RidingHorse is available, disable UI (used in RidingHorse.Reset() function (when challenge is lost and ingame popup opens))
            RidingHorse horse = (RidingHorse)FindObjectOfType(typeof(RidingHorse));
            if (horse != null)
            {
                horse.SetUiVislble(false);
            }
        }

        // dont forget to set the pausing menu in HUDTopCenter!
        if (popup.pauseOnOpen)
        {
            // Time stays frozen until ClosePopup sets timeScale again.
            Time.timeScale = 0.0f;
        }

        // force CameraMove to end dragging if we are dragging
        // this prevents clicks from hitting stuff instead of just cameradrag while another popup (the menu pauser) has focus
        CameraMove cameraMove = Camera.main.GetComponent<CameraMove>();
        if (cameraMove != null)
        {
            cameraMove.ResetDelta();
            cameraMove.EndDrag();
        }

        // Highlight texts stay hidden while any popup is open; ClosePopup shows them again.
        SetHighlightTextsActive(false);
    }

    // disable npc "plus one" texts
    private static void SetHighlightTextsActive(bool _active)
    {
        if (Game.level == null)
        {
            return;
        }

        Highlight[] highlights = Game.level.GetComponentsInChildren<Highlight>(true);
        for (int ix = 0; ix < highlights.Length; ++ix)
        {
            GameObject obj = highlights[ix].uitext.gameObject;
            obj.SetActive(_active);

            // also disable the text fields... at least the scale effect needs this, because the bg stops fading out and stays there even when not active
            if (_active)
            {
                UITextField textField = obj.GetComponentInChildren<UITextField>();
                textField.enabled = _active;
            }
        }
    }

    private Popup GetPopupPrefab(PopupType _type)
    {
        // Example: PopupType.Shop loads "popups/PopupShop".
        string resPath = "popups/Popup" + _type;

        GameObject prefab = (GameObject)Resources.Load(resPath);
        if (prefab != null)
        {
            return prefab.GetComponent<Popup>();
        }

        Debug.LogError("popup prefab file not found: " + _type);

        return null;
    }

    /// <summary>
    /// Order of work: highlights back on, ingame UI and riding UI restored, timeScale set, blocking
    /// rects disabled, object destroyed. The field is cleared even when Destroy throws.
    /// </summary>
    public static void ClosePopup()
    {
        if (instance.popup == null)
        {
            Debug.Log("no popup to close");
            return;
        }

        Debug.Log("close popup: " + instance.popup.gameObject.name);

        SetHighlightTextsActive(true);

        // some popups hide the ingame ui, when they are closed, we need to enable the ingame ui again
        if (instance.popup.hideIngameMenuWhenOpen && instance.isIngame)
        {
            Utils.SetActiveRecursively(instance.uiIngame, true);

            // update molehill/bakery -> resets the shit
            instance.uiIngame.BroadcastMessage("Update");

            // if RidingHorse is available, enable UI (used in RidingHorse.Reset() function (when challenge is lost and ingame popup opens))
            RidingHorse horse = (RidingHorse)FindObjectOfType(typeof(RidingHorse));
            if (horse != null)
            {
                horse.SetUiVislble(true);
            }
        }

        // Example: a popup with pauseOnClose set keeps timeScale at 0 after it closes, while any
        // other popup resumes time at 1.
        if (instance.popup.pauseOnClose)
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }

        instance.popup.DisableBlockingRects();

        try
        {
            Destroy(instance.popup.gameObject);
        }
        catch
        {
            Debug.LogError("error destroying popup!!!");
        }
        instance.popup = null;
    }

    public void Notify(string _text)
    {
        // With the default skip behavior, an already open Notify popup is reused and only its text
        // is replaced.
        ShowPopup(PopupType.Notify);
        UITextField tf = popup.gameObject.GetComponentInChildren<UITextField>();
        tf.SetText(_text);
    }

    public void Notify(string _text, GameObject _target, string _callback)
    {
        // simply setup this way for now
        Notify(_text);
        // The continue button of the popup just shown gets _target and _callback.
        UIButton.SetButtonListener(popup.gameObject, "ContinueButton", _target, _callback);
    }

    /// <summary>
    /// string.Empty = no callback for Yes/No buttons
    /// </summary>
    public void Confirm(string _text, GameObject _target, string _callbackYes, string _callbackNo)
    {
        ShowPopup(PopupType.Confirm);
        UITextField popupText = popup.gameObject.GetComponentInChildren<UITextField>();
        popupText.SetText(_text);

        // bind to buttons if required
        if (_callbackYes != string.Empty)
        {
            UIButton.SetButtonListener(popup.gameObject, "YesButton", _target, _callbackYes);
        }

        if (_callbackNo != string.Empty)
        {
            UIButton.SetButtonListener(popup.gameObject, "NoButton", _target, _callbackNo);
        }
    }

    /// <summary>
    /// Back key priority: close news, then the level's own back action, then popup handling, then
    /// skipping a camera transition, and finally the farm goes home. Each path returns, so one key
    /// press does one thing. The menu key quits the app.
    /// </summary>
    protected void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Android back key (escape)");
            FlurryHandler.LogEvent("AndroidBackButton");

            if (NewsSystem.IsVisible())
            {
                Debug.Log("closing news by back button");
                NewsSystem.ShowNews(false);
                return;
            }

            bool backButtonIngameAvailable = ingameUi.backToFarmButton.gameObject.activeInHierarchy || ingameUi.hackCloseButton.gameObject.activeInHierarchy;

            // close back to village and ingame quest with back button (these operations can trigger other popup events)
            if (isIngame && backButtonIngameAvailable && GoBackInLevel())
            {
                Debug.Log("triggered back button in level by android back button");
                return;
            }

            if (popup != null)
            {
                // In the menu, back on the MainMenu popup quits the app; any other menu popup
                // leads back to the MainMenu popup.
                if (!isIngame)
                {
                    if (popup.type == PopupType.MainMenu)
                    {
                        Debug.Log("quit app by back button");
                        Application.Quit();
                    }
                    else
                    {
                        Debug.Log("close popup in menu and open the mainmenu popup again");
                        ClosePopup();
                        // OpenPopup is called directly, skipping ShowPopup's check for an already
                        // open popup of the same type.
                        OpenPopup(PopupType.MainMenu);
                    }
                }
                else
                {
                    if (popup.type == PopupType.InfoText)
                    {
                        Debug.Log("continue button on infotext popup");
                        // The InfoText popup closes through its own handler so its close logic
                        // runs.
                        popup.GetComponent<InfoTextPopup>().OnCloseSelf(null);
                    }
                    else
                    {
                        Debug.Log("close popup by back button");
                        ClosePopup();
                    }
                }
                return;
            }
            else
            {
                // camera is about to move, instantly finish it
                CameraControl camera = Camera.main.GetComponent<CameraControl>();
                // A set nextTarget means a camera transition is in progress, and SkipFade finishes
                // it at once.
                if (camera != null && camera.nextTarget != null)
                {
                    Debug.Log("skipping camera fade by back button");
                    camera.SkipFade();
                    return;
                }
                // camera isnt moving and we are ingame -> quit to menu
                else if (isIngame)
                {
                    // Only the farm level, found by its HouseSelection component, goes home on
                    // back; other levels without a popup ignore the key.
                    if (Game.level != null && Game.level.GetComponent<HouseSelection>() != null)
                    {
                        Debug.Log("back button in farm: go back to mainmenu");
                        GoHome();
                        return;
                    }
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Menu))
        {
            FlurryHandler.LogEvent("AndroidMenuButton");
            Application.Quit();
        }
    }

    private void ResetAnimation(GameObject _obj)
    {
        UIAnimation[] uiAnims = _obj.GetComponentsInChildren<UIAnimation>();

        for (int ix = 0; ix < uiAnims.Length; ix++)
        {
            uiAnims[ix].Reset();
        }
    }

    private void SkipUIAnimation(GameObject _obj)
    {
        // get all uianimations for gameobject children
        UIAnimation[] uiAnims = _obj.GetComponentsInChildren<UIAnimation>();

        for (int ix = 0; ix < uiAnims.Length; ix++)
        {
            uiAnims[ix].Skip();
        }
    }

    private void PlayAnimation(GameObject _obj, bool _show)
    {
        // get all uianimations for gameobject children
        UIAnimation[] uiAnims = _obj.GetComponentsInChildren<UIAnimation>();

        foreach (UIAnimation uiAnim in uiAnims)
        {
            // assume that hide or show is called on the objects after creation or after a hide
            if (_show)
            {
                uiAnim.Show();
            }
            else
            {
                uiAnim.Hide();
            }
        }
    }

    /// <summary>
    /// Returns the largest moveTimeSeconds among child animations, or 0 when there are none.
    /// Example: 0.3 and 0.5 give 0.5.
    /// </summary>
    private float GetLongestAnimationTime(GameObject _obj)
    {
        float max = 0.0f;
        UIAnimation[] uiAnims = _obj.GetComponentsInChildren<UIAnimation>();

        for (int ix = 0; ix < uiAnims.Length; ix++)
        {
            max = Mathf.Max(max, uiAnims[ix].moveTimeSeconds);
        }

        return max;
    }

    public void OnClosePopup(EventInfo _info)
    {
        // The close runs as a coroutine so the hide animation can finish before the popup is
        // destroyed.
        StartCoroutine(OnClosePopupDelayed(_info));
    }

    /// <summary>
    /// delete the menu after the tweening animation ended
    /// </summary>
    private IEnumerator OnClosePopupDelayed(EventInfo _info)
    {
        // note: _info.caller is of type DynamicButton

        // compile wait time
        float fadeTime = GetLongestAnimationTime(popup.gameObject);

        PlayAnimation(popup.gameObject, false);

        // in real time: a popup that pauses the game has set the time scale to zero
        float endTime = Time.realtimeSinceStartup + fadeTime;
        // Example: fadeTime 0.5 started at real time 10.0 waits frame by frame until 10.5.
        while (Time.realtimeSinceStartup < endTime)
        {
            yield return null;
        }

        ClosePopup();

        // main menu needs to reopen instantly
        if (uiMenu.gameObject.activeInHierarchy)
        {
            ShowPopup(PopupType.MainMenu);
        }
    }
}
