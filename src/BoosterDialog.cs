/*
 * Lets the player arm up to three boosters (power, HP, KI) before a match and start it. Setup
 * clears the per-dialog choices in mUsed, AdsBoost marks a booster when stock exists or offers a
 * rewarded video that adds 3 to the saved count, and UpdateUI redraws the labels from the saved
 * counts and mUsed. OnNext is the point where marked boosters are spent from DataManager.saveData
 * and turned into GameManager flags, then the match starts and the dialog closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterDialog : BaseDialog
{
    public Text[] BoosterRemainText;
    public Text[] BoosterUseText;

    /// <summary>
    /// Indexed by boost type: 0 power, 1 HP, 2 KI. A true entry only means the player chose the
    /// booster; nothing is spent until OnNext.
    /// </summary>
    bool[] mUsed = new bool[3];

    public override void Setup(DialogParams dialogParams)
    {
        // Reset on every Setup so choices from an earlier showing of the dialog do not carry over.
        mUsed[0] = false;
        mUsed[1] = false;
        mUsed[2] = false;

        UpdateUI();
    }

    public void OnNext()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        // All three flags are cleared first, so a booster from a previous match stays off unless
        // it is spent again below.
        SingletonMono<GameManager>.I.BoostPower = false;
        SingletonMono<GameManager>.I.BoostHp = false;
        SingletonMono<GameManager>.I.BoostKi = false;

        // In training mode nothing is spent and all three flags stay false, even when boosters
        // were marked.
        if (SingletonMono<GameManager>.I.gameMode != GameMode.TRANING)
        {
            // The count is checked again here, so a booster is spent only while its saved count is
            // above zero; each spend takes exactly one.
            if (mUsed[0] && SingletonMono<DataManager>.I.saveData.boostPower > 0)
            {
                SingletonMono<DataManager>.I.saveData.boostPower--;
                SingletonMono<GameManager>.I.BoostPower = true;
            }

            if (mUsed[1] && SingletonMono<DataManager>.I.saveData.boostHp > 0)
            {
                SingletonMono<DataManager>.I.saveData.boostHp--;
                SingletonMono<GameManager>.I.BoostHp = true;
            }

            if (mUsed[2] && SingletonMono<DataManager>.I.saveData.boostKi > 0)
            {
                SingletonMono<DataManager>.I.saveData.boostKi--;
                SingletonMono<GameManager>.I.BoostKi = true;
            }
        }

        SingletonMono<GameManager>.I.OnPlay();
        DialogManager.Hide();
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void OnBuyBoosterIAP()
    {
        // Opens the booster pack at shop index 19 without a click sound and without closing this
        // dialog.
        SingletonMono<ShopManager>.I.BuyAGamePack(19);
    }

    /// <summary>
    /// boostType must be 0, 1 or 2, because it indexes mUsed.
    /// </summary>
    public void AdsBoost(int boostType)
    {
        // A booster already marked for this showing is ignored.
        if (mUsed[boostType])
            return;

        // With stock on hand the booster is only marked, and UpdateUI then shows "USED"; the ad
        // prompt below is reached only when the matching count is zero or less.
        if ((boostType == 0 && SingletonMono<DataManager>.I.saveData.boostPower > 0) ||
            (boostType == 1 && SingletonMono<DataManager>.I.saveData.boostHp > 0) ||
            (boostType == 2 && SingletonMono<DataManager>.I.saveData.boostKi > 0))
        {
            mUsed[boostType] = true;
            UpdateUI();
            return;
        }

        MessageWithOptionDialogParams param = new MessageWithOptionDialogParams();
        param.option = "Watch";
        param.defaultOption = "No";
        param.OnOptionButton = () =>
        {
            // The ad is refused when the saved view counter has reached
            // GameConfig.MAX_VIEW_ADS_REWARD or AdsManager reports no video.
            if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= GameConfig.MAX_VIEW_ADS_REWARD || !SingletonMono<AdsManager>.I.IsVideoAvaiable())
            {
                MessageDialogParams errorParam = new MessageDialogParams();
                errorParam.msg = "Ads not available! Please come back later!";

                // notice player ads not available
                DialogManager.Show(DialogIndex.MessageDialog, errorParam);
                return;
            }

            bool sent = SingletonMono<AdsManager>.I.ShowVideo((status) =>
            {
                // Only a video that ends with no error grants the reward; any other status changes
                // nothing.
                if (status == AdsManager.AdsVideoEndError.None)
                {
                    Singleton<GameDataManager>.I.WatchAds("BOOSTER");

                    if (boostType == 0)
                    {
                        // The grant adds 3 but does not mark the booster. For example, boostPower
                        // goes from 0 to 3 and the label switches from "WATCH ADS" to "USE", so
                        // the player must tap again to arm it.
                        SingletonMono<DataManager>.I.saveData.boostPower += 3;

                        Singleton<GameDataManager>.I.TrackingUseBooster("POWER", SingletonMono<GameManager>.I.gameMode.ToString());
                    }
                    else if (boostType == 1)
                    {
                        SingletonMono<DataManager>.I.saveData.boostHp += 3;

                        Singleton<GameDataManager>.I.TrackingUseBooster("HP", SingletonMono<GameManager>.I.gameMode.ToString());
                    }
                    else
                    {
                        SingletonMono<DataManager>.I.saveData.boostKi += 3;

                        Singleton<GameDataManager>.I.TrackingUseBooster("KI", SingletonMono<GameManager>.I.gameMode.ToString());
                    }

                    // The view counter is raised and the save written after the grant, so both the
                    // counter checked above and the new count persist.
                    SingletonMono<DataManager>.I.ViewRewaredAds();
                    SingletonMono<DataManager>.I.SaveGameData();

                    UpdateUI();
                }
            });

            // ShowVideo returning false means no video was started, and the player gets the same
            // message as above.
            if (!sent)
            {
                MessageDialogParams errorParam = new MessageDialogParams();
                errorParam.msg = "Ads not available! Please come back later!";

                // notice player ads not available
                DialogManager.Show(DialogIndex.MessageDialog, errorParam);
            }
        };

        if (boostType == 0)
        {
            // The {0} is filled with 3, the same amount the ad callback adds.
            param.msg = string.Format("Watch ads to boost 30% DMG for {0} matchs!!", 3);
        }
        else if (boostType == 1)
        {
            param.msg = string.Format("Watch ads to boost 50% HP for {0} matchs!!", 3);
        }
        else
        {
            param.msg = string.Format("Watch ads to have FULL KI for {0} matchs!!", 3);
        }

        DialogManager.Show(DialogIndex.MessageWithOptionDialog, param);
    }

    private void UpdateUI()
    {
        BoosterRemainText[0].text = "Remain: " + SingletonMono<DataManager>.I.saveData.boostPower;
        BoosterRemainText[1].text = "Remain: " + SingletonMono<DataManager>.I.saveData.boostHp;
        BoosterRemainText[2].text = "Remain: " + SingletonMono<DataManager>.I.saveData.boostKi;

        // Runs over BoosterUseText.Length while indexing mUsed, so that array needs no more than
        // three entries.
        for (int i = 0; i < BoosterUseText.Length; i++)
        {
            if (mUsed[i])
            {
                BoosterUseText[i].text = "USED";
            }
            else
            {
                if (i == 0)
                {
                    // A count of zero or less offers the ad instead of "USE"; for example,
                    // boostPower 0 gives "WATCH ADS\nFor Free Booster".
                    BoosterUseText[i].text = (SingletonMono<DataManager>.I.saveData.boostPower <= 0)? "WATCH ADS\nFor Free Booster" : "USE";
                }
                else if (i == 1)
                {
                    BoosterUseText[i].text = (SingletonMono<DataManager>.I.saveData.boostHp <= 0) ? "WATCH ADS\nFor Free Booster" : "USE";
                }
                else if (i == 2)
                {
                    BoosterUseText[i].text = (SingletonMono<DataManager>.I.saveData.boostKi <= 0) ? "WATCH ADS\nFor Free Booster" : "USE";
                }
            }
        }
    }
}
