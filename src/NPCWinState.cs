/*
 * Win pose for an NPC: it stops facing the enemy and plays Tranform_2_2 at once if grounded.
 * Otherwise it falls under its own gravity with the Move_Down clip and switches to Tranform_2_2 on
 * the frame it lands.
 */
using UnityEngine;

public class NPCWinState : BasicState
{
    private NpcControl _parent;
    
    private UnityEngine.Vector2 _velocity = UnityEngine.Vector2.zero;

    private float gravity = 500f;
                      

    public NPCWinState(NpcControl fighter)
    {
        _stateID = StateID.NullStateID;
        _parent = fighter;
    }
    
    public override void EnterState()
    {
        SingletonMono<GameManager>.I.isWin = false;
        _parent.StopFacingEnemy();
        if (_parent.moveHandler.isGrounded)
        {
            _parent.animator.Play("Tranform_2_2");
            
        }
        
        else
        {
            _parent.animator.Play("Move_Down");
        }
    }

    public override void ExcuseState()
    {
        if (!_parent.moveHandler.isGrounded)
        {
            // Gravity of 500 units/s² builds up in _velocity.y. Reading the velocity back from the
            // move handler each frame lets landings and collisions reset it.
            _velocity.y -= gravity * Time.deltaTime;
            _parent.moveHandler.move(_velocity * Time.deltaTime);
            _velocity = _parent.moveHandler.velocity;
        }

        // This check runs after the move, so the frame that touches the ground also starts the win
        // clip.
        if (_parent.moveHandler.becameGroundedThisFrame)
        {
            _parent.animator.Play("Tranform_2_2");
        }
    }
}
