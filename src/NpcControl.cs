/*
 * Drives the computer-controlled fighter. InitFighter builds the fighter's transforms and
 * components, creates the state objects and loads stats from the current power data; StartFight
 * then enters idleState. Each frame, Update runs the current state, lets it choose the next one
 * and then clears the AI alert data, so states move between each other through ChangeState.
 * hitOpponent decides how this fighter's hit lands and always ends by handing it to the opponent's
 * OnGetHit. The opponent's hits arrive through OnGetHit, which picks a block, counter or
 * hit-reaction response and subtracts damage. Death either brings on the next survival enemy or
 * ends the battle.
 */
using UnityEngine;

public class NpcControl : BaseCharacter
{
    public NPCIdleState idleState;
    public NPCMoveState moveState;
    /// <summary>
    /// Six slots are allocated, but MakeFSM and LoadStateData create and load only indices 0 to 3.
    /// </summary>
    public NPCAtkComboState[] atkComboState;
    private int currentAtkIndex;
    public NPCDashState dashState;
    public NPCBlockState blockState;
    public NPCCounterState counterState;
    public NPCChargeEnergyState chargeEnergyState;
    public NPCNormalMoveState normalMoveState;
    public NPCUltimateMoveState ultimateMoveState;
    public NPCSuperMoveState superMoveState;
    public NPCHitNormalState hitNormalState;
    public NPCHitHardState hitHardState;
    public NPCDeadState deadState;
    public NPCWinState winState;
    [HideInInspector]
    public AIControl aiControl;
    /// <summary>
    /// Order matters: MakeFighter sets animator and effectSpam, and MakeFSM's LoadLevelPower then
    /// uses both, through ChangeAnimationController and LoadStateData.
    /// </summary>
    public override void InitFighter(CharacterInfo[] _lvPowerInfo)
    {
        // In training mode OnGetDame returns early, so this fighter never loses HP.
        trainingMode = SingletonMono<GameManager>.I.gameMode == GameMode.TRANING;
        levelPowerInfo = _lvPowerInfo;
        hub = SingletonMono<InGameGUI>.I.p2Hub;
        aiControl = GetComponent<AIControl>();
        aiControl.InitData();
        MakeFighter();
        MakeFSM();
    }

    public override void StartFight()
    {
        // MakeFSM left a NullState as the current state, so this first ChangeState exits that
        // placeholder before entering idle.
        ChangeState(idleState);
        effectSpam.SetBodySize(bodyTrans.GetComponent<BoxCollider2D>().size);
    }

    private void MakeFighter()
    {
        name = "NPC_" + currentPowerData.fighterName;
        _trans = transform;
        bodyTrans = _trans.Find("BODY");
        // Builds an empty child of BODY at local origin with unit scale; CalculatorSpawnPosition
        // moves it to turn body-local offsets into world positions that follow the body's flip and
        // rotation.
        GameObject go = new GameObject();
        go.transform.SetParent(bodyTrans);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        tmpTrans = go.transform;
        effectSpam = GetComponent<FighterEffectSpam>();
        effectSpam.Init();
        audioHandle = GetComponent<AudioHandle>();
        audioHandle.InitAudio(currentPowerData.soundData);
        ghostEffect = GetComponentInChildren<GhostEffect>();
        animator = GetComponent<SpineAnimator>();
        moveHandler = GetComponent<FighterMoveController2D>();
        bodyTrans.Find("SPRITE").transform.localScale = new Vector3(GameConfig.RESKIN_CONFIG_SPRITE_SCALE, GameConfig.RESKIN_CONFIG_SPRITE_SCALE, 1f);
        Vector3 scale = bodyTrans.localScale;
        // Keeps only the sign of the x and y scale and sets their size to 1, e.g. (-2, 3, z)
        // becomes (-1, 1, z), so later facing code can flip by sign alone.
        bodyTrans.localScale = new Vector3(scale.x / Mathf.Abs(scale.x) * GameConfig.RESKIN_CONFIG_BODY_SCALE, scale.y / Mathf.Abs(scale.y) * GameConfig.RESKIN_CONFIG_BODY_SCALE, scale.z);
    }

    private void MakeFSM()
    {
        idleState = new NPCIdleState(this);
        moveState = new NPCMoveState(this);
        atkComboState = new NPCAtkComboState[6];
        for (int i = 0; i < GameConfig.MAX_ATK_COMBO; i++)
        {
            atkComboState[i] = new NPCAtkComboState(this, i);
        }
        dashState = new NPCDashState(this);
        blockState = new NPCBlockState(this);
        counterState = new NPCCounterState(this);
        chargeEnergyState = new NPCChargeEnergyState(this);
        normalMoveState = new NPCNormalMoveState(this);
        ultimateMoveState = new NPCUltimateMoveState(this);
        superMoveState = new NPCSuperMoveState(this);
        hitNormalState = new NPCHitNormalState(this);
        hitHardState = new NPCHitHardState(this);
        deadState = new NPCDeadState(this);
        winState = new NPCWinState(this);
        LoadLevelPower();
        // A placeholder state, so the first ChangeState has something to exit.
        currentState = new NullState();
    }

