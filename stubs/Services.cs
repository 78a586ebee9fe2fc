// Stand-ins for the outside services the game calls: the Flurry and Adjust analytics (they log the event) and the game maker's
// news service (it shows and hides its overlay; no server, no banners).
using UnityEngine;

public static class FlurryHandler
{
    public static void LogEvent(string _event)
    {
        Debug.Log("flurry event: " + _event);
    }
}

public static class AdjustIoHandler
{
    public static void LogCustomEvent(string _event)
    {
        Debug.Log("adjust event: " + _event);
    }
}

public static class NewsSystem
{
    internal static bool visible;

    public static void ShowNews(bool _show)
    {
        visible = _show;
        Debug.Log(_show ? "news shown" : "news hidden");
    }

    public static bool IsVisible()
    {
        return visible;
    }

    // the banner a news list shows first; the stand-in has none
    public static GameObject GetBanner()
    {
        return null;
    }
}
