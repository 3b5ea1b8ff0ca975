/// <summary>
/// Idle player state: plays the idle animation, keeps turning toward the enemy each frame, and
/// checks input in the fixed order block hold, charge, KI, attack, movement, then teleport, taking
/// only the first that applies.
/// </summary>
public class PlayerIdleState : BasicState
{
    #region Field

    private PlayerControl _parent;

    #endregion Field

    #region Constructor

    public PlayerIdleState(PlayerControl fighter)
    {
        _stateID = StateID.IdleStateID;
        _parent  = fighter;
    }

    #endregion Constructor

    #region BaseState

    public override void LoadData() { }

    public override void EnterState()
    {
        _parent.animator.Play("idle_3_1");
    }

    public override void ExcuseState()
    {
        _parent.UpdateFacingEnemy();
    }

    public override void CheckNextState()
    {
        if (_parent.inputCtr.blockHold)
            _parent.ChangeState(_parent.blockState);
        else if (_parent.inputCtr.charge)
            _parent.ChangeState(_parent.chargeEnergyState);
        else if (_parent.inputCtr.ki)
        {
            // When KI is pressed but normalMoveState refuses entry, the later checks are skipped,
            // so attack or movement input on that frame is ignored.
            if (_parent.normalMoveState.CanEnterState())
                _parent.ChangeState(_parent.normalMoveState);
        }
        else if (_parent.inputCtr.attack)
            _parent.ChangeState(_parent.atkComboState[0]);
        else if (_parent.inputCtr.moveX != 0 || _parent.inputCtr.moveY != 0)
            _parent.ChangeState(_parent.moveState);
        else if (_parent.inputCtr.teleport && _parent.dashState.CanEnterState())
            _parent.ChangeState(_parent.dashState);
    }

    public override void ExitState()
    {

    }

    #endregion BaseState
}
