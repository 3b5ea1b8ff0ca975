/*
 * Tracks a once-per-UTC-day reward sequence. SetData restores or creates the saved progress. Init
 * then loads the reward list from Resources, numbers each record and calls CheckReward.
 * CheckReward opens the reward dialog when the UTC day of year differs from the last claim day.
 * ClaimReward grants the record at index ClaimedDay, shows a message, advances the counter and
 * saves. SetData must run before Init, because CheckReward reads mData.
 */
using System;
using RalraLia;
using UnityEngine;

public class DailyRewardManager : Singleton<DailyRewardManager>, ISaveData
{
	public class DailyRewardSaveData
	{
		public int ClaimedDay;
		public int SAVE_VERSION = 1;

		/// <summary>
		/// -1 means no claim day has been stored yet; SetData replaces it with today's day of year.
		/// </summary>
		public int LastClaimDay = -1;
	}

	private DailyRewardSaveData mData;

	public DailyRewardConfig Config;

	/// <summary>
	/// Set when the reward dialog is opened and cleared only in ClaimReward, so further CheckReward
	/// or OpenDailyRewardPopup calls show nothing until a claim is made.
	/// </summary>
	private bool mIsClaiming;

	public enum DailyRewardType
	{
		Diamond,
		Gold,
		Xeno,
		Girl_Saiyan,
		BlackGoku3
	}

	public object GetData()
	{
		return mData;
	}

	public void RegisterSaveData() {
		SaveGameManager.I.RegisterMandatoryData("dailyreward", this);
	}

	public void SetData(string data)
	{
		if (string.IsNullOrEmpty(data))
		{
			mData = new DailyRewardSaveData();
		}
		else
		{
			mData = JsonUtility.FromJson<DailyRewardSaveData>(data);
		}

		// A new save gets today's day, so CheckReward sees no day change in the first session and
		// shows no dialog until the UTC day of year changes.
		if (mData.LastClaimDay == -1)
		{
			mData.LastClaimDay = DateTime.UtcNow.DayOfYear;

		}
	}

	public void Init() {
		Config = Resources.Load<DailyRewardConfig>("Config/DailyRewardConfig");
		for (int i = 0; i < Config.Record.Count; i++)
		{
			// DayIndex mirrors each record's position in the list, which is also the ClaimedDay
			// value that selects it.
			Config.Record[i].DayIndex = i;
		}
		CheckReward();
	}

	public bool IsFirstTime() {
		return mData.ClaimedDay == 0;
	}
	
	public void CheckReward()
	{
		// Once every record has been claimed, for example ClaimedDay 7 with 7 records, no dialog
		// opens again.
		if (mData.ClaimedDay >= Config.Record.Count)
		{
			return;
		}


		if (DateTime.UtcNow.DayOfYear != mData.LastClaimDay && !mIsClaiming)
		{
			mIsClaiming = true;

			DialogManager.Show(DialogIndex.DailyRewardDialog);
		}
	}

	public void OpenDailyRewardPopup()
	{
		if (!mIsClaiming)
		{
			mIsClaiming = true;

			DialogManager.Show(DialogIndex.DailyRewardDialog);
		}
	}

	public int GetClaimedDay()
	{
		return mData.ClaimedDay;
	}

	public bool CanClaimReward()
	{
		return mData.ClaimedDay < Config.Record.Count;
	}

	public void ClaimReward()
	{
		// ClaimedDay is the zero-based index of the next reward to grant.
		var reward = Config.Record[mData.ClaimedDay];

		var messageParams = new MessageDialogParams();
		switch (reward.Reward)
        {
			case DailyRewardType.Diamond: {
					DataManager.I.AddDiamond(reward.Amount);
					messageParams.msg = string.Format("Your daily reward: {0} Diamond!!", reward.Amount);
				}
				break;

			case DailyRewardType.Gold: {
					DataManager.I.AddZeni(reward.Amount);
					messageParams.msg = string.Format("Your daily reward: {0} Zenni!!", reward.Amount);
				}
				break;

			case DailyRewardType.Xeno: {
					DataManager.I.UnlockNewCharacter(CurrencyType.COMMING_SOON, 0, "Boss4");
					messageParams.msg = string.Format("Your daily reward: Xeno Fighter!!");
				}
				break;

			case DailyRewardType.Girl_Saiyan: {
					DataManager.I.UnlockNewCharacter(CurrencyType.COMMING_SOON, 0, "Boss8");
					messageParams.msg = string.Format("Your daily reward: Saiyan Fighter!!");
				}
				break;

			case DailyRewardType.BlackGoku3: {
					DataManager.I.UnlockNewCharacter(CurrencyType.COMMING_SOON, 0, "GOD BLACK GOKU");
					messageParams.msg = string.Format("Your daily reward: God Black Goku Fighter!!");
				}
				break;
		}

		DialogManager.Show(DialogIndex.MessageDialog, messageParams);
		// Recording today's day and advancing the counter before saving keeps the next CheckReward
		// from reopening the dialog on the same day.
		mData.LastClaimDay = System.DateTime.UtcNow.DayOfYear;
		mData.ClaimedDay++;
		mIsClaiming = false;
		SingletonMono<DataManager>.I.SaveGameData();
		SaveGameManager.I.Save(true, true);
	}

	public DailyRewardConfigData GetReward()
	{
		return Config.Record[mData.ClaimedDay];
	}

}
