/*
 * Handles a light hit: it picks Hit_Normal_0 or Hit_Normal_1 from hitData.hitDirection, pushes the
 * NPC opposite to the opponent direction with friction decay during moveTime, and ends the AI task
 * after stunTime. If the NPC is dead it goes to the dead state instead. Unlike the hard hit it has
 * no wall, ceiling or landing reactions, no ghost trail and no dash-attack flag.
 */
using UnityEngine;

public class NPCHitNormalState : BasicState
{
    private NpcControl _parent;

    public HitData hitData;
    
    public Vector2 hitDirection;

    private float _runStateTime;

    private float _hitSpeed;

    public NPCHitNormalState(NpcControl fighter)
    {
        _stateID = StateID.HitNormalStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        _parent.ForceFacingEnemy();
        // Any other hitDirection value starts no new clip and leaves the current animation
        // running.
        if (hitData.hitDirection == HitDirection.Vertical)
        {
            _parent.animator.Play("Hit_Normal_0");
        }
        else if(hitData.hitDirection == HitDirection.Horizontal)
        {
            _parent.animator.Play("Hit_Normal_1");
        }
        hitDirection = _parent.GetOpDirection() * -1;
        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;
        _parent.ghostEffect.SetSprSortingOrder(0);
        // Only entry cancels the AI task; ReloadState does not repeat this.
        _parent.aiControl.ForceStopTask();
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
        if (hitData.hitDirection == HitDirection.Vertical)
        {
            _parent.animator.Play("Hit_Normal_0");
        }
        else if(hitData.hitDirection == HitDirection.Horizontal)
        {
            _parent.animator.Play("Hit_Normal_1");
        }
        hitDirection = _parent.GetOpDirection() * -1;
        // A reload resets both the push speed and the timer, so each new hit restarts the full
        // stun.
        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;
    }

    public override void ExcuseState()
    {
        if (_runStateTime < hitData.moveTime)
        {
            // Same decay as the hard hit: each frame the speed drops by friction × speed ×
            // deltaTime.
            _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);
            if (_hitSpeed > 0)
            {
                _hitSpeed -= hitData.friction * _hitSpeed * Time.deltaTime;
            }
            else
            {
                _hitSpeed = 0;
            }
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_parent.isDead)
        {
            //dead state
            _parent.ChangeState(_parent.deadState);
        }
        else
        {
            if (_runStateTime > hitData.stunTime)
            {
                //stun time
                _parent.aiControl.EndCurrentTask();
            }
        }
    }

    public override void ExitState()
    {
        // Restores the sorting order that was lowered to 0 on entry.
        _parent.ghostEffect.SetSprSortingOrder(1);
    }
}
