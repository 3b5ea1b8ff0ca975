/*
 * The computer fighter's thinking. The NPC states ask it what to do next at their decision points;
 * it picks a task (TaskIndex) and the state to change to, rolling the ConfigAI rates (0-100) of
 * the chosen difficulty. The player's state changes arrive through Alert for one frame and let it
 * block, counter or dash. Every path of a thinking call that can repeat each frame changes state.
 */
using UnityEngine;

public class AIControl : MonoBehaviour
{
    /// <summary>
    /// The task is TaskIndex.None between tasks; ChooseTask sets it and CompleteTask or
    /// ForceStopTask clear it.
    /// </summary>
    [HideInInspector] public TaskIndex currentTask;
    [HideInInspector] public ConfigAIRecord config;

    /// <summary>
    /// _hasAlert and _alertState are set by Alert and consumed by React. _delay counts down in idle
    /// before the next choice. _taskTime times the current task and is reset by StartTask.
    /// _skillCount counts repeats of the normal move. _decided limits the dash decision.
    /// </summary>
    private NpcControl _npc;
    private bool _hasAlert;
    private StateID _alertState;
    private bool _ultimateAlert;
    private float _delay;
    private float _taskTime;
    private int _skillCount;
    private bool _decided;

    public void InitData()
    {
        _npc = GetComponent<NpcControl>();
        int difficult = (int)SingletonMono<DataManager>.I.saveData.gameDifficult;
        var levels = ConfigDataManager.configAI.GetAiLevel(difficult);
        // The first record of the saved difficulty's level is used; if that level has no records,
        // records[0] is used instead.
        config = levels.Count > 0 ? levels[0] : ConfigDataManager.configAI.records[0];
        currentTask = TaskIndex.None;
    }

    #region Alert
    public void Alert(StateID stateID)
    {
        // Only the latest alerted state is kept; an earlier one not yet answered is overwritten.
        _hasAlert = true;
        _alertState = stateID;
    }

    public void AlertUltimateMove()
    {
        _ultimateAlert = true;
    }

    public void ResetAlertData()
    {
        _hasAlert = false;
        _ultimateAlert = false;
    }
    #endregion

    #region Task
    /// <summary>
    /// Clears the task, starts the action delay, and returns the fighter to idle.
    /// </summary>
    public void EndCurrentTask()
    {
        CompleteTask();
        Change(_npc.idleState);
    }

    /// <summary>
    /// Does not change state. It only clears the task, so idle waits action_delay seconds before
    /// choosing again.
    /// </summary>
    public void CompleteTask()
    {
        currentTask = TaskIndex.None;
        _delay = config.action_delay;
        _skillCount = 0;
    }

    /// <summary>
    /// Leaves _delay untouched, so idle can choose at once if the delay has already run out.
    /// </summary>
    public void ForceStopTask()
    {
        currentTask = TaskIndex.None;
        _decided = false;
    }
    #endregion

    #region Thinking
    public void IdleStateThinking()
    {
        // Idle first answers any alert, then counts the delay down with Time.deltaTime. For
        // example, an action_delay of 1 at 60 frames a second takes about 60 frames before
        // ChooseTask or DoTask runs.
        _decided = false;
        if (!CanThink() || React())
            return;
        if (_delay > 0f)
        {
            _delay -= Time.deltaTime;
            return;
        }
        if (currentTask == TaskIndex.None)
            ChooseTask();
        else
            DoTask();
    }

    public void MoveStateThinking()
    {
        if (!CanThink() || React())
            return;
        // Moving is abandoned after 3 s without reaching a task's range, and the fighter goes back
        // to idle.
        _taskTime += Time.deltaTime;
        if (currentTask == TaskIndex.None || _taskTime > 3f)
            EndCurrentTask();
        else
            DoTask();
    }

