/*
 * Spawns and tracks a fighter's visual effects, such as auras, ki-charge ground effects, jump,
 * move, smoke and block effects, from the shared "InGameEffect" pool, and plays matching sounds
 * through the AudioHandle on the same object. Init must run before any other method: it caches the
 * fighter's first child and that child's "SPRITE" child, creates a helper point under the first
 * child, and registers each effect prefab with the pool. Effects are placed either at the sprite's
 * position or at an offset converted through the helper point into the fighter's local space. Aura
 * instances go into one shared list so they can be despawned together.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

[Serializable]
public class FighterEffectItem
{
    public Transform prefab;
    public Vector3 offset;
}

public class FighterEffectSpam : MonoBehaviour
{
    #region Private Variable
    /// <summary>
    /// _trans is the fighter's first child, _spriteTrans is that child's "SPRITE" child, and
    /// _tmpTrans is the helper point used to convert local offsets; Init sets all three.
    /// </summary>
    private Transform _trans, _spriteTrans, _tmpTrans;
    private AudioHandle audioHandle;

    #endregion

    #region GhostFx

    [Header ("Shost Prefabs Object")]
    public Transform ghostPrefab;

    #endregion

    #region Aura

    [Header ("Aura Prefabs Object")]
    public FighterEffectItem auraPrefab;
    public FighterEffectItem chargeKiGround1Prefab;
    public FighterEffectItem chargeKiGround2Prefab;

    [Header ("Tranform Aura Prefabs Object")]
    public FighterEffectItem tranformAuraPrefab;

    [Header ("Super Aura Object")]
    public FighterEffectItem superAuraFx;
    #endregion

    #region Move

    [Header ("Move Prefabs Object")]
    public FighterEffectItem jumpFXPrefab;
    public FighterEffectItem moveFXPrefab;
    public FighterEffectItem smokeFXPrefab;
    #endregion

    #region Hit & Block

    [Header ("Hit Prefabs Object")]
    public FighterEffectItem groundSmash;
    public FighterEffectItem blockFxPrefab;
    #endregion


    #region Pool Handle
    private SpawnPool effectPool;
    /// <summary>
    /// Holds the aura instances spawned by ShowAura and ShowAuraTranform; hiding through either
    /// method despawns everything in this list, including instances spawned by the other.
    /// </summary>
    private List<Transform> objectSpawn;
    #endregion

    private Vector3 effectScaleSize = Vector3.one;

    public void Init ()
    {
        objectSpawn = new List<Transform>();
        audioHandle = GetComponent<AudioHandle>();
        _trans = transform.GetChild (0);
        _spriteTrans = _trans.Find ("SPRITE");
        // The helper sits at _trans's local origin with unit scale, so CalculatorSpawnPosition can
        // move it by a local offset and read back the world position.
        GameObject _tmpGobj = new GameObject("SpamEffPoint");
        _tmpGobj.transform.SetParent(_trans);
        _tmpGobj.transform.localPosition = Vector3.zero;
        _tmpGobj.transform.localScale = new Vector3(1,1,1);
        _tmpTrans = _tmpGobj.transform;

        effectPool = PoolManager.Pools["InGameEffect"];
        // The arguments are preload counts; a prefab whose name is already registered, for example
        // by another FighterEffectSpam sharing this pool, is skipped.
        AddPoolPrefab (ghostPrefab, 10, 30);
        AddPoolPrefab (auraPrefab.prefab, 1, 1);
        AddPoolPrefab (tranformAuraPrefab.prefab, 1, 1);
        AddPoolPrefab (chargeKiGround1Prefab.prefab, 1, 1);
        AddPoolPrefab (chargeKiGround2Prefab.prefab, 1, 1);

        AddPoolPrefab (jumpFXPrefab.prefab, 1, 5);
        AddPoolPrefab (smokeFXPrefab.prefab, 1, 20);
        AddPoolPrefab (moveFXPrefab.prefab, 1, 20); 

        AddPoolPrefab (groundSmash.prefab, 1, 1);
        AddPoolPrefab (blockFxPrefab.prefab, 1, 10);
    }

    public void AddNewPrefab (Transform prefab, int preloadAmount = 1, int limitAmount = 1)
    {
        AddPoolPrefab (prefab, preloadAmount, limitAmount);
    }

    private void AddPoolPrefab (Transform prefab, int preloadAmount = 1, int limitAmount = 1)
    {
        // Pools are keyed by prefab name, so registering the same name again does nothing and
        // repeated Init calls do not create duplicate pools.
        if (!effectPool.prefabPools.ContainsKey (prefab.name))
        {
            PrefabPool pool = new PrefabPool (prefab);
            pool.preloadAmount = preloadAmount;
            // Despawned instances are kept rather than culled, so preloaded effects stay available
            // for reuse.
            pool.cullDespawned = false;
            effectPool.CreatePrefabPool(pool);
        }
    }

    #region Common
    public Transform SpawnPrefab (Transform prefab)
    {
        // Returns the spawned instance; the caller is responsible for returning it through
        // DespawnPrefab or Despawn.
        return effectPool.Spawn (prefab);
    }

    public void DespawnPrefab (Transform prefab)
    {
        effectPool.Despawn (prefab);
    }

    public void Despawn (Transform prefab, float time)
    {
        // Despawns after the given number of seconds instead of immediately.
        effectPool.Despawn (prefab, time);
    }

    /// <summary>
    /// Despawns each transform in the given list immediately; the list itself is left unchanged.
    /// </summary>
    public void DespawnPrefabs (List<Transform> prefabs)
    {
        int count = prefabs.Count;
        for (int i = 0; i < count; i++)
        {
            effectPool.Despawn (prefabs [i]);
        }
    }
    #endregion

    #region ShowAura
    /// <summary>
    /// With isShow true, spawns one tinted transformation aura at the sprite's world position with
    /// the fighter's local rotation; each further call adds another instance.
    /// </summary>
    public void ShowAuraTranform (bool isShow, Color auraColor)
    {
        if (isShow)
        {
            Transform newAura = effectPool.Spawn (tranformAuraPrefab.prefab).transform;
            newAura.GetComponent <SpriteRenderer> ().color = auraColor;
            newAura.position = _spriteTrans.position;
            newAura.localRotation = _trans.localRotation;
            newAura.localScale = Vector3.Scale (tranformAuraPrefab.prefab.localScale, effectScaleSize);
            objectSpawn.Add (newAura);
        }
        else
        {
            int count = objectSpawn.Count;
            for (int i = 0; i < count; i++)
            {
                effectPool.Despawn (objectSpawn [i]);
            }
            objectSpawn.Clear ();
        }
    }

    /// <summary>
    /// Showing plays the start and loop sounds, spawns a tinted aura at the sprite and, when on the
    /// ground, two ground effects at their offsets; hiding stops the loop sound through
    /// StopSoundSmooth and despawns every tracked instance.
    /// </summary>
    public void ShowAura (bool isShow, bool isOnGround, Color auraColor)
    {
        if (isShow)
        {
            audioHandle.PlaySound (SoundIndex.KI_CHARGE_START);
            audioHandle.PlaySound (SoundIndex.KI_CHARGE_LOOP);
            Transform newAura = effectPool.Spawn (auraPrefab.prefab).transform;
            newAura.GetComponent <SpriteRenderer> ().color = auraColor;
            newAura.position = _spriteTrans.position;
            newAura.localRotation = _trans.localRotation;
            newAura.localScale = Vector3.Scale (auraPrefab.prefab.localScale, effectScaleSize);
            objectSpawn.Add (newAura);

            // neu dang dung tren mat dat
            if (isOnGround)
            {
                Transform newGround = effectPool.Spawn (chargeKiGround1Prefab.prefab);
                newGround.position = CalculatorSpawnPosition (chargeKiGround1Prefab.offset);
                objectSpawn.Add (newGround);

                Transform newGround1 = effectPool.Spawn (chargeKiGround2Prefab.prefab);
                newGround1.position = CalculatorSpawnPosition (chargeKiGround2Prefab.offset);
                objectSpawn.Add (newGround1);
            }
		
        }
        else
        {
            audioHandle.StopSoundSmooth (SoundIndex.KI_CHARGE_LOOP);
            int count = objectSpawn.Count;
            for (int i = 0; i < count; i++)
            {
                effectPool.Despawn (objectSpawn [i]);
            }
            objectSpawn.Clear ();
        }
    }
    #endregion

    #region Move FX Handle

    /// <summary>
    /// Jump, move and smoke effects are never added to objectSpawn, so hiding the auras leaves them
    /// in place.
    /// </summary>
    public void SpawnJumpFX ()
    {
        audioHandle.PlaySound (SoundIndex.JUMP);
        Transform _fx = effectPool.Spawn (jumpFXPrefab.prefab);
        _fx.position = CalculatorSpawnPosition (jumpFXPrefab.offset);
    }

    public void SpawnMoveFX (bool isFlip)
    {
        Transform _fx = effectPool.Spawn (moveFXPrefab.prefab);
        _fx.position = CalculatorSpawnPosition (moveFXPrefab.offset);
        // Set on every spawn because a reused pooled instance keeps the flip from its previous
        // use.
        _fx.GetComponent <SpriteRenderer> ().flipX = isFlip;
    }

    public void SpawnSmokeFX ()
    {
        Transform _fx = effectPool.Spawn (smokeFXPrefab.prefab);
        _fx.position = CalculatorSpawnPosition (smokeFXPrefab.offset);
    }

    public void SpawnGroundSmashFX ()
    {
    }

    #endregion

    #region Block FX Handler
    /// <summary>
    /// Uses the given world position directly rather than an offset from the fighter.
    /// </summary>
    public void SpawnBlockFX (Vector3 position)
    {
        Transform _fx = effectPool.Spawn (blockFxPrefab.prefab);
        _fx.position = position;
    }
    #endregion

    #region Active Super Aura Effect
    public void ActiveSuperAuraFX ()
    {
        // Instantiated rather than pooled, so each call creates a new object.
        UnityEngine.GameObject _fx = Instantiate (superAuraFx.prefab.gameObject);
        // This call moves _tmpTrans to the super aura offset, and the next two lines read that
        // position and rotation, so it must run first.
        Vector3 _center = CalculatorSpawnPosition (superAuraFx.offset);
        _fx.transform.position = _tmpTrans.position;
        _fx.transform.rotation = _tmpTrans.rotation;
        _fx.transform.localScale = Vector3.Scale (_fx.transform.localScale, effectScaleSize);
        // Parented to _trans while keeping its world placement, so it then follows the fighter.
        _fx.transform.SetParent(_trans);
    }
    #endregion

    /// <summary>
    /// For run FX from tool
    /// </summary>
    public Vector3 CalculatorSpawnPosition (Vector3 offset)
    {
        // The offset is in _trans's local space, so it turns and flips with the fighter: with
        // _trans at (5,0,0), unrotated and scaled (-1,1,1), an offset of (1,2,0) gives (4,2,0);
        // _tmpTrans is left at that offset.
        _tmpTrans.localPosition = offset;
        return _tmpTrans.position;
    }

    public Vector3 CalculatorSpawnPosition2 (Vector3 offset)
    {
        // Adds the offset in world space and ignores the fighter's rotation and scale: (5,0,0)
        // plus (1,2,0) gives (6,2,0) whichever way the fighter faces.
        return (_trans.position + offset * 1f);
    }

    public void SetBodySize (Vector3 body)
    {
    }

}
