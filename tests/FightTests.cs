// Fight tests through the host, and the rules they rest on (damage, KI costs, reward, survival end).
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from a fresh Play.Boot, either directly or through ToFight. P1 and Npc search
/// whatever scene is loaded when they are read, so they only find fighters once the battle is up.
/// </summary>
public class FightTests
{
    // Menu -> mode -> fighter -> PrepareFightView -> Battle, the first-fight help closed, READY/FIGHT over.
    static Host ToFight(int mode, int harder = 0)
    {
        Host host = Play.Boot();
        host.Click("OnStartGame");
        host.Click("OnSelectMode(" + mode + ")");
        // Each OnDifficultChange press moves the difficulty one step. The tests treat one press as
        // MEDIUM and three as HELL.
        for (int i = 0; i < harder; i++)
            host.Click("OnDifficultChange");
        host.Click("OnGo");
        // Modes 0 and 2 (arcade and survival in these tests) start the fight from the fighter list
        // with OnFight. The other modes pick the first and then the second fighter with the two
        // done buttons.
        if (mode == 0 || mode == 2)
            host.Click("OnFight");
        else
        {
            host.Click("P1DoneBtn");
            host.Click("P2DoneBtn");
        }
        // Six seconds cover loading the battle, which on a first fight opens the help view that
        // OnClose then shuts.
        host.Run("wait 6");
        host.Click("OnClose");
        // The seed is set only once the fight scene is up, so the AI's random choices start from
        // the same point in every test that comes through here.
        UnityEngine.Random.InitState(7);
        // READY and FIGHT take about 1.5 seconds each (see the first test), so 3.5 seconds end
        // inside the running fight.
        host.Run("wait 3.5");
        return host;
    }

    static PlayerControl P1 => Object.FindObjectOfType<PlayerControl>();
    /// <summary>
    /// Last() takes the final NpcControl found, so when more than one exists the tests act on that
    /// one.
    /// </summary>
    static NpcControl Npc => Object.FindObjectsOfType<NpcControl>().Last();

    [Fact]
    public void PrepareLoadsTheBattleWithMapHubsReadyFightAndPauseButton()
    {
        Host host = Play.Boot();
        host.Click("OnStartGame");
        host.Click("OnSelectMode(1)");
        host.Click("OnGo");
        host.Click("P1DoneBtn");
        // A click returns the dump of the screen that follows, so the view change is read from its
        // return value.
        Assert.Contains("== PrepareFightView", host.Click("P2DoneBtn"));

        string loaded = host.Run("wait 6");
        Assert.Contains("== HelpView", loaded);
        // KI starts at half of its maximum of 100, while HP differs by fighter.
        Assert.Contains("Player_GOKU: HP 1200/1200 KI 50/100", loaded);
        Assert.Contains("NPC_VEGETA: HP 950/950 KI 50/100", loaded);
        Assert.Contains("[event] facebook START_GAME", loaded);
        // The hub shows KI as a percentage of the maximum: 50 of 100 gives 50%.
        Assert.Contains("p1Hub/TXT_KI: 50%", loaded);
        Assert.NotNull(Object.FindObjectOfType<MapInfo>());
        host.Click("OnClose");
        Assert.Contains("readyFX/Text: READY", host.Run("wait 1.5"));
        string fight = host.Run("wait 1.5");
        Assert.Contains("IdleStateID", fight);
        Assert.Contains("] menuBtn", fight);
    }

    [Fact]
    public void PlayerMovesShootsAndFiresTheUltimateAgainstTheAi()
    {
        Host host = ToFight(1);
        float x = P1.transform.position.x;
        host.Run("axis Horizontal 1");
        host.Run("axis Horizontal 0");
        Assert.True(P1.transform.position.x > x);

        // KI is set to a known value so the cost can be read: 100 - 90 means the normal blast
        // costs 10. That fits KI 9 being refused in the move test below.
        P1.KI = 100;
        host.Run("press KI");
        Assert.Equal(90, P1.KI);
        host.Run("wait 1");
        // The expected damage comes from the NPC's own GetHitData entry, and one second is enough
        // for the blast to arrive.
        Assert.Equal(950 - Npc.GetHitData(HitDataIndexName.NORMAL_MOVE).dame, Npc.HP); // the blast hit

        // Holding CHARGE for half a second and then pressing KI starts the ultimate, which needs
        // 60 KI (see the 59 and 60 checks below).
        Assert.Contains("UltimateMoveStateID", host.Run("hold CHARGE 0.5 KI"));
        Assert.InRange(P1.KI, 30f, 35f); // 90 + a short charge - 60
        host.Run("wait 3");
        Assert.True(P1.HP < P1.maxHP, "the AI answers the slow beam by rushing in");
    }

