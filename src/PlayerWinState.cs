/*
 * Ends the match for the winning player. EnterState records the win and the player's HP on
 * GameManager, stops enemy facing, and plays the win animation at once if grounded, or a falling
 * animation otherwise. While airborne, ExcuseState pulls the player down with gravity of 500 per
 * second squared. The win animation plays on the frame the player lands.
 */
using UnityEngine;

public class PlayerWinState : BasicState
{
    #region Field

    private PlayerControl _parent;

    private Vector2 _velocity = Vector2.zero;

    private float gravity = 500;
    #endregion Field

    #region Constructor

    public PlayerWinState(PlayerControl fighter)
    {
        _stateID = StateID.NullStateID;
        _parent = fighter;
    }

    #endregion Constructor

    #region BaseState

    public override void EnterState()
    {
        SingletonMono<GameManager>.I.isWin = true;
        SingletonMono<GameManager>.I.currentHP = _parent.HP;
        _parent.StopFacingEnemy();

        if (_parent.moveHandler.isGrounded)
            _parent.animator.Play("Tranform_2_2");
        else
            _parent.animator.Play("Move_Down");
    }

    public override void ExcuseState()
    {
        if (!_parent.moveHandler.isGrounded) 
        {
            _velocity.y -= gravity * Time.deltaTime;
            _parent.moveHandler.move(_velocity * Time.deltaTime);
            _velocity = _parent.moveHandler.velocity;
        }

        if (_parent.moveHandler.becameGroundedThisFrame)
            _parent.animator.Play("Tranform_2_2");
    }
    #endregion BaseState
}
