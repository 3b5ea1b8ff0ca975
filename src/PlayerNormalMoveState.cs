/*
 * Runs the KI-costed normal skill. LoadData registers the projectile and particle prefabs with
 * effectSpam. CanEnterState requires KI of at least kiCost. EnterState spends that KI and plays
 * one of two animations. ExcuseState spawns the particle and the projectile once each when the run
 * time passes their timeCreate, and the state returns to idle after endTime.
 */
using UnityEngine;

public class PlayerNormalMoveState : BasicState
{
    #region Field

    private PlayerControl _parent;

    /// <summary>
    /// Flipped on every exit, so consecutive uses alternate between Normal_Skill_0 and
    /// Normal_Skill_1. The first use plays Normal_Skill_1 because the field starts false.
    /// </summary>
    private bool isLeftHand;
    private float _runStateTime;
    private NormalMoveData stateData;

    private bool isSpawnParticle;
    private bool isSpawnProjectile;

    #endregion Field

    #region Constructor

    public PlayerNormalMoveState(PlayerControl fighter)
    {
        _stateID = StateID.NormalMoveStateID;
        _parent = fighter;
    }

    #endregion Constructor

    #region BaseState

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.normalMoveData;
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 5, 10);
        _parent.effectSpam.AddNewPrefab(stateData.particleFx.prefab, 3, 10);
    }

    public override void EnterState()
    {
        _parent.KI -= stateData.kiCost;
        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.NORMAL_SKILL);

        if (isLeftHand)
        {
            _parent.animator.Play("Normal_Skill_0");
        }
        else
        {
            _parent.animator.Play("Normal_Skill_1");
        }

        // Reset on every entry so each use spawns its particle and projectile once again.
        isSpawnParticle = false;
        isSpawnProjectile = false;
        _runStateTime = 0f;
    }

    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;

        if (_runStateTime > stateData.particleFx.timeCreate && !isSpawnParticle)
        {
            SpawnParticleFX();
            isSpawnParticle = true;
        }

        if (_runStateTime > stateData.projectile.timeCreate && !isSpawnProjectile)
        {
            SpawnProjectile();
            isSpawnProjectile = true;
        }
    }

    private void SpawnParticleFX()
    {
        Transform trans = _parent.effectSpam.SpawnPrefab(stateData.particleFx.prefab);
        trans.position  = _parent.CalculatorSpawnPosition(stateData.particleFx.offset);
        // Setting right turns the object's local x axis toward the opponent.
        trans.right     = _parent.GetOpDirection();
    }
    private void SpawnProjectile()
    {
        Transform trans = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        trans.position  = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        trans.right     = _parent.GetOpDirection();
        // The projectile receives the player through StartSkill only after it has been placed and
        // aimed.
        trans.GetComponent<BaseSkill>().StartSkill(_parent);
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
            _parent.ChangeState(_parent.idleState);
    }
    public override void ExitState()
    {
        isLeftHand = !isLeftHand;
    }

    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
            return true;
        return false;
    }

    #endregion BaseState
}
