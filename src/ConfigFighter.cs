using System;

/// <summary>
///ConfigFighter_格斗家配置
/// </summary>
[Serializable]
public class ConfigFighterRecord
{
    /// <summary>
    /// 名称
    /// </summary>
    public string name;
    /// <summary>
    /// 皮肤名字 Resources/Skins/{{skin_name}}
    /// </summary>
    public string skin_name;
    /// <summary>
    /// 头像资源名稱Resources/Img/Fighter/{{image}}
    /// </summary>
    public string image;
    /// <summary>
    /// 等级信息 数据格式 等级需求,经验,等级成长值A,等级成长值X（中间以[,]作区隔） 数据间隔符号，分号：[;]
    /// </summary>
    public string level_data;
    /// <summary>
    /// AI设置配置表編號
    /// </summary>
    public int ai_level;
    /// <summary>
    /// 解锁花费
    /// </summary>
    public int unlock_price;
    /// <summary>
    /// 解锁花费类型
    /// 1040000022黑钻
    /// 1040000023黄金
    /// </summary>
    public CurrencyType price_type;

    public string[] GetLevelData()
    {
        return level_data.Split(new char[] { ',' });
    }
}

/// <summary>
/// ConfigFighter_格斗家配置配置表
/// </summary>
public class ConfigFighter : BNDataTable<ConfigFighterRecord>
{
}
