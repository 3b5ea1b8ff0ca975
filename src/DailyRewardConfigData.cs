// One day of the login reward: what is given and how much.
using System;

[Serializable]
public class DailyRewardConfigData
{
    public int DayIndex;
    public DailyRewardManager.DailyRewardType Reward;
    public int Amount;
}
