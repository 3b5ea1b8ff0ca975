/*
 * End-of-match result screen. Setup reads the outcome from GameManager, works out reward and bonus
 * (both doubled when the saved gold buff is on), fills the labels, picks which buttons show, and
 * advances a daily mission for the game mode. The reward and bonus fields carry over from Setup to
 * the claim handlers, so Setup must run before OnClaim or OnDoubleReward pays out. A losing player
 * can revive by spending diamonds or by watching a video; both paths end in InGameManager.Reborn.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardView : View
{
    public Text LBL_TITLE;

    public Text LBL_ZENIE;
    public Text LBL_REWARD;
    public Text LBL_BONUS;

    public GameObject BTN_CLAIM;
    public GameObject BTN_MAIN_MENU;
    public GameObject BTN_REBORN;
    public GameObject BTN_REBORN_DIAMOND;

    /// <summary>
    /// Set in Setup and read by the claim handlers, which pay out their sum.
    /// </summary>
    private int reward;
    private int bonus;
    private int RewardViewForceShowAds = 2;
    private int LastAdsOffset=1;

    void OnDisable()
    {
        AdsManager.I.UnRegisterAdsAvailableCallback(OnAdsRefresh);
    }

    /// <summary>
    /// The ads-available callback is registered while the view is enabled and removed on disable,
    /// so repeated enabling does not stack registrations.
    /// </summary>
    void OnEnable()
    {
        AdsManager.I.RegisterAdsAvailableCallback(OnAdsRefresh);
    }

    public override void Setup(ViewParams viewParams)
    {
       
       
        SingletonMono<InGameGUI>.I.HideAll();
        Button[] btns = GetComponentsInChildren<Button>();
        foreach (Button button in btns)
        {
          Debug.LogError("七龙珠  "+  button.name);
        }
        LBL_ZENIE.text = SingletonMono<DataManager>.I.zeni.ToString();
        if (SingletonMono<GameManager>.I.isWin)
        {
            // The rating counter rises only on wins and stops at 12. The game is saved only when
            // the counter changed.
            if(SingletonMono<DataManager>.I.saveData.ratingCounter<12)
            {
                SingletonMono<DataManager>.I.saveData.ratingCounter++;
                SingletonMono<DataManager>.I.SaveGameData();
            }
            
            LBL_TITLE.text = "胜利";
            if (SingletonMono<GameManager>.I.isPrefectWin)
            {
                bonus = 5;
            }
            else
            {
                bonus = 0;
            }

            reward = SingletonMono<GameManager>.I.GetZenieReward();
            // The gold buff doubles both values. For example, a perfect win with reward 30 becomes
            // reward 60 and bonus 10.
            if (SingletonMono<DataManager>.I.saveData.buffgold)
            {
                bonus *= 2;
                reward *= 2;
            }
            LBL_REWARD.text = string.Format("x{0}", reward);
            LBL_BONUS.text = string.Format("x{0}", bonus);

            // A win shows only the claim button, with its label replaced.
            BTN_MAIN_MENU.SetActive(false);
            BTN_REBORN.SetActive(false);
            BTN_REBORN_DIAMOND.SetActive(false);
            BTN_CLAIM.SetActive(true);
            BTN_CLAIM.GetComponentInChildren<Text>().text = "返回";

        }
        else
        {
            // On a loss, the bonus comes from GameManager.totalBonus instead of the perfect-win
            // rule.
            bonus = SingletonMono<GameManager>.I.totalBonus;
            reward = SingletonMono<GameManager>.I.GetZenieReward();
            if (SingletonMono<DataManager>.I.saveData.buffgold)
            {
                bonus *= 2;
                reward *= 2;
            }
            // A survival run that earned any zeni gets the claimable result layout. A survival run
            // with zero reward, and a loss in any other mode, falls through to the defeat layout.
            if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL && reward != 0)
            {
                LBL_TITLE.text = "结果";
                LBL_REWARD.text = string.Format("x{0}", reward);
                LBL_BONUS.text = string.Format("x{0}", bonus);
                BTN_CLAIM.SetActive(true);
                BTN_MAIN_MENU.SetActive(false);
                BTN_REBORN.SetActive(false);
                BTN_REBORN_DIAMOND.SetActive(false);

            }
            else
            {
                LBL_TITLE.text = "失败";
                LBL_REWARD.text = "x0";
                LBL_BONUS.text = "x0";
                BTN_CLAIM.SetActive(false);
                BTN_MAIN_MENU.SetActive(true);
                // The diamond revive is offered only while RebornCounter is below
                // InGameManager.sMaxReborn. The video revive button stays hidden in both branches.
                if (SingletonMono<InGameManager>.I.RebornCounter < InGameManager.sMaxReborn)
                {
                    BTN_REBORN_DIAMOND.SetActive(true);
                    BTN_REBORN.SetActive(false);
                }
                else
                {
                    BTN_REBORN_DIAMOND.SetActive(false);
                    BTN_REBORN.SetActive(false);
                }
            }
        }
        // This runs for wins and losses alike. Mission ids 2, 1 and 3 go with arcade, versus and
        // survival, and each is advanced by 1.
        if (SingletonMono<GameManager>.I.gameMode == GameMode.ARCADE)
        {
            SingletonMono<DataManager>.I.UpdateDailyMission(2, 1);
        }
        else if (SingletonMono<GameManager>.I.gameMode == GameMode.VERSUS)
        {
            SingletonMono<DataManager>.I.UpdateDailyMission(1, 1);
        }
        else if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL)
        {
            SingletonMono<DataManager>.I.UpdateDailyMission(3, 1);
        }
    }

    public override void WalkedIn()
    {
        base.WalkedIn();
    }

    public void OnClaim()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // Pays reward plus bonus once, then clears match state before changing scene.
        SingletonMono<DataManager>.I.AddZeni(reward + bonus);
        SingletonMono<GameManager>.I.ClearToMenu();
        SingletonMono<InGameManager>.I.ChangeScene();
    }

   
    void OnAdsRefresh(bool result)
    {
       
    }

    public void OnRebornDiamond()
    {
        // A revive costs 5 diamonds. With fewer, a message dialog appears and nothing is spent.
        if (SingletonMono<DataManager>.I.diamond < 5)
        {
            DialogManager.Show(DialogIndex.MessageDialog, new MessageDialogParams
            {
                msg = "没有足够的钻石!!",
            });
            return;
        }
        // Diamonds are deducted before the view switches and the revive runs.
        SingletonMono<DataManager>.I.SpendDiamond(5);
        ViewManager.SwitchView(ViewIndex.EmptyView);
        SingletonMono<InGameManager>.I.Reborn();
    }
    public void OnReborn()
    {
        // A video revive needs the saved view count to be below GameConfig.MAX_VIEW_ADS_REWARD and
        // a video to be ready. Otherwise the same unavailable message is shown.
        if (SingletonMono<DataManager>.I.saveData.rewardVideoView < GameConfig.MAX_VIEW_ADS_REWARD && AdsManager.I.IsVideoAvaiable())
        {
            // ShowVideo's return value decides whether the view is cleared now. The callback later
            // revives on a completed video, or goes to the main menu on any error status.
            if (AdsManager.I.ShowVideo((AdsManager.AdsVideoEndError status) =>
            {
                if (status == AdsManager.AdsVideoEndError.None)
                {
                    Singleton<GameDataManager>.I.WatchAds("REBORN");
                    SingletonMono<DataManager>.I.ViewRewaredAds();
                    SingletonMono<DataManager>.I.UpdateDailyMission(4, 1);
                    SingletonMono<InGameManager>.I.Reborn();
                }
                else
                {
                    OnMainMenu();
                }
            }))
            {
                ViewManager.SwitchView(ViewIndex.EmptyView);
            }
            else
            {
                DialogManager.Show(DialogIndex.MessageDialog, new MessageDialogParams
                {
                    msg = "Ads not available! Please come back later!",
                });
            }
        }
        else
        {
            DialogManager.Show(DialogIndex.MessageDialog, new MessageDialogParams
            {
                msg = "Ads not available! Please come back later!",
            });
        }
    }

    public void OnMainMenu()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        SingletonMono<GameManager>.I.ClearToMenu();
        SingletonMono<InGameManager>.I.ChangeScene();
    }

    public void OnReplay()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // Versus replays reset through the versus match path; every other mode starts a fresh
        // match.
        if (SingletonMono<GameManager>.I.gameMode == GameMode.VERSUS)
        {
            SingletonMono<GameManager>.I.ResetVernusMatch();
        }
        else
        {
            SingletonMono<GameManager>.I.ResetNewMatch();
        }
        SingletonMono<InGameManager>.I.ChangeScene();
    }

    void OnClaimed()
    {
        SingletonMono<DataManager>.I.AddZeni(reward + bonus);
        SingletonMono<GameManager>.I.ClearToMenu();
        SingletonMono<InGameManager>.I.ChangeScene();
    }

    /// <summary>
    /// Zeni is paid whether or not the video completes. A clean finish doubles it: reward 30 plus
    /// bonus 5 pays 70, while any error pays 35.
    /// </summary>
    public void OnDoubleReward()
    {
        AdsManager.I.ShowVideo(
            (AdsManager.AdsVideoEndError error) => {
                int doubleNumber = 1;
                if (error == AdsManager.AdsVideoEndError.None)
                {
                    doubleNumber = 2;
                    SingletonMono<DataManager>.I.ViewRewaredAds();
                    Singleton<GameDataManager>.I.WatchAds("DOUBLE_REWARD_GAME");
                }
                SingletonMono<DataManager>.I.AddZeni((reward + bonus) * doubleNumber);
                SingletonMono<GameManager>.I.ClearToMenu();
                SingletonMono<InGameManager>.I.ChangeScene();
            });
    }
}
