/*
 * The player's ultimate move, twin of NPCUltimateMoveState: charges with prepare and aura effects,
 * fires the beam, and when the beam meets the enemy's beam a push clash starts: the push button
 * shows and each SCREEN_TAB press pushes the player's beam forward. Losing the clash takes the
 * ULTIMATE_MOVE_LOSE hit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One object serves every cast: EnterState resets its counters, ExcuseState runs the timeline by
/// Time.deltaTime per call, ReloadState brings the clash outcome, and ExitState despawns the kept
/// effects.
/// </summary>
public class PlayerUltimateMoveState : BasicState
{
    private PlayerControl _parent;
    /// <summary>
    /// Raised at the end of ExcuseState, so the timeCreate checks see the previous frame's time;
    /// because the test is strict, a timeCreate of 0 waits for the second call.
    /// </summary>
    private float _runStateTime;
    private UltimateMoveData stateData;
    private List<Transform> prepareFxSpawn = new List<Transform>();
    private List<Transform> auraFxSpawn = new List<Transform>();
    private bool isSpawnProjectile;
    /// <summary>
    /// Index of the next prepare effect: with timeCreate 0.1 and 0.5, a call at 0.6 s spawns entry
    /// 0 (0 &lt;= 0) and then entry 1 (1 &lt;= 1) in the same frame, so the entries must be in
    /// rising timeCreate order.
    /// </summary>
    private int spawnPrepareFxIndex;
    private int spawnAuraFxIndex;
    private Vector3 atkDirection;
    /// <summary>
    /// Set by ReloadState when the beams meet; it enables pushing and stops CheckNextState from
    /// ending the move at endTime.
    /// </summary>
    private bool hitUltimateMove;
    /// <summary>
    /// Assigned in SpawnProjectile and read only while hitUltimateMove is set.
    /// </summary>
    private BaseSkill superSkill;

    public PlayerUltimateMoveState(PlayerControl fighter)
    {
        _stateID = StateID.UltimateMoveStateID;
        _parent = fighter;
    }

    public override void LoadData()
    {
        // CanEnterState and EnterState read stateData, so LoadData must run first.
        stateData = _parent.currentPowerData.ultimateMoveData;
        for (int i = 0; i < stateData.prepareFx.Length; i++)
            _parent.effectSpam.AddNewPrefab(stateData.prepareFx[i].prefab, 1, 5);
        for (int i = 0; i < stateData.auraFx.Length; i++)
            _parent.effectSpam.AddNewPrefab(stateData.auraFx[i].prefab, 1, 5);
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 1, 1);
    }

    public override void EnterState()
    {
        _parent.KI -= stateData.kiCost;
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_CHARGE);
        _parent.ForceFacingEnemy();
        _parent.animator.Play("Skill_Ultimate_1");
        // Taken once, so the effects and the beam spawned later keep this direction even if the
        // opponent moves.
        atkDirection = _parent.GetOpDirection();
        // Reset here because the object is reused for each cast.
        _runStateTime = 0;
        spawnAuraFxIndex = 0;
        spawnPrepareFxIndex = 0;
        isSpawnProjectile = false;
        hitUltimateMove = false;
        _parent._oppenent.AlertUltimateMove();
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        SuperSkillReloadParam param = reloadData as SuperSkillReloadParam;
        if (param == null)
            return;
        // Only one branch runs: losing wins over isEndSkill, which wins over isHitSuperSkill.
        if (param.isLosehitFight)
        {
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
            SingletonMono<InGameGUI>.I.pushBtn.SetActive(true);
        }
    }

    public override void ExcuseState()
    {
        // With chargeEnergyTime 1.0, dash attacks are allowed at 0.4 s but not at 1.2 s.
        _parent.canBeDashAtk = _runStateTime < stateData.chargeEnergyTime;
        for (int i = 0; i < stateData.prepareFx.Length; i++)
        {
            if (stateData.prepareFx[i].timeCreate < _runStateTime && spawnPrepareFxIndex <= i)
            {
                Spawn(stateData.prepareFx[i].prefab, stateData.prepareFx[i].offset, stateData.prepareFx[i].isAutoDestroy, prepareFxSpawn);
                spawnPrepareFxIndex++;
            }
        }
        for (int i = 0; i < stateData.auraFx.Length; i++)
        {
            if (stateData.auraFx[i].timeCreate < _runStateTime && spawnAuraFxIndex <= i)
            {
                Spawn(stateData.auraFx[i].prefab, stateData.auraFx[i].offset, stateData.auraFx[i].isAutoDestroy, auraFxSpawn);
                spawnAuraFxIndex++;
            }
        }
        // The flag limits the beam, the launch sound and the shake to once per cast.
        if (stateData.projectile.timeCreate < _runStateTime && !isSpawnProjectile)
        {
            SingletonMono<CameraFxHandle>.I.ShakeShort();
            SpawnProjectile();
            isSpawnProjectile = true;
        }
        // Applied on every frame that screenTab reads true, each time at the fixed pushSpeed.
        if (hitUltimateMove && _parent.inputCtr.screenTab)
        {
            superSkill.OwnerPushSpeed(stateData.pushSpeed);
        }
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // During a clash this check never ends the move.
        if (!hitUltimateMove && _runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ExitState()
    {
        // Auto-destroying effects were never listed, and clearing the lists gives the next cast
        // empty ones.
        _parent.canBeDashAtk = false;
        SingletonMono<InGameGUI>.I.pushBtn.SetActive(false);
        _parent.effectSpam.DespawnPrefabs(auraFxSpawn);
        auraFxSpawn.Clear();
        _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
        prepareFxSpawn.Clear();
    }

    public override bool CanEnterState()
    {
        return _parent.KI >= stateData.kiCost;
    }

    private void SpawnProjectile()
    {
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_LAUNCH);
        // Kept with the aura effects unless it destroys itself, so ExitState despawns it too.
        Transform projectile = Spawn(stateData.projectile.prefab, stateData.projectile.offset, stateData.projectile.isAutoDestroy, auraFxSpawn);
        superSkill = projectile.GetComponent<BaseSkill>();
        superSkill.StartSkill(_parent);
        // Clearing the list keeps ExitState from despawning these a second time.
        _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
        prepareFxSpawn.Clear();
    }

    // Spawns an effect at the body offset, aimed at the opponent; it is kept in the list for
    // despawning on exit unless it destroys itself.
    private Transform Spawn(Transform prefab, Vector3 offset, bool isAutoDestroy, List<Transform> list)
    {
        Transform fx = _parent.effectSpam.SpawnPrefab(prefab);
        fx.position = _parent.CalculatorSpawnPosition(offset);
        fx.right = atkDirection;
        if (!isAutoDestroy)
            list.Add(fx);
        return fx;
    }
}
