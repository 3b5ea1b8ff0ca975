/*
 * Drives an NPC through a hard hit. On entry or reload it faces the enemy, plays the hit clip and
 * pushes the NPC opposite to the opponent direction at hitData.pushForce; entry also starts the
 * ghost trail and cancels the AI's current task. During moveTime the push bounces off walls and
 * the ceiling, decays by friction, and turns into a ground smash when the NPC lands. EnterState
 * and ReloadState both read hitData, so it must already hold the current hit's values. Once
 * stunTime passes the AI task is ended, but death takes priority and goes straight to the dead
 * state.
 */
using UnityEngine;

public class NPCHitHardState : BasicState
{
    private NpcControl _parent;

    public HitData hitData;

    public Vector2 hitDirection;

    private float _runStateTime;

    private float _hitSpeed;

    public NPCHitHardState(NpcControl fighter)
    {
        _stateID = StateID.HitHardStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        // Dash attacks on this NPC are allowed while it flies from the hit; the flag is cleared on
        // landing and again in ExitState.
        _parent.canBeDashAtk = true;
        _parent.ForceFacingEnemy();
        _parent.animator.Play("Hit_Normal_1");
        _parent.ghostEffect.SetSprSortingOrder(0);
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;
        // Negating the opponent direction pushes the NPC away from it.
        hitDirection = _parent.GetOpDirection() * -1;
        _parent.aiControl.ForceStopTask();
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.animator.Play("Hit_Normal_1");
        _parent.UpdateFacingEnemy();
        hitDirection = _parent.GetOpDirection() * -1;
        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;
    }

    public override void ExcuseState()
    {
        if (_runStateTime < hitData.moveTime)
        {
            if (_parent.moveHandler.hitWall)
            {
                // Reflecting the component keeps the remaining speed, so the NPC bounces off the
                // wall instead of stopping against it.
                hitDirection.x = -hitDirection.x;
            }

            if (_parent.moveHandler.hitSky)
            {
                hitDirection.y = -hitDirection.y;
            }

            if (_parent.moveHandler.becameGroundedThisFrame)
            {
                // Landing cancels the horizontal push, although vertical push can continue for the
                // rest of moveTime.
                hitDirection.x = 0.0f;
                _parent.animator.Play("Hit_die");
                _parent.effectSpam.SpawnGroundSmashFX();
                _parent.UpdateFacingEnemy();
                _parent.canBeDashAtk = false;
                _parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);
            }
            
            _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);
            if (_hitSpeed > 0)
            {
                // Decay is proportional to the current speed: with friction 5 at 60 fps each frame
                // removes 5 × 1/60 ≈ 8% of it.
                _hitSpeed -= hitData.friction * _hitSpeed * Time.deltaTime;
            }
            else
            {
                _hitSpeed = 0;
            }
        }
        else
        {
            _parent.ghostEffect.StopGhostFx();
        }

        // The timer advances after movement, so the first frame moves with the full pushForce at
        // time 0.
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
            // The state never leaves on its own after the stun; it only ends the AI task and
            // leaves the next choice to the AI.
            if (_runStateTime > hitData.stunTime)
            {
                //stun time
                _parent.aiControl.EndCurrentTask();
            }
        }
    }

    public override void ExitState()
    {
        // Undoes entry: no more dash attacks, the trail stops and the sprite returns to sorting
        // order 1.
        _parent.canBeDashAtk = false;
        _parent.ghostEffect.StopGhostFx();
        _parent.ghostEffect.SetSprSortingOrder(1);
    }
}
