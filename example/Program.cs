// The start: a console program that plays Unity's part for the game's scripts. It builds the scenes and prefabs in code (Scenes),
// steps the frame loop at 60 frames a second and turns the commands typed on standard input into device input.
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class Example
{
    public static void Main(string[] _args)
    {
        string saveFolder = "saves";
        // the last --saves given wins; a --saves at the very end, with no folder after it, is
        // ignored and "saves" stays
        for (int i = 0; i + 1 < _args.Length; i++)
        {
            if (_args[i] == "--saves")
            {
                saveFolder = _args[i + 1];
            }
        }
        Start(saveFolder);

        string line;
        // stops at "quit", at the end of standard input, or once Host.quitRequested is set
        while (!Host.quitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "quit")
            {
                break;
            }
            if (line != "")
            {
                Console.WriteLine("> " + line);
                try
                {
                    Console.Write(Run(line));
                }
                catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
                {
                    // a missing argument, a non-number or an unknown key name
                    Console.WriteLine("bad command: " + e.Message);
                }
            }
        }
    }

    // a fresh engine with the _main scene loaded, saving into that folder
    public static void Start(string _saveFolder)
    {
        // an existing folder is left as it is
        Directory.CreateDirectory(_saveFolder);
        Host.Reset();
        Application.persistentDataPath = _saveFolder;
        Scenes.Build();
    }

    // one command; answers what it has to say, or nothing
    public static string Run(string _command)
    {
        // runs of spaces count as one; Main passes only trimmed, non-empty lines, so w[0] is
        // always there
        string[] w = _command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "wait":
                Frames(int.Parse(w[1]));
                return "";
            case "click":
                return Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 1);
            case "drag":
                // press at from for a frame, move for steps frames, release at to: from 0 0 to 10
                // 0 in 2 steps presses at 0, moves to 5 and 10 and releases at 10, four frames in
                // all
                Vector3 from = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0), to = new Vector3(float.Parse(w[3]), float.Parse(w[4]), 0);
                int steps = int.Parse(w[5]);
                Host.SetMouse(from, true);
                Frames(1);
                // i runs up to steps, so the last move lands exactly on to; with steps 0 or below
                // the loop never runs and nothing is divided by zero
                for (int i = 1; i <= steps; i++)
                {
                    Host.SetMouse(Vector3.Lerp(from, to, (float)i / steps), true);
                    Frames(1);
                }
                Host.SetMouse(to, false);
                Frames(1);
                return "";
            case "key":
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
                Host.SetKey(key, true);
                // held for the given number of frames, one by default; with 0 no frame sees it
                // held
                Frames(w.Length > 2 ? int.Parse(w[2]) : 1);
                Host.SetKey(key, false);
                return "";
            case "look":
                return Look();
            default:
                return "unknown command: " + w[0] + "\n";
        }
    }

    static void Frames(int _count)
    {
        // a quit asked for part way skips the rest of the frames
        for (int i = 0; i < _count && !Host.quitRequested; i++)
        {
            Host.Frame();
        }
    }

    // a tap on the active object of that name (the nth of them in the scene, or the first); a disabled collider takes no taps
    static string Click(string _name, int _nth)
    {
        GameObject go = null;
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            // counts the matches down from _nth; an _nth of 0 or less never reaches 0, so nothing
            // is found
            if (t.name == _name && --_nth == 0)
            {
                go = t.gameObject;
                break;
            }
        }
        if (go == null)
        {
            return "no active object named " + _name + "\n";
        }
        Collider collider = go.GetComponent<Collider>();
        // an object without a collider still takes the tap
        if (collider != null && !collider.enabled)
        {
            return _name + " takes no taps\n";
        }
        // an object with no OnMouseUpAsButton is not an error
        go.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
        return "";
    }

    // the level, the open popup and each active text, button, bar, mark and counter
    public static string Look()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("level: " + (Game.level != null ? Game.level.name : "none"));
        Popup popup = (Popup)UnityEngine.Object.FindObjectOfType(typeof(Popup));
        s.AppendLine("popup: " + (popup != null ? popup.type.ToString() : "none"));
        s.AppendLine("camera: " + (Camera.main != null ? Camera.main.name : "none"));
        if (NewsSystem.IsVisible())
        {
            s.AppendLine("news: shown");
        }
        foreach (UIElement e in UnityEngine.Object.FindObjectsOfType(typeof(UIElement)))
        {
            if (e is UITextField)
            {
                s.AppendLine("  text " + e.name + ": " + ((UITextField)e).text);
            }
            else if (e is UIButton)
            {
                s.AppendLine("  button " + e.name + ": " + ((UIButton)e).GetState());
            }
            else if (e is UIProgressBar)
            {
                s.AppendLine("  bar " + e.name + ": " + ((UIProgressBar)e).fill.ToString("0.00"));
            }
            else if (e.GetType() == typeof(UIElement) && e.transform.childCount == 0)
            {
                s.AppendLine("  mark " + e.name);
            }
        }
        foreach (ReadCounter c in UnityEngine.Object.FindObjectsOfType(typeof(ReadCounter)))
        {
            // a hidden badge reads as 0 whatever text it still holds
            s.AppendLine("  counter " + c.name + ": " + (c.badge.gameObject.activeSelf ? c.badge.text : "0"));
        }
        return s.ToString();
    }
}
