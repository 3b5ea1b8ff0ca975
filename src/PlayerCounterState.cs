/*
 * Counter move with two phases. On entry it sets canCounterAtk, plays the preparation animation,
 * and lunges along the attack direction, multiplying speed by friction each frame until moveTime.
 * A ReloadState call switches to the active phase: the timer restarts, "Push" plays, and each
 * configured projectile and particle effect spawns once its timeCreate has passed. The active
 * phase returns to idle after counterTime. A preparation that is never answered ends after
 * endTime, going to block if it is held and to idle otherwise. LoadData registers every prefab
 * with the effect spawner beforehand.
 */
using UnityEngine;

public class PlayerCounterState : BasicState
{
    private PlayerControl _parent;

    private float _runStateTime;
    private Vector2 _counterDirection = Vector2.zero;
    private float _counterSpeed;
    private bool counterActive;

    private CounterStateData stateData;
    private int spawnProjectileIndex;
    private int spawnFXIndex;
    public PlayerCounterState(PlayerControl fighter)
    {
        _stateID = StateID.CounterStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        // The flag is true only between EnterState and ExitState.
        _parent.canCounterAtk = true;
        _parent.animator.Play("Counter_prepare");
        _parent.ghostEffect.RunGhostFx(_parent.currentPowerData.ghostColor);
        _parent.audioHandle.PlaySound(SoundIndex.COUNTER);
        counterActive = false;
        _runStateTime = 0;

        spawnProjectileIndex = 0;
        spawnFXIndex = 0;
        // stateData comes from LoadData, which must run before entry.
        _counterSpeed = stateData.spd;
        _counterDirection = _parent.GetAtkDirection();
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.counterStateData;
        AddPrefabs();
    }

    /// <summary>
    /// ReloadState switches to the active phase, and _runStateTime restarts so that counterTime is
    /// measured from here.
    /// </summary>
    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        counterActive = true;
        _runStateTime = 0;
        _parent.animator.Play("Push");
        _parent.ghostEffect.StopGhostFx();
        _parent.ForceFacingEnemy();
    }

    public override void ExcuseState()
    {
        if (counterActive)
        {
            var arrLength = stateData.projectile.Length;
            for (int i = 0; i < arrLength; i++)
            {
                // Each spawn counter counts the entries already spawned. With times 0.1 and 0.3,
                // entry 0 fires once the timer passes 0.1 and raises the counter to 1. At 0.35,
                // entry 0 is skipped because 1 > 0, and entry 1 fires.
                if (stateData.projectile[i].timeCreate < _runStateTime && spawnProjectileIndex <= i)
                {
                    SpawnProjectile(i);
                    spawnProjectileIndex++;
                }
            }

            arrLength = stateData.particleFx.Length;
            for (int i = 0; i < arrLength; i++)
            {
                if (stateData.particleFx[i].timeCreate < _runStateTime && spawnFXIndex <= i)
                {
                    SpawnFX(i);
                    spawnFXIndex++;
                }
            }
        }
        else
        {
            if (_runStateTime < stateData.moveTime)
            {
                Vector2 posMove = _counterDirection * _counterSpeed * Time.deltaTime;
                _parent.moveHandler.moveATK(posMove);
                // friction is a per-frame multiplier; for example 0.9 turns a speed of 10 into 9,
                // then 8.1.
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
            // In the active phase only counterTime ends the state, and it always leads to idle.
            if (_runStateTime > stateData.counterTime)
            {
                _parent.ChangeState(_parent.idleState);
            }
        }
        else
        {
            if (_runStateTime > stateData.endTime)
            {
                if (_parent.inputCtr.blockHold)
                {
                    _parent.ChangeState(_parent.blockState);
                }
                else
                {
                    _parent.ChangeState(_parent.idleState);
                }
            }
        }
    }
    public override void ExitState()
    {
        // Clearing the flag here keeps counter attacks limited to this state.
        _parent.canCounterAtk = false;
        _parent.ghostEffect.StopGhostFx();
    }

    /// <summary>
    /// Each particle and projectile prefab is registered so that the later SpawnPrefab calls can
    /// supply instances.
    /// </summary>
    private void AddPrefabs()
    {
        int arrLength = stateData.particleFx.Length;
        for (int i = 0; i < arrLength; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.particleFx[i].prefab, 1, 5);
        }
        arrLength = stateData.projectile.Length;
        for (int i = 0; i < arrLength; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.projectile[i].prefab, 1, 5);
        }
    }

    private void SpawnProjectile(int _index)
    {
        Transform projectile = _parent.effectSpam.SpawnPrefab(stateData.projectile[_index].prefab);
        projectile.position = _parent.CalculatorSpawnPosition(stateData.projectile[_index].offset);
        // Setting right aims the object's local x-axis along the current attack direction, and
        // StartSkill receives this player.
        projectile.right = _parent.GetAtkDirection();
        projectile.GetComponent<BaseSkill>().StartSkill(_parent);
    }
    private void SpawnFX(int _index)
    {
        Transform fx = _parent.effectSpam.SpawnPrefab(stateData.particleFx[_index].prefab);
        fx.position = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
        fx.right = _parent.GetAtkDirection();
    }
}
