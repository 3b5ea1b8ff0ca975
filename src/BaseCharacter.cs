/*
 * Base of the two fighters (PlayerControl, NpcControl): components found by InitFighter, HP/KI/def
 * with hub updates, the opponent, power levels, hit data of the current level and death. HP going
 * to zero calls OnDead once; Reborn brings the fighter back with full HP.
 */
using UnityEngine;

public abstract class BaseCharacter : MonoBehaviour
{
    public LayerMask opMask;

    [HideInInspector] public BaseCharacter _oppenent;
    [HideInInspector] public Transform _trans;
    protected Transform bodyTrans;
    protected Transform tmpTrans;

    [HideInInspector] public FighterEffectSpam effectSpam;
    [HideInInspector] public AudioHandle audioHandle;
    [HideInInspector] public GhostEffect ghostEffect;
    [HideInInspector] public SpineAnimator animator;
    [HideInInspector] public FighterMoveController2D moveHandler;
    protected Hub hub;

    protected CharacterInfo[] levelPowerInfo;
    protected int currentPowerLevel;
    protected bool trainingMode;
    protected HitDataIndexName currentHitDataIndex;

    /// <summary>
    /// A NullState is in place from the start, so stateID can be read before any real state has
    /// been set.
    /// </summary>
    [System.NonSerialized] public BasicState currentState = new NullState();
    [HideInInspector] public bool isFacingRight = true;
    [HideInInspector] public bool canCounterAtk;
    [HideInInspector] public bool canBeDashAtk;
    protected bool _isDead;

    [HideInInspector] public int maxHP;
    [HideInInspector] public float maxKI;
    [HideInInspector] public int def;
    private int _hp;
    private float _ki;

    public int HP
    {
        get { return _hp; }
        set
        {
            // The value is clamped to 0..maxHP before the hub sees it, and the hub gets a
            // fraction. For example, with maxHP 200 a value of 250 stores 200 and sends 1.0, and a
            // value of -30 stores 0 and sends 0.
            _hp = Mathf.Clamp(value, 0, maxHP);
            if (hub != null)
                hub.SetHp(maxHP > 0 ? (float)_hp / maxHP : 0f);
            // OnDead runs once per life, because _isDead stays set until Reborn clears it; further
            // damage to a dead fighter only updates the hub. A fighter whose maxHP is still 0
            // never dies here.
            if (_hp <= 0 && maxHP > 0 && !_isDead)
                OnDead();
        }
    }

    public float KI
    {
        get { return _ki; }
        set
        {
            _ki = Mathf.Clamp(value, 0f, maxKI);
            // KI goes to the hub as a percentage, unlike HP. With maxKI 50 and a value of 20, the
            // hub gets 40.
            if (hub != null)
                hub.SetKi(maxKI > 0f ? _ki / maxKI * 100f : 0f);
        }
    }

    // Paused while the pause view holds the time scale at zero.
    protected bool _isPause { get { return Time.timeScale == 0f; } }
    public bool isDead { get { return _isDead; } }
    public StateID stateID { get { return currentState.ID; } }
    /// <summary>
    /// currentPowerLevel indexes levelPowerInfo directly, so it must be a valid index once
    /// levelPowerInfo has been filled.
    /// </summary>
    public CharacterInfo currentPowerData { get { return levelPowerInfo[currentPowerLevel]; } }
    /// <summary>
    /// At level 0 there is no lower level, so this returns level 0's data itself.
    /// </summary>
    public CharacterInfo previousPowerData { get { return levelPowerInfo[Mathf.Max(0, currentPowerLevel - 1)]; } }
    /// <summary>
    /// This is true from the last index of levelPowerInfo upward.
    /// </summary>
    public bool isMaxPowerLevel { get { return currentPowerLevel >= levelPowerInfo.Length - 1; } }

    public abstract void InitFighter(CharacterInfo[] _lvPowerInfo);
    public abstract void StartFight();
    public abstract void hitOpponent(Vector3 position);
    public abstract void OnGetHit(HitData hit, Vector3 position);
    public abstract void OnWin();

    public virtual void OnDead()
    {
        // The HP setter reads the flag set here to avoid calling OnDead a second time. A dead
        // fighter also stops offering dash-attack and counter chances.
        _isDead = true;
        canBeDashAtk = false;
        canCounterAtk = false;
    }

    public virtual void OnPause() { }
    public virtual void OnResume() { }
    public virtual void AlertAI(StateID stateID) { }
    public virtual void AlertUltimateMove() { }

    public void SetHitDataIndex(HitDataIndexName index)
    {
        currentHitDataIndex = index;
    }

    // The hit data of the current power level with that index, null when the level has none.
    public HitData GetHitData(HitDataIndexName index)
    {
        // The search is linear through the current level's list, and the first entry with a
        // matching index wins when an index appears twice.
        HitData[] list = currentPowerData.hitDataList;
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i].index == index)
                return list[i];
        }
        return null;
    }

    public void PlayAnimation(string name)
    {
        animator.Play(name);
    }

    public void PlaySound(SoundIndex index)
    {
        audioHandle.PlaySound(index);
    }

    public virtual void Reborn()
    {
        _isDead = false;
        // HP is set through the property, so the hub bar refills along with the value, and _isDead
        // is already false for the next death.
        HP = maxHP;
    }
}
