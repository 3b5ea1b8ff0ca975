/*
 * Tracks a one-off gift fighter. It saves a claim time under the key noel_gift and reports the
 * seconds left until that time. The gift counts as claimed once DataManager reports the fighter as
 * unlocked. SetData must run before GetRemainTime.
 */
using RalraLia;
using System;
using UnityEngine;

public class NoelGiftManager : Singleton<NoelGiftManager>, ISaveData
{
    public static string sNoelGiftFighter = "Boss15";

    [System.Serializable]
    public class SaveData
    {
        public string ClaimedDay;
    };

    private SaveData mSaveData;

    #region Save game
    public object GetData()
    {
        return mSaveData;
    }

    public void RegisterSaveData()
    {
        SaveGameManager.I.RegisterMandatoryData("noel_gift", this);
    }

    public void SetData(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            mSaveData = new SaveData();
        }
        else
        {
            mSaveData = JsonUtility.FromJson<SaveData>(data);
        }

        // A new or empty save sets the claim time to one day after now in UTC, stored as a
        // culture-formatted string.
        if (string.IsNullOrEmpty(mSaveData.ClaimedDay))
        {
            mSaveData.ClaimedDay = DateTime.UtcNow.AddDays(1).ToString();
        }
    }
    #endregion

    public bool IsClaimedGift()
    {
        return DataManager.I.IsUnlockCharacter(sNoelGiftFighter);
    }

    public void Init()
    {
        SaveGameManager.I.Save(true, true);
    }


    /// <summary>
    /// Returns seconds until the claim time, negative once it has passed. An unreadable stored time
    /// is reset to one day ahead, giving about 86400.
    /// </summary>
    public double GetRemainTime()
    {
        DateTime claimTime;

        if (DateTime.TryParse(mSaveData.ClaimedDay, out claimTime))
        {

        }
        else
        {
            claimTime = DateTime.UtcNow.AddDays(1);
            mSaveData.ClaimedDay = DateTime.UtcNow.AddDays(1).ToString();
        }

        return (claimTime - DateTime.UtcNow).TotalSeconds;
    }
}
