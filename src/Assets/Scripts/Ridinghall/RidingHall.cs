using UnityEngine;

public class RidingHall : HouseInside
{
    private static UnityEngine.Object[] prefabs;
    public ChallengeGroup challengeGroup;
    public BoxCollider walkArea;
    public GameObject horsePrefab;
    public string firstVisitLocaId;
    private RidingHorse horse;
    private Camera horseCamera;
    private Camera mainCamera;
    private GateChallenge challenge;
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
            infoTextPopup.callback = new InfoTextPopup.Del(this.ShowChallengeOverview);
            saveData.hasSeenRiding[index] = true;
            if (this.challengeGroup == ChallengeGroup.Freeride || this.challengeGroup == ChallengeGroup.FreerideBeach)
            {
                saveData.hasSeenRiding[2] = true;
                saveData.hasSeenRiding[4] = true;
            }
        }
        else
            this.ShowChallengeOverview();
    }

    public override void OnBack()
    {
        if ((Object) this.challenge == (Object) null)
        {
            Popup popup = Game.GetMenuController().GetPopup();
            if ((Object) popup != (Object) null && popup.type == PopupType.ChallengeResults)
            {
                Debug.LogError((object) "TODO: check if this can happen at all...");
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
            MenuController.ClosePopup();
            this.OnEndRiding((EventInfo) null);
        }
    }

    protected void OnDestroy()
    {
        base.OnDestroy();
        if ((Object) this.mainCamera != (Object) null)
            this.mainCamera.gameObject.SetActive(true);
        if ((Object) this.horseCamera != (Object) null)
            this.horseCamera.gameObject.SetActive(false);
        if (!((Object) this.challenge != (Object) null))
            return;
        Object.DestroyImmediate((Object) this.challenge, true);
    }

    public static void FindChallenges()
    {
        UnityEngine.Object[] objArray = Resources.LoadAll(RidingHall.challengePath);
        RidingHall.prefabs = new UnityEngine.Object[objArray.Length];
        for (int index = 0; index < objArray.Length; ++index)
        {
            GateChallenge component = ((GameObject) objArray[index]).GetComponent<GateChallenge>();
            if ((Object) component == (Object) null)
                Debug.LogError((object) ("challenge has no GateChallange component attached: " + (object) objArray[index]));
            else
                RidingHall.prefabs[component.id] = objArray[index];
        }
    }

    public void StartChallenge(int _index)
    {
        this.DestroyChallenge();
        Resources.UnloadUnusedAssets();
        this.CreateHorse();
        GameObject challengePrefab = RidingHall.GetChallengePrefab(_index);
        GameObject gameObject = (GameObject) Object.Instantiate((Object) challengePrefab);
        this.challenge = gameObject.GetComponent<GateChallenge>();
        this.challenge.transform.parent = Game.level.transform;
    }

    private void CreateHorse()
    {
        GameObject gameObject = (GameObject) Object.Instantiate((Object) this.horsePrefab);
        gameObject.transform.parent = Game.level.transform;
        this.horse = gameObject.GetComponentInChildren<RidingHorse>();
        this.horseCamera = this.horse.GetComponentInChildren<Camera>();
        this.horseCamera.gameObject.SetActive(true);
        this.horse.walkArea = this.walkArea;
        this.mainCamera.gameObject.SetActive(false);
    }

    private void RemoveHorse()
    {
        if ((Object) this.horse != (Object) null)
            Object.DestroyImmediate((Object) this.horse.gameObject.transform.parent.gameObject, true);
        this.horse = (RidingHorse) null;
        this.horseCamera = (Camera) null;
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
        if ((Object) this.challenge != (Object) null)
            Object.DestroyImmediate((Object) this.challenge.gameObject, true);
        this.challenge = (GateChallenge) null;
        this.RemoveHorse();
    }

    public static GateChallenge GetChallenge(int _id)
    {
        GameObject challengePrefab = RidingHall.GetChallengePrefab(_id);
        if ((Object) challengePrefab == (Object) null)
        {
            Debug.LogError((object) ("challenge is null: " + (object) _id));
            return (GateChallenge) null;
        }
        return challengePrefab.GetComponent<GateChallenge>();
    }
}
