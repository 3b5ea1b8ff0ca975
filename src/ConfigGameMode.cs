using System;

/// <summary>
/// ConfigGameMode_模式配置
/// </summary>
[Serializable]
public class ConfigGameModeRecord
{
    /// <summary>
    /// ID
    /// </summary>
    public int id;
    /// <summary>
    /// 名称
    /// </summary>
    public string name;
    /// <summary>
    /// 固定奖励（黑钻灰烬结构）
    /// </summary>
    public int reward;
    /// <summary>
    /// 时间上限 0没有上限
    /// </summary>
    public int limit_time;
    /// <summary>
    /// 教练头像
    /// </summary>
    public string trainer_img;
    /// <summary>
    /// 额外奖励规则
    /// 1|10{1040000025,1}
    /// 1|50{1040000025,3}
    /// 1|100{1040000025,5}
    /// 1|350{1040000025,7}
    /// 1|999{1040000025,10}
    /// 2|null{}
    /// 2|null{}
    /// 3|1000{1040000020,1}
    /// 4|2000{1040000020,1}
    /// 5|null{}
    /// 6|null{}
    /// 7|null{}
    /// 8|null{}
    /// </summary>
    public string rule;
    /// <summary>
    /// 难易度
    /// </summary>
    public int difficult;

    public GameDifficult GetGameDifficult()
    {
        return (GameDifficult)difficult;
    }
}

/// <summary>
/// ConfigGameMode_模式配置配置表
/// </summary>
public class ConfigGameMode : BNDataTable<ConfigGameModeRecord>
{
}