    public void AtkComboThinking(int comboIndex, bool isHitOP, bool isHitBlock)
    {
        // The combo has steps 0 to 3, so it can advance only from steps 0 to 2. Each rate is
        // rolled on its own: with atk_combo_rate 70, Roll is true for 70 of the 100 values from 0
        // to 99.
        if (comboIndex < 3 && (isHitOP || Distance() <= config.melee_range) && Roll(config.atk_combo_rate))
            Change(_npc.atkComboState[comboIndex + 1]);
        else if (isHitBlock && Roll(config.counter_block_rate))
            Change(_npc.superMoveState);
        else if (comboIndex == 3 && isHitOP && Roll(config.atk_strong_rate))
            Change(_npc.superMoveState);
        else
            CompleteTask();
    }

    public void StrongAtkThinging()
    {
        // After a strong attack the AI may dash in, if the dash is allowed; otherwise it ends the
        // task.
        if (_npc.dashState.CanEnterState() && Roll(config.dash_counter_rate))
            Change(_npc.dashState);
        else
            EndCurrentTask();
    }

    public void DashAtkThinging()
    {
        // Change clears _decided again. The guard therefore holds for the rest of the dash only
        // when every roll failed. The counter branch clears it itself so that the restarted dash
        // decides afresh.
        if (_decided)
            return;
        _decided = true;
        if (Roll(config.dash_atk_combo_rate))
            Change(_npc.atkComboState[0]);
        else if (Roll(config.dash_atk_strong_rate))
            Change(_npc.superMoveState);
        else if (Roll(config.dash_atk_counter_rate) && _npc.dashState.CanEnterState())
        {
            _decided = false;
            _npc.dashState.ResetDash();
        }
    }

    public void CounterThinging()
    {
        if (Distance() <= config.melee_range && Roll(config.counter_tate))
            Change(_npc.atkComboState[0]);
        else
            EndCurrentTask();
    }

    public void BlockStateThinking()
    {
        // On each call the AI either counters or extends the block by 0.3 s.
        if (Roll(config.block_counter_rate))
            Change(_npc.counterState);
        else
            _npc.blockState.SetBlockTime(0.3f);
    }

    public void ChargeEnergyStateThinking(bool isMaxKi)
    {
        if (React())
            return;
        // A transform task charges until KI is full with no time limit. Any other charge stops
        // after 4 s or at full KI.
        _taskTime += Time.deltaTime;
        if (isMaxKi || (currentTask != TaskIndex.WantToTransform && _taskTime > 4f))
            EndCurrentTask();
    }

    public void NormalMoveThinging()
    {
        // The count rises on each call. The first two calls may restart the normal move, and the
        // third ends the task.
        _skillCount++;
        if (_skillCount < 3 && _npc.normalMoveState.CanEnterState() && Roll(config.normal_skill_rate))
            _npc.normalMoveState.ResetMove();
        else
            EndCurrentTask();
    }
    #endregion

    #region Helpers
    private bool CanThink()
    {
        // Thinking stops while the game is paused (timeScale 0) and when there is no opponent or
        // the opponent is dead.
        return Time.timeScale > 0f && _npc._oppenent != null && !_npc._oppenent.isDead;
    }

    // Answers the state the player has just entered: defend against attacks and blasts, dash into
    // or answer a charging ultimate move.
    private bool React()
    {
        if (!_hasAlert && !_ultimateAlert)
            return false;
        // The alert is cleared before any roll, so each alert is answered at most once, even when
        // every roll fails.
        _hasAlert = false;
        if (_ultimateAlert || _alertState == StateID.UltimateMoveStateID)
        {
            _ultimateAlert = false;
            if (_npc.dashState.CanEnterState() && Roll(config.dash_counter_rate))
                return Change(_npc.dashState);
            if (_npc.ultimateMoveState.CanEnterState() && Roll(config.counter_strong_atk_rate))
                return Change(_npc.ultimateMoveState);
            if (Roll(config.defend_rate))
                return Block(3f);
            return false;
        }
        // Combo, super-move and dash attacks within defend_move_range are answered by a 0.5 s
        // block first, then by a counter.
        bool attack = _alertState == StateID.AtkComboStateID || _alertState == StateID.SuperMoveStateID
            || _alertState == StateID.DashStateID;
        if (attack && Distance() <= config.defend_move_range)
        {
            if (Roll(config.defend_rate))
                return Block(0.5f);
            if (Roll(config.counter_atk_rate))
                return Change(_npc.counterState);
        }
        else if (_alertState == StateID.NormalMoveStateID && Roll(config.defend_rate))
            return Block(0.6f);
        else if (_alertState == StateID.CounterStateID && currentTask == TaskIndex.WantToAtk && Roll(config.counter_counter_rate))
        {
            EndCurrentTask();
            return true;
        }
        return false;
    }

