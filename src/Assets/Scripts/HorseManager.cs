using UnityEngine;

public class HorseManager : MonoBehaviour
{
    private static HorsePrefab[] horsePrefabs;

    /// <summary>
    /// gives user free premium horse if he has no premium horse
    /// </summary>
    public static void CheckPremiumHorse()
    {
        // helps new players to see the premium horses, he will get them every time he starts a new game
        // this could be based on a timer or events, but since the premium stuff is not really well implemented yet, this will do the job.
        SaveData saveData = Game.GetSaveData();

        // player has only standard horse
        if (saveData.horses.Length == 1)
        {
            // give him a free premium horse
            AddHorse(HorseType.BigWhiteHorse);

            // After AddHorse the count is 2, so the two-horse check below also runs in this same
            // call.
            InfoTextPopup popup = InfoTextPopup.ShowPopup();
            popup.Setup(Portrait.Farm, "FREE_HORSE_ENABLED");
        }

        if (saveData.horses.Length == 2)
        {
            if (Game.IsProductAvailable(InAppType.PinkHorse))
            {
                Debug.LogWarning("horse inapp purchase is disabled!");
            }
        }
    }

    public static Horse GetHorse()
    {
        SaveData data = Game.GetSaveData();

        if (data.horses == null || data.horses.Length == 0)
        {
            Debug.LogError("no horses!");
            return null;
        }

        // activeHorseSlot is not range checked here; only SelectHorse clamps it.
        return data.horses[data.activeHorseSlot];
    }

    public static void SelectHorse(int _slot)
    {
        SaveData data = Game.GetSaveData();
        // Example: with 3 horses, slot 5 becomes 2 and slot -1 becomes 0. With no horses the
        // result is -1.
        _slot = Mathf.Max(0, _slot);
        _slot = Mathf.Min(_slot, data.horses.Length - 1);
        data.activeHorseSlot = _slot;
    }

    /// <summary>
    /// get horse prefab available in selection screen, for preview (animations already run)
    /// </summary>
    /// <param name="_slot"></param>
    /// <returns></returns>
    public static HorsePrefab GetHorsePrefabForSlot(int _slot)
    {
        SaveData data = Game.GetSaveData();

        // safe this call for unexistant horse slot
        if (_slot < data.horses.Length)
        {
            Horse horse = data.horses[_slot];

            return GetHorsePrefab(horse.horseType);
        }

        return null;
    }

    /// <summary>
    /// get the currently selected horse prefab available in selection screen, for preview (animations already run)
    /// </summary>
    public static HorsePrefab GetCurrentHorseModel()
    {
        SaveData data = Game.GetSaveData();
        return GetHorsePrefabForSlot(data.activeHorseSlot);
    }

    public static HorsePrefab GetHorsePrefab(HorseType _horseType)
    {
        for (int horseIx = 0; horseIx < horsePrefabs.Length; horseIx++)
        {
            // Entries stay null where a loaded resource had no HorsePrefab component. When two
            // prefabs share a horseType, the first one found wins.
            if (horsePrefabs[horseIx] != null && _horseType == horsePrefabs[horseIx].horseType)
            {
                return horsePrefabs[horseIx];
            }
        }

        Debug.LogError("no horse prefab found for horsetype: " + _horseType);
        return null;
    }

    public static void FindHorses()
    {
        Object[] prefabs = Resources.LoadAll("horses");

        // The array is sized to every loaded object so indices match the resource list. The cast
        // below requires every object under "horses" to be a GameObject.
        horsePrefabs = new HorsePrefab[prefabs.Length];

        for (int prefabIx = 0; prefabIx < prefabs.Length; prefabIx++)
        {
            Debug.Log("horse prefab: " + prefabs[prefabIx]);

            // get horse info and save it
            HorsePrefab horsePrefab = ((GameObject)prefabs[prefabIx]).GetComponent<HorsePrefab>();

            if (horsePrefab == null)
            {
                Debug.LogError("horse prefab has no HorsePrefab component attached: " + prefabs[prefabIx]);
            }
            else
            {
                horsePrefabs[prefabIx] = horsePrefab;
            }
        }
    }

    private static Horse CreateHorse(HorseType _horseType)
    {
        Horse horse = new Horse();
        horse.horseType = _horseType;
        HorsePrefab horsePrefab = GetHorsePrefab(horse.horseType);
        // A prefab must exist for the type; GetHorsePrefab returns null otherwise.
        horse.horseName = horsePrefab.horseName;
        horse.equippedItems = DecoManager.GetDefaultEquipment();

        return horse;
    }

    public static Horse AddHorse(HorseType _horseType)
    {
        SaveData data = Game.GetSaveData();

        // save horse array (init savegame)
        if (data.horses == null)
        {
            // The array grows by one per call, and the new horse's slot equals its index. Example:
            // 2 horses become 3, and the new one gets slot 2.
            data.horses = new Horse[1];
        }
        else
        {
            // save horse array 
            Horse[] horses = new Horse[data.horses.Length + 1];

            // copy horses
            for (int horseIx = 0; horseIx < data.horses.Length; horseIx++)
            {
                horses[horseIx] = data.horses[horseIx];
            }

            data.horses = horses;
        }
        
        Horse horse = CreateHorse(_horseType);

        int newHorseIx = data.horses.Length - 1;
        horse.slot = newHorseIx;
        data.horses[newHorseIx] = horse;

        return horse;
    }
}
