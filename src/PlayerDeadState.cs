/*
 * Death state, with no CheckNextState, so it never leaves by itself. A grounded death plays the
 * die animation, the smash effect and sound, and sets InGameGUI.startShowDeadOne. An airborne
 * death knocks the player back at 500 opposite the facing direction, with gravity 900 and
 * horizontal friction 300 per second. Landing then triggers the same ground effects.
 */
using UnityEngine;

public class PlayerDeadState : BasicState
{
    private PlayerControl _parent;
    private float gravity = 900;
    private float friction = 300;
    private Vector2 _velocity = Vector2.zero;
    public PlayerDeadState(PlayerControl fighter)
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
            SingletonMono<InGameGUI>.I.startShowDeadOne=true;
        }
        else
        {
            _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
            _parent.animator.Play("Hit_die");
            if (_parent.isFacingRight)
            {
                // Facing right pushes the body left, so it flies away from the side it faces.
                _velocity.x = -500;
            }
            else
            {
                _velocity.x = 500;
            }
        }
    }

    public override void ExcuseState()
    {
        if (!_parent.moveHandler.isGrounded)
        {
            _velocity.y -= gravity * Time.deltaTime;
            // Friction moves vx toward zero by 300 per second; for example −500 with 0.02 s frames
            // becomes −494. Once a step would overshoot, vx is set to 0 instead of changing sign.
            if (Mathf.Abs(_velocity.x) > friction * Time.deltaTime)
            {
                _velocity.x -= (_velocity.x > 0f ? friction : -friction) * Time.deltaTime;
            }
            else
            {
                _velocity.x = 0;
            }
            _parent.moveHandler.move(_velocity * Time.deltaTime);
            // The velocity the move handler reports after moving becomes next frame's starting
            // velocity.
            _velocity = _parent.moveHandler.velocity;
        }
        if(_parent.moveHandler.becameGroundedThisFrame)
        {
            _parent.ghostEffect.StopGhostFx();
            _parent.animator.Play("Hit_die");
            _parent.effectSpam.SpawnGroundSmashFX();
            _parent.UpdateFacingEnemy();
            _parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);
            SingletonMono<InGameGUI>.I.startShowDeadOne=true;
        }
    }

    
}
