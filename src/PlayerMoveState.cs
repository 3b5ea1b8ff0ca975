/*
 * Moves the player from input. Each ExcuseState eases a stored velocity toward input times
 * moveSpeed, moves through moveHandler, reads the resulting velocity back, turns toward the enemy
 * and picks an animation, with ground effects throttled by a timer. LoadData must run first,
 * because it copies moveSpd from the current power data. CheckNextState uses the same input
 * priority as idle, but goes back to idle once both axes are zero.
 */
using UnityEngine;

public class PlayerMoveState : BasicState
{
    #region Field

    private PlayerControl _parent;

    /// <summary>
    /// Kept between frames so Lerp can smooth speed changes; EnterState seeds it from moveHandler's
    /// current velocity.
    /// </summary>
    private Vector2 _velocity = Vector2.zero;
    private Vector2 moveSpeed;

    private float timeSpamFX;
    /// <summary>
    /// Lerp rate per second: at 20 and a 0.02 s frame, the velocity covers 0.4 of the gap to its
    /// target each frame; frames longer than 0.05 s clamp the fraction at 1.
    /// </summary>
    private float smoothedMovementFactor = 20;

    #endregion Field

    #region Constructor

    public PlayerMoveState(PlayerControl fighter)
    {
        _stateID = StateID.MoveStateID;
        _parent = fighter;
    }

    #endregion Constructor

    #region BaseState

    public override void LoadData()
    {
        moveSpeed = _parent.currentPowerData.moveSpd;
    }

    public override void EnterState()
    {
        _velocity = _parent.moveHandler.velocity;
    }
    public override void ExcuseState()
    {
        _velocity.x = Mathf.Lerp(_velocity.x, _parent.inputCtr.moveX * moveSpeed.x,
            Time.deltaTime * smoothedMovementFactor);

        var _oppDirection = _parent.GetOpDirection();
        // Vertical target speed gets 50 extra when the vertical input points the same way as the
        // opponent's vertical direction, for example when the opponent is below (y < 0) and down
        // is pressed.
        if (_oppDirection.y < 0 && _parent.inputCtr.moveY < 0)
        {
            _velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);
        }
        else if (_oppDirection.y > 0 && _parent.inputCtr.moveY > 0)
        {
            _velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);
        }
        else
            _velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * moveSpeed.y,
                Time.deltaTime * smoothedMovementFactor);

        _parent.moveHandler.move(_velocity * Time.deltaTime);
        // Reading the velocity back makes the next frame ease from what moveHandler reports after
        // the move, not from the requested value.
        _velocity = _parent.moveHandler.velocity;

        _parent.UpdateFacingEnemy();

        UpdateAnimation();
    }

    private void UpdateAnimation()
    {
        // Horizontal animations win when |moveX| >= |moveY|, so an exact diagonal counts as
        // horizontal. Moving toward the facing side plays Move_Forward, and moving away plays
        // Move_Back. With no input the tie also lands here, and no animation is started.
        if (Mathf.Abs(_parent.inputCtr.moveX) >= Mathf.Abs(_parent.inputCtr.moveY))
        {
            if (_parent.inputCtr.moveX > 0f)
            {
                if (_parent.isFacingRight)
                {
                    _parent.animator.Play("Move_Forward");
                    SpawmMoveForwardFX(false);
                }
                else
                {
                    _parent.animator.Play("Move_Back");
                    SpawmMoveBackFX();
                }
            }
            else if (_parent.inputCtr.moveX < 0f)
            {
                if (!_parent.isFacingRight)
                {
                    _parent.animator.Play("Move_Forward");
                    SpawmMoveForwardFX(true);
                }
                else
                {
                    _parent.animator.Play("Move_Back");
                    SpawmMoveBackFX();
                }
            }
        }
        else if (_parent.inputCtr.moveY > 0f)
            _parent.animator.Play("Move_Up");
        else if (_parent.inputCtr.moveY < 0f)
        {
            // Pressing down while grounded shows the idle animation instead of Move_Down.
            if (_parent.moveHandler.isGrounded)
                _parent.animator.Play("idle_3_1");
            else
                _parent.animator.Play("Move_Down");
        }

        if (_parent.moveHandler.becameGroundedThisFrame)
            _parent.effectSpam.SpawnJumpFX();

        // The helpers below fire only once this timer is below zero and then reset it, so forward
        // dust appears at most about every 0.1 s and back smoke every 0.2 s.
        if(timeSpamFX >= 0f)
            timeSpamFX -= Time.deltaTime;
    }
    private void SpawmMoveForwardFX(bool isFlip)
    {
        if (_parent.moveHandler.isGrounded && timeSpamFX < 0f)
        {
            _parent.effectSpam.SpawnMoveFX(isFlip);
            timeSpamFX = 0.1f;
        }
    }
    private void SpawmMoveBackFX()
    {
        if (_parent.moveHandler.isGrounded && timeSpamFX < 0f)
        {
            _parent.effectSpam.SpawnSmokeFX();
            timeSpamFX = 0.2f;
        }
    }
    public override void CheckNextState()
    {
        if (_parent.inputCtr.blockHold)
            _parent.ChangeState(_parent.blockState);
        else if (_parent.inputCtr.charge)
            _parent.ChangeState(_parent.chargeEnergyState);
        else if (_parent.inputCtr.ki)
        {
            if (_parent.normalMoveState.CanEnterState())
                _parent.ChangeState(_parent.normalMoveState);
        }
        else if (_parent.inputCtr.attack)
            _parent.ChangeState(_parent.atkComboState[0]);
        else if (_parent.inputCtr.teleport)
        {
            if (_parent.dashState.CanEnterState())
                _parent.ChangeState(_parent.dashState);
        }
        else if (_parent.inputCtr.moveX == 0f && _parent.inputCtr.moveY == 0f)
            _parent.ChangeState(_parent.idleState);
    }
    public override void ExitState()
    {

    }

    #endregion BaseState
}
