/*
 * Charges KI while the charge button is held. Below full KI it waits waitTime, then shows the aura
 * and adds recoverySpd KI per second until full. At full KI below the top power level, it spends
 * 50 KI to rise a level, waits tranformTime, and then charges the same way. At full KI on the top
 * level it only plays an idle pose. Input can break out into counter, ultimate or super move, and
 * releasing charge returns to idle once the wait is over or KI is full.
 */
using UnityEngine;

public class PlayerChargeEnergyState : BasicState
{
    private PlayerControl _parent;
    private bool isActiveCharge;
    private float waitTime;

    private bool isMaxKi;
    public PlayerChargeEnergyState(PlayerControl fighter)
    {
        _stateID = StateID.ChargeEnergyStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        isMaxKi = false;
        if (_parent.KI >= _parent.currentPowerData.maxKI)
        {
            if (_parent.isMaxPowerLevel)
            {
                isMaxKi = true;
                _parent.animator.Play("idle_3_1");
            }
            else
            {
                // The 50 KI is taken before the level rises.
                _parent.KI -= 50;
                _parent.PowerUpLevel();
                _parent.effectSpam.ShowAuraTranform(true, _parent.currentPowerData.kiColor);
                _parent.animator.Play("Tranform_1_1");
                _parent.audioHandle.PlaySound(SoundIndex.TRANSFORM);
                _parent.effectSpam.ActiveSuperAuraFX();
                // This is read after PowerUpLevel, so it comes from whatever power data is current
                // once the level has risen.
                waitTime = _parent.currentPowerData.chargeEnergyData.tranformTime;
                isActiveCharge = false;
            }
        }
        else
        {
            _parent.animator.Play("buff_power_2_1_2");
            waitTime = _parent.currentPowerData.chargeEnergyData.waitTime;
            isActiveCharge = false;
        }
    }

    public override void ExcuseState()
    {
        if (!isMaxKi)
        {
            if (!isActiveCharge)
            {
                // The check comes before the decrement, so activation happens on the frame after
                // the counter first goes negative. For example, 0.5 with 0.1 s frames counts 0.5,
                // 0.4, … 0.0, −0.1, and activates on the seventh frame.
                if (waitTime < 0)
                {
                    isActiveCharge = true;
                    SingletonMono<CameraFxHandle>.I.ShakeNormal();
                    _parent.animator.Play("buff_power_2_1_2");
                    _parent.effectSpam.ShowAuraTranform(false, Color.white);
                    _parent.effectSpam.ShowAura(true, _parent.moveHandler.isGrounded,_parent.currentPowerData.kiColor);
                }
                // waitTime stops changing after activation and stays negative, which
                // CheckNextState uses to allow leaving.
                waitTime -= Time.deltaTime;
            }
            else
            {
                // KI rises by recoverySpd per second; the first frame that finds it at or above
                // maxKI ends charging and switches to the full-KI idle pose.
                if (_parent.KI < _parent.currentPowerData.maxKI)
                {
                    _parent.KI += Time.deltaTime * _parent.currentPowerData.chargeEnergyData.recoverySpd;
                }
                else
                {
                    isMaxKi = true;
                    _parent.effectSpam.ShowAura(false, true, Color.white);
                    _parent.animator.Play("idle_3_1");
                }
            }
        }
        _parent.UpdateFacingEnemy();
    }
    
    public override void CheckNextState()
    {
        // The checks run in priority order: counter, ultimate, super move, then release.
        if (_parent.inputCtr.blockPress)
        {
            _parent.ChangeState(_parent.counterState);
        }
        else if (_parent.inputCtr.ki)
        {
            if(_parent.ultimateMoveState.CanEnterState())
            {
                _parent.ChangeState(_parent.ultimateMoveState);
            }
        }
        else if(_parent.inputCtr.attack)
        {
            _parent.ChangeState(_parent.superMoveState);
        }
        else if (!_parent.inputCtr.charge)
        {
            // Releasing charge during the initial wait or transform does not leave the state; the
            // exit waits until waitTime is negative or KI is full.
            if (isMaxKi || waitTime<0)
            {
                _parent.ChangeState(_parent.idleState);
            }
        }
    }
    public override void ExitState()
    {
        // Both auras are hidden whatever phase the state ends in.
        _parent.effectSpam.ShowAuraTranform(false, Color.white);
        _parent.effectSpam.ShowAura(false, true, Color.white);
    }
}
