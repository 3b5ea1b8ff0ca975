/*
 * Holds the player's persistent progress as an object that Newtonsoft.Json can serialize:
 * currencies, unlocked fighters, login and play counters, ad and boost counts, daily tasks,
 * purchases, difficulty and timestamps. Each property wraps a private backing field. Only
 * codeVersion, dailyTask and iapPurchased have short JSON names (cv, dt, iap). The constructor
 * sets defaults that deserialized values later overwrite, while InitData builds the state of a new
 * player, including a starting fighter list taken from the fighter config. UnlockNewCharacter and
 * GetNumUnlockedCharacter depend on the list that InitData or deserialization supplies.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class GameSaveData
{
    private int codeVersion_;

    private List<string> unlockCharacter_;

    private bool isUnlockAds_;

    private int zeni_;

    private int diamond_;

    private bool buffgold_;

    private int dayLogin_;

    public int playedDay_;

    private int ratingCounter_;

    private int rewardVideoView_;

    private Dictionary<int, DailyTaskData> dailyTask_;

    private bool doubleDailyTaskReward_;

    private bool refreshDailyTaskReward_;

    private int dailyDiamondRemain_;

    private int friezaAdsWatched_;
    private int futureAdsWatched_;
    private int frieza3AdsWatched_;
    private int blueVegetaAdsWatched_;
    private int totalAdsWatched_;

    private int boostPower_;
    private int boostHp_;
    private int boostKi_;

    private Dictionary<string, int> iapPurchased_;

    private GameDifficult gameDifficult_;

    private int lastHeroChoose_;

    private DateTime lastLogin_;
    private DateTime lastFreeCasino_;
    private DateTime starterPackTime_;

    public GameSaveData()
    {
        dayLogin_ = 0;
        zeni_ = 0;
        rewardVideoView_ = 0;
        lastFreeCasino_ = DateTime.Now.AddYears(-1);
        gameDifficult_ = GameDifficult.EASY;
        // Both dictionaries start empty so they can be used before any save is loaded.
        // unlockCharacter_ stays null until InitData runs or a save is loaded.
        dailyTask_ = new Dictionary<int, DailyTaskData>();
        iapPurchased_ = new Dictionary<string, int>();

        // A new instance holds DateTime's default value of year 1, so this always sets the pack
        // time to now. A loaded save then replaces it through the property setter.
        if (starterPackTime_.Year < 2000)
        {
            starterPackTime_ = DateTime.Now;
        }
    }

    [JsonProperty(PropertyName = ("cv"))]
    public int codeVersion
    {
        get { return codeVersion_; }
        set { codeVersion_ = value; }
    }

    public List<string> unlockCharacter
    {
        get { return unlockCharacter_; }
        set { unlockCharacter_ = value; }
    }

    public bool isUnlockAds
    {
        get { return isUnlockAds_; }
        set { isUnlockAds_ = value; }
    }

    public int zeni
    {
        get { return zeni_; }
        set { zeni_ = value; }
    }

    public int diamond
    {
        get { return diamond_; }
        set { diamond_ = value; }
    }

    public bool buffgold
    {
        get { return buffgold_; }
        set { buffgold_ = value; }
    }


    public int dayLogin
    {
        get { return dayLogin_; }
        set { dayLogin_ = value; }
    }


    public int playedDay
    {
        get { return playedDay_; }
        set { playedDay_ = value; }
    }

    public int ratingCounter
    {
        get { return ratingCounter_; }
        set { ratingCounter_ = value; }
    }

    public int rewardVideoView
    {
        get { return rewardVideoView_; }
        set { rewardVideoView_ = value; }
    }

    public bool doubleDailyTaskReward
    {
        get { return doubleDailyTaskReward_; }
        set { doubleDailyTaskReward_ = value; }
    }

    public bool refreshDailyTaskReward
    {
        get { return refreshDailyTaskReward_; }
        set { refreshDailyTaskReward_ = value; }
    }

    public int dailyDiamondRemain
    {
        get { return dailyDiamondRemain_; }
        set { dailyDiamondRemain_ = value; }
    }

    public int friezaAdsWatched
    {
        get { return friezaAdsWatched_; }
        set { friezaAdsWatched_ = value; }
    }

    public int futureAdsWatched
    {
        get { return futureAdsWatched_; }
        set { futureAdsWatched_ = value; }
    }

    public int frieza3AdsWatched
    {
        get { return frieza3AdsWatched_; }
        set { frieza3AdsWatched_ = value; }
    }

    public int blueVegetaAdsWatched
    {
        get { return blueVegetaAdsWatched_; }
        set { blueVegetaAdsWatched_ = value; }
    }

    public int totalAdsWatched
    {
        get { return totalAdsWatched_; }
        set { totalAdsWatched_ = value; }
    }

    public int boostPower
    {
        get { return boostPower_; }
        set { boostPower_ = value; }
    }

    public int boostHp
    {
        get { return boostHp_; }
        set { boostHp_ = value; }
    }

    public int boostKi
    {
        get { return boostKi_; }
        set { boostKi_ = value; }
    }

    [JsonProperty(PropertyName = ("dt"))]
    public Dictionary<int, DailyTaskData> dailyTask
    {
        get { return dailyTask_; }
        set { dailyTask_ = value; }
    }

    [JsonProperty(PropertyName = ("iap"))]
    public Dictionary<string, int> iapPurchased
    {
        get { return iapPurchased_; }
        set { iapPurchased_ = value; }
    }

    public GameDifficult gameDifficult
    {
        get { return gameDifficult_; }
        set { gameDifficult_ = value; }
    }

    public int lastHeroChoose
    {
        get { return lastHeroChoose_; }
        set { lastHeroChoose_ = value; }
    }

    public DateTime lastLogin
    {
        get { return lastLogin_; }
        set { lastLogin_ = value; }
    }

    public DateTime lastFreeCasino
    {
        get { return lastFreeCasino_; }
        set { lastFreeCasino_ = value; }
    }


    public DateTime starterPackTime
    {
        get { return starterPackTime_; }
        set { starterPackTime_ = value; }
    }

    /// <summary>
    /// Resets currencies, counters, the last hero and the two timestamps for a new player. Daily
    /// tasks, purchases, ad and boost counts and difficulty keep their current values.
    /// </summary>
    public void InitData()
    {
        dayLogin_ = 0;
        zeni_ = 0;
        diamond_ = 0;
        rewardVideoView_ = 0;
        lastHeroChoose_ = 0;
        lastFreeCasino_ = DateTime.Now.AddYears(-1);
        starterPackTime_ = DateTime.Now;
        playedDay_ = 0;
        // The list is rebuilt from config, so any earlier unlocks are dropped.
        unlockCharacter_ = new List<string>();
        {

            List<ConfigFighterRecord> fightList = ConfigDataManager.configFighter.records;

            for (int i = 0; i < fightList.Count; i++)
            {
                // Only fighters priced in zeni with an unlock price of 0 start unlocked. A zeni
                // fighter priced 500, or any fighter paid in another currency, stays locked.
                if (fightList[i].price_type == CurrencyType.ZENIE && fightList[i].unlock_price == 0)
                {
                    unlockCharacter_.Add(ConfigDataManager.configFighter.records[i].name);
                }
            }
        }
    }

    public void UnlockNewCharacter(string name)
    {
        // Appends without a duplicate check, so unlocking a name twice lists it twice and raises
        // the count below. This throws if called while the list is still null.
        unlockCharacter_.Add(name);
    }

    public int GetNumUnlockedCharacter()
    {
        // Counts list entries, including any duplicates.
        return unlockCharacter_.Count;

    }
}
