// Keeps the registered save parts: each part's GetData() as JSON in PlayerPrefs under its key.
using System.Collections.Generic;
using RalraLia;
using UnityEngine;

public class SaveGameManager : Singleton<SaveGameManager>
{
    /// <summary>
    /// One part per key; registering a key again replaces the earlier part.
    /// </summary>
    readonly Dictionary<string, ISaveData> parts = new Dictionary<string, ISaveData>();
    bool loaded;

    public void RegisterMandatoryData(string key, ISaveData data)
    {
        parts[key] = data;
    }

    public void Save(bool force, bool flush)
    {
        foreach (KeyValuePair<string, ISaveData> part in parts)
        {
            object data = part.Value.GetData();
            // A part that returns null keeps the value stored before.
            if (data != null)
                PlayerPrefs.SetString(part.Key, JsonUtility.ToJson(data));
        }
        if (flush)
            PlayerPrefs.Save();
    }

    public void Load(bool force, bool canCreate)
    {
        // Load runs once unless forced, so a part registered afterwards gets its data only from a
        // forced Load.
        if (loaded && !force)
            return;
        // A key that was never saved hands SetData an empty string.
        foreach (KeyValuePair<string, ISaveData> part in parts)
            part.Value.SetData(PlayerPrefs.GetString(part.Key, ""));
        loaded = true;
    }
}
