/*
 * Plays an NPC's death. If the NPC is grounded, it shows the ground smash effect and flags the GUI
 * at once. If it is airborne, it is knocked back opposite to its facing and falls under gravity
 * with horizontal friction, and the same ground effects run on the frame it lands.
 */
using UnityEngine;

public class NPCDeadState : BasicState
{
    private NpcControl _parent;

    Vector2 _velocity = Vector2.zero;
    float gravity = 900f;
    float friction = 300f;


    public NPCDeadState(NpcControl fighter)
    {
        _stateID = StateID.NullStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        if (_parent.moveHandler.isGrounded)
        {
            _parent.animator.Play("Hit_die");
            _parent.effectSpam.SpawnGroundSmashFX();
            _parent.UpdateFacingEnemy();
            _parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);
            SingletonMono<InGameGUI>.I.startShowDeadOne = true;
        }
        else
        {
            _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
            _parent.animator.Play("Hit_die");

            if (_parent.isFacingRight)
            {
                // Pushes away from the direction the NPC faces; e.g. facing right gives -500 units
                // per second along x.
                _velocity.x = -500f;
            }
            else
            {
                _velocity.x = 500f;
            }
        }
        
    }

    public override void ExcuseState()
    {
        if (!_parent.moveHandler.isGrounded)
        {
            _velocity.y -= gravity * Time.deltaTime;

            // Friction moves x speed toward zero by 300 per second, and snaps it to zero when a
            // frame's reduction would overshoot; e.g. at 0.02 s the step is 6, so a speed of 4
            // becomes 0.
            if (Mathf.Abs(_velocity.x) > friction * Time.deltaTime)
            {
                _velocity.x -= (_velocity.x > 0f ? friction : -friction) * Time.deltaTime;
            }
            else
            {
                _velocity.x = 0f;
            }

            _parent.moveHandler.move(_velocity * Time.deltaTime);
            // Velocity is read back from the move handler after moving, so whatever the handler
            // reports after the move carries into the next frame.
            _velocity = _parent.moveHandler.velocity;
        }

        if (_parent.moveHandler.becameGroundedThisFrame)
        {
            _parent.ghostEffect.StopGhostFx();
            _parent.animator.Play("Hit_die");
            _parent.effectSpam.SpawnGroundSmashFX();
            _parent.UpdateFacingEnemy();
            _parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);
            SingletonMono<InGameGUI>.I.startShowDeadOne = true;
        }
    }

}
