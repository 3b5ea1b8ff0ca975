/*
 * Holds spending, ad and tutorial statistics, restored by SetData and handed out by GetData under
 * the key "game_data". It also sends analytics events tagged with play days, a spending tier and
 * the unlocked-character count. GetPayType maps the cumulative TotalIAPSpent to the tier name that
 * every tracking method attaches. BuyIAPPack and WatchAds update counters and save, while the
 * other tracking methods only send events.
 */
using System;
using System.Collections.Generic;
using RalraLia;
using UnityEngine;

public class GameDataManager : Singleton<GameDataManager>, ISaveData
{
	/// <summary>
	/// Serializable lets JsonUtility read and write these public fields.
	/// </summary>
	[Serializable]
	public class SaveData
	{
		public int TotalIAPSpent;
		public int PlayDay;
		public int IAPCount;
		public int AdsCount;
		public List<string> BoughtIAPPacks = new List<string>();

		public bool ShowControlTutorial;
	}

	private SaveData mSaveData;

	public object GetData()
	{
		return mSaveData;
	}

	public void SetData(string data)
	{
		if(string.IsNullOrEmpty(data)) {
			mSaveData = new SaveData();
			return;
		}
		mSaveData = JsonUtility.FromJson<SaveData>(data);
	}

	public void RegisterSaveData() {
		SaveGameManager.I.RegisterMandatoryData("game_data", this);
	}

    public bool ShowControlTutorial {
        get {
            return mSaveData.ShowControlTutorial;
        }
        set {
            mSaveData.ShowControlTutorial = value;
        }
    }

	public bool IsBoughtIAPPack(string packID) {
		return mSaveData.BoughtIAPPacks.Contains(packID);
	}

	public string GetPayType() {
		// Tiers by total spent are: 51 and up Super Whale, 21 to 50 Whale, 6 to 20 Dolphin, 1 to 5
		// Minnow, otherwise Free. For example, 25 gives Whale.
		if(mSaveData.TotalIAPSpent >= 51) {
			return "Super Whale";
		}

		if(mSaveData.TotalIAPSpent >= 21) {
			return "Whale";
		}

		if(mSaveData.TotalIAPSpent >= 6) {
			return "Dolphin";
		}

		if(mSaveData.TotalIAPSpent >= 1) {
			return "Minnow";
		}
		return "Free";
	}


	public void BuyIAPPack(string packID, int price) {
		// Parameters are read before the totals change, so a first purchase reports Total_Spent 0
		// and pay type Free.
		var para = new Dictionary<string, object>();
		para["User_Playing_Time"] = mSaveData.PlayDay;
		para["User_Pay_Type"] = GetPayType();
		para["User_Collection"] = DataManager.I.GetNumUnlockedCharacter();
		para["package"] = packID;
		para["Total_Spent"] = mSaveData.TotalIAPSpent;
		para["IAP_Count"] = mSaveData.IAPCount;

		TrackingManager.I.TrackEvent("BUY_IAP", para);

		mSaveData.TotalIAPSpent += price;
		mSaveData.IAPCount++;
		
		// The save runs before the pack ID is added below, so the new ID is written only by a
		// later save.
		SaveGameManager.I.Save(true, true);

		// A pack is listed once even when bought repeatedly, while the spend and count still rise
		// each time.
		if(IsBoughtIAPPack(packID)) {
			return;
		}

		mSaveData.BoughtIAPPacks.Add(packID);
	}

	public void WatchAds(string adsType) {
		var para = new Dictionary<string, object>();
		para["User_Playing_Time"] = mSaveData.PlayDay;
		para["User_Pay_Type"] = GetPayType();
		para["User_Collection"] = DataManager.I.GetNumUnlockedCharacter();
		para["Ads_Type"] = adsType;

		TrackingManager.I.TrackEvent("WATCH_ADS", para);

		// The ad view is counted after the event is sent, then saved at once.
		mSaveData.AdsCount++;

		Singleton<SaveGameManager>.I.Save(true, true);
	}

	public void TrackingWhenStartInGame(string mode) {
		var para = new Dictionary<string, object>();
		para["User_Playing_Time"] = mSaveData.PlayDay;
		para["User_Pay_Type"] = GetPayType();
		para["User_Collection"] = DataManager.I.GetNumUnlockedCharacter();
		para["Mode"] = mode;

		TrackingManager.I.TrackEvent("START_GAME", para);
	}

	public void TrackingUseBooster(string booster, string mode) {
		var para = new Dictionary<string, object>();
		para["User_Playing_Time"] = mSaveData.PlayDay;
		para["User_Pay_Type"] = GetPayType();
		para["User_Collection"] = DataManager.I.GetNumUnlockedCharacter();
		para["Booster"] = booster;
		para["Mode"] = mode;

		TrackingManager.I.TrackEvent("USE_BOOSTER", para);
	}
	
}
