/*
 * Static helpers for activating a whole tree, tracking the finger through the mouse, opening a
 * link by platform, and formatting times and int arrays.
 */
using System;
using UnityEngine;

public static class Utils
{
    // the finger's current screen position
    public static Vector2 fingerPos;

    // the object and every descendant, inactive ones included
    public static void SetActiveRecursively(GameObject _object, bool _active)
    {
        _object.SetActive(_active);
        foreach (Transform child in _object.transform)
        {
            SetActiveRecursively(child.gameObject, _active);
        }
    }

    public static void UpdateFingerPos()
    {
        fingerPos = Input.mousePosition;
    }

    public static void OpenFBLink(string _appUrl, string _browserUrl)
    {
        bool onDevice = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
        // Android and iPhone players open the app link; every other platform opens the browser
        // link.
        Application.OpenURL(onDevice ? _appUrl : _browserUrl);
    }

    // e.g. 65.25 -> "1:05.25"
    public static string GetFormattedTime(float _seconds)
    {
        int hundredths = Mathf.RoundToInt(_seconds * 100f);
        // 65.25 s is 6525 hundredths: 6525 / 6000 = 1 minute, 6525 / 100 % 60 = 5 seconds, 6525 %
        // 100 = 25.
        return string.Format("{0}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
    }

    public static string IntArrayToString(int[] _array)
    {
        return "[" + string.Join(", ", Array.ConvertAll(_array, x => x.ToString())) + "]";
    }
}
