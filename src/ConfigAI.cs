using System;
using System.Collections.Generic;

/// <summary>
/// ConfigAI_AI设置配置
/// </summary>
[Serializable]
public class ConfigAIRecord
{
    /// <summary>
    /// 编号
    /// </summary>
    public int id;
    /// <summary>
    /// 难度等级
    /// </summary>
    public int diffcult;
    /// <summary>
    /// cac距离
    /// </summary>
    public float melee_range;
    /// <summary>
    /// 最大防御距离
    /// </summary>
    public float defend_move_range;
    /// <summary>
    /// 大招攻击距离
    /// </summary>
    public float strong_atk_range;
    /// <summary>
    /// 防御概率
    /// </summary>
    public int defend_rate;
    /// <summary>
    /// 反击概率
    /// </summary>
    public int counter_atk_rate;
    /// <summary>
    /// 反击大招概率
    /// </summary>
    public int counter_strong_atk_rate;
    /// <summary>
    /// 反防概率
    /// </summary>
    public int counter_counter_rate;
    /// <summary>
    /// 反格概率
    /// </summary>
    public int counter_block_rate;
    /// <summary>
    /// 格挡后反击概率
    /// </summary>
    public int block_counter_rate;
    /// <summary>
    /// 格挡概率
    /// </summary>
    public int melee_rate;
    /// <summary>
    /// 平a 概率
    /// </summary>
    public int atk_combo_rate;
    /// <summary>
    /// 平a后大招概率
    /// </summary>
    public int atk_strong_rate;
    /// <summary>
    /// 对方停下被打概率
    /// </summary>
    public int counter_tate;
    /// <summary>
    /// 中途停下使用概率
    /// </summary>
    public int stop_atk_rate;
    /// <summary>
    /// 暗杀概率
    /// </summary>
    public int dash_counter_rate;
    /// <summary>
    /// 冲击后平a概率
    /// </summary>
    public int dash_atk_combo_rate;
    /// <summary>
    /// 冲击后大招概率
    /// </summary>
    public int dash_atk_strong_rate;
    /// <summary>
    /// 冲击后反击概率
    /// </summary>
    public int dash_atk_counter_rate;
    /// <summary>
    /// 普通能量技概率
    /// </summary>
    public int normal_skill_rate;
    /// <summary>
    /// 大能量技概率
    /// </summary>
    public int super_skill_rate;
    /// <summary>
    /// 使用能量概率
    /// </summary>
    public int charge_rate;
    /// <summary>
    /// 变身概率
    /// </summary>
    public int transorm_rate;
    /// <summary>
    /// 技能后间隔时间
    /// </summary>
    public float action_delay;
}

/// <summary>
/// ConfigAI_AI设置配置表
/// </summary>
public class ConfigAI : BNDataTable<ConfigAIRecord>
{
    public List<ConfigAIRecord> GetAiLevel(int difficult)
    {
        return records.FindAll(s => s.diffcult == difficult);
    }
}