    /// <summary>
    /// The branches are a priority chain: each later option is rolled only if every earlier one
    /// failed. For example, with super_skill_rate 20 and the ultimate available, melee is reached
    /// at most 80 times in 100.
    /// </summary>
    private void ChooseTask()
    {
        float dist = Distance();
        if (_npc.KI >= _npc.maxKI && !_npc.isMaxPowerLevel && Roll(config.transorm_rate))
            StartTask(TaskIndex.WantToTransform, _npc.chargeEnergyState);
        else if (_npc.ultimateMoveState.CanEnterState() && Roll(config.super_skill_rate))
            StartTask(TaskIndex.WantToUltimateMove, _npc.ultimateMoveState);
        else if (dist > config.melee_range && _npc.normalMoveState.CanEnterState() && Roll(config.normal_skill_rate))
            StartTask(TaskIndex.WantToNormalMove, _npc.normalMoveState);
        else if (Roll(config.melee_rate))
        {
            // A melee task does not change state here; DoTask walks the fighter in or strikes at
            // once.
            currentTask = Roll(config.atk_strong_rate) ? TaskIndex.WantToStrongAtk
                : Roll(config.stop_atk_rate) ? TaskIndex.WantToCounter : TaskIndex.WantToAtk;
            _taskTime = 0f;
            DoTask();
        }
        else if (_npc.KI < _npc.maxKI && Roll(config.charge_rate))
            StartTask(TaskIndex.WantToChargeEnergy, _npc.chargeEnergyState);
        else
            _delay = config.action_delay;
    }

    // Closes in on the opponent, then strikes with the task's move.
    private void DoTask()
    {
        float dist = Distance();
        // A WantToStrongAtk task that is within melee_range but outside strong_atk_range falls
        // through to a plain combo.
        if (currentTask == TaskIndex.WantToStrongAtk && dist <= config.strong_atk_range)
            StartTask(TaskIndex.WantToStrongAtk, _npc.superMoveState);
        else if (currentTask == TaskIndex.WantToCounter && dist <= config.melee_range)
            StartTask(TaskIndex.WantToCounter, _npc.counterState);
        else if (dist <= config.melee_range)
            StartTask(TaskIndex.WantToAtk, _npc.atkComboState[0]);
        else
        {
            // The direction is refreshed on every call, but the move state is entered only once,
            // so it is not restarted each frame.
            _npc.moveState.moveDirection = _npc.GetOpDirection();
            if (_npc.currentState != _npc.moveState)
                Change(_npc.moveState);
        }
    }

    private void StartTask(TaskIndex task, BasicState state)
    {
        currentTask = task;
        _taskTime = 0f;
        Change(state);
    }

    private bool Block(float time)
    {
        _npc.blockState.SetBlockTime(time);
        return Change(_npc.blockState);
    }

    /// <summary>
    /// Always returns true, which lets React return the result of a state change directly.
    /// </summary>
    private bool Change(BasicState state)
    {
        _decided = false;
        _npc.ChangeState(state);
        return true;
    }

    private float Distance()
    {
        return Vector2.Distance(_npc.transform.position, _npc._oppenent.transform.position);
    }

    private static bool Roll(int rate)
    {
        // Random.Range with ints excludes the upper bound, giving 0 to 99. A rate of 0 therefore
        // never passes and 100 always does.
        return Random.Range(0, 100) < rate;
    }
    #endregion
}