    [Fact]
    public void BeamsClashAndTheFasterPusherWins()
    {
        ToFight(1);
        P1.KI = 100;
        Npc.KI = 100;
        // Both fighters enter the ultimate state in the same frame so their beams meet head on.
        P1.ChangeState(P1.ultimateMoveState);
        Npc.ChangeState(Npc.ultimateMoveState);
        bool pushShown = false;
        // The loop stops at the first frame the NPC loses HP, which is when the clash is decided,
        // or after 120 frames.
        for (int i = 0; i < 120 && Npc.HP == 950; i++)
        {
            if (i % 2 == 0) // SCREEN_TAB tapped every other frame, faster than the host's one press per command
                ControlFreak2.CF2Input.PressButton("SCREEN_TAB");
            Engine.Step(Engine.FrameTime);
            // The push button only has to appear once during the clash; it may be hidden again by
            // the time the loop ends.
            pushShown |= InGameGUI.I.pushBtn.activeSelf;
        }
        Assert.True(pushShown);
        // The loser takes the ULTIMATE_MOVE_LOSE damage once, and the faster tapper takes nothing,
        // so P1 stays at 1200.
        Assert.Equal(950 - Npc.GetHitData(HitDataIndexName.ULTIMATE_MOVE_LOSE).dame, Npc.HP);
        Assert.Equal(1200, P1.HP);
    }

