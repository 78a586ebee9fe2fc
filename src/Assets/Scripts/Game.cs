/*
 * Keeps one Game instance that switches between levels, owns the current savegame and counts down
 * minigame cooldowns every frame. The constructor stores the instance, and the static methods
 * reach everything through it. Start loads the menu level. LoadSaveGame leads to StartPlaying and
 * the farm level, and StopPlaying drops the savegame and goes back to the menu. Each LoadLevel
 * destroys the current level, then loads the next scene additively in a coroutine. Save writes
 * only while MenuController.isIngame is true, which HideMainMenu sets during StartPlaying.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
    /// <summary>
    /// Null until CreateNewSaveGame or LoadSaveGame fills it; UnloadSaveGame clears it again, and
    /// GetSaveData returns null while it is unset.
    /// </summary>
    [SerializeField]
    private SaveData saveGame;

    private MenuController menuController;
    /// <summary>
    /// Every static method dereferences this, so none of them can run before a Game object has been
    /// constructed.
    /// </summary>
    private static Game instance;
    /// <summary>
    /// Set by Level.Start once a loaded scene's level starts, and cleared by LoadLevel before the
    /// next load; MenuController checks it for the current level's components.
    /// </summary>
    public static Level level;

    // for the dollar gui effect
    public static bool pendingEnergyParticle = false;
    /// <summary>
    /// Both flags are cleared in StartPlaying; SaveData.AddXp sets the XP flag whenever it gets a
    /// positive delta.
    /// </summary>
    public static bool pendingXPParticle = false;

    // this may change to update the savegame if that is important
    private static string farmLevel = "_lvl_farm";
    private static string menuLevel = "_lvl_mainmenu";
    private static string rideselectionLevel = "_lvl_rideselection";

    /// <summary>
    /// Target file for Save; CreateNewSaveGame and LoadSaveGame replace it with the slot's or the
    /// loaded file name.
    /// </summary>
    private string currentSaveGameFile = "petworld.sav";

    /// <summary>
    /// Assigning the static instance in the constructor makes it available before any Start runs;
    /// if several Game objects are constructed, the last one wins.
    /// </summary>
    public Game()
    {
        instance = this;
    }

    public void Start()
    {
        Application.targetFrameRate = 60;

        FixOrientation();

        // Looked up once here; Save, StartPlaying, StopPlaying and GetMenuController all read this
        // field afterwards.
        menuController = (MenuController)FindObjectOfType(typeof(MenuController));

        // disable fps display
        HUDFPS fpsDisplay = (HUDFPS)FindObjectOfType(typeof(HUDFPS));
        fpsDisplay.enabled = false;

        // On this first call level is still null, so LoadLevel skips the teardown and only resets
        // the camera and queues the load.
        LoadLevel(menuLevel);

        // Fills the prefab cache that HorseManager.GetHorsePrefab searches, which adding or
        // creating any horse needs.
        HorseManager.FindHorses();

        RidingHall.FindChallenges();
    }

    public void Update()
    {
        Utils.UpdateFingerPos();
        UpdateCooldowns();
    }

    /// <summary>
    /// The old level is torn down first: camera onto its temp target, level object destroyed, level
    /// cleared and any popup closed. Only then is the camera reset and the new scene queued. The
    /// coroutine runs on instance so this static method can start it.
    /// </summary>
    public static void LoadLevel(string _levelName)
    {
        if (level != null)
        {
            FlurryHandler.LogEvent("load_level_" + _levelName);
            CameraControl camera = CameraControl.GetInstance();
            camera.UseTempTargetNow();

            // DestroyImmediate removes the old level within this frame, so it never overlaps with
            // the scene that is added next.
            DestroyImmediate(level.gameObject);
            level = null;

            // popups need to go there too
            MenuController.ClosePopup();
        }

        ResetCamera();

        // queue loading the new level to main instance
        instance.StartCoroutine(instance.LoadLevelAsync(_levelName));
    }

    public IEnumerator LoadLevelAsync(string _levelName)
    {
        yield return Resources.UnloadUnusedAssets();

        Debug.Log("loading level: " + _levelName);

        // Additive loading keeps the scene holding Game and MenuController alive next to the new
        // level.
        Application.LoadLevelAdditive(_levelName);

        // load lightprobes
        try
        {
            // Probes come from "levels/<name>/LightProbes"; a missing asset gives null, which also
            // clears the probes, and the catch covers anything thrown by the load or the cast.
            LightProbes probes = (LightProbes)Resources.Load("levels/" + _levelName + "/LightProbes", typeof(LightProbes));
            LightmapSettings.lightProbes = probes;
        }
        catch (System.Exception e)
        {
            Debug.LogError("error loading light probes: " + e);
            LightmapSettings.lightProbes = null;
        }
    }

    public static SaveData GetSaveData()
    {
        // happens when (check and break at lines):
        //  'play -> automatic selection -> back'
        // or:
        //  'play -> back' in mainmenu

        if (instance == null || instance.saveGame == null)
        {
            Debug.LogWarning("accessing savedata which is not set yet, or already deleted");
            return null;
        }

        return instance.saveGame;
    }

    /// <summary>
    /// Only sets up the data in memory: nothing is written to disk and playing does not start here.
    /// </summary>
    public static void CreateNewSaveGame(SaveGameSlot _slot)
    {
        instance.saveGame = new SaveData();
        instance.currentSaveGameFile = _slot.fileName;
        instance.saveGame.name = LocaManager.GetString(_slot.locaId);
    }

    private static void UnloadSaveGame()
    {
        // destroy savegame
        if (instance.saveGame == null)
        {
            return;
        }
        instance.saveGame = null;
    }

    /// <summary>
    /// Order matters: the old data is dropped, the file is read into saveGame, then StartPlaying
    /// migrates it and loads the farm.
    /// </summary>
    public static void LoadSaveGame(string _fileName)
    {
        UnloadSaveGame();

        Debug.Log("loading savegame");

        // load selected savegame
        SaveData saveGame = (SaveData)SaveGameManager.LoadSaveGame(_fileName, typeof(SaveData));
        instance.saveGame = saveGame;
        instance.currentSaveGameFile = _fileName;

        Debug.Log("savegame loaded: " + saveGame.name);

        StartPlaying();
    }

    public static void Save()
    {
        if (!instance.menuController.isIngame)
        {
            Debug.Log("cannot save game because we are no longer in the game");
            return;
        }

        if (instance.saveGame != null)
        {
            Debug.LogWarning("autosaving game");
            SaveGameManager.WriteSaveGame(instance.saveGame, instance.currentSaveGameFile);
        }
        else
        {
            Debug.LogError("cannot save without savegame");
        }
    }

    /// <summary>
    /// Migration runs first so the achievement check and the farm level work on up-to-date save
    /// data.
    /// </summary>
    public static void StartPlaying()
    {
        // some savegame migrations
        GetSaveData().SavegameMigration();

        pendingEnergyParticle = false;
        pendingXPParticle = false;

        instance.menuController.HideMainMenu();

        // check achievements (see if they are already completed)
        AchievementSystem achievements = AchievementSystem.GetInstance();
        achievements.UpdateAchievements();

        // remove the pending ids from the achievements
        // its to make sure we dont overlay things while in the farm
        achievements.pendingIds.Clear();

        LoadLevel(farmLevel);
    }

    /// <summary>
    /// The savegame is dropped before the menu level loads, so UpdateCooldowns stops ticking from
    /// the next frame on.
    /// </summary>
    public static void StopPlaying()
    {
        UnloadSaveGame();

        LoadLevel(menuLevel);
        instance.menuController.HideIngameUi();

        // fade out
        FullscreenRect fade = GetMenuController().GetComponentInChildren<FullscreenRect>();
        // Makes the menu's fullscreen rect fully transparent; Level.FadeFromBlack later drives
        // this same rect.
        fade.color.a = 0;
    }

    // called by savegameslot when a new game was entered
    public static void OnNewGameStarted()
    {
        HorseManager.AddHorse(HorseType.BigBrownHorse);
        HorseManager.AddHorse(HorseType.BigWhiteHorse);
        // Slot 0 is the first horse added above; Save writes it only if the game is already in the
        // ingame state.
        Game.GetSaveData().activeHorseSlot = 0;
        Save();
    }

    public void OnCloseWelcomeMessage(EventInfo _info)
    {
        MenuController.ClosePopup();

        // CheckPremiumHorse adds a horse only when the save holds exactly one.
        HorseManager.CheckPremiumHorse();
    }

    public static void ShowFarmOverview()
    {
        instance.menuController.HideIngameUi();
        LoadLevel(farmLevel);
    }

    public static void ShowFreerideSelection()
    {
        LoadLevel(rideselectionLevel);
    }

    public static MenuController GetMenuController()
    {
        return instance.menuController;
    }

    /// <summary>
    /// Ticks only the active horse's minigames. Time.deltaTime is 0 while a popup has set timeScale
    /// to 0, so paused time does not count. Example: 0.01 s left with a 0.0167 s frame gives
    /// -0.0067, which is clamped to 0.
    /// </summary>
    public void UpdateCooldowns()
    {
        if (this.saveGame == null || this.saveGame.horses == null || this.saveGame.horses.Length == 0)
        {
            return;
        }
        MinigameInfo[] games = HorseManager.GetHorse().minigames;

        float deltaSeconds = Time.deltaTime;

        // tick cooldowns for all games
        for (int ix = 0; ix < games.Length; ix++)
        {
            float cooldown = games[ix].cooldownSeconds - deltaSeconds;

            // clamp to 0
            cooldown = Mathf.Max(0.0f, cooldown);

            games[ix].cooldownSeconds = cooldown;
        }
    }

    /// <summary>
    /// Snaps the camera straight onto its reset move target instead of moving there.
    /// </summary>
    private static void ResetCamera()
    {
        // test: hard reset of camera
        CameraControl camera = CameraControl.GetInstance();
        camera.ResetMoveTarget();
        camera.InstantlySetTarget(camera.moveTarget);
    }

    public static bool IsProductAvailable(InAppType _inAppType)
    {
        return true;
    }

    /// <summary>
    /// Any orientation other than the two landscape ones is switched to Landscape.
    /// </summary>
    private static void FixOrientation()
    {
        ScreenOrientation current = Screen.orientation;

        if (current != ScreenOrientation.LandscapeLeft && current != ScreenOrientation.LandscapeRight && current != ScreenOrientation.LandscapeLeft)
        {
            Debug.LogWarning("overriding screen orientation: " + Screen.orientation + " -> " + ScreenOrientation.Landscape);
            Screen.orientation = ScreenOrientation.Landscape;
        }
    }
}
