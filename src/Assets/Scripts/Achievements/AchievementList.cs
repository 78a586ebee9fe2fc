using UnityEngine;

// the Achievements popup's list
public class AchievementList : ScrollableList
{
    public AchievementElement elementPrefab;

    protected void Start()
    {
        AchievementSystem system = AchievementSystem.GetInstance();

        // the counters may have grown since the last check (the achievement button itself counts)
        system.UpdateAchievements();
        // the list shows them, no need to announce them later
        system.pendingIds.Clear();

        foreach (Achievement achievement in system.achievements)
        {
            AchievementElement element = (AchievementElement)AddElement(elementPrefab);
            element.Setup(achievement);
        }
    }
}
