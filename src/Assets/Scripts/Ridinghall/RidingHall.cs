/*
 * Riding-hall level. Once the fade from black completes, it shows a first-visit info popup once
 * per challenge group and then the challenge overview. Challenge prefabs are loaded from Resources
 * into a static array indexed by each GateChallenge id; StartChallenge clears any previous
 * challenge and horse, spawns a horse whose camera replaces the main camera, and instantiates the
 * chosen challenge. Ending a ride or pressing back destroys both and returns to the overview or
 * leaves the hall, and OnDestroy restores the cameras.
 */
using UnityEngine;

public class RidingHall : HouseInside
{
    /// <summary>
    /// Shared by all instances and filled by FindChallenges, which has to run before
    /// StartChallenge, GetChallenge or GetNumChallenges read it.
    /// </summary>
    private static Object[] prefabs;
    public ChallengeGroup challengeGroup;
    public BoxCollider walkArea;
    public GameObject horsePrefab;
    public string firstVisitLocaId;
    private RidingHorse horse;
    private Camera horseCamera;
    private Camera mainCamera;
    private GateChallenge challenge;
    /// <summary>
    /// Makes InitPopup run only once per hall.
    /// </summary>
    private bool popupInitialized;
    private static string challengePath = "challenges";

    protected override void Start()
    {
        base.Start();
        FlurryHandler.LogEvent("enter_riding_hall");
        this.mainCamera = Camera.main;
    }

    protected void Update()
    {
        if (!this.popupInitialized && this.fadeFromBlackComplete)
        {
            this.popupInitialized = true;
            this.InitPopup();
        }
    }

    private void InitPopup()
    {
        SaveData saveData = Game.GetSaveData();
        int index = (int) this.challengeGroup;
        if (!saveData.hasSeenRiding[index])
        {
            InfoTextPopup infoTextPopup = InfoTextPopup.ShowPopup();
            infoTextPopup.Setup(Portrait.Riding, this.firstVisitLocaId);
            // After the first-visit text is closed, the callback closes the popup and opens the
            // challenge overview.
            infoTextPopup.callback = new InfoTextPopup.Del(this.ShowChallengeOverview);
            saveData.hasSeenRiding[index] = true;
            // Freeride and FreerideBeach share the first-visit flag: seeing either one marks both
            // as seen.
            if (this.challengeGroup == ChallengeGroup.Freeride || this.challengeGroup == ChallengeGroup.FreerideBeach)
            {
                saveData.hasSeenRiding[(int) ChallengeGroup.Freeride] = true;
                saveData.hasSeenRiding[(int) ChallengeGroup.FreerideBeach] = true;
            }
        }
        else
            this.ShowChallengeOverview();
    }

    public override void OnBack()
    {
        // Without a running challenge: from the results popup it returns to the overview;
        // otherwise it leaves the hall, to the freeride selection for the freeride groups and to
        // the farm for all others.
        if (this.challenge == null)
        {
            Popup popup = Game.GetMenuController().GetPopup();
            if (popup != null && popup.type == PopupType.ChallengeResults)
            {
                Debug.LogError("TODO: check if this can happen at all...");
                MenuController.ClosePopup();
                Game.GetMenuController().ShowPopup(PopupType.ChallengeOverview, PopupBehavior.ReopenIfAlreadyPresent);
            }
            else
            {
                MenuController.ClosePopup();
                if (this.challengeGroup == ChallengeGroup.Freeride || this.challengeGroup == ChallengeGroup.FreerideBeach)
                    Game.ShowFreerideSelection();
                else
                    Game.ShowFarmOverview();
            }
        }
        else
        {
            // During a challenge, back ends the ride and returns to the challenge overview.
            MenuController.ClosePopup();
            this.OnEndRiding(null);
        }
    }

    protected void OnDestroy()
    {
        base.OnDestroy();
        if (this.mainCamera != null)
            this.mainCamera.gameObject.SetActive(true);
        if (this.horseCamera != null)
            this.horseCamera.gameObject.SetActive(false);
        if (this.challenge == null)
            return;
        Object.DestroyImmediate(this.challenge, true);
    }

    public static void FindChallenges()
    {
        Object[] loaded = Resources.LoadAll(RidingHall.challengePath);
        // The array is sized by the number of loaded resources but indexed by challenge id, so ids
        // must lie between 0 and that count minus 1; a resource without a GateChallenge leaves its
        // slot null, and a repeated id overwrites the earlier prefab.
        RidingHall.prefabs = new Object[loaded.Length];
        for (int index = 0; index < loaded.Length; ++index)
        {
            GateChallenge challenge = ((GameObject) loaded[index]).GetComponent<GateChallenge>();
            if (challenge == null)
                Debug.LogError("challenge has no GateChallange component attached: " + loaded[index]);
            else
                RidingHall.prefabs[challenge.id] = loaded[index];
        }
    }

    public void StartChallenge(int _index)
    {
        this.DestroyChallenge();
        // Runs after the previous challenge and horse are destroyed, so their unused assets can be
        // released.
        Resources.UnloadUnusedAssets();
        this.CreateHorse();
        GameObject challengeObject = (GameObject) Object.Instantiate(RidingHall.GetChallengePrefab(_index));
        this.challenge = challengeObject.GetComponent<GateChallenge>();
        // Parented to the level so it belongs to the current level's hierarchy.
        this.challenge.transform.parent = Game.level.transform;
    }

    private void CreateHorse()
    {
        GameObject horseObject = (GameObject) Object.Instantiate(this.horsePrefab);
        horseObject.transform.parent = Game.level.transform;
        this.horse = horseObject.GetComponentInChildren<RidingHorse>();
        this.horseCamera = this.horse.GetComponentInChildren<Camera>();
        this.horseCamera.gameObject.SetActive(true);
        this.horse.walkArea = this.walkArea;
        // The main camera is switched off while the horse camera renders.
        this.mainCamera.gameObject.SetActive(false);
    }

    private void RemoveHorse()
    {
        if (this.horse != null)
            Object.DestroyImmediate(this.horse.gameObject.transform.parent.gameObject, true);
        this.horse = null;
        this.horseCamera = null;
        // Relies on mainCamera having been stored in Start.
        this.mainCamera.gameObject.SetActive(true);
    }

    public GateChallenge GetChallange()
    {
        return this.challenge;
    }

    public static GameObject GetChallengePrefab(int _index)
    {
        return (GameObject) RidingHall.prefabs[_index];
    }

    public static int GetNumChallenges()
    {
        // Counts array slots, including ones left null by FindChallenges.
        return RidingHall.prefabs.Length;
    }

    public void ShowChallengeOverview()
    {
        MenuController.ClosePopup();
        Game.GetMenuController().ShowPopup(PopupType.ChallengeOverview, PopupBehavior.ReopenIfAlreadyPresent);
    }

    public void OnEndRiding(EventInfo _info)
    {
        this.DestroyChallenge();
        this.ShowChallengeOverview();
    }

    private void DestroyChallenge()
    {
        if (this.challenge != null)
            Object.DestroyImmediate(this.challenge.gameObject, true);
        this.challenge = null;
        // Removing the horse here means StartChallenge always begins without an old challenge or
        // horse.
        this.RemoveHorse();
    }

    public static GateChallenge GetChallenge(int _id)
    {
        GameObject challengePrefab = RidingHall.GetChallengePrefab(_id);
        // A null slot is reported and yields null instead of calling GetComponent on it.
        if (challengePrefab == null)
        {
            Debug.LogError("challenge is null: " + _id);
            return null;
        }
        return challengePrefab.GetComponent<GateChallenge>();
    }
}
