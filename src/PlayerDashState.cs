/*
 * Teleport attack. Entry spends kiCost and plays the teleport animation. After waitTime the player
 * jumps to the opponent's position plus an offset from CalDashPosition, turns to face them, and
 * picks an attack animation from the offset's dominant axis. Between changeTime and endTime a
 * teleport press restarts the dash in place if CanEnterState allows. After endTime the state
 * returns to idle. Entry requires that the opponent's canBeDashAtk is set and that KI covers
 * kiCost.
 */
using UnityEngine;
public class PlayerDashState : BasicState
{
    private PlayerControl _parent;
    private DashStateData stateData;
    private float _runStateTime;
    private bool isAtk;
    public PlayerDashState(PlayerControl fighter)
    {
        _stateID = StateID.DashStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.dashStateData;
    }

    public override void EnterState()
    {
        _parent.animator.Play("Teleport");
        _runStateTime = 0f;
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
                // Transform.position returns a Vector3 copy, so only x and y are offset and the
                // opponent's z is kept.
                var targetPos = _parent._oppenent._trans.position;
                Vector2 dashPos = _parent.moveHandler.CalDashPosition(targetPos);
                targetPos.x += dashPos.x;
                targetPos.y += dashPos.y;
                _parent._trans.position = targetPos;
                _parent.UpdateFacingEnemy();
                // The larger axis decides the animation. An offset of (−40, 10) plays
                // "Atk_Combo_1"; (0, 30) plays "Atk_Combo_4". Equal magnitudes fall through to the
                // vertical branch.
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
                isAtk = true;
            }
        }
        _runStateTime += Time.deltaTime;
    }
    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
        else if (_runStateTime > stateData.changeTime)
        {
            if (_parent.inputCtr.teleport)
            {
                if (CanEnterState())
                {
                    // This repeats EnterState's steps inline, restarting the timer, because the
                    // state re-enters itself rather than going through ChangeState.
                    _parent.animator.Play("Teleport");
                    _runStateTime = 0f;
                    isAtk = false;
                    _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
                    _parent.KI -= stateData.kiCost;
                }
            }
        }
    }

    public override bool CanEnterState()
    {
        // canBeDashAtk is raised by PlayerHitHardState on its own player and cleared when that
        // player lands or leaves the state.
        if (_parent._oppenent.canBeDashAtk)
        {
            if (_parent.KI>=stateData.kiCost)
            {
                return true;
            }
        }
        return false;
    }
}
