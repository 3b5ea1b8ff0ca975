/*
 * Teleport attack for an NPC. On entry it plays the teleport and pays kiCost. After waitTime the
 * fighter is placed at the opponent's position plus an offset from CalDashPosition, turned to face
 * the opponent, and given a strike animation chosen by that offset. The AI is consulted every
 * frame between changeTime and endTime, and the task ends after endTime. ResetDash repeats the
 * entry steps so the dash can chain without leaving the state, and CanEnterState allows entry only
 * when the opponent's canBeDashAtk is set and KI covers the cost.
 */
using UnityEngine;

public class NPCDashState : BasicState
{
    private NpcControl _parent;

    private DashStateData stateData;


    private float _runStateTime;
    bool isAtk;

    public NPCDashState(NpcControl fighter) 
    {
        _stateID = StateID.DashStateID;
        _parent = fighter;
    }

    #region BasicState
    public override void LoadData()
    {
        stateData = _parent.currentPowerData.dashStateData;
    }

    public override void EnterState()
    {
        _parent.animator.Play("Teleport");
        _runStateTime = 0;
        isAtk = false;
        _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
        _parent.KI -= stateData.kiCost;
    }

    public override void ExcuseState()
    {
        if (!isAtk)
        {
            if (_runStateTime > stateData.waitTime)
            {
                Vector3 oppPosition = _parent._oppenent._trans.position;
                Vector2 dashPos = _parent.moveHandler.CalDashPosition(oppPosition);
                oppPosition.x += dashPos.x;
                oppPosition.y += dashPos.y;
                _parent._trans.position = oppPosition;
                _parent.UpdateFacingEnemy();
                // The larger offset component picks the clip; e.g. offset (30, -80) is mostly
                // vertical and below, giving "Atk_Combo_1", while (50, 10) gives "Atk_Combo_5".
                if (Mathf.Abs(dashPos.x) > Mathf.Abs(dashPos.y))
                {
                    if (dashPos.x > 0)
                    {
                        _parent.animator.Play("Atk_Combo_5");
                    }
                    else
                    {
                        _parent.animator.Play("Atk_Combo_1");
                    }
                }
                else
                {
                    if (dashPos.y > 0)
                    {
                        _parent.animator.Play("Atk_Combo_4");
                    }
                    else
                    {
                        _parent.animator.Play("Atk_Combo_1");
                    }
                }
                // Set once, so the relocation happens only a single time per entry or reset.
                isAtk = true;
            }
        }
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            _parent.aiControl.EndCurrentTask();
        }
        else if (_runStateTime > stateData.changeTime)
        {
            _parent.aiControl.DashAtkThinging();
        }
    }
    #endregion

    public override bool CanEnterState()
    {
        return _parent._oppenent.canBeDashAtk && _parent.KI >= stateData.kiCost;
    }

    public void ResetDash()
    {
        _parent.animator.Play("Teleport");
        _runStateTime = 0;
        isAtk = false;
        _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
        _parent.KI -= stateData.kiCost;
    }
}
