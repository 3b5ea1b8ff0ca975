/*
 * Drives one step of an NPC's melee combo. On entry it picks an animation from the combo index.
 * Each frame it lunges the fighter along its attack direction at a slowing speed, until it hits
 * something or its move time ends. After the change time it hands control to the AI, and after the
 * end time it drops to idle. LoadData must run before EnterState, because EnterState reads
 * stateData. ReloadState feeds hit results back in: they stop the lunge and are passed to the AI
 * and to KI recovery on exit.
 */
using UnityEngine;

public class NPCAtkComboState : BasicState
{
    private int _comboIndex;

    private NpcControl _parent;

    private float _runStateTime;

    private AtkStateData stateData;
    private Vector2 _atkDirection = Vector2.zero;
    private float _atkSpeed;

    private bool _isHitOP;
    private bool _isHitBlock;

    bool isAiThinking;

    public NPCAtkComboState(NpcControl fighter, int comboIndex) 
    {
        _stateID = StateID.AtkComboStateID;
        _parent = fighter;
        _comboIndex = comboIndex;
    }

    #region BasicState
    public override void LoadData()
    {
        stateData = _parent.currentPowerData.atkData[_comboIndex];
    }

    public override void EnterState() 
    {
        isAiThinking = false;
        _runStateTime = 0f;
        // Speed starts at the data's maximum, and ExcuseState lowers it by friction per second,
        // clamped at zero; e.g. spdMax 400 with friction 800 stops the lunge after 0.5 s.
        _atkSpeed = stateData.spdMax;
        _atkDirection = _parent.GetAtkDirection();

        _isHitOP = false;
        _isHitBlock = false;
        // Combo indexes outside 0 to 3 play no animation here, and index 1 maps to the
        // "Atk_Combo_7" clip.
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
        AtkReloadParam tempData = (AtkReloadParam)reloadData;
        _isHitOP = tempData.isHitOP;
        _isHitBlock = tempData.isHitBlock;
    }

    public override void ExcuseState() 
    {
        // Contact with the opponent or with a block ends the lunge at once, even before moveTime
        // runs out.
        if (!_isHitOP && !_isHitBlock && _runStateTime < stateData.moveTime)
        {
            Vector2 posMove = _atkDirection * _atkSpeed * Time.deltaTime;
            _parent.moveHandler.moveATK(posMove);
            if (_atkSpeed > 0)
            {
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
        if (_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
        else if (_runStateTime > stateData.changeTime)
        {
            // The flag makes the AI think only once per entry while the time lies between
            // changeTime and endTime, instead of every frame.
            if (!isAiThinking)
            {
                isAiThinking = true;
                _parent.aiControl.AtkComboThinking(_comboIndex, _isHitOP, _isHitBlock);
            }
        }
    }

    public override void ExitState() 
    {
        // KI is recovered only when this combo step hit the opponent and KI is still below the
        // current maximum.
        if (_isHitOP && _parent.KI < _parent.currentPowerData.maxKI)
        {
            _parent.RecoveryKI();
        }
        _parent.ghostEffect.StopGhostFx();
    }
    #endregion
}