    private void LoadStateData()
    {
        idleState.LoadData();
        moveState.LoadData();
        for (int i = 0; i < GameConfig.MAX_ATK_COMBO; i++)
        {
            atkComboState[i].LoadData();
        }
        dashState.LoadData();
        superMoveState.LoadData();
        counterState.LoadData();
        normalMoveState.LoadData();
        ultimateMoveState.LoadData();
        // Registers each hit effect prefab of the current power data with effectSpam and skips
        // entries that have no hitFx.
        for (int i = 0, length = currentPowerData.hitDataList.Length; i < length; i++)
        {
            if (currentPowerData.hitDataList[i].hitFx != null)
            {
                effectSpam.AddNewPrefab(currentPowerData.hitDataList[i].hitFx, 1, 10);
            }
        }
    }
    public void LoadLevelPower()
    {
        ChangeAnimationController(currentPowerData.animatorController);
        maxKI = currentPowerData.maxKI;
        // A fresh fighter starts with half its KI and full HP, e.g. maxKI 100 gives KI 50.
        KI = maxKI / 2f;
        maxHP = currentPowerData.maxHP;
        HP = maxHP;
        def = currentPowerData.def;
        LoadStateData();
    }

    /// <summary>
    /// Past the last level the counter is clamped back to the last index and no stats change.
    /// Otherwise the skin is swapped only when the controller name differs from the previous
    /// level's. HP rises by the growth in max HP, so damage already taken is kept: HP 60 with max
    /// 100 becomes 110 when max reaches 150.
    /// </summary>
    public void PowerUpLevel()
    {
        currentPowerLevel++;
        if (currentPowerLevel < levelPowerInfo.Length)
        {
            if (!previousPowerData.animatorController.Equals(currentPowerData.animatorController))
            {
                ChangeAnimationController(currentPowerData.animatorController);
            }
            maxKI = currentPowerData.maxKI;
            KI = KI;
            maxHP = currentPowerData.maxHP;
            HP += maxHP - previousPowerData.maxHP;
            def = currentPowerData.def;
            LoadStateData();
            audioHandle.LoadAudio(currentPowerData.soundData);
        }
        else
        {
            currentPowerLevel = levelPowerInfo.Length - 1;
        }
    }

    private void ChangeAnimationController(string animatorController)
    {
        animator.ChangeSkin(animatorController);
    }

    void Update()
    {
        // The state runs and picks its transition before the alert data is reset, so alerts raised
        // since the last frame can still be read during this frame.
        currentState.ExcuseState();
        currentState.CheckNextState();
        aiControl.ResetAlertData();
    }
    /// <summary>
    /// Flips the body by the sign of its x scale. On the ground the body's right axis stays at
    /// world right, so only the flip changes. In the air it tilts toward the opponent.
    /// </summary>
    public void UpdateFacingEnemy()
    {
        Vector3 direction;
        Vector3 pos = _oppenent._trans.position;
        if (pos.x > _trans.position.x)
        {
            //facing right
            isFacingRight = true;
            bodyTrans.localScale = new Vector3(1f, 1f, 1f);
            if (moveHandler.isGrounded)
            {
                direction = Vector3.right;
            }
            else
            {
                direction = _oppenent._trans.position - _trans.position;
                direction.Normalize();
            }
        }
        else
        {
            //facing left
            isFacingRight = false;
            bodyTrans.localScale = new Vector3(-1f, 1f, 1f);
            if (moveHandler.isGrounded)
            {
                direction = Vector3.right;
            }
            else
            {
                // The vector is reversed because the negative x scale already mirrors the body.
                // With the opponent up-left at (-1, 1), right becomes (0.71, -0.71), and the
                // mirrored body faces up-left.
                direction = _trans.position - _oppenent._trans.position;
                direction.Normalize();
            }
        }
        bodyTrans.right = direction;
    }

    /// <summary>
    /// Like the airborne case of UpdateFacingEnemy, but it always aims at the opponent, even on the
    /// ground, and leaves isFacingRight unchanged.
    /// </summary>
    public void ForceFacingEnemy()
    {
        Vector3 direction;
        Vector3 pos = _oppenent._trans.position;
        if (pos.x > _trans.position.x)
        {
            bodyTrans.localScale = new Vector3(1f, 1f, 1f);
            direction = _oppenent._trans.position - _trans.position;
        }
        else
        {
            bodyTrans.localScale = new Vector3(-1f, 1f, 1f);
            direction = _trans.position - _oppenent._trans.position;
        }
        direction.Normalize();
        bodyTrans.right = direction;
    }

