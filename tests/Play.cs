// The example's scenes and frame loop, started fresh for each test in a save folder of its own, driven by the example's commands.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh game in its own save folder, with console output captured in log.
/// Console and game state are process-wide, so the assembly runs tests one at a time.
/// </summary>
public abstract class Play : IDisposable
{
    /// <summary>
    /// A new GUID per test keeps save files apart. Dispose deletes the folder.
    /// </summary>
    protected readonly string saves = Path.Combine(Path.GetTempPath(), "horsegame-tests", Guid.NewGuid().ToString("N"));
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Play()
    {
        Console.SetOut(log);
        Example.Start(saves);
    }

    public void Dispose()
    {
        // The console is restored before the folder goes, so a failed delete still leaves output
        // working.
        Console.SetOut(console);
        Directory.Delete(saves, true);
    }

    // runs the commands, one a line; answers the last look
    protected string Run(string _commands)
    {
        string answer = "";
        // Blank lines and surrounding spaces are dropped. The answer is the last command's output,
        // which is "" if there are no commands.
        foreach (string line in _commands.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            answer = Example.Run(line);
        }
        return answer;
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        // Gives null when no such object exists, which the tests assert on.
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    protected static SaveData Data
    {
        get { return Game.GetSaveData(); }
    }

    // the save file as written
    protected SaveData Saved(string _file = "slot1.sav")
    {
        // Read back from disk, unlike Data, which is the live save in memory.
        return (SaveData)SaveGameManager.LoadSaveGame(_file, typeof(SaveData));
    }

    protected static int Count(string _text, string _part)
    {
        // Escaped so that parts such as "DecoItem(Clone)" count literally.
        return Regex.Matches(_text, Regex.Escape(_part)).Count;
    }

    // a new game in slot 1, at the farm, its welcome message closed
    protected string NewGame()
    {
        return Run("wait 5\nclick PlayButton\nwait 10\nclick ContinueButton\nwait 30\nlook");
    }

    // from the farm into the stable, to that box's minigame selection
    protected string EnterStable(int _box = 0)
    {
        return Run("click house_stable\nwait 10\nclick ContinueButton\nclick box_" + _box + "\nwait 70\nlook");
    }

    // from the minigame selection, a groom game stroked to its end
    protected string Groom()
    {
        return Run("click GroomButton\nwait 70\nclick ContinueButton\ndrag 300 384 700 384 40\ndrag 300 384 700 384 40\nwait 5\nlook");
    }

    // from the farm into a hall with that much energy, to its challenge overview
    protected string EnterHall(string _house = "house_ridinghall", float _energy = 100)
    {
        // Energy is set before entering, because starting a ride costs energy.
        HorseManager.GetHorse().energy = _energy;
        return Run("click " + _house + "\nwait 100\nclick ContinueButton\nwait 30\nlook");
    }

    // from the overview, the nth challenge ridden at that gear for some frames
    protected string Ride(int _slot, int _gear = 3, int _frames = 350)
    {
        return Run("click ChallengeSlot(Clone) " + _slot + "\nwait 2\nclick gear" + _gear + "\nwait " + _frames + "\nlook");
    }
}