    [Fact]
    public void TheBeamLandsFiveLightHitsThenTheFinisherOnce()
    {
        ToFight(1);
        // The NPC is switched off so it neither moves nor answers the beam, and it takes every hit
        // in place.
        Npc.enabled = false;
        HitboxArea hitbox = Npc.GetComponentInChildren<HitboxArea>();
        // Two copies of the hitbox under the same parent make three overlapping hitboxes. The HP
        // check below shows each beam hit is still counted once.
        Object.Instantiate(hitbox.gameObject, hitbox.transform.parent);
        Object.Instantiate(hitbox.gameObject, hitbox.transform.parent);
        P1.KI = 100;
        P1.ChangeState(P1.ultimateMoveState);
        for (int i = 0; i < 200; i++)
            Engine.Step(Engine.FrameTime);
        HitData light = Npc.GetHitData(HitDataIndexName.ULTIMATE_MOVE_1), finisher = Npc.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0);
        // With, say, 20 damage per light hit and 100 for the finisher, the NPC ends at 950 - 100 -
        // 100 = 750.
        Assert.Equal(950 - 5 * light.dame - finisher.dame, Npc.HP);
    }

    [Fact]
    public void HitsHurtByHitDataDifficultyAndBoostAndHardHitsKnockBack()
    {
        ToFight(1);
        HitData combo = Npc.GetHitData(HitDataIndexName.ATK_COMBO_1), hard = Npc.GetHitData(HitDataIndexName.ATK_COMBO_4);
        // At the default difficulty a combo hit takes exactly its dame and puts the player in the
        // normal hit state, while ATK_COMBO_4 gives the hard hit.
        P1.OnGetHit(combo, Vector3.zero);
        Assert.Equal(1200 - combo.dame, P1.HP);
        Assert.Equal(StateID.HitNormalStateID, P1.stateID);

        float x = P1.transform.position.x;
        P1.OnGetHit(hard, Vector3.zero);
        Assert.Equal(StateID.HitHardStateID, P1.stateID);
        // Ten frames let the knock-back carry the player away from the NPC, toward smaller x.
        for (int i = 0; i < 10; i++)
            Engine.Step(Engine.FrameTime);
        Assert.True(P1.transform.position.x < x, "pushed away from the enemy");

        // Difficulty is read from the saved data. On HELL the player takes 1.2 times the damage
        // cut to an int, so 23 becomes 27 (27.6).
        DataManager.I.saveData.gameDifficult = GameDifficult.HELL;
        int before = P1.HP;
        P1.OnGetHit(combo, Vector3.zero);
        Assert.Equal(before - (int)(combo.dame * 1.2f), P1.HP);

        // BoostPower makes damage on the NPC 1.3 times as large, rounded to the nearest int: 23
        // gives 30 (29.9).
        GameManager.I.BoostPower = true;
        before = Npc.HP;
        Npc.OnGetHit(combo, Vector3.zero);
        Assert.Equal(before - Mathf.RoundToInt(combo.dame * 1.3f), Npc.HP);
    }

    [Fact]
    public void MovesNeedTheirKiAndFullKiTransforms()
    {
        ToFight(1);
        // KI 9 is one below the normal move's cost of 10, and the ultimate is checked one below
        // and at its cost of 60.
        P1.KI = 9;
        Assert.False(P1.normalMoveState.CanEnterState());
        P1.KI = 59;
        Assert.False(P1.ultimateMoveState.CanEnterState());
        P1.KI = 60;
        Assert.True(P1.ultimateMoveState.CanEnterState());
        Assert.False(P1.dashState.CanEnterState()); // the enemy is not open to a dash

        // Charging with full KI transforms the player: the name stays GOKU, max HP becomes 1560
        // (1.3 times 1200) and KI drops to 50.
        P1.KI = 100;
        P1.ChangeState(P1.chargeEnergyState);
        Assert.Equal("GOKU", P1.currentPowerData.fighterName);
        Assert.Equal(1560, P1.maxHP);
        Assert.Equal(50, P1.KI);

        // at the last power level a full charge only shows, and letting go goes back to idle
        P1.ChangeState(P1.idleState);
        P1.KI = P1.currentPowerData.maxKI;
        P1.ChangeState(P1.chargeEnergyState);
        for (int i = 0; i < 5; i++)
            Engine.Step(Engine.FrameTime);
        Assert.Equal(StateID.IdleStateID, P1.stateID);
    }

    [Fact]
    public void KoShowsRewardAndClaimGoesBackToTheMenu()
    {
        Host host = ToFight(1);
        Npc.HP = 0;
        string ko = host.Run("wait 1");
        Assert.Contains("koFX/Text: KO", ko);
        string reward = host.Run("wait 5");
        Assert.Contains("== RewardView", reward);
        Assert.Contains("LBL_REWARD: x15", reward);
        Assert.Contains("LBL_BONUS: x5", reward); // untouched: perfect win
        // Zeni is read before the claim so the total can be checked: 30 before gives 30 + 15 + 5 +
        // 30 = 80 back at the menu.
        int zeni = DataManager.I.zeni;

        host.Click("BTN_CLAIM");
        Assert.Equal(zeni + 15 + 5 + 30, DataManager.I.zeni); // + the menu's 30 on each showing
        Assert.Contains("== MenuView", host.Run("wait 2"));
        // Leaving the fight removes the in-game manager together with the battle.
        Assert.Null(Object.FindObjectOfType<InGameManager>());
    }

    [Fact]
    public void AfterALossRebornCostsDiamondsAndReplayStartsTheSameFight()
    {
        Host host = ToFight(1);
        // The player is raised 100 units so the death happens in the air, and the knock-back then
        // shows as x getting smaller.
        P1.transform.position += new Vector3(0, 100, 0); // dies in the air, facing right
        float x = P1.transform.position.x;
        P1.HP = 0;
        string lost = host.Run("wait 6");
        Assert.True(P1.transform.position.x < x, "knocked back away from the enemy");
        Assert.Contains("== RewardView", lost);
        Assert.Contains("LBL_REWARD: x0", lost);
        Assert.Contains("[1] BTN_MAIN_MENU", lost);

        // With no diamonds the reborn button only opens a message dialog, which is hidden before
        // any diamonds are added.
        Assert.Contains("dialogs: MessageDialog", host.Click("BTN_REBORN_DIAMOND"));
        DialogManager.Hide();
        // Five diamonds are exactly the reborn price: the next screen shows 0 left and HP back at
        // full.
        DataManager.I.AddDiamond(5);
        host.Screen();
        string reborn = host.Click("BTN_REBORN_DIAMOND");
        Assert.Contains("diamonds 0", reborn);
        Assert.Contains("Player_GOKU: HP 1200/1200", reborn);
        Assert.Contains("IdleStateID", host.Run("wait 3.5"));

        // A second loss then tests Replay, which goes back to the prepare view against the same
        // NPC index 1 as before.
        P1.HP = 0;
        host.Run("wait 6");
        host.Click("OnReplay");
        string again = host.Run("wait 2");
        Assert.Contains("== PrepareFightView", again);
        Assert.Equal(1, GameManager.I.npc);
    }

    [Fact]
    public void DoubleByAdGivesTwiceTheReward()
    {
        Host host = ToFight(0, 3); // arcade, HELL
        Npc.HP = 0;
        host.Run("wait 6");
        // The bonus depends on whether the win was untouched, so the test reads it instead of
        // assuming it.
        int zeni = DataManager.I.zeni, bonus = GameManager.I.isPrefectWin ? 5 : 0;
        host.Click("OnDoubleReward");
        // Arcade on HELL pays 80, and the ad doubles both reward and bonus: with a perfect win
        // that is 2 * (80 + 5) + 30 = 200 more zeni.
        Assert.Equal(zeni + 2 * (80 + bonus) + 30, DataManager.I.zeni); // + the menu's 30 on each showing
    }

    [Fact]
    public void ArcadeReplayAfterAWinMeetsTheNextEnemy()
    {
        Host host = ToFight(0);
        // The first arcade enemy is fighter record 1; a win followed by Replay moves on to record
        // 2, which is GOHAN.
        Assert.Equal(1, GameManager.I.npc);
        Npc.HP = 0;
        host.Run("wait 6");
        host.Click("OnReplay");
        Assert.Equal(2, GameManager.I.npc);
        Assert.Contains("IdleStateID", host.Run("wait 8"));
        Assert.Equal("GOHAN", ConfigDataManager.configFighter.records[GameManager.I.npc].name);
        Assert.Equal(1200, P1.maxHP); // easy's HP bonus is not added again

    }

    [Fact]
    public void SurvivalBringsEachNewEnemyUntilAllAreBeaten()
    {
        Host host = ToFight(2);
        // Survival lines up seven enemies. Each of the first six KOs must bring in a fresh enemy
        // at full HP with a live state, and only after that does the end check become true.
        Assert.Equal(7, GameManager.I.enemies.Count);
        for (int i = 0; i < 6; i++)
        {
            Assert.False(GameManager.I.CheckEndSurvivalMode());
            Npc.HP = 0;
            // NEW ENEMY shows within a second of the KO, and four more seconds bring the next
            // enemy in.
            Assert.Contains("NEW ENEMY", host.Run("wait 1"));
            host.Run("wait 4");
            Assert.Equal(Npc.maxHP, Npc.HP);
            Assert.NotEqual(StateID.NullStateID, Npc.stateID);
        }
        Assert.True(GameManager.I.CheckEndSurvivalMode());
        Npc.HP = 0;
        string end = host.Run("wait 6");
        Assert.Contains("== RewardView", end);
        Assert.Contains("LBL_REWARD: x70", end);
    }

    [Fact]
    public void VersusIsOneFightAndTrainingTakesNoDamage()
    {
        Host host = ToFight(1);
        Npc.HP = 0;
        Assert.Contains("== RewardView", host.Run("wait 6"));
        // Versus keeps no enemy list, so a single KO ends it.
        Assert.Equal(0, GameManager.I.enemies.Count);

        // Mode 3 is training: even the ultimate's finisher leaves both fighters at full HP.
        ToFight(3);
        HitData hit = Npc.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0);
        P1.OnGetHit(hit, Vector3.zero);
        Npc.OnGetHit(hit, Vector3.zero);
        Assert.Equal(P1.maxHP, P1.HP);
        Assert.Equal(Npc.maxHP, Npc.HP);
    }

    [Fact]
    public void RewardFollowsModeAndDifficulty()
    {
        Play.Boot();
        GameManager gm = GameManager.I;
        // GetZenieReward is called on the manager alone, without a fight: arcade pays 20 on EASY
        // and 80 on HELL, and training pays nothing.
        gm.isWin = true;
        gm.gameMode = GameMode.ARCADE;
        gm.gameDifficult = GameDifficult.EASY;
        Assert.Equal(20, gm.GetZenieReward());
        gm.gameDifficult = GameDifficult.HELL;
        Assert.Equal(80, gm.GetZenieReward());
        gm.gameMode = GameMode.TRANING;
        Assert.Equal(0, gm.GetZenieReward());
        gm.gameMode = GameMode.SURVIVAL;
        // Survival pays even on a loss (90 on HARD with enemyIndex 3), while versus pays 0 when
        // isWin is false.
        gm.gameDifficult = GameDifficult.HARD;
        gm.isWin = false;
        gm.enemyIndex = 3;
        Assert.Equal(90, gm.GetZenieReward());
        gm.gameMode = GameMode.VERSUS;
        Assert.Equal(0, gm.GetZenieReward());
    }

    [Fact]
    public void PauseStopsTheFightersHelpAndResumeGoOnAndExitLeaves()
    {
        Host host = ToFight(1);
        string paused = host.Click("menuBtn");
        Assert.Contains("== PauseView", paused);
        // Pausing must stop time: the NPC stays exactly where it was while the axis is held and a
        // second goes by.
        Vector3 npc = Npc.transform.position;
        host.Run("axis Horizontal 1");
        host.Run("wait 1");
        Assert.Equal(npc, Npc.transform.position);
        Assert.Contains("== HelpView", host.Click("OnHelp"));
        // Help opened from the pause view closes back to the pause view, not to the fight.
        Assert.Contains("== PauseView", host.Click("OnClose"));
        // The axis is released before resuming so the move check afterwards starts from rest.
        host.Run("axis Horizontal 0");

        Assert.Contains("== EmptyView", host.Click("OnResume"));
        // Resume sets the time scale back to 1, and the player then walks left on an axis of -1.
        Assert.Equal(1f, Time.timeScale);
        float x = P1.transform.position.x;
        host.Run("axis Horizontal -1");
        Assert.True(P1.transform.position.x < x);

        host.Click("menuBtn");
        host.Click("OnExit");
        Assert.Contains("== MenuView", host.Run("wait 2"));
    }
}
