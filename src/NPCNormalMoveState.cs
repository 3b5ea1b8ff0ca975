/*
 * Runs an NPC's normal ranged attack. It spends kiCost, faces the enemy, alternates between two
 * hand clips, and at configured times spawns one particle effect and one projectile along the
 * skill direction. LoadData registers both prefabs with the effect pool, so it has to run before
 * the state is entered. After endTime the AI picks what follows through NormalMoveThinging.
 * ResetMove restarts the attack in place without an exit and enter.
 */
using UnityEngine;

public class NPCNormalMoveState : BasicState
{
    private NpcControl _parent;

    private bool isLeftHand;
    
    private float _runStateTime;

    private NormalMoveData stateData;

    private bool isSpawnParticle;
    
    private bool isSpawnProjectile;

    public NPCNormalMoveState(NpcControl fighter)
    {
        _stateID = StateID.NormalMoveStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.normalMoveData;
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 5, 10);
        _parent.effectSpam.AddNewPrefab(stateData.particleFx.prefab, 3, 10);
    }

    public override void EnterState()
    {
        // Ki is only checked in CanEnterState; EnterState and ResetMove subtract it
        // unconditionally.
        _parent.KI-= stateData.kiCost;
        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.NORMAL_SKILL);
        // isLeftHand flips in ExitState, so consecutive entries alternate between Normal_Skill_0
        // and Normal_Skill_1.
        if (isLeftHand)
        {
            _parent.animator.Play("Normal_Skill_0");
        }
        else
        {
            _parent.animator.Play("Normal_Skill_1");
        }
        isSpawnParticle = false;
        isSpawnProjectile = false;
        _runStateTime = 0;
    }

    public override void ExcuseState()
    {
        // The timer advances before the checks, so an effect with timeCreate 0 still spawns on the
        // first frame, once time exceeds 0.
        _runStateTime += Time.deltaTime;
        //------Spawn fx------
        if (_runStateTime > stateData.particleFx.timeCreate && !isSpawnParticle)
        {
            SpawnParticleFX();
            // These flags keep each effect to one spawn per run; EnterState and ResetMove clear
            // them.
            isSpawnParticle = true;
        }
        
        if (_runStateTime > stateData.projectile.timeCreate && !isSpawnProjectile)
        {
            
            SpawnProjectile();
            isSpawnProjectile = true;
        }
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            _parent.aiControl.NormalMoveThinging();
        }
    }

    public override void ExitState()
    {
        // Flipping the hand on exit is what makes the next entry use the other clip.
        isLeftHand = !isLeftHand;
    }

    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
        {
            return true;
        }

        return false;
    }

    public void ResetMove()
    {
        // ResetMove restarts without going through ExitState, so it flips the hand itself.
        isLeftHand = !isLeftHand;
        _parent.KI-= stateData.kiCost;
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
        isSpawnParticle = false;
        isSpawnProjectile = false;
        _runStateTime = 0;
    }

    private void SpawnParticleFX()
    {
        Transform particleFx = _parent.effectSpam.SpawnPrefab(stateData.particleFx.prefab);
        particleFx.position = _parent.CalculatorSpawnPosition(stateData.particleFx.offset);
        particleFx.right = _parent.GetSkillDirection();
    }

    private void SpawnProjectile()
    {
        Transform projectile = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        projectile.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        projectile.right = _parent.GetSkillDirection();
        // StartSkill hands the projectile its owner after it has been placed and aimed.
        projectile.GetComponent<BaseSkill>().StartSkill(_parent);
    }
}
