/*
 * Moves an NPC along the public moveDirection, easing its velocity toward moveDirection ×
 * moveSpeed. Vertical speed gets a bonus of 50 when the move goes the same vertical way as the
 * opponent direction. After each move it reads the velocity back from the move handler, faces the
 * enemy, and picks a forward, back, up, down or idle clip, spawning ground dust on a short
 * cooldown. The AI decides when to leave through MoveStateThinking.
 */
using UnityEngine;

public class NPCMoveState : BasicState
{
    private NpcControl _parent;
    
    private float timeSpamFX;
    
    private Vector2 _velocity = Vector2.zero;
    
    /// <summary>
    /// Used as the lerp factor deltaTime × 20: at 60 fps t ≈ 0.33, so velocity closes a third of
    /// the gap each frame; below 20 fps t reaches 1 and jumps straight to the target.
    /// </summary>
    private float smoothedMovementFactor = 20f;

    /// <summary>
    /// This default is overwritten by LoadData with currentPowerData.moveSpd.
    /// </summary>
    private Vector2 moveSpeed = new Vector2(150f, 100f);
    
    public Vector2 moveDirection = Vector2.zero;
    
    public NPCMoveState(NpcControl fighter)
    {
        _stateID = StateID.MoveStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        moveSpeed = _parent.currentPowerData.moveSpd;
    }

    public override void EnterState()
    {
    }
    
    public override void ExcuseState()
    {
        _velocity.x = Mathf.Lerp(_velocity.x, moveDirection.x * moveSpeed.x, Time.deltaTime * smoothedMovementFactor);
        Vector3 opDirection = _parent.GetOpDirection();
        // When both signs match, the vertical target speed becomes moveSpeed.y + 50. For example,
        // moveSpeed.y 100 gives 150 toward the opponent and 100 otherwise.
        if (opDirection.y < 0 && moveDirection.y < 0)
        {
            _velocity.y = Mathf.Lerp(_velocity.y, moveDirection.y * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);
        }
        else if(opDirection.y > 0 && moveDirection.y > 0)
        {
            _velocity.y = Mathf.Lerp(_velocity.y, moveDirection.y * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);
        }
        else
        {
            _velocity.y = Mathf.Lerp(_velocity.y, moveDirection.y * moveSpeed.y, Time.deltaTime * smoothedMovementFactor);
        }

        _parent.moveHandler.move(_velocity * Time.deltaTime);
        // Starting the next frame's lerp from the handler's velocity lets collisions cut the speed
        // instead of it building up against a wall.
        _velocity = _parent.moveHandler.velocity;
        _parent.UpdateFacingEnemy();
        UpdateAnimation();
    }

    private void UpdateAnimation()
    {
        // Horizontal wins ties. A zero moveDirection takes this branch but matches neither sign,
        // so it keeps the current clip.
        if (Mathf.Abs(moveDirection.x) >= Mathf.Abs(moveDirection.y))
        {
            if (moveDirection.x > 0)
            {
                // Forward or back is judged against facing, not screen direction: moving right
                // while facing left plays Move_Back.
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
            else if(moveDirection.x < 0)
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
        else
        {
            if (moveDirection.y >= 0)
            {
                _parent.animator.Play("Move_Up");
            }
            else
            {
                // Pressing down while already on the ground shows idle rather than a falling clip.
                if (_parent.moveHandler.isGrounded)
                {
                    _parent.animator.Play("idle_3_1");
                }
                else
                {
                    _parent.animator.Play("Move_Down");
                }
            }
        }

        if (_parent.moveHandler.becameGroundedThisFrame)
        {
            _parent.effectSpam.SpawnJumpFX();
        }

        // FX spawn only while timeSpamFX is below 0, so forward dust comes at most every 0.1 s and
        // back smoke every 0.2 s.
        if (timeSpamFX >= 0)
        {
            timeSpamFX -= Time.deltaTime;
        }
    }

    private void SpawmMoveForwardFX(bool isFlip)
    {
        if (_parent.moveHandler.isGrounded && timeSpamFX < 0)
        {
            _parent.effectSpam.SpawnMoveFX(isFlip);
            timeSpamFX = 0.1f;
        }
    }
    
    private void SpawmMoveBackFX()
    {
        if (_parent.moveHandler.isGrounded && timeSpamFX < 0)
        {
            _parent.effectSpam.SpawnSmokeFX();
            timeSpamFX = 0.2f;
        }
    }

    public override void CheckNextState()
    {
        _parent.aiControl.MoveStateThinking();
    }

    public override void ExitState()
    {
    }
}
