/*
 * Builds and runs the player's fighter as a state machine. InitFighter sets up components, creates
 * one object per state, and loads the current level's stats. StartFight then leaves the
 * placeholder NullState for idle. Each unpaused frame polls input and then runs the current state,
 * and every transition goes through ChangeState, which also tells the opponent's AI the new state
 * ID. Outgoing hits resolve in hitOpponent before the opponent's OnGetHit is called. Incoming hits
 * are sorted by hit type into block, counter or hit states, and damage is applied through
 * OnGetDame.
 */
using UnityEngine;

public class PlayerControl : BaseCharacter {

    [HideInInspector]
    public InputManager inputCtr;

    public PlayerIdleState idleState;
    public PlayerMoveState moveState;
    public PlayerAtkComboState[] atkComboState;
    public PlayerDashState dashState;
    public PlayerBlockState blockState;
    public PlayerCounterState counterState;
    public PlayerChargeEnergyState chargeEnergyState;
    public PlayerNormalMoveState normalMoveState;
    public PlayerUltimateMoveState ultimateMoveState;
    public PlayerSuperMoveState superMoveState;
    public PlayerHitNormalState hitNormalState;
    public PlayerHitHardState hitHardState;
    public PlayerDeadState deadState;
    public PlayerWinState winState;

    #region INIT FIGHTER
    /// <summary>
    /// MakeFighter must run before MakeFSM, because MakeFSM ends in LoadLevelPower, which uses the
    /// animator, effectSpam and audio that MakeFighter sets up.
    /// </summary>
    public override void InitFighter(CharacterInfo[] _lvPowerInfo) {
        trainingMode = SingletonMono<GameManager>.I.gameMode == GameMode.TRANING;
        levelPowerInfo = _lvPowerInfo;
        hub = SingletonMono<InGameGUI>.I.p1Hub;
        MakeFighter();
        MakeFSM();
    }

    /// <summary>
    /// The size of BODY's BoxCollider2D is passed to the effect spawner.
    /// </summary>
    public override void StartFight() {
        ChangeState(idleState);
        effectSpam.SetBodySize(bodyTrans.GetComponent<BoxCollider2D>().size);
    }

    private void MakeFighter() {
        gameObject.name = "Player_" + currentPowerData.fighterName;
        _trans = this.transform;
        bodyTrans = _trans.Find("BODY");

        // Creates an empty child of BODY to use as a scratch transform for
        // CalculatorSpawnPosition. Because it sits under the body, it follows the body's flip and
        // rotation.
        GameObject go = new GameObject();
        go.transform.SetParent(this.bodyTrans);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        tmpTrans = go.transform;

        effectSpam = GetComponent<FighterEffectSpam>();
        effectSpam.Init();

        // load sound
        audioHandle = GetComponent<AudioHandle>();
        audioHandle.InitAudio(currentPowerData.soundData);

        ghostEffect = GetComponentInChildren<GhostEffect>();

        animator = this.GetComponent<SpineAnimator>();

        moveHandler = GetComponent<FighterMoveController2D>();

        inputCtr = new InputManager();

        // The body scale is reset to unit size with each axis keeping its sign, and z is left as
        // it was. For example, (-3, 2, 1) becomes (-1, 1, 1).
        bodyTrans.Find("SPRITE").transform.localScale = new Vector3(GameConfig.RESKIN_CONFIG_SPRITE_SCALE, GameConfig.RESKIN_CONFIG_SPRITE_SCALE, 1);
        var scale = bodyTrans.localScale;
        bodyTrans.localScale = new Vector3(scale.x / Mathf.Abs(scale.x) * GameConfig.RESKIN_CONFIG_BODY_SCALE, scale.y / Mathf.Abs(scale.y) * GameConfig.RESKIN_CONFIG_BODY_SCALE, scale.z);

    }

    private void MakeFSM() {
        idleState = new PlayerIdleState(this);
        moveState = new PlayerMoveState(this);
        atkComboState = new PlayerAtkComboState[6];

        for (int i = 0; i < GameConfig.MAX_ATK_COMBO; i++) {
            atkComboState[i] = new PlayerAtkComboState(this, i);
        }

        dashState = new PlayerDashState(this);
        blockState = new PlayerBlockState(this);
        counterState = new PlayerCounterState(this);
        chargeEnergyState = new PlayerChargeEnergyState(this);
        normalMoveState = new PlayerNormalMoveState(this);
        ultimateMoveState = new PlayerUltimateMoveState(this);
        superMoveState = new PlayerSuperMoveState(this);
        hitNormalState = new PlayerHitNormalState(this);
        hitHardState = new PlayerHitHardState(this);
        deadState = new PlayerDeadState(this);
        winState = new PlayerWinState(this);


        // Runs after every state object exists, because LoadStateData calls LoadData on them.
        LoadLevelPower();

        // A NullState placeholder means the first ChangeState has a current state to call
        // ExitState on.
        currentState = new NullState();
    }
    #endregion

