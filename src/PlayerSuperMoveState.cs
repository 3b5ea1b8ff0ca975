/*
 * Runs a dashing strong attack. EnterState starts a push along GetAtkDirection at spdMax, with a
 * ghost trail, a sound and a camera shake. ExcuseState moves the player with friction decay until
 * moveTime. ReloadState records that the opponent was hit, which stops the push, switches to the
 * follow-up animation and restarts the timer. CheckNextState returns to idle after endAtkTime if
 * the opponent was hit, and otherwise after endMoveTime.
 */
using UnityEngine;

public class PlayerSuperMoveState : BasicState
{
    #region Field

    private PlayerControl _parent;

    private Vector2 _atkDirection = Vector2.zero;
    private float _runStateTime;
    private float _pushSpeed;

    private bool _isHitOP;

    private SuperMoveData stateData;

    #endregion Field

    #region Constructor

    public PlayerSuperMoveState(PlayerControl fighter)
    {
        _stateID = StateID.SuperMoveStateID;
        _parent = fighter;
    }

    #endregion Constructor

    #region BaseState

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.superMoveData;
    }

    public override void EnterState()
    {
        _runStateTime = 0f;
        _pushSpeed = stateData.spdMax;
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false; 
        _parent.animator.Play("Atk_Strong_Dash");
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.audioHandle.PlaySound(stateData.pushSound);
        SingletonMono<CameraFxHandle>.I.ShakeShort();
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {

        _isHitOP = true;

        // Restarting the timer makes endAtkTime count from the moment of the hit rather than from
        // the start of the dash.
        _runStateTime = 0f;
        _parent.ghostEffect.StopGhostFx();
        _parent.animator.Play("Atk_Strong_1");
        _parent.audioHandle.PlaySound(stateData.atkSound);
    }
    public override void ExcuseState()
    {
        if (!_isHitOP && _runStateTime < stateData.moveTime)
        {
            var speedVector = _atkDirection * _pushSpeed * Time.deltaTime;
            _parent.moveHandler.moveATK(speedVector);

            if (_pushSpeed > 0)
                _pushSpeed -= stateData.friction * _pushSpeed * Time.deltaTime;
            else
                _pushSpeed = 0;
        }
        else
        {
            _parent.ghostEffect.StopGhostFx();
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if(_isHitOP)
        {
            if(_runStateTime > stateData.endAtkTime)
                _parent.ChangeState(_parent.idleState);
        }
        else
        {
            if (_runStateTime > stateData.endMoveTime)
                _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ExitState()
    {
        _parent.ghostEffect.StopGhostFx();
    }

    #endregion BaseState
}
