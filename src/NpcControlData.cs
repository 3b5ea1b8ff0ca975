/*
 * Serializable tuning data for NPC behaviour. DelayAction yields a random frame delay, and AIParam
 * groups percentage rates for defence, melee, skill and KI decisions, along with range and delay
 * settings that can be edited in the Unity inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class DelayAction
{
    public int minFrame;
    public int maxFrame;

    /// <summary>
    /// Each read draws a new value, and with integer arguments Random.Range excludes maxFrame; e.g.
    /// minFrame 2 and maxFrame 5 give 2, 3 or 4.
    /// </summary>
    public int delay { get => UnityEngine.Random.Range(minFrame, maxFrame); }
}

[Serializable]
public class AIParam 
{
    /// <summary>
    /// Range attributes limit these fields to 0 to 100 in the inspector only; values set from code
    /// are not clamped.
    /// </summary>
    [Header("Defend / Counter Rate")]
    [Range(0, 100)]
    public int defendRate;
    [Range(0, 100)]
    public int dashCounterRate;
    [Range(0, 100)]
    public int counterAtkRate;
    [Range(0, 100)]
    public int counterStrongAtkRate;
    [Range(0, 100)]
    public int counterCounterRate;
    [Range(0, 100)]
    public int counterBlockRate;
    [Range(0, 100)]
    public int blockCounterRate;

    [Header("Melee Attack Rate")]
    [Range(0, 100)]
    public int meleeRate;
    [Range(0, 100)]
    public int atkComboRate;
    [Range(0, 100)]
    public int atkStrongRate;
    [Range(0, 100)]
    public int counterRate;
    [Range(0, 100)]
    public int stopAtkRate;

    [Header("Skill Rate")]
    [Range(0, 100)]
    public int normalSkillRate;
    [Range(0, 100)]
    public int superSkillRate;

    [Header("KI Rate")]
    [Range(0, 100)]
    public int chargeRate;
    [Range(0, 100)]
    public int transormRate;

    [Header("Range Data")]
    public float meleeRange = 70f;
    public float defendMoveRange = 100f;
    public float strongAtkRange = 100f;

    [Header("Delay Time Action")]
    public float actionDelay = 0.1f;
}
