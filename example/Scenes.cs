// Unity's scene and prefab files for the example: the _main scene, the popups and the other prefabs in Resources, and the levels
// Application.LoadLevel asks for, built in code with the fewest objects and values the game's scripts look up. No game logic.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the prefabs and listener lists that the Build steps fill and that BuildLevel reads later,
/// when a level loads. The statics outlive one Build call, so each call resets or overwrites them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The menu controller's object, set in BuildMain. BuildPopups points many close and menu
    /// buttons at it, so BuildMain has to run first or those listeners get a null target.
    /// </summary>
    static GameObject menu;
    /// <summary>
    /// BuildStablePrefabs sets the first two, BuildRidingPrefabs the third and BuildDecoItems the
    /// last. BuildLevel hands them to the stable, halls and saddle house. BuildRidingPrefabs also
    /// reads decoModelPrefab, so BuildDecoItems has to come before it.
    /// </summary>
    static GameObject strokePrefab, boxPrefab, ridingHorsePrefab, decoModelPrefab;
    /// <summary>
    /// Listeners of prefab buttons made with a null target in BuildPopups. BuildLevel points them
    /// at the stable or saddle house root through Wire.
    /// </summary>
    static List<EventListener> minigameButtons = new List<EventListener>(), pimpButtons = new List<EventListener>();
    /// <summary>
    /// Index i pairs with walks[i] and speeds[i] in BuildRidingPrefabs, so the three arrays must
    /// keep the same order; for example index 4 is "Gallop" at speed 7.
    /// </summary>
    static string[] runAnims = { "Reverse", "idle", "Strode", "Trod", "Gallop" };

    /// <summary>
    /// Registers the text resources first and then builds every prefab inside one Host.Load call.
    /// The steps inside depend on the order they run in.
    /// </summary>
    public static void Build()
    {
        // Build runs again on each Example.Start. Without the clears, listeners from an earlier
        // engine would stay in the lists and Wire would re-target them as well.
        minigameButtons.Clear();
        pimpButtons.Clear();
        // BuildLevel builds a level from its name and reads the prefab fields and listener lists
        // filled below, so it can only build a full level once the load has run.
        Host.levelBuilder = BuildLevel;
        // the Resources folder's text files (the loca file)
        string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        // Directory.GetFiles throws if the folder is missing. Each file is read whole and keyed by
        // its name without extension, so a file "loca.txt" is found as "loca".
        foreach (string file in Directory.GetFiles(folder))
        {
            Host.AddResource(Path.GetFileNameWithoutExtension(file), new TextAsset(File.ReadAllText(file)));
        }
        Host.Load(() =>
        {
            // BuildMain before BuildPopups sets menu, and BuildDecoItems before BuildRidingPrefabs
            // sets decoModelPrefab. The other steps only use helpers and fields they set
            // themselves.
            BuildMain();
            BuildPopups();
            BuildHorses();
            BuildDecoItems();
            BuildStablePrefabs();
            BuildRidingPrefabs();
            BuildChallenges();
        });
    }

    /// <summary>
    /// Every object is created at its parent's origin. With a null parent it becomes a root object
    /// at the world origin, and callers move it afterwards if needed.
    /// </summary>
    static GameObject Obj(string _name, Transform _parent)
    {
        GameObject go = new GameObject(_name);
        go.transform.parent = _parent;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    /// <summary>
    /// Makes a new object for each component, so every Add call adds one child.
    /// </summary>
    static T Add<T>(string _name, Transform _parent) where T : Component
    {
        return Obj(_name, _parent).AddComponent<T>();
    }

    // a gui element with its blank texture
    static T Ui<T>(string _name, Transform _parent) where T : UIElement
    {
        // Every element made here gets its own GUITexture with a fresh blank texture.
        T element = Add<T>(_name, _parent);
        element.gameObject.AddComponent<GUITexture>().texture = Blank();
        return element;
    }

    /// <summary>
    /// A null target or callback is allowed; BuildLevel fills the target in later for level
    /// buttons. _data ends up in userData.intData, which carries the tab and gear indices below.
    /// </summary>
    static UIButton Button(string _name, Transform _parent, GameObject _target, string _callback, int _data = 0)
    {
        UIButton button = Ui<UIButton>(_name, _parent);
        EventListener listener = button.gameObject.AddComponent<EventListener>();
        listener.target = _target;
        listener.callback = _callback;
        listener.userData.intData = _data;
        return button;
    }

    static UITextField Text(string _name, Transform _parent)
    {
        return Ui<UITextField>(_name, _parent);
    }

    static Texture2D Blank()
    {
        // Returns a new 64×64 texture on each call, so no two users share one.
        return new Texture2D(64, 64);
    }

    static AnimationClip Clip(string _name, float _length, bool _loop)
    {
        // Looping clips use WrapMode.Loop and one-shot clips use WrapMode.Once.
        return new AnimationClip { name = _name, length = _length, wrapMode = _loop ? WrapMode.Loop : WrapMode.Once };
    }

    static Animation Anim(GameObject _go, params AnimationClip[] _clips)
    {
        // Each clip is added under its own name, so later lookups by name such as "groom" or
        // "Gallop" find it.
        Animation anim = _go.AddComponent<Animation>();
        foreach (AnimationClip clip in _clips)
        {
            anim.AddClip(clip, clip.name);
        }
        // The first clip becomes the default. With no clips, as for the feeder, the Animation has
        // no default clip.
        anim.clip = _clips.Length > 0 ? _clips[0] : null;
        return anim;
    }

    // the riding model's clips: idle, the run modes and the jump
    static Animation RideAnim(GameObject _go)
    {
        // Five looping one-second clips in runAnims order, then "jump" played once. The default
        // clip is therefore runAnims[0], "Reverse".
        List<AnimationClip> clips = new List<AnimationClip>();
        foreach (string name in runAnims)
        {
            clips.Add(Clip(name, 1, true));
        }
        clips.Add(Clip("jump", 1, false));
        return Anim(_go, clips.ToArray());
    }

    static AudioClip Sound(string _name)
    {
        // Every sound lasts one second. Only the name tells the clips apart.
        return new AudioClip { name = _name, length = 1 };
    }

    static BoxCollider Box(GameObject _go, Vector3 _center, Vector3 _size)
    {
        BoxCollider box = _go.AddComponent<BoxCollider>();
        box.center = _center;
        box.size = _size;
        return box;
    }

    static void BuildMain()
    {
        // Tagged MainCamera so that Camera.main finds it. Look prints its name on the "camera:"
        // line.
        GameObject cam = Obj("Main Camera", null);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 8, -20);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraControl>();
        cam.AddComponent<CameraMove>();
        cam.AddComponent<AudioListener>();
        cam.AddComponent<GUILayer>();

        Add<Game>("Game", null);
        Add<HUDFPS>("HUDFPS", null);
        Add<FingerGestures>("FingerGestures", null);
        SoundPlayer sounds = Add<SoundPlayer>("SoundPlayer", null);
        sounds.gameObject.AddComponent<AudioSource>();
        // One clip per ESound member, named after it, in the order Enum.GetNames returns the names
        // (sorted by the members' values).
        sounds.clips = Array.ConvertAll(Enum.GetNames(typeof(SoundPlayer.ESound)), Sound);
        AchievementSystem achievements = Add<AchievementSystem>("AchievementSystem", null);
        // Each id equals its index in the array. Each entry sets amount; minigameType is set only
        // for the grooming count.
        achievements.achievements = new Achievement[]
        {
            new Achievement { id = 0, nameLocaId = "ACH_GATES", type = AchievementType.CorrectGates, amount = 3 },
            new Achievement { id = 1, nameLocaId = "ACH_GROOMING", type = AchievementType.StrokeGameCount, minigameType = MinigameType.Groom, amount = 1 },
            new Achievement { id = 2, nameLocaId = "ACH_DISTANCE", type = AchievementType.TravelledDistance, amount = 30 },
            new Achievement { id = 3, nameLocaId = "ACH_FREERIDE", type = AchievementType.FreerideDistance, amount = 30 },
            new Achievement { id = 4, nameLocaId = "ACH_BUTTON", type = AchievementType.ClickedAchievementButton, amount = 1 },
        };

        MenuController controller = Add<MenuController>("MenuController", null);
        // The MenuController's own object is the target of most menu and close buttons built here
        // and in BuildPopups.
        menu = controller.gameObject;
        menu.AddComponent<AudioSource>().clip = Sound("theme");
        menu.AddComponent<MusicTheme>();
        // The Fade object under the menu gets a FullscreenRect and a GUITexture, with no texture
        // set.
        Add<FullscreenRect>("Fade", menu.transform).gameObject.AddComponent<GUITexture>();
        controller.uiMenu = Obj("uiMenu", menu.transform);
        foreach (string name in new string[] { "PlayButton", "ShopButton", "NewsButton", "FacebookButton", "MoreGamesButton" })
        {
            // All five menu buttons share one target and one callback, OnUpdateMenu.
            Button(name, controller.uiMenu.transform, menu, "OnUpdateMenu");
        }
        controller.uiPopups = Obj("uiPopups", menu.transform);

        // the hud; the achievement and deco shop buttons need a save game, so they are here and not in the main menu.
        // the deco shop button is not under the round buttons: IngameUI shows all of those each frame, and its badge has to hide
        IngameUI hud = Add<IngameUI>("uiIngame", menu.transform);
        controller.uiIngame = hud.gameObject;
        Transform ui = hud.transform;
        // Home and achievement buttons hang under RoundButtons; the deco shop, back-to-farm and
        // hack close buttons sit directly under the hud root.
        hud.roundButtons = Ui<UIElement>("RoundButtons", ui);
        Button("HomeButton", hud.roundButtons.transform, menu, "OnUpdateMenu");
        Button("AchievementButton", hud.roundButtons.transform, menu, "OnUpdateMenu");
        UIButton decoShop = Button("DecoShopButton", ui, menu, "OnUpdateMenu");
        // The deco badge is a child text of the shop button. Look prints its text as the counter
        // only while its object is active, and 0 otherwise.
        decoShop.gameObject.AddComponent<DecoReadCounter>().badge = Text("DecoBadge", decoShop.transform);
        hud.backToFarmButton = Button("BackToFarmButton", ui, menu, "OnUpdateMenu");
        hud.hackCloseButton = Button("ShittyHackCloseButton", ui, menu, "OnUpdateMenu");
        hud.energyBar = Ui<UIProgressBar>("EnergyBar", ui);
        // Each of the two bars gets an AniOverlay on its own object.
        hud.energyBarAni = hud.energyBar.gameObject.AddComponent<AniOverlay>();
        hud.xpBar = Ui<UIProgressBar>("XpBar", ui);
        hud.xpBarAni = hud.xpBar.gameObject.AddComponent<AniOverlay>();
        hud.txtLevel = Text("LevelText", ui);
        hud.xpIcon = Obj("XpIcon", ui).AddComponent<GUITexture>();
        hud.horseTypeIcon = Obj("HorseIcon", ui).AddComponent<GUITexture>();
        hud.moneyDisplay = Ui<UIElement>("MoneyDisplay", ui);
        hud.txtMoney = Text("MoneyText", hud.moneyDisplay.transform);
        // The particle systems are root objects turned into prefabs. The hud keeps only the prefab
        // references.
        hud.energyParticlePrefab = Host.Prefab(Add<ParticleSystem>("EnergyParticle", null));
        hud.xpParticlePrefab = Host.Prefab(Add<ParticleSystem>("XpParticle", null));
        Add<HorseShoes>("HorseShoes", ui).starsText = Text("StarsText", ui);
    }

    // a popup prefab in Resources; animated ones slide in and out
    static GameObject PopupPrefab(PopupType _type, bool _animated)
    {
        // For example PopupType.Shop gives the object "PopupShop" and the resource key
        // "popups/PopupShop". Every call in this file passes true for _animated.
        GameObject go = Obj("Popup" + _type, null);
        go.AddComponent<Popup>().type = _type;
        if (_animated)
        {
            go.AddComponent<UIElement>();
            go.AddComponent<UIAnimation>();
        }
        // The object is returned after it is registered, so callers add the popup's own components
        // and children to that same object.
        Host.AddResource("popups/Popup" + _type, Host.Prefab(go));
        return go;
    }

    static InfoTextPopup InfoText(GameObject _popup, AchievementElement _elementPrefab)
    {
        InfoTextPopup info = _popup.AddComponent<InfoTextPopup>();
        info.portrait = Obj("Portrait", _popup.transform).AddComponent<GUITexture>();
        // All four portrait fields get one shared blank texture.
        info.portraitStable = info.portraitRiding = info.portraitSaddleHouse = info.portraitFarm = Blank();
        info.text = Text("InfoText", _popup.transform);
        info.elementPrefab = _elementPrefab;
        info.achievementContainer = Obj("AchievementContainer", _popup.transform).transform;
        return info;
    }

    static void BuildPopups()
    {
        PopupPrefab(PopupType.MainMenu, true);

        // The save popup holds three slots. Their slot and delete buttons call back into the popup
        // itself, not the menu.
        GameObject saves = PopupPrefab(PopupType.LoadAndSave, true);
        SaveGameList list = saves.AddComponent<SaveGameList>();
        Transform panel = Ui<UIElement>("panel", saves.transform).transform;
        list.slots = new SaveGameSlot[3];
        for (int i = 0; i < 3; i++)
        {
            string n = (i + 1).ToString();
            // For i = 0 this gives file "slot1.sav", loca id "SLOT_1", buttons "Slot1" and
            // "DeleteSlot1", and the text "Level1" under "Stars1".
            SaveGameSlot s = list.slots[i] = new SaveGameSlot { fileName = "slot" + n + ".sav", locaId = "SLOT_" + n };
            s.button = Button("Slot" + n, panel, saves, "OnSlotSelected");
            Text("SlotName" + n, s.button.transform);
            s.deleteButton = Button("DeleteSlot" + n, panel, saves, "OnDeleteSavegame");
            s.stars = Text("Level" + n, Ui<UIElement>("Stars" + n, panel).transform);
        }
        list.confirmDeletePopup = Ui<UIElement>("ConfirmDelete", saves.transform);
        Text("ConfirmText", list.confirmDeletePopup.transform);
        // The yes and no buttons of the delete confirmation get an empty callback.
        Button("YesButton", list.confirmDeletePopup.transform, saves, "");
        Button("NoButton", list.confirmDeletePopup.transform, saves, "");
        Button("CloseButton", saves.transform, menu, "OnClosePopup");

        GameObject shop = PopupPrefab(PopupType.Shop, true);
        // Of the popups built here, only the shop sets pauseOnOpen.
        shop.GetComponent<Popup>().pauseOnOpen = true;
        Button("CloseButton", shop.transform, menu, "OnClosePopup");

        GameObject notify = PopupPrefab(PopupType.Notify, true);
        Text("NotifyText", notify.transform);
        Button("ContinueButton", notify.transform, menu, "OnClosePopup");

        GameObject confirm = PopupPrefab(PopupType.Confirm, true);
        Text("ConfirmText", confirm.transform);
        Button("YesButton", confirm.transform, menu, "OnClosePopup");
        Button("NoButton", confirm.transform, menu, "OnClosePopup");

        // The element is built as a root object, so each list or info popup that uses it as
        // elementPrefab gets the same instance.
        AchievementElement achievement = Ui<UIElement>("AchievementElement", null).gameObject.AddComponent<AchievementElement>();
        achievement.nameText = Text("AchievementName", achievement.transform);
        achievement.completedMark = Ui<UIElement>("Completed", achievement.transform);
        Host.Prefab(achievement);

        GameObject info = PopupPrefab(PopupType.InfoText, true);
        InfoText(info, achievement);
        // Here the continue button closes the popup itself through OnCloseSelf, not through the
        // menu's OnClosePopup.
        Button("ContinueButton", info.transform, info, "OnCloseSelf");

        GameObject image = PopupPrefab(PopupType.InfoImage, true);
        image.AddComponent<InfoImagePopup>().image = Obj("InfoImage", image.transform).AddComponent<GUITexture>();
        Button("CloseButton", image.transform, image, "OnCloseSelf");

        GameObject achievements = PopupPrefab(PopupType.Achievements, true);
        achievements.AddComponent<AchievementList>().elementPrefab = achievement;
        Button("CloseButton", achievements.transform, menu, "OnClosePopup");

        GameObject deco = PopupPrefab(PopupType.Decoration, true);
        // Only the decoration popup sets hideIngameMenuWhenOpen.
        deco.GetComponent<Popup>().hideIngameMenuWhenOpen = true;
        DecorationPopup decoPopup = deco.AddComponent<DecorationPopup>();
        // The list row has no parent, target or callback. It serves only as the prefab of
        // DecorationPopup's list.
        UIButton item = Button("DecoItem", null, null, null);
        PurchasableListElement element = item.gameObject.AddComponent<PurchasableListElement>();
        element.priceText = Text("Price", item.transform);
        element.ownedMark = Ui<UIElement>("Owned", item.transform);
        element.newMark = Ui<UIElement>("New", item.transform);
        decoPopup.prefab = Host.Prefab(element);
        for (int tab = 0; tab < (int)DecoTab.All; tab++)
        {
            // One button per tab below DecoTab.All, named after the tab, with the tab index as
            // intData; tab 0, for example, gives "Tab" plus the name of (DecoTab)0 and intData 0.
            Button("Tab" + (DecoTab)tab, deco.transform, deco, "OnClickedTab", tab);
        }
        Button("CloseButton", deco.transform, menu, "OnClosePopup");

        // the riding challenges' slot, in the overview and the results
        UIButton slotButton = Button("ChallengeSlot", null, null, null);
        // One slot layout with texts, marks and three stars is shared by the overview and the
        // results popup.
        ChallengeSlot slot = slotButton.gameObject.AddComponent<ChallengeSlot>();
        Transform t = slot.transform;
        slot.numberText = Text("Number", t);
        slot.timeText = Text("Time", t);
        slot.lastTimeText = Text("LastTime", t);
        slot.overview = Ui<UITexture>("Overview", t);
        slot.medal = Ui<UIElement>("Medal", t);
        slot.energyGood = Ui<UIElement>("EnergyGood", t);
        slot.energyBad = Ui<UIElement>("EnergyBad", t);
        slot.arrow = Ui<UIElement>("LastPlayed", t);
        slot.timeIcon = Ui<UIElement>("TimeIcon", t);
        for (int i = 1; i <= 3; i++)
        {
            Ui<UIElement>("star" + i, t);
        }
        Host.Prefab(slot);

        PopupPrefab(PopupType.ChallengeOverview, true).AddComponent<ChallengeOverviewPopup>().elementPrefab = slot;

        GameObject results = PopupPrefab(PopupType.ChallengeResults, true);
        ChallengeResultsPopup resultsPopup = results.AddComponent<ChallengeResultsPopup>();
        resultsPopup.slotPrefab = slot;
        resultsPopup.slotContainer = Obj("SlotContainer", results.transform).transform;
        // The results popup also carries an InfoTextPopup with its own portrait, text and
        // achievement container.
        InfoText(results, achievement);
        Button("BackButton", results.transform, results, "BackToChallengeOverview");

        // the buttons that call into the level get their target when the level loads (a prefab can't point into a scene)
        GameObject minigames = PopupPrefab(PopupType.MinigameSelection, true);
        foreach (MinigameType type in new MinigameType[] { MinigameType.Groom, MinigameType.Brush, MinigameType.Wash, MinigameType.Feed })
        {
            UIButton button = Button(type + "Button", minigames.transform, null, "OnStartStroking");
            // For Groom this makes "GroomButton" with the child bar "GroomCooldown". The listener
            // keeps a null target until Wire runs.
            button.gameObject.AddComponent<MinigameButton>().minigameType = type;
            Ui<UIProgressBar>(type + "Cooldown", button.transform);
            minigameButtons.Add(button.GetComponent<EventListener>());
        }

        GameObject pimp = PopupPrefab(PopupType.PimpMyHorse, true);
        // The prev and next buttons come first, then one tab button per DecoTab. All of them get
        // the saddle house as their target on load.
        pimpButtons.Add(Button("button_prevItem", pimp.transform, null, "OnPrev").GetComponent<EventListener>());
        pimpButtons.Add(Button("button_nextItem", pimp.transform, null, "OnNext").GetComponent<EventListener>());
        for (int tab = 0; tab < (int)DecoTab.All; tab++)
        {
            pimpButtons.Add(Button("Tab" + (DecoTab)tab, pimp.transform, null, "OnSelectType", tab).GetComponent<EventListener>());
        }
    }

    static void BuildHorses()
    {
        foreach (HorseType type in new HorseType[] { HorseType.BigBrownHorse, HorseType.BigWhiteHorse })
        {
            // One prefab per listed horse type, registered as "horses/" plus the type, for example
            // "horses/BigBrownHorse".
            HorsePrefab horse = Add<HorsePrefab>(type.ToString(), null);
            horse.horseType = type;
            horse.horseName = type == HorseType.BigBrownHorse ? "Hazel" : "Snow";
            horse.iconTexture = Blank();
            // the riding model comes first: RidingHorse takes the first Animation
            horse.horseRide = Obj("ride", horse.transform);
            RideAnim(horse.horseRide);
            // The rider object is the only one in hideObjects and hangs under the riding model.
            horse.hideObjects = new GameObject[] { Obj("rider", horse.horseRide.transform) };
            horse.horseStable = Obj("stable", horse.transform);
            // Idle loops for two seconds and is the default. The other four names match the
            // lowercased minigame type that Variation stores as horseAnimSetName.
            Anim(horse.horseStable, Clip("idle", 2, true), Clip("groom", 1, true), Clip("brush", 1, true), Clip("wash", 1, true), Clip("feed", 1, true));
            horse.horseStable.AddComponent<AnimationQueue>();
            Host.AddResource("horses/" + type, Host.Prefab(horse.gameObject));
        }
    }

    // a default item and one to buy for each tab, the defaults with the lowest ids
    static void BuildDecoItems()
    {
        // The deco model uses the riding clips, and each item's model becomes a child of it, so
        // one prefab holds every item's model.
        decoModelPrefab = Obj("decoModel", null);
        RideAnim(decoModelPrefab);
        for (int id = 0; id < 8; id++)
        {
            DecoItem item = Add<DecoItem>("deco_" + id, null);
            item.id = id;
            // The tab is id % 4 and ids 0–3 are free defaults. For example id 6 gets tab
            // (DecoTab)2, price 6 − 3 = 3 and model "model_6".
            item.tab = (DecoTab)(id % 4);
            item.isDefaultItem = id < 4;
            item.price = id < 4 ? 0 : id - 3;
            // Riding and saddle house use the same model name, and an empty child of that name is
            // added to the deco model.
            item.modelNameRiding = item.modelNameSaddleHouse = "model_" + id;
            Obj(item.modelNameRiding, decoModelPrefab.transform);
            Host.AddResource("decoitems/deco_" + id, Host.Prefab(item.gameObject));
        }
        // The deco model is turned into a prefab only after the loop has added all eight model
        // children.
        Host.Prefab(decoModelPrefab);
    }

    static MinigameVariation Variation(MinigameType _type, int _requiredXp, CameraTarget _camera, BoxCollider _horse, UIElement _brush)
    {
        // Every type gets the same rewards, cooldown and stroke limit. Only requiredXP, the name
        // and the anim set name vary with the arguments, and callers then change the follow-up or
        // static model fields.
        return new MinigameVariation
        {
            name = _type.ToString(), minigameType = _type, requiredXP = _requiredXp, rewardXP = 10, rewardEnergy = 20, cooldownSeconds = 10,
            maxStroke = 0.5f, brushImage = _brush, cameraTarget = _camera, hitboxes = new BoxCollider[] { _horse }, infoImage = Blank(),
            staticModelName = "", horseAnimSetName = _type.ToString().ToLower(), sound = Sound("stroke"), stopSoundOnFingerHalt = true,
        };
    }

    static void BuildStablePrefabs()
    {
        boxPrefab = Obj("box", null);
        boxPrefab.AddComponent<CameraTarget>();
        // The collider's center is 1.5 up and it is 3 high, so it spans y 0 to 3 and sits on the
        // box's floor.
        Box(boxPrefab, new Vector3(0, 1.5f, 0), new Vector3(4, 3, 4));
        boxPrefab.AddComponent<ClickBehaviorZoomTo>();
        // The "feeder" child has an Animation with no clips. It is the object that the feed
        // variation's staticModelName names, and its fill clip is kept in staticAni.
        Anim(Obj("feeder", boxPrefab.transform));
        Host.Prefab(boxPrefab);

        StrokeMinigame stroke = Add<StrokeMinigame>("StrokeGame", null);
        strokePrefab = stroke.gameObject;
        strokePrefab.AddComponent<AudioSource>();
        // The horse hitbox lies under "hitboxes". With center 1 and height 2 it spans y 0 to 2,
        // and each variation uses it as its only hitbox.
        BoxCollider horse = Box(Obj("horse", Obj("hitboxes", strokePrefab.transform).transform), new Vector3(0, 1, 0), new Vector3(3, 2, 1.5f));
        stroke.horse = horse.gameObject;
        CameraTarget camera = Add<CameraTarget>("cam_stroke", strokePrefab.transform);
        camera.transform.localPosition = new Vector3(0, 1.2f, -4);
        stroke.progressBar = Ui<UIProgressBar>("StrokeProgress", strokePrefab.transform);
        stroke.infoButton = Button("InfoButton", strokePrefab.transform, strokePrefab, "OnInfoClicked");
        // One brush prefab is shared by all four variations.
        UIElement brush = Host.Prefab(Ui<UIElement>("Brush", null));
        MinigameVariation wash = Variation(MinigameType.Wash, 0, camera, horse, brush);
        // Wash is the only variation with a follow-up, and that follow-up is feeding.
        wash.followUp = true;
        wash.followUpType = MinigameType.Feed;
        MinigameVariation feed = Variation(MinigameType.Feed, 0, camera, horse, brush);
        feed.staticModelName = "feeder";
        feed.staticAni = Clip("feeder_fill", 1, false);
        // Array order is Groom, Brush, Wash and Feed. Only Brush needs XP, 30 of it.
        stroke.gameVariations = new MinigameVariation[] { Variation(MinigameType.Groom, 0, camera, horse, brush), Variation(MinigameType.Brush, 30, camera, horse, brush), wash, feed };
        Host.Prefab(strokePrefab);
    }

    static void BuildRidingPrefabs()
    {
        GameObject rig = Obj("HorseRig", null);
        // The rig root only wraps the horse, which carries the controller, audio, cameras and UI.
        RidingHorse horse = Add<RidingHorse>("horse", rig.transform);
        GameObject go = horse.gameObject;
        go.AddComponent<CharacterController>();
        horse.audioSrc = go.AddComponent<AudioSource>();
        horse.pimpItemsPrefab = decoModelPrefab;
        WalkType[] walks = { WalkType.Reverse, WalkType.Idle, WalkType.Strode, WalkType.Trod, WalkType.Gallop };
        float[] speeds = { -1, 0, 2, 4, 7 };
        horse.runModes = new RunMode[walks.Length];
        for (int i = 0; i < walks.Length; i++)
        {
            // Each mode plays the same clip left, center and right. Mode i gets sound "hooves"
            // plus i, so Gallop at index 4 uses "hooves4".
            horse.runModes[i] = new RunMode
            {
                walkType = walks[i], speed = speeds[i], slowdownDistance = 3, texture = Blank(), shakeInfo = new SinusShakeInfo(),
                animLeft = runAnims[i], animCenter = runAnims[i], animRight = runAnims[i], sound = Sound("hooves" + i),
            };
        }
        horse.triggerPoint = Obj("trigger", go.transform).transform;
        // The trigger point sits one unit in front of the horse along its local z.
        horse.triggerPoint.localPosition = new Vector3(0, 0, 1);

        CameraSwitch cameras = go.AddComponent<CameraSwitch>();
        cameras.cameras = new Camera[2];
        string[] camNames = { "cam_back", "cam_rider" };
        for (int i = 0; i < 2; i++)
        {
            Camera cam = cameras.cameras[i] = Add<Camera>(camNames[i], go.transform);
            cam.gameObject.tag = "MainCamera";
            // For i = 0 "cam_back" goes to (0, 3, -6); for i = 1 "cam_rider" goes to (0, 2, 0).
            // Both are tagged MainCamera, like the scene camera.
            cam.transform.localPosition = new Vector3(0, 3 - i, i * 6 - 6);
            cam.gameObject.AddComponent<SinusShake>().shakeInfo = new SinusShakeInfo();
        }

        horse.horseUi = Obj("HorseUi", go.transform);
        Transform ui = horse.horseUi.transform;
        // The jump button hangs under a root that carries JumpButton, and it calls OnJump on the
        // horse.
        horse.jumpButton = Button("JumpButton", Add<JumpButton>("JumpButtonRoot", ui).transform, go, "OnJump");
        horse.gearSlider = Ui<UIButtonSlider>("GearSlider", ui);
        for (int i = 0; i < walks.Length; i++)
        {
            // One gear button per run mode, carrying the mode's index 0–4 as intData but no target
            // or callback.
            Button("gear" + i, horse.gearSlider.transform, null, null, i);
        }
        horse.gearIndicator = Obj("GearIndicator", ui).AddComponent<GUITexture>();
        horse.gateMessage = Text("GateMessage", ui);
        horse.timeText = Text("TimeText", ui);
        horse.penaltyText = Text("PenaltyText", ui);
        Button("CameraButton", ui, go, "OnNextCam");
        // The prefab is the rig root, so halls get the horse together with its cameras and UI.
        ridingHorsePrefab = Host.Prefab(rig);
    }

    static Gate MakeGate(string _name, Transform _parent, float _z, bool _jump)
    {
        // Jump gates are JumpGates and set the wrong-jump message. Both kinds admit only Trod and
        // Gallop.
        Gate gate = _jump ? Add<JumpGate>(_name, _parent) : Add<Gate>(_name, _parent);
        gate.transform.localPosition = new Vector3(0, 0, _z);
        // The trigger is 6 wide, 4 high and 1 deep, centered 2 up, so it covers y 0 to 4 at the
        // gate's z.
        gate.triggerBox = Box(gate.gameObject, new Vector3(0, 2, 0), new Vector3(6, 4, 1));
        gate.allowedWalkTypes = new WalkType[] { WalkType.Trod, WalkType.Gallop };
        gate.messageLocaId = _jump ? "GATE_WRONG_JUMP" : "GATE_WRONG_WALK";
        gate.soundPassedGate = SoundPlayer.ESound.UiPositive;
        gate.soundFailedGate = SoundPlayer.ESound.BONUS_ICON;
        gate.arrowsToGate = Obj("arrows", gate.transform);
        if (_jump)
        {
            JumpGate jump = (JumpGate)gate;
            // The landing zone is centered 4 ahead with a depth of 4, so it covers z 2 to 6 past
            // the gate.
            jump.landingZone = Box(Obj("landing", gate.transform), new Vector3(0, 2, 4), new Vector3(6, 4, 4));
            jump.tumbleObjects = new TumbleAnimObject[0];
            jump.tumbleSound = gate.gameObject.AddComponent<AudioSource>();
        }
        return gate;
    }

    // ids from 0; the second gate of some challenges is placed through a GateWrapper
    static void BuildChallenges()
    {
        // One plain gate prefab built as a root. Every GateWrapper below points at it.
        Gate wrapped = Host.Prefab(MakeGate("gate", null, 0, false));
        // One challenge per entry: ids 0 and 1 are riding hall, 2 outdoor, 3 freeride and 4 the
        // challenge pack.
        ChallengeGroup[] groups = { ChallengeGroup.Ridinghall, ChallengeGroup.Ridinghall, ChallengeGroup.Outdoor, ChallengeGroup.Freeride, ChallengeGroup.ChallengePack };
        for (int id = 0; id < groups.Length; id++)
        {
            GateChallenge challenge = Add<GateChallenge>("challenge_" + id, null);
            challenge.id = id;
            challenge.challengeGroup = groups[id];
            // Only id 1 needs unlocking, and only id 1 builds its second gate directly as a jump
            // gate.
            challenge.needsUnlock = id == 1;
            challenge.energyCost = 10;
            challenge.targetTimeSeconds = 12;
            challenge.penaltySeconds = 5;
            challenge.overviewImage = Blank();
            MakeGate("gate1", challenge.transform, 10, false);
            if (id == 1)
            {
                MakeGate("gate2", challenge.transform, 20, true);
            }
            else
            {
                // The other challenges place gate2 at z 20 through a wrapper of the plain gate
                // prefab, with a "hint_arrows" child under it.
                GateWrapper wrapper = Add<GateWrapper>("gate2", challenge.transform);
                wrapper.gatePrefab = wrapped;
                wrapper.transform.localPosition = new Vector3(0, 0, 20);
                Obj("hint_arrows", wrapper.transform);
            }
            // Registered as "challenges/challenge_" plus the id, for example
            // "challenges/challenge_3".
            Host.AddResource("challenges/challenge_" + id, Host.Prefab(challenge.gameObject));
        }
    }

    static T LevelRoot<T>(string _name) where T : Level
    {
        // The level root carries the level's own name. The "as" test also matches types derived
        // from HouseInside.
        T level = Add<T>(_name, null);
        HouseInside house = level as HouseInside;
        if (house != null)
        {
            house.startCamera = Add<CameraTarget>("startCamera", level.transform);
            // The start camera goes to the same world position as the scene camera, (0, 8, -20).
            house.startCamera.transform.position = new Vector3(0, 8, -20);
        }
        return level;
    }

    static void Wire(List<EventListener> _listeners, GameObject _target)
    {
        // Runs on every load of the level, so the listeners always point at the level root built
        // most recently.
        foreach (EventListener listener in _listeners)
        {
            listener.target = _target;
        }
    }

    /// <summary>
    /// The three riding levels share this layout and differ only in challenge group and first-visit
    /// text.
    /// </summary>
    static void Hall(string _name, ChallengeGroup _group, string _firstVisitLocaId)
    {
        RidingHall hall = LevelRoot<RidingHall>(_name);
        hall.challengeGroup = _group;
        hall.firstVisitLocaId = _firstVisitLocaId;
        hall.horsePrefab = ridingHorsePrefab;
        // The walk area is centered at z 25 and is 60 deep, so it spans z -5 to 55, 30 wide and y
        // -3 to 7.
        hall.walkArea = Box(Obj("walkArea", hall.transform), new Vector3(0, 2, 25), new Vector3(30, 10, 60));
    }

    // the scene file of each level
    static void BuildLevel(string _name)
    {
        // Each case builds only the level root and what its scripts look up. An unknown name logs
        // an error and builds nothing.
        switch (_name)
        {
            case "_lvl_mainmenu":
                LevelRoot<HouseInside>(_name).showMainMenu = true;
                break;
            case "_lvl_farm":
                HouseSelection farm = LevelRoot<HouseSelection>(_name);
                // Name pairs: an even index is the house button and the next one its level. For
                // example i = 2 gives "house_ridinghall" leading to "_lvl_ridinghall".
                string[] houses = { "house_stable", "_lvl_stable", "house_ridinghall", "_lvl_ridinghall", "house_outdoor", "_lvl_outdoor",
                    "house_saddlehouse", "_lvl_saddlehouse", "house_rideselection", "_lvl_rideselection" };
                for (int i = 0; i < houses.Length; i += 2)
                {
                    Button(houses[i], farm.transform, farm.gameObject, "OnHouseClicked").gameObject.AddComponent<House>().levelName = houses[i + 1];
                }
                break;
            case "_lvl_stable":
                Stable stable = LevelRoot<Stable>(_name);
                stable.boxPrefab = boxPrefab;
                stable.strokePrefab = strokePrefab;
                stable.gameObject.AddComponent<SwipeBehaviorZoomTo>();
                Obj("world_dynamic", stable.transform);
                AtmoSoundPlayer atmo = Add<AtmoSoundPlayer>("atmo", stable.transform);
                atmo.gameObject.AddComponent<AudioSource>().clip = Sound("stable_atmo");
                // The minigame selection buttons now call OnStartStroking on the stable.
                Wire(minigameButtons, stable.gameObject);
                break;
            case "_lvl_ridinghall":
                Hall(_name, ChallengeGroup.Ridinghall, "NPC_FirstVisitRidingHall");
                break;
            case "_lvl_outdoor":
                Hall(_name, ChallengeGroup.Outdoor, "NPC_FirstVisitOutdoor");
                break;
            case "_lvl_freeride":
                Hall(_name, ChallengeGroup.Freeride, "NPC_FirstVisitFreeride");
                break;
            case "_lvl_rideselection":
                RideSelection selection = LevelRoot<RideSelection>(_name);
                // The freeride level is reached only through this icon, not from the farm's
                // houses.
                Button("FreerideIcon", selection.transform, selection.gameObject, "OnIconClicked").gameObject.AddComponent<House>().levelName = "_lvl_freeride";
                break;
            case "_lvl_saddlehouse":
                SaddleHouse saddle = LevelRoot<SaddleHouse>(_name);
                saddle.pimpItemsPrefab = decoModelPrefab;
                saddle.horseContainer = Obj("horseContainer", saddle.transform).transform;
                saddle.cameraTargets = new CameraTarget[(int)DecoTab.All];
                for (int tab = 0; tab < saddle.cameraTargets.Length; tab++)
                {
                    // One camera target per tab, placed at x = tab. For example tab 2 is at (2, 2,
                    // -5).
                    saddle.cameraTargets[tab] = Add<CameraTarget>("cam_" + (DecoTab)tab, saddle.transform);
                    saddle.cameraTargets[tab].transform.position = new Vector3(tab, 2, -5);
                }
                // The prev, next and tab buttons of PimpMyHorse now call into the saddle house.
                Wire(pimpButtons, saddle.gameObject);
                break;
            default:
                Debug.LogError("no such level: " + _name);
                break;
        }
    }
}
