using System;

/// <summary>
/// ConfigDailyMission_每日任务
/// </summary>
[Serializable]
public class ConfigDailyMissionRecord
{
    /// <summary>
    /// 编号（该值即为优先顺序）
    /// </summary>
    public int id;
    /// <summary>
    /// 任务描述
    /// </summary>
    public string desciption;
    /// <summary>
    /// 目标值（XX值）
    /// </summary>
    public int target;
    /// <summary>
    /// 成功后结算奖励数值（型別[reward_type]）
    /// </summary>
    public int reward;
    /// <summary>
    /// 成功后结算奖励型別
    /// 1040000025 黑钻
    /// 1040000026 黄金
    /// </summary>
    public CurrencyType reward_type;
}

/// <summary>
/// ConfigDailyMission_每日任务配置表
/// </summary>
public class ConfigDailyMission : BNDataTable<ConfigDailyMissionRecord> { }
