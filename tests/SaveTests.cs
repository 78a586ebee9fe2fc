/*
 * Exercises the slot files in the saves folder. A new game writes slot1.sav, the slot list reads
 * each file to show its name and level, delete asks before removing a file, and loading an older
 * or partial save fills in what it lacks. Most tests drive the menus with scripted clicks and
 * waits, then read the written file back with Saved.
 */
using System;
using System.IO;
using Xunit;

public class SaveTests : Play
{
    [Fact]
    public void NewGameWritesTwoHorsesAndShowsTheFarmHud()
    {
        string farm = NewGame();
        SaveData saved = Saved();
        // The first horse is the active one, and the HUD starts at level 1 with one coin.
        Assert.Equal(new[] { HorseType.BigBrownHorse, HorseType.BigWhiteHorse }, Array.ConvertAll(saved.horses, h => h.horseType));
        Assert.Equal(0, saved.activeHorseSlot);
        Assert.Contains("level: _lvl_farm", farm);
        foreach (string hud in new[] { "bar EnergyBar: 0.00", "bar XpBar: 0.00", "text LevelText: 1", "text MoneyText: 1" })
        {
            Assert.Contains(hud, farm);
        }
    }

    [Fact]
    public void SlotListShowsSavesAndLoadsOrStartsThem()
    {
        NewGame();
        Data.AddXp(50);
        string list = Run("click HomeButton\nwait 60\nclick PlayButton\nwait 60\nlook");
        Assert.Contains("text SlotName1: Game 1", list);
        // 50 XP reads back as level 3 in the list.
        Assert.Contains("text Level1: 3", list);
        Assert.Contains("text SlotName2: Empty slot", list);
        Assert.Contains("level: _lvl_farm", Run("click Slot1\nwait 60\nlook"));
        Assert.Equal(50, Data.GetXp());
        Run("click HomeButton\nwait 60\nclick PlayButton\nwait 60\nclick Slot2\nwait 60");
        // Picking an empty slot starts a fresh game named after its slot number and writes it to
        // that slot's file.
        Assert.Equal("Game 2", Saved("slot2.sav").name);
    }

    [Fact]
    public void DeleteAsksAndOnlyYesDeletes()
    {
        NewGame();
        Run("click HomeButton\nwait 60");
        string second = Path.Combine(saves, "slot2.sav");
        // Copying the first save gives slot 2 a save to delete.
        File.Copy(Path.Combine(saves, "slot1.sav"), second);
        Assert.Contains("text ConfirmText: Do you really want to delete", Run("click PlayButton\nwait 60\nclick DeleteSlot2\nwait 2\nlook"));
        Assert.DoesNotContain("ConfirmText", Run("click NoButton\nwait 2\nlook"));
        Assert.True(File.Exists(second));
        string list = Run("click DeleteSlot2\nwait 2\nclick YesButton\nwait 2\nlook");
        Assert.False(File.Exists(second));
        Assert.Contains("text SlotName2: Empty slot", list);
        Assert.Contains("text SlotName1: Game 1", list);
    }

    [Fact]
    public void OldSaveIsBroughtUpToDateOnLoad()
    {
        // The hand-written save has no unlocked challenges, achievements, equipped items or
        // level-money flag, and only two riding entries.
        File.WriteAllText(Path.Combine(saves, "slot1.sav"), "<SaveData><name>Old</name><m_xp>60</m_xp><m_money>2</m_money>"
            + "<horses><Horse><horseType>BigBrownHorse</horseType></Horse></horses>"
            + "<hasSeenRiding><boolean>true</boolean><boolean>false</boolean></hasSeenRiding><hasSeenWelcomeMessage>true</hasSeenWelcomeMessage></SaveData>");
        Assert.Contains("text SlotName1: Old", Run("wait 5\nclick PlayButton\nwait 60\nlook"));
        Assert.Contains("level: _lvl_farm", Run("click Slot1\nwait 60\nlook"));
        Assert.Equal(new[] { true, false, false, false, false }, Data.hasSeenRiding);
        Assert.Equal(new[] { true, true, true, false, false, false, false, false }, Data.unlockedChallenges);
        Assert.Equal(19, Data.achievementData.strokeGameCounts.Length);
        Assert.Empty(Data.achievementData.completedAchievements);
        Assert.Equal(new[] { 0, 1, 2, 3 }, Data.horses[0].equippedItems);
        // Money goes from 2 to 5 and the flag is set, so the coins for levels already reached are
        // paid once on load.
        Assert.Equal(5, Data.GetMoney());
        Assert.True(Data.hasGotLevelMoney);
    }

    [Fact]
    public void MigrationKeepsCurrentValuesAndFillsOnlyWhatIsMissing()
    {
        Run("wait 1");
        SaveData current = new SaveData { m_xp = 60, hasGotLevelMoney = true, unlockedChallenges = new bool[0], achievementData = new AchievementData() };
        current.horses = new[] { new Horse { equippedItems = new[] { 4, 5, 6, 7 } } };
        // With the level-money flag already set, no coins are added. A non-null empty challenge
        // array is kept, and a full set of four equipped items stays as it is.
        current.SavegameMigration();
        Assert.Empty(current.unlockedChallenges);
        Assert.Equal(0, current.GetMoney());
        Assert.Equal(new[] { 4, 5, 6, 7 }, current.horses[0].equippedItems);

        SaveData partial = new SaveData { purchasedDecoIds = null, achievementData = new AchievementData { strokeGameCounts = new[] { 2, 3 }, completedAchievements = null } };
        partial.horses = new[] { new Horse { equippedItems = new[] { 4 } } };
        // The partial save has XP 0 and no flag, so migration pays the single level-1 coin. Its
        // two stroke counts are kept and padded with zeros to 19, null lists become empty, and a
        // one-item equipment array is replaced by the defaults.
        partial.SavegameMigration();
        Assert.Null(partial.unlockedChallenges);
        Assert.Equal(new[] { 2, 3, 0 }, partial.achievementData.strokeGameCounts[0..3]);
        Assert.Equal(19, partial.achievementData.strokeGameCounts.Length);
        Assert.Empty(partial.achievementData.completedAchievements);
        Assert.Empty(partial.purchasedDecoIds);
        Assert.Equal(new[] { 0, 1, 2, 3 }, partial.horses[0].equippedItems);
        Assert.Equal(1, partial.GetMoney());
    }

    [Fact]
    public void MissingOrCorruptedSaveShowsEmptyAndStartsANewGame()
    {
        Assert.Null(Saved("slot3.sav"));
        // A truncated file fails to parse and is treated like a missing one.
        File.WriteAllText(Path.Combine(saves, "slot1.sav"), "<SaveData><m_xp>oops");
        Assert.Null(Saved());
        Assert.Contains("text SlotName1: Empty slot", Run("wait 5\nclick PlayButton\nwait 60\nlook"));
        Assert.Contains("level: _lvl_farm", Run("click Slot1\nwait 60\nlook"));
        Assert.Equal("Game 1", Saved().name);
    }

    [Fact]
    public void ProgressIsSavedAndSavingOutsideAGameIsRefused()
    {
        NewGame();
        Data.AddXp(25);
        Assert.Equal(25, Saved().GetXp());
        Run("click HomeButton\nwait 60");
        File.Delete(Path.Combine(saves, "slot1.sav"));
        // Back in the main menu the save is refused with a log message, and no file is written.
        Game.Save();
        Assert.Contains("cannot save game because we are no longer in the game", log.ToString());
        Assert.Null(Saved());
    }
}
