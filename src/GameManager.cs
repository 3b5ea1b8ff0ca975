// The match being played: mode, difficulty, map, fighters, boosts, result, enemy order and replay.
using System.Collections.Generic;
using UnityEngine;

public class GameManager : SingletonMono<GameManager>
{
    public GameMode gameMode;
    public GameDifficult gameDifficult;
    public int map;
    public int player;
    public int npc;

    public bool BoostHp;
    public bool BoostPower;
    public bool BoostKi;

    public int currentHP;
    public bool isWin;
    public bool isPrefectWin;
    public int totalBonus;
    public bool HavePlayGame;

    // Set by ResetNewMatch / ResetVernusMatch: after MainScene loads, LoadMainMenu starts the fight again.
    public bool replay;

    // Arcade and survival enemies: every other fighter that is not "coming soon", in table order.
    public List<int> enemies = new List<int>();
    public int enemyIndex;

    void Awake()
    {
        if (transform.parent == null)
            DontDestroyOnLoad(gameObject);
    }

    public void OnPlay()
    {
        if (gameMode == GameMode.ARCADE || gameMode == GameMode.SURVIVAL)
        {
            enemies.Clear();
            List<ConfigFighterRecord> fighters = ConfigDataManager.configFighter.records;
            for (int i = 0; i < fighters.Count; i++)
            {
                if (i != player && fighters[i].price_type != CurrencyType.COMMING_SOON)
                    enemies.Add(i);
            }
            enemyIndex = 0;
            npc = enemies[0];
        }
        ResetResult();
        totalBonus = 0;
        SingletonMono<DataManager>.I.SaveGameData();
        ViewManager.SwitchView(ViewIndex.PrepareFightView);
    }

    void ResetResult()
    {
        isWin = false;
        isPrefectWin = false;
        currentHP = 0;
    }

    public void PlayerWin()
    {
        isWin = true;
        isPrefectWin = IsPlayerUntouched();
    }

    public void PlayerLose()
    {
        isWin = false;
        isPrefectWin = false;
    }

    bool IsPlayerUntouched()
    {
        PlayerControl p = FindObjectOfType<PlayerControl>();
        return p != null && p.HP >= p.maxHP;
    }

    // Survival: the next enemy comes in; an untouched kill adds the perfect bonus.
    public void NextEnemy()
    {
        if (IsPlayerUntouched())
            totalBonus += 5;
        enemyIndex++;
        npc = enemies[enemyIndex % enemies.Count];
    }

    // Survival ends when the enemy just beaten was the last one.
    public bool CheckEndSurvivalMode()
    {
        return enemyIndex + 1 >= enemies.Count;
    }

    public int GetZenieReward()
    {
        ConfigGameModeRecord record = ConfigDataManager.configGameMode.GetRecord((int)gameDifficult * 4 + (int)gameMode);
        if (record == null)
            return 0;
        if (gameMode == GameMode.SURVIVAL)
            return record.reward * (enemyIndex + (isWin ? 1 : 0));
        return isWin ? record.reward : 0;
    }

    // Replay: arcade moves on to the next enemy after a win, otherwise the same fight again.
    public void ResetNewMatch()
    {
        if (gameMode == GameMode.ARCADE && isWin)
        {
            enemyIndex = (enemyIndex + 1) % enemies.Count;
            npc = enemies[enemyIndex];
        }
        else if (gameMode == GameMode.SURVIVAL)
        {
            enemyIndex = 0;
            npc = enemies[0];
        }
        ResetVernusMatch();
    }

    // The same fight again, without the boosts of the last one.
    public void ResetVernusMatch()
    {
        ClearToMenu();
        replay = true;
    }

    public void ClearToMenu()
    {
        ResetResult();
        totalBonus = 0;
        BoostHp = false;
        BoostPower = false;
        BoostKi = false;
        replay = false;
    }
}
