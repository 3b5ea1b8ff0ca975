/*
 * Runs an NPC's ultimate skill. It spends kiCost and plays the charge clip. As time passes each
 * configured timeCreate it spawns prepare effects, aura effects and then the projectile, all aimed
 * along the skill direction fixed at entry. Reload parameters choose the outcome: isLosehitFight
 * applies the ULTIMATE_MOVE_LOSE hit, isEndSkill returns to idle, and isHitSuperSkill starts
 * random-interval pushes on the launched skill. Effects not marked isAutoDestroy are tracked and
 * despawned through the effect pool: prepare effects when the projectile launches, the rest on
 * exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class NPCUltimateMoveState : BasicState
{
    private NpcControl _parent;
    
    private float _runStateTime;
    
    private UltimateMoveData stateData;
    
    /// <summary>
    /// Non-self-destroying prepare effects; cleared when the projectile launches or the state
    /// exits.
    /// </summary>
    private List<Transform> prepareFxSpawn = new List<Transform>();
    
    /// <summary>
    /// Non-self-destroying aura effects, plus the projectile when it is not auto-destroyed; all
    /// despawned in ExitState.
    /// </summary>
    private List<Transform> auraFxSpawn = new List<Transform>();

    private bool isSpawnProjectile;
    
    /// <summary>
    /// Counts prepare effects already spawned. Together with the time check, this spawns each entry
    /// once as long as entries are sorted by timeCreate. For example, with 0.2 and 0.5: at t = 0.3
    /// entry 0 spawns and the count becomes 1; at t = 0.6 entry 0 is skipped (1 ≤ 0 is false) and
    /// entry 1 spawns.
    /// </summary>
    private int spawnPrepareFxIndex;
    
    private int spawnAuraFxIndex;
    
    private Vector3 atkDirection;
    
    private bool hitUltimateMove;

    /// <summary>
    /// A push fires once this drops below 0, and then a new delay of 0 to 0.4 s is drawn. It is not
    /// reset on entry.
    /// </summary>
    private float _pushDelay;
    
    /// <summary>
    /// Set only in SpawnProjectile, so pushes need the projectile to have launched before
    /// isHitSuperSkill arrives.
    /// </summary>
    private BaseSkill superSkill;

    public NPCUltimateMoveState(NpcControl fighter)
    {
        _stateID = StateID.UltimateMoveStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.ultimateMoveData;
        // All pool prefabs are registered here, so LoadData has to run before the first entry.
        AddPrefabs();
    }
    
    private void AddPrefabs()
    {
        int endIndex = stateData.prepareFx.Length;
        for (int i = 0; i < endIndex; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.prepareFx[i].prefab, 1, 5);
        }
        endIndex = stateData.auraFx.Length;
        for (int i = 0; i < endIndex; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.auraFx[i].prefab, 1, 5);
        }
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 1, 1);
    }
    
    

    public override void EnterState()
    {
        _parent.KI -= stateData.kiCost;
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_CHARGE);
        _parent.ForceFacingEnemy();
        _parent.animator.Play("Skill_Ultimate_1");
        // Captured once, so every effect and the projectile share this direction even if facing
        // changes mid-skill.
        atkDirection = _parent.GetSkillDirection();
        _runStateTime = 0;
        spawnAuraFxIndex = 0;
        spawnPrepareFxIndex = 0;
        isSpawnProjectile = false;
        hitUltimateMove = false;
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        if (reloadData != null)
        {
            // Any non-null reloadData is cast to SuperSkillReloadParam. The flags are checked in
            // order and only the first one set takes effect.
            SuperSkillReloadParam param = (SuperSkillReloadParam)reloadData;
            if (param.isLosehitFight)
            {
                //change animation then exit
                SingletonMono<InGameGUI>.I.pushBtn.SetActive(false);
                _parent.OnGetHit(_parent.GetHitData(HitDataIndexName.ULTIMATE_MOVE_LOSE), Vector3.zero);
            }
            else if (param.isEndSkill)
            {
                _parent.ChangeState(_parent.idleState);
            }
            else if (param.isHitSuperSkill)
            {
                hitUltimateMove = true;
            }
        }
    }

    public override void ExcuseState()
    {
        // The NPC can be dash attacked only during the charge window before chargeEnergyTime.
        if (_runStateTime < stateData.chargeEnergyTime)
        {
            _parent.canBeDashAtk = true;
        }
        else
        {
            _parent.canBeDashAtk = false;
        }

        int endIndex = stateData.prepareFx.Length;
        for (int i = 0; i < endIndex; i++)
        {
            // An effect spawns on the first frame whose time strictly exceeds its timeCreate.
            if (stateData.prepareFx[i].timeCreate < _runStateTime && spawnPrepareFxIndex <= i)
            {
                SpawnPrepareEffect(i);
                spawnPrepareFxIndex++;
            }
        }
        
        endIndex = stateData.auraFx.Length;
        for (int i = 0; i < endIndex; i++)
        {
            if (stateData.auraFx[i].timeCreate < _runStateTime && spawnAuraFxIndex <= i)
            {
                SpawnAuraEffect(i);
                spawnAuraFxIndex++;
            }
        }

        if (stateData.projectile.timeCreate < _runStateTime && !isSpawnProjectile)
        {
            SingletonMono<CameraFxHandle>.I.ShakeShort();
            SpawnProjectile();
            isSpawnProjectile = true;
        }
        if (hitUltimateMove)
        {
            // During the push exchange the skill is pushed at random intervals averaging about 0.2
            // s.
            if (_pushDelay < 0)
            {
                _pushDelay = Random.Range(0.0f, 0.4f);
                superSkill.OwnerPushSpeed(stateData.pushSpeed);
            }
            else
            {
                _pushDelay -= Time.deltaTime;
            }
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // While the push exchange is running, endTime is ignored; the state then waits for a
        // reload with isEndSkill or isLosehitFight.
        if (!hitUltimateMove)
        {
            if (_runStateTime > stateData.endTime)
            {
                _parent.ChangeState(_parent.idleState);
            }
        }
    }
    

    public override void ExitState()
    {
        _parent.canBeDashAtk = false;
        // The AI task is completed on every exit, however the skill ended.
        _parent.aiControl.CompleteTask();
        if (auraFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(auraFxSpawn);
            auraFxSpawn.Clear();
        }
        
        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
    }
    
    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
        {
            return true;
        }

        return false;
    }

    private void SpawnProjectile()
    {
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_LAUNCH);
        Transform projectile = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        projectile.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        projectile.right = atkDirection;
        superSkill = projectile.GetComponent<BaseSkill>();
        superSkill.StartSkill(_parent);
        if (!stateData.projectile.isAutoDestroy)
        {
            // Kept with the aura list so a lingering projectile is despawned at exit.
            auraFxSpawn.Add(projectile);
        }
        
        // Launching clears the charge-up effects that are still alive.
        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
    }
    
    private void SpawnAuraEffect(int _index)
    {
        Transform auraFx = _parent.effectSpam.SpawnPrefab(stateData.auraFx[_index].prefab);
        auraFx.position = _parent.CalculatorSpawnPosition(stateData.auraFx[_index].offset);
        auraFx.right = atkDirection;
        if (!stateData.auraFx[_index].isAutoDestroy)
        {
            auraFxSpawn.Add(auraFx);
        }
    }

    private void SpawnPrepareEffect(int _index)
    {
        Transform prepareFx = _parent.effectSpam.SpawnPrefab(stateData.prepareFx[_index].prefab);
        prepareFx.position = _parent.CalculatorSpawnPosition(stateData.prepareFx[_index].offset);
        prepareFx.right = atkDirection;
        if (!stateData.prepareFx[_index].isAutoDestroy)
        {
            prepareFxSpawn.Add(prepareFx);
        }
    }
}
