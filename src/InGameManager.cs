/*
 * Sets up and runs one battle scene. It creates an effect pool, loads the map chosen in
 * GameManager, builds the player and AI fighters from per-level CharacterInfo assets, links each
 * as the other's opponent and hands both to the camera. StartFight plays a timed intro before
 * releasing both fighters, and runs again after each Reborn. CreateNewNpcEnemy brings in the next
 * AI opponent while the old one is still present and destroys the old one a few seconds later.
 * Results, pause and resume are forwarded to GameManager, the GUI and both fighters.
 */
using RalraLia;
using System.Collections;
using UnityEngine;
using MoreMountains.NiceVibrations;

public class InGameManager : SingletonMono<InGameManager>
{
    MapInfo currentMap;

    BaseCharacter npcP2;

    BaseCharacter playerP1;

    [HideInInspector]
    public bool isMute;

    [HideInInspector]
    public int RebornCounter;
    public static int sMaxReborn = 3;
    // Use this for initialization
    void Awake()
    {
        //Create Pool
        GameObject poolSpawnner = new GameObject("InGameEffectPool");
        poolSpawnner.transform.localPosition = Vector3.zero;
        poolSpawnner.transform.localScale = Vector3.one;
        poolSpawnner.AddComponent<PathologicalGames.SpawnPool>();
        isMute = !DataManager.I.isSoundOn;
    }

    // Start is called before the first frame update
    void Start()
    {
        InitBattle();
        if (!GameDataManager.I.ShowControlTutorial)
        {
            // The flag is set and saved at once, so the control help opens automatically only on
            // the first battle.
            GameDataManager.I.ShowControlTutorial = true;
            ViewManager.SwitchView(ViewIndex.HelpView);
            SaveGameManager.I.Save(true, true);
        }

        StartCoroutine(StartFight());

        //Sent Data
        ConfigFighterRecord npcInfo = ConfigDataManager.configFighter.records[GameManager.I.npc];
        ConfigFighterRecord playerInfo = ConfigDataManager.configFighter.records[GameManager.I.player];

        GameDataManager.I.TrackingWhenStartInGame(GameManager.I.gameMode.ToString() );
    }

    void InitBattle()
    {
        string MAP_NAME = ConfigDataManager.configBattleMap.records[GameManager.I.map].prefab;
        // The map must exist before the fighters are created, because both fighters read their
        // spawn points from it.
        currentMap = ((GameObject)Instantiate(Resources.Load(string.Format("Map/{0}", MAP_NAME)))).GetComponent<MapInfo>();
        currentMap.transform.position = Vector3.zero;

        CreatePlayer();
        CreateNPC();
        // The opponent links can be set only after both fighters exist.
        playerP1._oppenent = npcP2;
        npcP2._oppenent = playerP1;
        CameraFxHandle.I.SetP(playerP1.transform, npcP2.transform);
    }

    void CreatePlayer()
    {
        ConfigFighterRecord info = ConfigDataManager.configFighter.records[GameManager.I.player];
        GameObject player = Instantiate(Resources.Load("Characters/PLAYER") as GameObject);
        playerP1 = player.GetComponent<BaseCharacter>();

        // Creates one CharacterInfo per name from GetLevelData. The list must not be empty,
        // because the hub's max HP is read from entry 0.
        string[] CHARACTER_NAMES = info.GetLevelData();
        int level = CHARACTER_NAMES.Length;

        CharacterInfo[] characterInfo = new CharacterInfo[level];

        for (int i = 0; i < level; i++)
        {
            string charPath = string.Format("CharacterInfo/{0}", CHARACTER_NAMES[i]);
            // Instantiate copies the ScriptableObject, so the HP change below affects only this
            // battle and not the loaded asset.
            characterInfo[i] = Instantiate((CharacterInfo)(Resources.Load(charPath)));

            if (DataManager.I.saveData.gameDifficult == GameDifficult.EASY)
            {
                // On EASY the player gets 20% more HP, truncated to an int, so 333 becomes 399.
                characterInfo[i].maxHP = (int)(characterInfo[i].maxHP * 1.2f);
            }
        }

        InGameGUI.I.p1Hub.SetAvatar(info.image);
        InGameGUI.I.p1Hub.SetMaxHp(characterInfo[0].maxHP);
        playerP1.InitFighter(characterInfo);
        player.transform.position = currentMap.p1SpawmPoint.position;
    }

