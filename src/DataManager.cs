// The player's save (GameSaveData as JSON in PlayerPrefs "game_save"), money, unlocks, daily missions, ads counters and settings.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class DataManager : SingletonMono<DataManager>
{
    const string SaveKey = "game_save";

    public GameSaveData saveData;

    void Awake()
    {
        if (transform.parent == null)
            DontDestroyOnLoad(gameObject);
        string json = PlayerPrefs.GetString(SaveKey, "");
        if (!string.IsNullOrEmpty(json))
            saveData = JsonConvert.DeserializeObject<GameSaveData>(json);
        // An empty key, or a save without an unlock list, is replaced by InitData's defaults. The
        // fresh save is written at once so the next launch finds it.
        if (saveData == null || saveData.unlockCharacter == null)
        {
            saveData = new GameSaveData();
            saveData.InitData();
            SaveGameData();
        }
    }

    public void SaveGameData()
    {
        // Every mutator below funnels into here. PlayerPrefs.Save writes to disk immediately
        // instead of waiting for the application to quit.
        PlayerPrefs.SetString(SaveKey, JsonConvert.SerializeObject(saveData));
        PlayerPrefs.Save();
    }

    public int zeni { get { return saveData.zeni; } }
    public int diamond { get { return saveData.diamond; } }

    public void AddZeni(int amount) { saveData.zeni += amount; SaveGameData(); }
    /// <summary>
    /// Spending subtracts without any balance check, so callers must compare against zeni or
    /// diamond first if the balance must not go negative.
    /// </summary>
    public void SpendZeni(int amount) { saveData.zeni -= amount; SaveGameData(); }
    public void AddDiamond(int amount) { saveData.diamond += amount; SaveGameData(); }
    public void SpendDiamond(int amount) { saveData.diamond -= amount; SaveGameData(); }

    public bool IsUnlockCharacter(string name)
    {
        return saveData.unlockCharacter.Contains(name);
    }

    public void UnlockNewCharacter(CurrencyType priceType, int price, string name)
    {
        // Only ZENIE and DIAMOND prices are deducted; any other price type unlocks for nothing.
        // The price is taken even when the name is already unlocked, but the list never gets a
        // duplicate.
        if (priceType == CurrencyType.ZENIE)
            saveData.zeni -= price;
        else if (priceType == CurrencyType.DIAMOND)
            saveData.diamond -= price;
        if (!IsUnlockCharacter(name))
            saveData.UnlockNewCharacter(name);
        SaveGameData();
    }

    public int GetNumUnlockedCharacter()
    {
        return saveData.GetNumUnlockedCharacter();
    }

    public bool isSoundOn
    {
        // Settings are kept under their own PlayerPrefs keys outside the JSON save and default to
        // 1 (on), so a fresh install starts with sound, music and vibration on.
        get { return PlayerPrefs.GetInt("sound_on", 1) == 1; }
        set { PlayerPrefs.SetInt("sound_on", value ? 1 : 0); PlayerPrefs.Save(); }
    }

    public bool isMusicOn
    {
        get { return PlayerPrefs.GetInt("music_on", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("music_on", value ? 1 : 0);
            PlayerPrefs.Save();
            // RefreshMusic runs right after the setting is stored, so turning music off stops the
            // current clip and turning it on resumes it.
            SingletonMono<AudioManager>.I.RefreshMusic();
        }
    }

    public bool isVibrateOn
    {
        get { return PlayerPrefs.GetInt("vibrate_on", 1) == 1; }
        set { PlayerPrefs.SetInt("vibrate_on", value ? 1 : 0); PlayerPrefs.Save(); }
    }

    // True until a diamond pack (the first six IAP packs) has been bought.
    public bool hasFirstPurchaseBonus
    {
        get
        {
            for (int i = 0; i < 6; i++)
            {
                int n;
                // A pack that is missing from iapPurchased counts as not bought, and a single
                // purchase of any of these packs ends the bonus.
                if (saveData.iapPurchased.TryGetValue(ShopManager.AGamePack[i], out n) && n > 0)
                    return false;
            }
            return true;
        }
    }

    public void UnlockAds()
    {
        saveData.isUnlockAds = true;
        SaveGameData();
    }

    public void ViewRewaredAds()
    {
        // rewardVideoView is the per-day count that CheckResetNewDay sets back to 0, while
        // totalAdsWatched only grows.
        saveData.rewardVideoView++;
        saveData.totalAdsWatched++;
        SaveGameData();
    }

    public void UpdateLoginReward(int dayOfMonth)
    {
        saveData.dayLogin = dayOfMonth;
        SaveGameData();
    }

    public DailyTaskData GetDailyMission(int id)
    {
        DailyTaskData data;
        // A missing entry is created and stored on demand, so callers can change the returned
        // object in place; the change is kept by the next SaveGameData.
        if (!saveData.dailyTask.TryGetValue(id, out data))
        {
            data = new DailyTaskData();
            saveData.dailyTask[id] = data;
        }
        return data;
    }

    public void UpdateDailyMission(int id, int amount)
    {
        DailyTaskData data = GetDailyMission(id);
        // Progress stops counting once the reward has been claimed, but the save still runs.
        if (!data.isClaimed)
            data.number += amount;
        SaveGameData();
    }

    public void ClaimedDailyMission(int id)
    {
        GetDailyMission(id).isClaimed = true;
        SaveGameData();
    }

    public void ResetDailyTask(bool newDay)
    {
        // All mission progress is cleared in either case. The double and refresh reward flags
        // reset only when newDay is true.
        saveData.dailyTask.Clear();
        if (newDay)
        {
            saveData.doubleDailyTaskReward = false;
            saveData.refreshDailyTaskReward = false;
        }
        SaveGameData();
    }

    // A new calendar day clears the daily missions and the daily video count.
    public void CheckResetNewDay()
    {
        DateTime now = DateTimeHelper.GetTimeNow();
        // DayOfYear runs from 1 to 366, so multiplying the year by 1000 gives every calendar day
        // its own key.
        int today = now.Year * 1000 + now.DayOfYear;
        if (saveData.playedDay == today)
            return;
        saveData.playedDay = today;
        // playedDay and the zeroed video count are written by the SaveGameData call inside
        // ResetDailyTask.
        saveData.rewardVideoView = 0;
        ResetDailyTask(true);
    }
}
