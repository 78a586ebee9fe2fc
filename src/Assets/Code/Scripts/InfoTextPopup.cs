/*
 * Shows an info popup with a localized text and one of four portrait textures, used both to
 * introduce a minigame and to list achievements that are waiting to be shown. ShowPopup opens the
 * popup through the menu controller and returns its component, and Setup or the static helpers
 * then fill it. ShowMinigameMessage disables the stroke minigame while the popup is open, and
 * OnCloseSelf turns it back on before running the callback or closing the popup. Pending
 * achievement ids are read from the achievement system, each is turned into one element by its own
 * coroutine, and the pending list is then cleared.
 */
using System.Collections;
using UnityEngine;

public class InfoTextPopup : MonoBehaviour
{
    /// <summary>
    /// Only ShowMinigameMessage sets this; OnCloseSelf re-enables the minigame only when it is
    /// non-null.
    /// </summary>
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
        // Concatenating the enum appends its name to the key, so each minigame type picks its own
        // localized intro text.
        infoTextPopup.Setup(Portrait.Stable, "NPC_Minigame" + infoTextPopup.strokeGame.currentVariation.minigameType);
    }

    public static void ShowAchievementsIfRequired()
    {
        if (AchievementSystem.GetInstance().pendingIds.Count == 0)
        {
            Debug.Log("no new achievements - popup is not necessary");
        }
        else
        {
            Popup popup = Game.GetMenuController().GetPopup();
            // An already open popup is reused instead of opening a second one; if that popup has
            // no InfoTextPopup component, the method returns and the pending ids stay queued.
            InfoTextPopup infoTextPopup = popup == null ? InfoTextPopup.ShowPopup() : popup.GetComponent<InfoTextPopup>();
            if (infoTextPopup == null)
                return;
            infoTextPopup.text.SetLocalizedText("ACHIEVEMENT_NOTIFY");
            infoTextPopup.ShowPendingAchievements();
        }
    }

    private void ShowPendingAchievements()
    {
        AchievementSystem achievementSystem = AchievementSystem.GetInstance();
        if (achievementSystem.pendingIds.Count > 0)
        {
            // With no completed achievement in the save data, the tutorial text and the farm
            // portrait replace the notify text set by the caller.
            if (Game.GetSaveData().achievementData.completedAchievements.Length == 0)
            {
                Debug.LogError("first achievement");
                this.text.SetLocalizedText("ACHIEVEMENT_TUTORIAL");
                this.SetPortrait(Portrait.Farm);
            }
            // Each id gets its own coroutine, and the id is passed by value, so clearing the list
            // right after does not affect the elements still to be created.
            foreach (int id in achievementSystem.pendingIds)
                this.StartCoroutine(this.ShowAchievementDelayed(id));
        }
        // The list is cleared after the loop, not inside it, because changing it during the
        // foreach would throw; it is cleared even when nothing was pending.
        achievementSystem.pendingIds.Clear();
    }

    public IEnumerator ShowAchievementDelayed(int _id)
    {
        // The element is created only when the coroutine resumes after this short wait, not within
        // the call that started it.
        yield return new WaitForSeconds(0.01f);
        Achievement achievement = AchievementSystem.GetInstance().GetAchievement(_id);
        AchievementElement achievementElement = (AchievementElement) Object.Instantiate(this.elementPrefab);
        achievementElement.transform.parent = this.achievementContainer;
        achievementElement.Setup(achievement);
    }

    private void SetPortrait(Portrait _portrait)
    {
        // Any value other than Riding, Stable or SaddleHouse falls through to the farm portrait.
        switch (_portrait)
        {
            case Portrait.Riding:
                this.portrait.texture = this.portraitRiding;
                break;
            case Portrait.Stable:
                this.portrait.texture = this.portraitStable;
                break;
            case Portrait.SaddleHouse:
                this.portrait.texture = this.portraitSaddleHouse;
                break;
            default:
                this.portrait.texture = this.portraitFarm;
                break;
        }
    }

    /// <summary>
    /// The minigame is re-enabled before the callback runs, so a callback that opens another popup
    /// still finds the minigame active again.
    /// </summary>
    public void OnCloseSelf(EventInfo _info)
    {
        if (this.strokeGame != null)
            this.strokeGame.enabled = true;
        if (this.callback != null)
            this.callback();
        else
            MenuController.ClosePopup();
    }
}
