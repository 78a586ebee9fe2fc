/*
 * Shows one achievement's localized name and turns its completed mark on only when the save's
 * completed ids contain that achievement's id.
 */
using UnityEngine;

public class AchievementElement : ScrollableListElement
{
    public UITextField nameText;
    public UIElement completedMark;

    public void Setup(Achievement _achievement)
    {
        nameText.SetLocalizedText(_achievement.nameLocaId);

        bool completed = System.Array.IndexOf(Game.GetSaveData().achievementData.completedAchievements, _achievement.id) >= 0;
        Utils.SetActiveRecursively(completedMark.gameObject, completed);
    }
}
