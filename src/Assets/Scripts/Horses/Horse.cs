/*
 * Serializable save entry for one horse: slot, type, name, equipped item ids, per-minigame info
 * and energy. The energy setter clamps to 0..MAX_ENERGY and sets Game.pendingEnergyParticle
 * whenever energy rises while below the maximum; IngameUI consumes that flag.
 */
using System;
using UnityEngine;

[Serializable]
public class Horse
{
    public int slot;
    public HorseType horseType;
    public string horseName;
    public int[] equippedItems;
    public MinigameInfo[] minigames;
    [SerializeField]
    private float m_energy;
    public static float MAX_ENERGY = 100f;

    public Horse()
    {
        this.minigames = MinigameInfo.InitDefaultArray();
    }

    public float energy
    {
        get
        {
            return this.m_energy;
        }
        set
        {
            // Example: going from 95 to 120 sets the flag and stores 100; once at 100, raising it
            // again does not set the flag.
            if (value > this.m_energy && this.m_energy < Horse.MAX_ENERGY)
                Game.pendingEnergyParticle = true;
            this.m_energy = Mathf.Clamp(value, 0.0f, Horse.MAX_ENERGY);
        }
    }
}
