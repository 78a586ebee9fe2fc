using System.Collections;
using UnityEngine;

public class InfoTextPopup : MonoBehaviour
{
    private StrokeMinigame strokeGame;
    public GUITexture portrait;
    public Texture2D portraitStable;
    public Texture2D portraitRiding;
    public Texture2D portraitSaddleHouse;
    public Texture2D portraitFarm;
    public UITextField text;
    public AchievementElement elementPrefab;
    public Transform achievementContainer;
    [HideInInspector]
    public InfoTextPopup.Del callback;

    public delegate void Del();

    public static InfoTextPopup ShowPopup()
    {
        MenuController menuController = Game.GetMenuController();
        menuController.ShowPopup(PopupType.InfoText, PopupBehavior.ReopenIfAlreadyPresent);
        return menuController.GetPopup().GetComponent<InfoTextPopup>();
    }

    public void Setup(Portrait _portrait, string _locaId)
    {
        this.text.SetLocalizedText(_locaId);
        this.SetPortrait(_portrait);
    }

    public static void ShowMinigameMessage()
    {
        InfoTextPopup infoTextPopup = InfoTextPopup.ShowPopup();
        infoTextPopup.strokeGame = (StrokeMinigame) Object.FindObjectOfType(typeof (StrokeMinigame));
        infoTextPopup.strokeGame.enabled = false;
        string str = "NPC_Minigame" + (object) infoTextPopup.strokeGame.currentVariation.minigameType;
        infoTextPopup.Setup(Portrait.Stable, str);
    }

    public static void ShowAchievementsIfRequired()
    {
        AchievementSystem instance = AchievementSystem.GetInstance();
        if (instance.pendingIds.Count == 0)
        {
            Debug.Log((object) "no new achievements - popup is not necessary");
        }
        else
        {
            Popup popup = Game.GetMenuController().GetPopup();
            InfoTextPopup infoTextPopup = (Object) popup == (Object) null ? InfoTextPopup.ShowPopup() : popup.GetComponent<InfoTextPopup>();
            if (!((Object) infoTextPopup != (Object) null))
                return;
            infoTextPopup.text.SetLocalizedText("ACHIEVEMENT_NOTIFY");
            infoTextPopup.AchievementStuff();
        }
    }

    private void AchievementStuff()
    {
        AchievementSystem instance = AchievementSystem.GetInstance();
        if (instance.pendingIds.Count > 0)
        {
            int length = Game.GetSaveData().achievementData.completedAchievements.Length;
            if (length == 0)
            {
                Debug.LogError((object) "first achievement");
                this.text.SetLocalizedText("ACHIEVEMENT_TUTORIAL");
                this.SetPortrait(Portrait.Farm);
            }
            foreach (int index in instance.pendingIds)
                this.StartCoroutine(this.ShowAchievementDelayed(index));
        }
        instance.pendingIds.Clear();
    }

    public IEnumerator ShowAchievementDelayed(int _id)
    {
        yield return (object) new WaitForSeconds(0.01f);
        Achievement achievement = AchievementSystem.GetInstance().GetAchievement(_id);
        AchievementElement achievementElement = (AchievementElement) Object.Instantiate((Object) this.elementPrefab);
        achievementElement.transform.parent = this.achievementContainer;
        achievementElement.Setup(achievement);
    }

    private void SetPortrait(Portrait _portrait)
    {
        switch (_portrait)
        {
            case Portrait.Riding:
                this.portrait.texture = (Texture) this.portraitRiding;
                break;
            case Portrait.Stable:
                this.portrait.texture = (Texture) this.portraitStable;
                break;
            case Portrait.SaddleHouse:
                this.portrait.texture = (Texture) this.portraitSaddleHouse;
                break;
            default:
                this.portrait.texture = (Texture) this.portraitFarm;
                break;
        }
    }

    public void OnCloseSelf(EventInfo _info)
    {
        if ((Object) this.strokeGame != (Object) null)
            this.strokeGame.enabled = true;
        if (this.callback != null)
            this.callback();
        else
            MenuController.ClosePopup();
    }
}
