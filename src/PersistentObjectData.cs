/*
 * Holds the player's saved settings, purchases and level progress, marked Serializable so it can
 * be stored. The constructor sets the defaults: ads on, full volume, free user type and a zeroed
 * level grid. resetProgress rebuilds only that grid and keeps purchases and settings.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PersistentObjectData
{
    public PersistentObjectData()
    {
        allowAds = true;
        skipIntro = false;
        // The first car counts as owned by default.
        boughtCars = new List<bool> { true };
        boughtPacks = new List<bool> { true, true, true, true, true };
        musicVolume = 1f;
        soundVolume = 1f;
        analyticsUserType = USER_FREE;

        // Track levels active state for each pack
        activeLevels = new List<List<int>>();
        // With maxPacks 1 and maxLevels 10, this gives one list of ten zeros.
        for (int i = 0; i < maxPacks; i++)
        {
            activeLevels.Add(new List<int>());
            for (int j = 0; j < maxLevels; j++)
            {
                activeLevels[i].Add(0);
            }
        }
    }

    public void initialize()
    {
    }

    public void resetProgress()
    {
        // New lists replace the old grid, so any outside references to the old lists keep their
        // old values.
        activeLevels = new List<List<int>>();
        for (int i = 0; i < maxPacks; i++)
        {
            activeLevels.Add(new List<int>());
            for (int j = 0; j < maxLevels; j++)
            {
                activeLevels[i].Add(0);
            }
        }
    }

    public bool allowAds { get; set; }
    public bool skipIntro { get; set; }
    public List<bool> boughtCars { get; set; }
    public List<bool> boughtPacks { get; set; }
    public List<List<int>> activeLevels { get; set; }
    public float musicVolume { get; set; }
    public float soundVolume { get; set; }
    public String analyticsUserType { get; set; }

    public const int maxPacks = 1;
    public const int maxLevels = 10;
    public const String USER_FREE = "Free";
    public const String USER_PAID = "Paid";
}
