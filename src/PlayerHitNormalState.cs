/*
 * Drives the player's reaction to a normal hit. Entering or reloading plays a hit animation chosen
 * by hitData.hitDirection, aims the push away from the opponent and starts its speed at pushForce.
 * Each ExcuseState slides the player while the run time is under moveTime, decaying the speed by
 * friction. CheckNextState leaves for the dead state, or for idle after stunTime. hitData must be
 * set before EnterState or ReloadState, since both read it.
 */
#region

using UnityEngine;

#endregion

/// <summary>
/// Vector2.right = 1 0
/// Vector2.left = -1 0
/// Vector2.up = 0 1
/// Vector2.down = 0 -1
/// </summary>
public class PlayerHitNormalState : BasicState
{
    private PlayerControl _parent;
    public HitData        hitData;
    public Vector2        hitDirection;
    private float         _runStateTime;

    private float _hitSpeed;

    public PlayerHitNormalState(PlayerControl fighter)
    {
        _stateID = StateID.HitNormalStateID;
        _parent  = fighter;
    }

    public override void EnterState()
    {
        _parent.ghostEffect.SetSprSortingOrder(0);
        _parent.ForceFacingEnemy();

        if (hitData.hitDirection == HitDirection.Vertical)
            _parent.animator.Play("Hit_Normal_0");
        else if (hitData.hitDirection == HitDirection.Horizontal)
            _parent.animator.Play("Hit_Normal_1");

        // If GetOpDirection returns (1, 0), the player slides along (-1, 0).
        hitDirection = -(Vector2)_parent.GetOpDirection();
        _hitSpeed    = hitData.pushForce;
        _runStateTime   = 0f;
    }

    /// <summary>
    /// Restarts the push and the stun timer when the player is hit again while already in this
    /// state, leaving the sorting order as EnterState set it.
    /// </summary>
    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();

        if (hitData.hitDirection == HitDirection.Vertical)
            _parent.animator.Play("Hit_Normal_0");
        else if (hitData.hitDirection == HitDirection.Horizontal)
            _parent.animator.Play("Hit_Normal_1");

        hitDirection = -(Vector2)_parent.GetOpDirection();
        _hitSpeed    = hitData.pushForce;
        _runStateTime   = 0f;
    }
    public override void ExcuseState()
    {
        if (_runStateTime < hitData.moveTime)
        {
            _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);
            if (_hitSpeed > 0)
                _hitSpeed -= hitData.friction * _hitSpeed * Time.deltaTime;
            else
                _hitSpeed = 0;
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (_parent.isDead)
            _parent.ChangeState(_parent.deadState);
        else if (_runStateTime > hitData.stunTime)
            _parent.ChangeState(_parent.idleState);
    }
    public override void ExitState()
    {
        _parent.ghostEffect.SetSprSortingOrder(2);
    }
}