    /// <summary>
    /// Resets rotation only; the flip in localScale stays as it was.
    /// </summary>
    public void StopFacingEnemy()
    {
        bodyTrans.right = Vector3.right;
    }

    public void RecoveryKI()
    {
        // Adds a fixed 5 KI per call.
        KI += 5;
    }

    #region Action

    /// <summary>
    /// After death every transition is ignored. OnDead switches to deadState before calling
    /// base.OnDead, so that switch happens while _isDead is still false. Exit always runs before
    /// the new state is assigned and entered.
    /// </summary>
    public void ChangeState(BasicState nextState)
    {
        if (_isDead)
        {
            //character is dead, can't continue to change state
            return;
        }

        currentState.ExitState();
        currentState = nextState;
        currentState.EnterState();
    }

    public void SetAtkIndex(int index)
    {
        currentAtkIndex = index;
    }

    #endregion

    #region Calculator

    /// <summary>
    /// Returns the world position of an offset given in BODY space, so spawn points mirror with the
    /// body flip.
    /// </summary>
    public Vector3 CalculatorSpawnPosition(Vector3 offset)
    {
        tmpTrans.localPosition = offset;
        return tmpTrans.position;
    }

    /// <summary>
    /// On the ground the attack is horizontal, along the root's right axis with its sign set by
    /// isFacingRight; in the air it points straight at the opponent.
    /// </summary>
    public Vector3 GetAtkDirection()
    {
        if (moveHandler.isGrounded)
        {
            if (isFacingRight)
            {
                return _trans.right;
            }
            else
            {
                return -_trans.right;
            }
        }
        return (_oppenent._trans.position - _trans.position).normalized;
    }

    public Vector3 GetSkillDirection()
    {
        return (_oppenent._trans.position - _trans.position).normalized;
    }

    public Vector3 GetOpDirection()
    {
        return (_oppenent._trans.position - _trans.position).normalized;
    }
    #endregion

    #region Calculator hit

    /// <summary>
    /// A super move that meets an opponent in an attack combo does nothing at all, and the opponent
    /// never receives the hit.
    /// </summary>
    public override void hitOpponent(Vector3 position)
    {
        if (stateID == StateID.SuperMoveStateID && _oppenent.stateID == StateID.AtkComboStateID)
        {
            return;
        }
        HitData hitData = GetHitData(currentHitDataIndex);
        // If the opponent is countering a counterable hit, this side does no effects; the
        // opponent's OnGetHit sends the counter hit back.
        if (_oppenent.canCounterAtk && _oppenent.stateID == StateID.CounterStateID && hitData.canCounter)
        {
            //onGetHit was processed in call back counter state
        }
        else if (_oppenent.stateID == StateID.BlockStateID && !hitData.canBreakBlock)
        {
            // A blocked, non-breaking hit reloads this fighter's state, and only combo attacks
            // show a block spark and sound.
            AtkReloadParam atkReloadParam = new AtkReloadParam(false, true);
            currentState.ReloadState(atkReloadParam);
            if (stateID == StateID.AtkComboStateID)
            {
                effectSpam.SpawnBlockFX(position);
                audioHandle.PlaySound(SoundIndex.HIT_3);
            }
        }
        else
        {
            if (hitData == null)
            {
                Debug.LogError(currentHitDataIndex);
            }
            if (hitData.hitFx != null)
            {
                Transform fx = effectSpam.SpawnPrefab(hitData.hitFx);
                // The hit effect is pushed 10 units toward the opponent from the contact point.
                fx.position = position + GetOpDirection() * 10f;
            }
            audioHandle.PlaySound(hitData.hitSound);
            if (stateID == StateID.AtkComboStateID)
            {
                AtkReloadParam atkReloadParam = new AtkReloadParam(true, false);
                currentState.ReloadState(atkReloadParam);
            }
        }

        // The super push attack reloads the current state whatever the outcome above.
        if (currentHitDataIndex == HitDataIndexName.SUPER_ATK_PUSH)
        {
            currentState.ReloadState(null);
        }
        _oppenent.OnGetHit(hitData, position);
    }
    private void OnGetDame(int dame)
    {
        if (trainingMode)
        {
            return;
        }
        // Boost mode scales damage by 1.3 and rounds it to a whole number, e.g. 10 becomes 13.
        HP -= Mathf.RoundToInt(dame * (SingletonMono<GameManager>.I.BoostPower ? 1.3f : 1f));
    }
    #endregion
    #region Override
    public override void OnWin()
    {
        ChangeState(winState);
    }

