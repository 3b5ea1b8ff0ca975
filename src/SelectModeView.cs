/*
 * Mode-selection screen that keeps the chosen mode and difficulty in fields. It refreshes the
 * description panel from the game-mode config on every change. On Go it copies both choices into
 * GameManager before a loading transition opens the arcade or versus view. Difficulty changes are
 * saved at once, but the mode choice is never saved and starts as versus.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectModeView : View
{
    public Text LBL_ZENI;
    public Text LBL_MODE_NAME;
    public Text LBL_REWARD;
    public Text LBL_DIFFICULT;
    public Text LBL_RULE;
    public Button[] BTN_MODES;

    GameMode currentGameMode = GameMode.VERSUS;
    GameDifficult currentDifficult;

    /// <summary>
    /// Highlight tint for the selected mode button: red 241/255, full green, no blue.
    /// </summary>
    static Color sSelectedColor = new Color(241f / 255, 1, 0, 1);
    public override void Setup(ViewParams viewParams)
    {
        LBL_ZENI.text = SingletonMono<DataManager>.I.zeni.ToString();
        // Difficulty is read back from the save, so the last choice carries over between visits.
        currentDifficult = SingletonMono<DataManager>.I.saveData.gameDifficult;
        ShowMode();
        MenuView.instance.loadBanner();
    }
    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
        return base.PreWalkIn();
    }
    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.MAIN);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }
    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }
    public void OnSelectMode(int mode)
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        currentGameMode = (GameMode)mode;
        ShowMode();
    }

    void ShowMode()
    {
        int modeInt = (int)currentGameMode;
        int diffInt = (int)currentDifficult;
        // Config records are laid out four per difficulty. For example, difficulty value 2 with
        // mode value 1 reads record 9.
        int recordId = diffInt * 4 + modeInt;
        ConfigGameModeRecord record = ConfigDataManager.configGameMode.GetRecord(recordId);
        LBL_MODE_NAME.text = string.Format("{0} MODE", record.name);
        LBL_RULE.text = record.rule;
        LBL_DIFFICULT.text = string.Format("DIFFICULTY: {0}", currentDifficult.ToString());
        // Survival hides the reward amount behind a placeholder.
        if(currentGameMode==GameMode.SURVIVAL)
        {
            LBL_REWARD.text = "x???";
        }
        else
        {
            LBL_REWARD.text = string.Format("x {0}", record.reward);
        }
       

        // Every mode button is reset to white first, then only the button at the mode's enum value
        // is tinted. This means BTN_MODES must be ordered by GameMode value.
        for (int i = 0; i < BTN_MODES.Length; i++)
        {
            BTN_MODES[i].image.color = Color.white;
        }
        BTN_MODES[(int)currentGameMode].image.color = sSelectedColor;
    }

    public void OnDifficultChange()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        // Cycles EASY, MEDIUM, HARD, HELL and back to EASY; any other value also lands on EASY.
        if (currentDifficult == GameDifficult.EASY)
        {
            currentDifficult = GameDifficult.MEDIUM;
        }
        else if (currentDifficult == GameDifficult.MEDIUM)
        {
            currentDifficult = GameDifficult.HARD;
        }
        else if (currentDifficult == GameDifficult.HARD)
        {
            currentDifficult = GameDifficult.HELL;
        }
        else
        {
            currentDifficult = GameDifficult.EASY;

        }
        SingletonMono<DataManager>.I.saveData.gameDifficult = currentDifficult;
        SingletonMono<DataManager>.I.SaveGameData();
        ShowMode();
    }

    public void OnGo()
    {
        MenuView.instance.loadInterAd30();
        Debug.LogError("七龙珠  SelectModeView  执行方法OnGo"); 
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GameManager>.I.gameMode = currentGameMode;
        SingletonMono<GameManager>.I.gameDifficult = currentDifficult;
        // Arcade and survival share the arcade view, and every other mode goes to versus. In both
        // cases the switch runs as the loading transition's callback.
        if (currentGameMode == GameMode.ARCADE || currentGameMode == GameMode.SURVIVAL)
        {

            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(()=> {
                ViewManager.SwitchView(ViewIndex.ArcadeView);
            });
        }
        else
        {
            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => {
                ViewManager.SwitchView(ViewIndex.VersusView);
            });
           
        }
    }

    public void OnBack()
    {
        MenuView.instance.loadInterAd30();
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() => {
            ViewManager.BackEmptyWithView(ViewIndex.MenuView);
        });
    }
}
