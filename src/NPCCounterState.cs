/*
 * Runs an NPC counter stance in two phases. EnterState sets canCounterAtk and slides the fighter
 * along its attack direction, multiplying speed by friction each frame until moveTime. If nothing
 * triggers the counter, the AI ends the task after endTime. ReloadState marks the counter as
 * triggered, resets the timer and plays the push. From then on, each projectile and particle
 * effect in the data is spawned once its timeCreate has passed, and the AI is consulted after
 * counterTime. LoadData must run first: it caches the data and registers every prefab with the
 * effect spawner.
 */
using UnityEngine;

public class NPCCounterState : BasicState
{
    private NpcControl _parent;

    private float _runStateTime;

    private CounterStateData stateData;
    private Vector2 _counterDirection = Vector2.zero;
    private float _counterSpeed;

    private bool counterActive;
    private int spawnProjectileIndex;
    private int spawnFXIndex;

    public NPCCounterState(NpcControl fighter)
    {
        _stateID = StateID.CounterStateID;
        _parent = fighter;
    }

    #region BasicState

    public override void EnterState()
    {
        _parent.canCounterAtk = true;
        _parent.animator.Play("Counter_prepare");
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.audioHandle.PlaySound(SoundIndex.COUNTER);
        counterActive = false;

        _runStateTime = 0;
        spawnProjectileIndex = 0;
        spawnFXIndex = 0;

        // stateData is read here, so LoadData must already have run.
        _counterSpeed = stateData.spd;
        _counterDirection = _parent.GetAtkDirection();
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.counterStateData;
        AddPrefabs();
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {   
        counterActive = true;
        _runStateTime = 0f;
        _parent.animator.Play("Push");
        _parent.ForceFacingEnemy(); 
        _parent.ghostEffect.StopGhostFx();
    }

    public override void ExcuseState()
    {
        if (counterActive)
        {
            int leng = stateData.projectile.Length;

            for (int i = 0; i < leng; i++)
            {
                if (stateData.projectile[i].timeCreate < _runStateTime)
                {
                    // spawnProjectileIndex counts spawned entries, and entry i spawns only while
                    // that count is at most i. When timeCreate rises with the index, each entry
                    // spawns once and in order; e.g. times 0.1 and 0.3 spawn the first on the
                    // first frame past 0.1 s and the second past 0.3 s.
                    if (spawnProjectileIndex <= i)
                    {
                        SpawnProjectile(i);
                        spawnProjectileIndex += 1;
                    }
                }
            }

            leng = stateData.particleFx.Length;

            for (int j = 0; j < leng; j++)
            {
                if (stateData.particleFx[j].timeCreate < _runStateTime)
                {
                    if (spawnFXIndex <= j)
                    {
                        SpawnFX(j);
                        spawnFXIndex += 1;
                    }
                }
            }
        }
        else
        {
            if (_runStateTime < stateData.moveTime)
            {
                Vector2 posMove = _counterDirection * _counterSpeed * Time.deltaTime;
                _parent.moveHandler.moveATK(posMove);

                // Friction here is a multiplier applied once per frame; e.g. 0.9 leaves about 0.59
                // of the starting speed after five frames.
                _counterSpeed *= stateData.friction;
            }
            else
            {
                _parent.ghostEffect.StopGhostFx();
            }
        }
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if (counterActive)
        {
            if (_runStateTime > stateData.counterTime)
            {
                // Called every frame once counterTime has passed, until the AI moves the NPC out
                // of this state.
                _parent.aiControl.CounterThinging();
            }
        }
        else
        {
            if (_runStateTime > stateData.endTime)
            {
                _parent.aiControl.EndCurrentTask();
            }
        }

    }

    public override void ExitState()
    {
        _parent.canCounterAtk = false;
        _parent.ghostEffect.StopGhostFx();
    }

    #endregion

    private void AddPrefabs()
    {
        int leng = stateData.particleFx.Length;

        for (int i = 0; i < leng; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.particleFx[i].prefab, 1, 5);
        }

        leng = stateData.projectile.Length;

        for (int i = 0; i < leng; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.projectile[i].prefab, 1, 5);
        }
    }

    private void SpawnProjectile(int _index)
    {
        Transform projectile = _parent.effectSpam.SpawnPrefab(stateData.projectile[_index].prefab);
        projectile.position = _parent.CalculatorSpawnPosition(stateData.projectile[_index].offset);
        // Projectiles and effects point their right axis along the attack direction, so they
        // travel and face the way the NPC attacks.
        projectile.right = _parent.GetAtkDirection();
        // The skill is started with this NPC passed in.
        projectile.GetComponent<BaseSkill>().StartSkill(_parent);
    }

    private void SpawnFX(int _index)
    {
        Transform _fx = _parent.effectSpam.SpawnPrefab(stateData.particleFx[_index].prefab);
        _fx.position = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
        _fx.right = _parent.GetAtkDirection();
    }
}
