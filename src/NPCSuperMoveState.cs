/*
 * Runs an NPC's dash attack in two phases. First comes a dash along the attack direction that
 * starts at spdMax and decays by friction. Any call to ReloadState then switches it to the strike
 * clip and stops the dash. If no reload happens, the AI task ends after endMoveTime; after a
 * reload, the AI chooses the follow-up through StrongAtkThinging once endAtkTime passes.
 */
using UnityEngine;

public class NPCSuperMoveState : BasicState
{
    private NpcControl _parent;
    
    private float _runStateTime;
    
    private float _pushSpeed;
    
    private bool _isHitOP;
    
    private SuperMoveData stateData;
    
    private Vector2 _atkDirection = Vector2.zero;
    
    public NPCSuperMoveState(NpcControl fighter)
    {
        _stateID = StateID.SuperMoveStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.superMoveData;
    }

    public override void EnterState()
    {
        _runStateTime = 0;
        _pushSpeed = stateData.spdMax;
        // The dash direction is fixed at entry and does not track the opponent afterward.
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _parent.animator.Play("Atk_Strong_Dash");
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.audioHandle.PlaySound(stateData.pushSound);
        SingletonMono<CameraFxHandle>.I.ShakeShort();
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        // reloadData is ignored: any reload counts as a hit. Zeroing the timer measures endAtkTime
        // from that moment.
        _isHitOP = true;
        _runStateTime = 0;
        _parent.ghostEffect.StopGhostFx();
        _parent.animator.Play("Atk_Strong_1");
        _parent.audioHandle.PlaySound(stateData.atkSound);
    }

    public override void ExcuseState()
    {
        // The dash stops on a hit or once moveTime passes; after that the ghost trail is stopped
        // every frame.
        if (!_isHitOP && _runStateTime < stateData.moveTime)
        {
            Vector2 pushDirection = _atkDirection * _pushSpeed *
                                           Time.deltaTime;
            _parent.moveHandler.moveATK(pushDirection);
            if (_pushSpeed > 0)
            {
                // Speed decays in proportion to itself: friction 4 at 60 fps removes about 6.7%
                // per frame.
                _pushSpeed -= stateData.friction * _pushSpeed * Time.deltaTime;
            }
            else
            {
                _pushSpeed = 0;
            }
        }
        else
        {
            _parent.ghostEffect.StopGhostFx();
        }

        // One timer serves both phases because ReloadState resets it when the strike starts.
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_isHitOP)
        {
            //atk thinking
            if (_runStateTime > stateData.endAtkTime)
            {
                _parent.aiControl.StrongAtkThinging();
            }
        }
        else
        {
            if (_runStateTime > stateData.endMoveTime)
            {
                _parent.aiControl.EndCurrentTask();
            }
        }
    }

    public override void ExitState()
    {
        _parent.ghostEffect.StopGhostFx();
    }
}
