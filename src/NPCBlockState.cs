/*
 * Holds an NPC in a blocking pose for a countdown. SetBlockTime can only raise the remaining time,
 * each frame subtracts the frame time, and once the time falls below zero the AI is told the task
 * has ended.
 */
using UnityEngine;

public class NPCBlockState : BasicState
{
    private NpcControl _parent;

    private float blockTime;

    public NPCBlockState(NpcControl fighter)
    {
        _stateID = StateID.BlockStateID;
        _parent = fighter;
    }
    /// <summary>
    /// Keeps the larger value, so a shorter request never cuts a running block short.
    /// </summary>
    public void SetBlockTime(float time)
    {
        if (blockTime < time)
        {
            blockTime = time;
        }
    }
    #region BasicState
    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
        _parent.aiControl.BlockStateThinking();
    }

    public override void EnterState()
    {
        _parent.audioHandle.PlaySound(SoundIndex.JUMP);
        _parent.animator.Play("Block");
    }

    public override void ExcuseState()
    {
        blockTime -= Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (blockTime < 0)
        {
            _parent.aiControl.EndCurrentTask();
        }
    }

    public override void ExitState()
    {
    }
    #endregion
}
