/*
 * Defines a fighter's tunable data as a ScriptableObject asset: name and animator controller, base
 * stats, colors, per-move timing and cost data, attack steps, counter and dash settings, hit
 * reactions and sounds. The serializable helper classes below group these settings so Unity shows
 * and saves them inline on the asset. InGameManager loads one asset per fighter level from
 * Resources under CharacterInfo/ and works on instantiated copies, scaling maxHP by difficulty.
 */
using UnityEngine;

public class CharacterInfo : ScriptableObject
{

    public string fighterName;
    public string animatorController;

    // Characteristic
    public int maxHP;
    public int def;
    public float maxKI;
    public Vector2 moveSpd;
    

    // Image
    public Color kiColor;
    public Color ghostColor;
    
    // MOVE DATA
    public NormalMoveData normalMoveData;
    public UltimateMoveData ultimateMoveData;
    public SuperMoveData superMoveData;
    public ChargeEnergyData chargeEnergyData;

    public AtkStateData[] atkData;

    //counter data
    public CounterStateData counterStateData;

    //Dash data
    public DashStateData dashStateData;

    public HitData[] hitDataList;

    public SoundData[] soundData;

}

[System.Serializable]
public class AtkStateData
{
    public float spdMax;
    public SoundIndex atkSound;
    public float friction;
    public float moveTime;
    public float endTime;
    public float changeTime;
}

[System.Serializable]
public class ChargeEnergyData
{
    public float recoverySpd;
    public float waitTime;
    public float tranformTime;
}

/// <summary>
/// Like ParticleEffect but with only a prefab and an offset, with no spawn time or auto-destroy
/// flag.
/// </summary>
[System.Serializable]
public class CommonParticleEffect
{
    public Transform prefab;
    public Vector3 offset;
}

[System.Serializable]
public class CounterStateData
{
    public float spd;
    public float moveTime;
    public float friction;
    public float endTime;
    public float counterTime;
    public Projectile[] projectile;
    public ParticleEffect[] particleFx;
}

[System.Serializable]
public class DashStateData
{
    public float waitTime;
    public float changeTime;
    public float endTime;
    public float kiCost;
}

[System.Serializable]
public class GuardStateData
{
    public SoundIndex hitSound;
    public Transform hitPrefab;
}

[System.Serializable]
public class HitData
{
    public HitDataIndexName index;
    public HitType hitType;
    public HitDirection hitDirection;
    public int dame;
    public Transform hitFx;
    public SoundIndex hitSound;
    public float pushForce;
    public float friction;
    public float stunTime;
    public float moveTime;
    public bool canCounter;
    public bool canBreakBlock;
}

[System.Serializable]
public class NormalMoveData
{
    public Projectile projectile;
    public ParticleEffect particleFx;

    public float endTime;
    public float kiCost;
}

[System.Serializable]
public class ParticleEffect
{
    public Transform prefab;
    public float timeCreate;
    public Vector3 offset;
    public bool isAutoDestroy;
}

/// <summary>
/// Has the same fields as ParticleEffect but stays a separate type, so projectile slots accept only
/// this type.
/// </summary>
[System.Serializable]
public class Projectile
{
    public Transform prefab;
    public float timeCreate;
    public Vector3 offset;
    public bool isAutoDestroy;
}

/// <summary>
/// AudioHandle matches these entries by soundIndex and uses only the first match, so each index
/// should appear once in a list.
/// </summary>
[System.Serializable]
public class SoundData
{
    public SoundIndex soundIndex;
    public AudioClip clip;
    public bool isLoop;
    /// <summary>
    /// Range limits only the inspector slider. Values set from code are not clamped, and the
    /// defaults are a volume of 0.7 and a pitch of 1.
    /// </summary>
    [Range(0, 1)]
    public float volume = 0.7F;

    [Range(0.5f, 1.5f)]
    public float pitch = 1;
}

[System.Serializable]
public class SuperMoveData
{
    public SoundIndex pushSound;
    public SoundIndex atkSound;
    public float moveTime;
    public float endMoveTime;
    public float endAtkTime;
    public float spdMax;
    public float friction;
}

[System.Serializable]
public class UltimateMoveData
{
    public Projectile projectile;
    public ParticleEffect[] prepareFx;
    public ParticleEffect[] auraFx;

    public float endTime;
    public float chargeEnergyTime;
    public float pushSpeed;
    public float kiCost;
}
