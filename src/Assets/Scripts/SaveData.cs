/*
 * Serializable save state for one slot: name, XP, money, horses, per-challenge records,
 * seen-message flags, achievement data and deco purchases. SavegameMigration repairs arrays and
 * fields that older or incomplete saves lack; Game.StartPlaying calls it right after loading.
 * AddXp turns each level gained into one coin and saves. Challenge records and unlock flags grow
 * on demand as new ids appear.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveData : ISaveGame
{
    public string name = "noname";

    /// <summary>
    /// Changed through AddXp, which also pays a coin for each level gained.
    /// </summary>
    public int m_xp = 0;

    public int m_money = 0;

    /// <summary>
    /// Guards the one-time level-money grant in SavegameMigration.
    /// </summary>
    public bool hasGotLevelMoney = false;

    // each horse has its own cooldown, stamina etc.
    public Horse[] horses;

    // selected horse of 'horses' array
    public int activeHorseSlot = 0;

    // challenge idx -> riding info (cached values)
    public RidingChallengeInfo[] riding = new RidingChallengeInfo[0];

    /// <summary>
    /// Indexed by challenge id; UnlockChallenge grows it, and it stays null in saves without it
    /// until migration or the first unlock.
    /// </summary>
    public bool[] unlockedChallenges;

    /// <summary>
    /// Sized to ChallengeGroup.COUNT; migration resizes it when a saved array has a different
    /// length.
    /// </summary>
    public bool[] hasSeenRiding = new bool[(int)ChallengeGroup.COUNT];

    public bool hasSeenStable = false;

    public bool hasSeenEnergyFullMessage = false;

    public bool hasSeenWelcomeMessage = false;

    // shows a message the first time you want to open the shop
    public bool hasSeenShopMessage = false;

    // when the user has seen the decorations, he has purchased at least one
    public bool hasPurchasedDecoItem = false;

    public bool hasSeenSaddleHouseUnlockMessage = false;

    // a page when you enter the saddle building indicataing, now you can ride with skill
    public bool saddleHouseUnlocked = false;

    public AchievementData achievementData;

    public int[] purchasedDecoIds = new int[0];

    public int highestKnownDecoId = 0;

    /// <summary>
    /// Every step checks its condition before changing anything, so later calls change nothing
    /// further.
    /// </summary>
    public void SavegameMigration()
    {
        if (hasSeenRiding.Length != (int)ChallengeGroup.COUNT)
        {
            Debug.LogWarning("savegame migration: updating hasSeenRiding");

            // Example: a saved length of 3 with COUNT 5 keeps the first three values, and the last
            // two start false.
            bool[] newHasSeenRiding = new bool[(int)ChallengeGroup.COUNT];
            for (int ix = 0; ix < hasSeenRiding.Length; ix++)
            {
                newHasSeenRiding[ix] = hasSeenRiding[ix];
            }
            hasSeenRiding = newHasSeenRiding;
        }

        // version < 1.3 has no unlock challenge array, only way to find out is that xp is > 0
        if (unlockedChallenges == null && m_xp > 0)
        {
            Debug.LogWarning("savegame migration: updating unlockedChallengeIds");
            UnlockChallengesByXP();
        }

        if (this.achievementData == null)
        {
            Debug.Log("savegame migration: achievementData");
            this.achievementData = new AchievementData();
        }

        if (this.achievementData.completedAchievements == null)
        {
            Debug.Log("savegame migration: completedAchievements");
            this.achievementData.completedAchievements = new int[0];
        }

        // Grows the counts to MinigameType.COUNT and keeps the existing values; a null array
        // starts all zeros.
        if (this.achievementData.strokeGameCounts == null || this.achievementData.strokeGameCounts.Length < (int)MinigameType.COUNT)
        {
            Debug.Log("savegame migration: strokeGameCount");
            int[] newStrokeGameCounts = new int[(int)MinigameType.COUNT];
            for (int ix = 0; this.achievementData.strokeGameCounts != null && ix < this.achievementData.strokeGameCounts.Length; ix++)
            {
                newStrokeGameCounts[ix] = this.achievementData.strokeGameCounts[ix];
            }
            this.achievementData.strokeGameCounts = newStrokeGameCounts;
        }

        if (purchasedDecoIds == null)
        {
            Debug.Log("savegame migration: purchasedDecoIds");
            purchasedDecoIds = new int[0];
        }

        // this happens when decolets are added
        int currentEquippableDecoCount = (int)DecoTab.All;
        for (int horseIx = 0; horses != null && horseIx < horses.Length; horseIx++)
        {
            Horse horse = horses[horseIx];
            // A short or missing equipment array is replaced entirely by the defaults, not
            // extended.
            if (horse.equippedItems == null || horse.equippedItems.Length < currentEquippableDecoCount)
            {
                Debug.Log("savegame migration: equippedItems");
                horse.equippedItems = DecoManager.GetDefaultEquipment();
            }
        }

        if (!hasGotLevelMoney)
        {
            // Grants one coin per level already reached. Example: XP at level 4 adds 4 coins once.
            int levelMoney = XP.GetLevelFromXp(m_xp);
            AddMoney(levelMoney);
            hasGotLevelMoney = true;
            Debug.Log("savegame migration: hosGotLvelMoney. Added money: " + levelMoney);
        }
    }

    public int GetXp()
    {
        return m_xp;
    }

    /// <summary>
    /// Example: going from level 2 to level 4 adds 2 coins. Every call saves, though Game.Save
    /// writes only while ingame. The particle flag is set only for positive deltas.
    /// </summary>
    public void AddXp(int _delta)
    {
        int oldLevel = XP.GetLevelFromXp(m_xp);

        m_xp += _delta;

        int newLevel = XP.GetLevelFromXp(m_xp);

        if (newLevel > oldLevel)
        {
            Debug.Log("user has reached new level... so give him a coin");
            AddMoney(newLevel - oldLevel);
        }

        Game.Save();

        if (_delta > 0)
        {
            Game.pendingXPParticle = true;
        }
    }

    public int GetMoney()
    {
        return m_money;
    }

    public void AddMoney(int _delta)
    {
        m_money += _delta;
    }

    /// <summary>
    /// Searches by id; an unknown id appends a new record with only its id set, so each call with a
    /// new id grows riding by one.
    /// </summary>
    public RidingChallengeInfo GetChallengeInfo(int _challengeId)
    {
        for (int i = 0; i < riding.Length; i++)
        {
            if (riding[i].id == _challengeId)
            {
                return riding[i];
            }
        }

        RidingChallengeInfo[] temp = new RidingChallengeInfo[riding.Length + 1];
        for (int i = 0; i < riding.Length; ++i)
        {
            temp[i] = riding[i];
        }
        RidingChallengeInfo result = new RidingChallengeInfo();
        result.id = _challengeId;
        temp[temp.Length - 1] = result;
        riding = temp;

        return result;
    }

    /// <summary>
    /// Challenges that need no unlock are always open; otherwise a null array, an id past the end
    /// or a false entry all mean locked.
    /// </summary>
    public bool IsChallengeUnlocked(GateChallenge _challenge)
    {
        if (!_challenge.needsUnlock)
        {
            return true;
        }

        int id = _challenge.id;
        if (unlockedChallenges == null)
        {
            return false;
        }
        if (unlockedChallenges.Length <= id)
        {
            return false;
        }
        if (!unlockedChallenges[id])
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Example: length 3 and id 5 gives a new array of length 6 with indices 0 to 2 copied and
    /// index 5 set true.
    /// </summary>
    public void UnlockChallenge(int _id)
    {
        if (unlockedChallenges == null)
        {
            unlockedChallenges = new bool[_id + 1];
        }
        // copy old array to new one
        else if (unlockedChallenges.Length <= _id)
        {
            bool[] temp = new bool[_id + 1];
            for (int ix = 0; ix < unlockedChallenges.Length; ix++)
            {
                temp[ix] = unlockedChallenges[ix];
            }

            unlockedChallenges = temp;
        }

        unlockedChallenges[_id] = true;
    }

    /// <summary>
    /// we have this for savegame migration 1.2 -> 1.3, before this the challenges were unlocked automatically by achieving xp
    /// </summary>
    private void UnlockChallengesByXP()
    {
        Debug.LogWarning("TODO: unlock challenges by their required XP!");

        // loop though all challenges and check if xp>required xp
        int challengeCount = XP.requiredXP.Length;

        unlockedChallenges = new bool[challengeCount];

        for (int ix = 0; ix < challengeCount; ix++)
        {
            unlockedChallenges[ix] = m_xp >= XP.requiredXP[ix];
        }
    }
}