    void CreateNPC()
    {
        ConfigFighterRecord info = ConfigDataManager.configFighter.records[GameManager.I.npc];
        GameObject npc = Instantiate(Resources.Load("Characters/AI") as GameObject);
        npcP2 = npc.GetComponent<BaseCharacter>();

        string[] CHARACTER_NAMES = info.GetLevelData();
        int level = CHARACTER_NAMES.Length;

        CharacterInfo[] characterInfo = new CharacterInfo[level];
        for (int i = 0; i < level; i++)
        {
            string charPath = string.Format("CharacterInfo/{0}", CHARACTER_NAMES[i]);
            characterInfo[i] = Instantiate((CharacterInfo)(Resources.Load(charPath)));

            // On HELL the AI gets the same 20% HP boost.
            if (DataManager.I.saveData.gameDifficult == GameDifficult.HELL)
            {
                characterInfo[i].maxHP = (int)(characterInfo[i].maxHP * 1.2f);
            }
        }

        InGameGUI.I.p2Hub.SetAvatar(info.image);
        InGameGUI.I.p2Hub.SetMaxHp(characterInfo[0].maxHP);
        npcP2.InitFighter(characterInfo);
        npc.transform.position = currentMap.p2SpawmPoint.position;
    }

    public void Reborn()
    {
        RebornCounter++;
        playerP1.Reborn();
        CameraFxHandle.I.ResetShow();

        StartCoroutine(StartFight());
    }

    public void CreateNewNpcEnemy()
    {
        SingletonMono<GameManager>.I.NextEnemy();
        StartCoroutine(SpawmNewNpc());
    }

    IEnumerator SpawmNewNpc()
    {
        // CreateNPC overwrites npcP2, so the old fighter is kept here for its position and its
        // later removal.
        BaseCharacter previousNpc = npcP2;
        CreateNPC();
        // The new enemy appears 30 units above the old one instead of at the spawn point that
        // CreateNPC chose.
        npcP2.transform.position = new Vector3(previousNpc.transform.position.x, previousNpc.transform.position.y + 30, previousNpc.transform.position.z);
        playerP1._oppenent = npcP2;
        npcP2._oppenent = playerP1;

        // Waits one frame before the sound and animation play on the new fighter.
        yield return null;
        npcP2.PlaySound(SoundIndex.TELEPORT);
        npcP2.PlayAnimation("Tranform_2_2");

        yield return new WaitForSeconds(3);


        npcP2.StartFight();

        CameraFxHandle.I.SetP(playerP1.transform, npcP2.transform);

        yield return new WaitForSeconds(3);

        // The old fighter is destroyed three seconds after the new one starts fighting.
        Destroy(previousNpc.gameObject);
    }

    IEnumerator StartFight()
    {
        GameManager.I.HavePlayGame = true;
        playerP1.PlayAnimation("Tranform_2_2");
        npcP2.PlayAnimation("Tranform_2_2");
        yield return new WaitForSeconds(0.5f);

        AudioManager.I.PlayMusic(MusicIndex.BATTLE);
        GlobalGUI.I.loadBattle.HideLoadBattle();

        // The intro waits here until no other view is showing, such as the help view that Start
        // may open.
        yield return new WaitUntil(() => ViewManager.I.currentViewIndex == ViewIndex.EmptyView);
        yield return new WaitForSeconds(1);


        // The ready and fight effects take about two seconds in total (1.2 plus 0.8) before the
        // menu button and both fighters are enabled.
        InGameGUI.I.ExcuteReadyFX();
        playerP1.PlayAnimation("Tranform_2_2");
        npcP2.PlayAnimation("Tranform_2_2");
        yield return new WaitForSeconds(1.2f);
        InGameGUI.I.ExcuteFightFX();
        yield return new WaitForSeconds(0.8f);

        InGameGUI.I.menuBtn.SetActive(true);
        playerP1.StartFight();
        npcP2.StartFight();
    }
    public void BattleEnd(bool 	isWin)
    {
        if (isWin)
            Debug.LogError ("七龙珠   InGameManager  BattleEnd win");
        else
            Debug.LogError ("七龙珠   InGameManager  BattleEnd lose");
        if (isWin)
        {
            SingletonMono<GameManager>.I.PlayerWin();
            InGameGUI.I.ExcuteWinFX();
        }
        else
        {
            SingletonMono<GameManager>.I.PlayerLose();
            InGameGUI.I.ExcuteLoseFX();
        }
    }

    public void ChangeScene()
    {
        GlobalGUI.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
    }

    public void OnPause()
    {
        playerP1.OnPause();
        npcP2.OnPause();
    }

    public void OnResume()
    {
        playerP1.OnResume();
        npcP2.OnResume();
    }

    void OnApplicationFocus(bool focus)
    {
        if ( focus == false )
        {
            // Losing focus cancels any running Android vibration.
            MMVibrationManager.AndroidCancelVibrations();
        }
    }
}