    #region LOAD STATE
    /// <summary>
    /// Reloads per-level data into the states that take it. The hit, block, charge, dead and win
    /// states are not reloaded here.
    /// </summary>
    private void LoadStateData() {
        idleState.LoadData();
        moveState.LoadData();
        for (int i = 0; i < GameConfig.MAX_ATK_COMBO; i++) {
            atkComboState[i].LoadData();
        }
        dashState.LoadData();
        superMoveState.LoadData();
        counterState.LoadData();
        normalMoveState.LoadData();
        ultimateMoveState.LoadData();

        // Registers every non-null hit effect of the current level with effectSpam, so that
        // SpawnPrefab can produce it when a hit lands.
        for (int i = 0, length = currentPowerData.hitDataList.Length; i < length; i++) {
            if (currentPowerData.hitDataList[i].hitFx != null) {
                effectSpam.AddNewPrefab(currentPowerData.hitDataList[i].hitFx, 1, 10);
            }
        }
    }
    #endregion

    #region LEVEL POWER
    public void LoadLevelPower() {
        ChangeAnimationController(currentPowerData.animatorController);
        maxKI = currentPowerData.maxKI;
        // With BoostKi the fighter starts with full KI, otherwise with half. For example, a maxKI
        // of 100 gives 100 or 50.
        KI = SingletonMono<GameManager>.I.BoostKi ? maxKI / 1f : maxKI / 2f;
        // BoostHp scales max HP by 1.5 and truncates the result. For example, 1000 becomes 1500.
        maxHP = (int)(currentPowerData.maxHP * (SingletonMono<GameManager>.I.BoostHp ? 1.5f : 1f));
        HP = maxHP;

        // In survival mode a stored HP above zero carries over from the previous fight, doubled
        // with BoostHp. For example, a stored 400 becomes 800.
        if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL && SingletonMono<GameManager>.I.currentHP > 0) {
            HP = SingletonMono<GameManager>.I.currentHP * (SingletonMono<GameManager>.I.BoostHp ? 2 : 1);
        }

