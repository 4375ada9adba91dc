/*
 * Keeps the player's progress as one JSON string in PlayerPrefs, loaded lazily into a
 * PersistentObjectData and written back after each change. It also holds the current pack, level
 * and car, which the level methods read and advance. Unlocking is a chain: pack 0 is always open,
 * a later pack opens once the previous pack's level 9 has a place above zero, and a level opens
 * when it or its predecessor has one.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using Serialization;

public class DataManager : CustomSingleton<DataManager> {

    private const string PERSISTENT_DATA_TAG = "persistantDataTag";
    private PersistentObjectData _persistentObject;

    public int currentPack;
    public int currentLevel;
    public int currentCar;
	public List<object> sceneParams = new List<object>();


	public void deleteProgress()
	{
		PlayerPrefs.DeleteKey(PERSISTENT_DATA_TAG);
	}

    public Stream generateStreamFromString(string s)
    {
        MemoryStream stream = new MemoryStream();
        StreamWriter writer = new StreamWriter(stream);
        writer.Write(s);
        writer.Flush();
        // Rewinds so the deserializer reads from the start of the written text.
        stream.Position = 0;
        return stream;
    }

    public PersistentObjectData persistentObject
    {
        get
        {
            // Loaded once and then cached, so edits through this object reach PlayerPrefs only via
            // saveProgress.
            if (_persistentObject == null)
            {
                string persistentObjectJSON = PlayerPrefs.GetString(PERSISTENT_DATA_TAG);
                if (!string.IsNullOrEmpty(persistentObjectJSON))
                {
                    using (Stream inputStreamJSON = generateStreamFromString(persistentObjectJSON))
                        _persistentObject = (PersistentObjectData)UnitySerializer.JSONDeserialize(inputStreamJSON);
                }
                else
                {
                    // A missing key reads as an empty string and starts fresh progress.
                    _persistentObject = new PersistentObjectData();
                }
            }
            return _persistentObject;
        }
    }

    public void saveProgress(bool hasToSave = true)
    {
        // Nothing to write until persistentObject has been read at least once.
        if (_persistentObject != null)
        {
            string persistentObjectSerialized = UnitySerializer.JSONSerialize(_persistentObject);
            PlayerPrefs.SetString(PERSISTENT_DATA_TAG, persistentObjectSerialized);
            // With false the string is stored but flushing to disk waits for a later
            // PlayerPrefs.Save.
            if (hasToSave)
            {
                PlayerPrefs.Save();
            }
        }
    }

    public void initialize()
    {
        persistentObject.initialize();
        saveProgress();
    }

    public void resetProgress()
    {
        persistentObject.resetProgress();
        saveProgress();
    }

    public void levelComplete(int place)
    {
        // Keeps the higher place, e.g. stored 2 and new 1 stays 2, so replaying never lowers a
        // result.
        persistentObject.activeLevels[currentPack][currentLevel] = Mathf.Max(place, persistentObject.activeLevels[currentPack][currentLevel]);
        saveProgress();
        AnalyticsManager.sendEventHit("LevelComplete", "Pack" + currentPack, "Level" + currentLevel, place);
    }

    public void setNextLevel()
    {
        // The last level of a pack leads to the first of the next one, where there is one.
        if (currentPack < PersistentObjectData.maxPacks - 1 && currentLevel == 9)
        {
            currentPack++;
            currentLevel = 0;
        }
        else if (currentLevel < 9)
        {
            // Level 3 becomes 4; at level 9 of the last pack nothing changes.
            currentLevel++;
        }
    }
    public bool isPackActive(int pack)
    {
        return pack == 0 || persistentObject.activeLevels[pack - 1][9] > 0;
    }
    public bool isLevelActive(int pack, int level)
    {
        return isPackActive(pack) && (level == 0 || persistentObject.activeLevels[pack][level - 1] > 0 || persistentObject.activeLevels[pack][level] > 0);
    }

    public void buyNewCar(int index)
    {
        // Pads with false up to index, e.g. count 2 and index 4 adds entries 2, 3 and 4, keeping
        // the assignment in range.
        for (int i = persistentObject.boughtCars.Count; i <= index; i++)
        {
            persistentObject.boughtCars.Add(false);
        }
        persistentObject.boughtCars[index] = true;
        saveProgress();
    }

    public void setLastLevel()
    {
        // The first open pack from the top is the furthest reached; within it the highest open
        // level becomes current, and level 0 always matches.
        for (int i = PersistentObjectData.maxPacks - 1; i >= 0; i--)
        {
            if (isPackActive(i))
            {
                for (int j = 9; j >= 0; j--)
                {
                    if (isLevelActive(i, j))
                    {
                        currentPack = i;
                        currentLevel = j;
                        break;
                    }
                }
                break;
            }
        }
    }

    public void onPurchase()
    {
        // Only the first purchase changes the type and sends the event; saving happens every time.
        if (persistentObject.analyticsUserType == PersistentObjectData.USER_FREE)
        {
            persistentObject.analyticsUserType = PersistentObjectData.USER_PAID;
            AnalyticsManager.sendEventHit("UserType", "UserPaid", null, -1);
        }
        saveProgress();
    }
}
