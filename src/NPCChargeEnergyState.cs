/*
 * Lets an NPC gather KI or transform. If it enters at full KI, it either idles when already at the
 * top power level, or spends 50 KI, powers up and plays a transformation for tranformTime. Below
 * full KI it waits for waitTime instead. After the wait, aura effects start and KI rises by
 * recoverySpd per second until it reaches maxKI, which sets isMaxKi and stops the charging. Every
 * frame the AI is asked what to do next, with isMaxKi passed in.
 */
using UnityEngine;

public class NPCChargeEnergyState : BasicState
{

    private NpcControl _parent;

    bool isActiveCharge;

    float waitTime;

    bool isMaxKi;

    public NPCChargeEnergyState(NpcControl fighter) 
    {
        _stateID = StateID.ChargeEnergyStateID;
        _parent = fighter;
    }

    #region BasicState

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
                // The transformation lowers KI by 50, so after the transform delay the charge
                // phase refills from that lower value toward maxKI.
                _parent.KI -= 50f;

                _parent.PowerUpLevel();
                _parent.effectSpam.ShowAuraTranform(true, _parent.currentPowerData.kiColor);
                _parent.animator.Play("Tranform_1_1");
                _parent.audioHandle.PlaySound(SoundIndex.TRANSFORM);
                _parent.effectSpam.ActiveSuperAuraFX();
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
                // The countdown is checked before it is decremented, so charging begins on the
                // first frame after waitTime has dropped below zero.
                if (waitTime < 0)
                {
                    isActiveCharge = true;
                    SingletonMono<CameraFxHandle>.I.ShakeNormal();

                    _parent.animator.Play("buff_power_2_1_2");
                    _parent.effectSpam.ShowAuraTranform(false, Color.white);
                    _parent.effectSpam.ShowAura(true, _parent.moveHandler.isGrounded, _parent.currentPowerData.kiColor);
                }
                waitTime -= Time.deltaTime;
            }
            else
            {
                if (_parent.KI < _parent.currentPowerData.maxKI)
                {
                    // Gain is recoverySpd times frame time; e.g. recoverySpd 20 at 0.02 s per
                    // frame adds 0.4 KI.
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
        _parent.aiControl.ChargeEnergyStateThinking(isMaxKi);
    }

    /// <summary>
    /// Exit turns off both the transformation aura and the charge aura, whichever branch was
    /// active.
    /// </summary>
    public override void ExitState()
    {
        _parent.effectSpam.ShowAuraTranform(false, Color.white);
        _parent.effectSpam.ShowAura(false, true, Color.white);
    }
    #endregion
}