        def = currentPowerData.def;
        LoadStateData();
    }

    /// <summary>
    /// Raises the level and, while it is still in range, reapplies the stats. HP grows only by the
    /// change in boosted max HP, so damage taken carries over. For example, with no boost, a max
    /// going from 1000 to 1500 with HP at 600 gives 1100. Past the last level, the level is clamped
    /// to the last index and the stats stay as they are.
    /// </summary>
    public void PowerUpLevel() {
        currentPowerLevel++;
        if (currentPowerLevel < levelPowerInfo.Length) {
            // The skin is swapped only when the animation controller name actually changes.
            if (!previousPowerData.animatorController.Equals(currentPowerData.animatorController)) {
                ChangeAnimationController(currentPowerData.animatorController);
            }
            maxKI = currentPowerData.maxKI;
            maxHP = (int)(currentPowerData.maxHP * (SingletonMono<GameManager>.I.BoostHp ? 1.5f : 1f));
            HP += maxHP - (int)(previousPowerData.maxHP * (SingletonMono<GameManager>.I.BoostHp ? 1.5f : 1f));
            def = currentPowerData.def;
            LoadStateData();
            audioHandle.LoadAudio(currentPowerData.soundData);
        }
        else {
            currentPowerLevel = levelPowerInfo.Length - 1;
        }
    }

    private void ChangeAnimationController(string animatorController) {
        animator.ChangeSkin(animatorController);
    }
    #endregion

    private void Update() {
        if (_isPause)
            return;

        // Input is polled before the state runs, so the state reads this frame's input.
        // ExcuseState runs before CheckNextState decides any transition.
        inputCtr.UpdateInput();
        currentState.ExcuseState();
        currentState.CheckNextState();
    }

    /// <summary>
    /// Sets isFacingRight and flips the body with the sign of its x scale. On the ground the body's
    /// right axis is reset to world right, so the flip alone sets the facing. In the air the body
    /// tilts toward the opponent. When the opponent is to the left, the vector runs from the
    /// opponent to self because the negative scale mirrors it. For example, with self at (10,10)
    /// and the opponent at (0,0), the axis is (0.707,0.707) and the mirrored body points down-left.
    /// </summary>
    public void UpdateFacingEnemy() {
                Vector3 dir;
                Vector3 opPos = _oppenent._trans.position;
                if (opPos.x > _trans.position.x) {
                    isFacingRight = true;
                    bodyTrans.localScale = new Vector3(1, 1, 1);
                    if (moveHandler.isGrounded) {
                        dir = Vector3.right;
                    }
                    else {
                        dir = (_oppenent._trans.position - _trans.position);
                        dir.Normalize();
                    }
                }
                else {
                    isFacingRight = false;
                    bodyTrans.localScale = new Vector3(-1, 1, 1);
                    if (moveHandler.isGrounded) {
                        dir = Vector3.right;
                    }
                    else {
                        dir = (_trans.position - _oppenent._trans.position);
                        dir.Normalize();
                    }
                }
                bodyTrans.right = dir;
    }

    /// <summary>
    /// Same flip and mirroring as UpdateFacingEnemy, but it always aims at the opponent, even on
    /// the ground, and leaves isFacingRight unchanged.
    /// </summary>
    public void ForceFacingEnemy() {
        Vector3 dir;
        Vector3 opPos = _oppenent._trans.position;
        if (opPos.x > _trans.position.x) {
            bodyTrans.localScale = new Vector3(1, 1, 1);
            dir = (_oppenent._trans.position - _trans.position);
        }
        else {
            bodyTrans.localScale = new Vector3(-1, 1, 1);
            dir = (_trans.position - _oppenent._trans.position);
        }
        dir.Normalize();
        bodyTrans.right = dir;

    }

    /// <summary>
    /// Clears any tilt and keeps the current flip.
    /// </summary>
    public void StopFacingEnemy() {
        bodyTrans.right = Vector3.right;
    }

    public void RecoveryKI() {
        KI += 5f;
    }

    /// <summary>
    /// Does nothing once the fighter is dead. The old state exits before the new one enters, and
    /// the opponent's AI is alerted with the new state's ID.
    /// </summary>
    public void ChangeState(BasicState nextState) {
        if (_isDead)
            return;
        currentState.ExitState();
        currentState = nextState;
        currentState.EnterState();
        _oppenent.AlertAI(currentState.ID);
    }

    /// <summary>
    /// Turns an offset in body space into a world position through the scratch child, so the flip
    /// and tilt apply. For example, (5,0) lands to the left when the body faces left.
    /// </summary>
    public Vector3 CalculatorSpawnPosition(Vector3 offset) {
        tmpTrans.localPosition = offset;
        return tmpTrans.position;
    }

    /// <summary>
    /// On the ground this returns the root transform's right axis, negated when facing left. In the
    /// air it returns the straight line to the opponent.
    /// </summary>
    public Vector3 GetAtkDirection() {
        Vector3 outputVec;
            if (moveHandler.isGrounded) {
                if (isFacingRight) {
                    outputVec = _trans.right;
                }
                else {
                    outputVec = -_trans.right;
                }
            }
            else {
                outputVec = (_oppenent._trans.position - _trans.position).normalized;
            }
        return outputVec;
    }

    public Vector3 GetOpDirection() {
        return (_oppenent._trans.position - _trans.position).normalized;
    }

    #region HIT OPPENENT
    public override void hitOpponent(Vector3 position) {
        // A super move landing while the opponent is mid-combo is dropped entirely: no damage, no
        // effects and no OnGetHit.
        if (stateID == StateID.SuperMoveStateID && _oppenent.stateID == StateID.AtkComboStateID)
            return;

        var hit = GetHitData(currentHitDataIndex);

        // When the hit is countered nothing happens here; the opponent's OnGetHit resolves the
        // counter.
        if (_oppenent.canCounterAtk && _oppenent.stateID == StateID.CounterStateID && hit.canCounter) {
        }
        else if (_oppenent.stateID == StateID.BlockStateID && !hit.canBreakBlock) {
            AtkReloadParam atkComboStateReloadParam = new AtkReloadParam(false, true);
            currentState.ReloadState(atkComboStateReloadParam);
            if (stateID == StateID.AtkComboStateID) {
                effectSpam.SpawnBlockFX(position);
                audioHandle.PlaySound(SoundIndex.HIT_3);
            }
        }
        else {
            if (hit.hitFx != null) {
                var fx = effectSpam.SpawnPrefab(hit.hitFx);
                // The hit effect is placed 10 units past the contact point, toward the opponent.
                fx.position = position + GetOpDirection() * 10f;
            }

            {
                audioHandle.PlaySound(hit.hitSound);
                if (stateID == StateID.AtkComboStateID) {
                    AtkReloadParam atkComboStateReloadParam = new AtkReloadParam(true, false);
                    currentState.ReloadState(atkComboStateReloadParam);
                }
            }
        }

        if (currentHitDataIndex == HitDataIndexName.SUPER_ATK_PUSH) {
            currentState.ReloadState(null);
        }
        // The opponent's OnGetHit is reached in every outcome except the guard above, so block and
        // counter are finally resolved on the receiving side.
        _oppenent.OnGetHit(hit, position);
    }

    /// <summary>
    /// Training mode takes no damage. HELL difficulty multiplies damage by 1.2 and truncates: 25
    /// becomes 30, and 27 becomes 32.
    /// </summary>
    private void OnGetDame(int dame) {
        if (trainingMode)
            return;
        if (SingletonMono<DataManager>.I.saveData.gameDifficult == GameDifficult.HELL) {
            dame = (int)(dame * 1.2f);
        }
        HP -= dame;
    }

    #endregion

    public override void OnWin() {
        ChangeState(winState);
    }

    /// <summary>
    /// Ends the battle and the GUI fight and lets the opponent win, then enters the dead state
    /// before the base handling runs.
    /// </summary>
    public override void OnDead() {
        SingletonMono<InGameManager>.I.BattleEnd(false);
        SingletonMono<InGameGUI>.I.ActEndFight(false);
        _oppenent.OnWin();
        ChangeState(deadState);
        base.OnDead();
    }

    #region GET HIT
    public override void OnGetHit(HitData hit, Vector3 position) {
        if (hit.hitType == HitType.Normal) {
            OnGetNormalHit(hit, position);
        }
        else if (hit.hitType == HitType.Hard) {
            OnGetHardHit(hit, position);
        }
        else if (hit.hitType == HitType.Broken) {
            OnGetBrokenHit(hit, position);
        }
        // The camera shake and optional light haptic run after the dispatch whenever the hit has a
        // direction, even if it was blocked or countered.
        if (hit.hitDirection != HitDirection.None) {
            SingletonMono<CameraFxHandle>.I.ShakeShort();
            if (SingletonMono<DataManager>.I.isVibrateOn)
            MoreMountains.NiceVibrations.MMVibrationManager.Haptic (MoreMountains.NiceVibrations.HapticTypes.LightImpact);
        }
    }

    /// <summary>
    /// A block absorbs the hit with no damage. A counter sends the COUNTER hit back to the opponent
    /// and spawns its effect one unit toward them. If the fighter is already in the hit state,
    /// ReloadState restarts it with no exit, enter or AI alert.
    /// </summary>
    private void OnGetNormalHit(HitData hit, Vector3 position) {
        if (currentState.ID == StateID.BlockStateID) {
            currentState.ReloadState(null);
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hit.canCounter) {
            var hitCounter = GetHitData(HitDataIndexName.COUNTER);
            _oppenent.OnGetHit(hitCounter, Vector3.zero);
            currentState.ReloadState(null);
            if (hitCounter.hitFx != null) {
                var counterFx = effectSpam.SpawnPrefab(hitCounter.hitFx);
                counterFx.position = position + GetOpDirection();
            }
        }
        else if (currentState.ID == StateID.HitNormalStateID) {
            OnGetDame(hit.dame);
            hitNormalState.hitData = hit;
            hitNormalState.ReloadState(null);
        }
        else {
            OnGetDame(hit.dame);
            // hitData is set before ChangeState so that EnterState sees the new hit.
            hitNormalState.hitData = hit;
            ChangeState(hitNormalState);
        }
    }

    /// <summary>
    /// Handles hard hits the same way as normal hits, except that a counter spawns no effect.
    /// </summary>
    private void OnGetHardHit(HitData hit, Vector3 position) {
        if (currentState.ID == StateID.BlockStateID) {
            currentState.ReloadState(null);
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hit.canCounter) {
            var hitCounter = GetHitData(HitDataIndexName.COUNTER);
            _oppenent.OnGetHit(hitCounter, Vector3.zero);
            currentState.ReloadState(null);
        }
        else if (currentState.ID == StateID.HitHardStateID) {
            OnGetDame(hit.dame);
            hitHardState.hitData = hit;
            hitHardState.ReloadState(null);
        }
        else {
            OnGetDame(hit.dame);
            hitHardState.hitData = hit;
            ChangeState(hitHardState);
        }
    }

    /// <summary>
    /// A broken hit skips both block and counter, always deals damage, and uses the normal hit
    /// state.
    /// </summary>
    private void OnGetBrokenHit(HitData hit, Vector3 position) {
        if (currentState.ID == StateID.HitNormalStateID) {
            OnGetDame(hit.dame);
            hitNormalState.hitData = hit;
            hitNormalState.ReloadState(null);
        }
        else {
            OnGetDame(hit.dame);
            hitNormalState.hitData = hit;
            ChangeState(hitNormalState);
        }
    }
    #endregion

    #region PUASE-RESUME
    public override void OnPause() {
        audioHandle.PauseSound(SoundIndex.KI_CHARGE_LOOP);
    }

    public override void OnResume() {
        audioHandle.ResumeSound(SoundIndex.KI_CHARGE_LOOP);
    }
    #endregion
}