    public override void OnDead()
    {
        // In survival mode, while enemies remain, only the next enemy is shown. Otherwise the
        // opponent wins and the battle and fight GUI end with true.
        if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL && !SingletonMono<GameManager>.I.CheckEndSurvivalMode())
        {
            SingletonMono<InGameGUI>.I.ActShowNewEnemy();
        }
        else
        {
            _oppenent.OnWin();
            SingletonMono<InGameManager>.I.BattleEnd(true);
            SingletonMono<InGameGUI>.I.ActEndFight(true);
        }
        ChangeState(deadState);
        base.OnDead();
    }

    /// <summary>
    /// Hit types other than Normal, Hard and Broken cause no reaction, but any hit with a direction
    /// still shakes the camera.
    /// </summary>
    public override void OnGetHit(HitData hit, Vector3 position)
    {
        //check counter atk and block
        if (hit.hitType == HitType.Normal)
        {
            OnGetNormalHit(hit, position);
        }
        else if (hit.hitType == HitType.Hard)
        {
            OnGetHardHit(hit, position);
        }
        else if (hit.hitType == HitType.Broken)
        {
            OnGetBrokenHit(hit, position);
        }
        if (hit.hitDirection != HitDirection.None)
        {
            SingletonMono<CameraFxHandle>.I.ShakeShort();
        }
    }

    private void OnGetNormalHit(HitData hit, Vector3 position)
    {
        // Blocking takes no damage; the block state is only reloaded.
        if (currentState.ID == StateID.BlockStateID)
        {
            currentState.ReloadState(null);
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hit.canCounter)
        {
            HitData counterHit = GetHitData(HitDataIndexName.COUNTER);
            // The counter hit goes back to the opponent with a zero position, and its effect
            // spawns one unit from the contact point toward the opponent.
            _oppenent.OnGetHit(counterHit, Vector3.zero);
            currentState.ReloadState(null);
            if (counterHit.hitFx != null)
            {
                Transform counterFx = effectSpam.SpawnPrefab(counterHit.hitFx);
                counterFx.position = position + GetOpDirection();
            }
        }
        else if (currentState.ID == StateID.HitNormalStateID)
        {
            // When this fighter is already reeling, the state is reloaded instead of re-entered,
            // so Exit and Enter do not run again.
            OnGetDame(hit.dame);
            hitNormalState.hitData = hit;
            hitNormalState.ReloadState(null);
        }
        else
        {
            OnGetDame(hit.dame);
            hitNormalState.hitData = hit;
            ChangeState(hitNormalState);
        }
    }

    /// <summary>
    /// Same order as a normal hit: block, then counter, then hard reaction. A counter here spawns
    /// no counter effect.
    /// </summary>
    private void OnGetHardHit(HitData hit, Vector3 position)
    {
        if (currentState.ID == StateID.BlockStateID)
        {
            currentState.ReloadState(null);
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hit.canCounter)
        {
            HitData counterHit = GetHitData(HitDataIndexName.COUNTER);
            _oppenent.OnGetHit(counterHit, Vector3.zero);
            currentState.ReloadState(null);
        }
        else if (currentState.ID == StateID.HitHardStateID)
        {
            OnGetDame(hit.dame);
            hitHardState.hitData = hit;
            hitHardState.ReloadState(null);
        }
        else
        {
            OnGetDame(hit.dame);
            hitHardState.hitData = hit;
            ChangeState(hitHardState);
        }
    }

    /// <summary>
    /// Broken hits skip both the block and counter checks, so they always deal damage, and they use
    /// the normal hit reaction.
    /// </summary>
    private void OnGetBrokenHit(HitData hit, Vector3 position)
    {
        if (currentState.ID == StateID.HitNormalStateID)
        {
            OnGetDame(hit.dame);
            hitNormalState.hitData = hit;
            hitNormalState.ReloadState(null);
        }
        else
        {
            OnGetDame(hit.dame);
            hitNormalState.hitData = hit;
            ChangeState(hitNormalState);
        }
    }

    public override void AlertAI(StateID stateID)
    {
        aiControl.Alert(stateID);
    }

    public override void AlertUltimateMove()
    {
        aiControl.AlertUltimateMove();
    }

    /// <summary>
    /// Exact comparison: true only when KI equals maxKI exactly.
    /// </summary>
    public bool IsMaxKi()
    {
        return KI == maxKI;
    }

    #endregion

    /// <summary>
    /// Only the looping KI charge sound is paused and resumed.
    /// </summary>
    public override void OnPause()
    {
        audioHandle.PauseSound(SoundIndex.KI_CHARGE_LOOP);
    }

    public override void OnResume()
    {
        audioHandle.ResumeSound(SoundIndex.KI_CHARGE_LOOP);
    }
}
