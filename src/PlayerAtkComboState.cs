/*
 * One step of a four-step melee combo, run by the state machine through LoadData, then EnterState,
 * ExcuseState each frame, CheckNextState and ExitState. On entry it plays the step's animation and
 * starts a lunge along the attack direction. Friction slows the lunge until moveTime passes or
 * ReloadState reports a hit. After changeTime, an attack press chains into the next step, and the
 * last step can branch to block, charge or the special move. After endTime the player goes back to
 * moving or idle, and a landed hit restores KI on exit.
 */
using UnityEngine;
public class PlayerAtkComboState : BasicState
{
    private int _comboIndex;
    private PlayerControl _parent;
    private float _runStateTime;
    private Vector2 _atkDirection = Vector2.zero;

    private AtkStateData stateData;
    private float _atkSpeed;
    private bool _isHitOP,_isHitBlock;
    public PlayerAtkComboState(PlayerControl fighter, int comboIndex)
    {
        _stateID = StateID.AtkComboStateID;
        _parent = fighter;
        _comboIndex = comboIndex;
    }
    public override void LoadData()
    {
        // EnterState reads stateData, so LoadData has to run first; _comboIndex selects the entry
        // in atkData, so the array needs at least _comboIndex + 1 entries.
        stateData = _parent.currentPowerData.atkData[_comboIndex];
    }
    public override void EnterState()
    {
        _runStateTime = 0;
        _atkSpeed = stateData.spdMax;
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _isHitBlock = false;
        // Index 1 plays "Atk_Combo_7", not "Atk_Combo_1"; an index outside 0–3 plays no animation.
        if (_comboIndex == 0)
        {
            _parent.animator.Play("Atk_Combo_0");
        }
        else if (_comboIndex == 1)
        {
            _parent.animator.Play("Atk_Combo_7");
        }
        else if (_comboIndex == 2)
        {
            _parent.animator.Play("Atk_Combo_2");
        }
        else if (_comboIndex == 3)
        {
            _parent.animator.Play("Atk_Combo_3");
        }
        _parent.UpdateFacingEnemy();
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.audioHandle.PlaySound(stateData.atkSound);
    }
    public override void ReloadState(ReloadStateParam reloadData)
    {
        var castData = reloadData as AtkReloadParam;
        // Hit flags passed in by the caller stop the lunge from the next frame on, and isHitOP
        // also decides KI recovery in ExitState.
        _isHitOP = castData.isHitOP;
        _isHitBlock = castData.isHitBlock;
    }
    public override void ExcuseState()
    {
        // The lunge moves the player only while nothing has been hit and moveTime has not passed;
        // after that the ghost trail is stopped each frame.
        if (_isHitOP==false && _isHitBlock==false && _runStateTime < stateData.moveTime)
        {
            Vector2 posMove = _atkDirection * _atkSpeed * Time.deltaTime;
            _parent.moveHandler.moveATK(posMove);
            if (_atkSpeed > 0)
            {
                // Speed drops linearly and is clamped at zero; for example spdMax 10, friction 20
                // and 0.1 s frames give 10, 8, 6, 4, 2, 0.
                _atkSpeed = Mathf.Max(_atkSpeed - stateData.friction * Time.deltaTime, 0f);
            }
            else
            {
                _atkSpeed = 0;
            }
        }
        else
        {
            _parent.ghostEffect.StopGhostFx();
        }
        _runStateTime += Time.deltaTime;
    }
    public override void CheckNextState()
    {
        // endTime is tested before changeTime, so once the step is over the return to move or idle
        // wins over any combo input.
        if (_runStateTime > stateData.endTime)
        {
            if (_parent.inputCtr.moveX != 0 || _parent.inputCtr.moveY != 0)
            {
                _parent.ChangeState(_parent.moveState);
            }
            else
            {
                _parent.ChangeState(_parent.idleState);
            }
        }
        else if (_runStateTime > stateData.changeTime)
        {
            // Steps 0–2 chain to atkComboState[_comboIndex + 1] on an attack press; step 3 has no
            // follow-up attack and offers block, charge or the special move instead.
            if (_comboIndex<3)
            {
                if (_parent.inputCtr.attack)
                {
                    _parent.ChangeState(_parent.atkComboState[_comboIndex + 1]);
                }
            }
            else
            {
                if(_parent.inputCtr.blockHold)
                {
                    _parent.ChangeState(_parent.blockState);
                }
                else if (_parent.inputCtr.charge)
                {
                    _parent.ChangeState(_parent.chargeEnergyState);
                }
                else if (_parent.inputCtr.ki)
                {
                    // If the special move refuses entry, the combo step simply keeps running.
                    if(_parent.normalMoveState.CanEnterState())
                    {
                        _parent.ChangeState(_parent.normalMoveState);
                    }
                }
            }
        }
    }
    public override void ExitState() 
    {
        // KI is restored only when the opponent was hit and KI is still below the current level's
        // maximum.
        if(_isHitOP && _parent.KI<_parent.currentPowerData.maxKI) 
        {
            _parent.RecoveryKI();
        }
        _parent.ghostEffect.StopGhostFx();
    }
}
