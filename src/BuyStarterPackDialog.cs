/*
 * Offers the starter pack at shop index 6 until GameConfig.STARTER_PACK_LIMIT_TIME seconds after
 * saveData.starterPackTime. WalkIn hides the dialog at once when that time has passed; otherwise
 * it runs a countdown coroutine that rewrites LBL_LIMIT every second and hides the dialog when the
 * time is up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuyStarterPackDialog : BaseDialog
{    
    public Text LBL_LIMIT;

    int mIndex = 6;

    public override void Setup(DialogParams dialogParams)
    {
    }

    public override void WalkIn()
    {
        base.WalkIn();

        double secondsFromStarter = (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds;
        if (secondsFromStarter >= GameConfig.STARTER_PACK_LIMIT_TIME)
        {
            DialogManager.Hide();
        }
        else
        {
            // Unity cannot start a coroutine on an inactive GameObject, so the countdown begins
            // only while this dialog is active.
            if(gameObject.activeSelf)
            {
                LBL_LIMIT.gameObject.SetActive(true);
                StartCoroutine(CRLimitCountdown());
            }
        }

        LBL_LIMIT.gameObject.SetActive(false);
    }

    IEnumerator CRLimitCountdown()
    {
        double seconds = 0;

        while (true)
        {
            // Remaining time comes from the current clock on every pass rather than from a running
            // total.
            seconds = GameConfig.STARTER_PACK_LIMIT_TIME - (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds;
            LBL_LIMIT.text = "Limit times: " + TimeToString((int)seconds);

            // check time limit
            if (seconds < 0)
            {
                break;
            }

            yield return new WaitForSeconds(1f);
        }

        // When the limit passes while the dialog is open, the dialog closes itself.
        DialogManager.Hide();
    }

    /// <summary>
    /// Formats whole seconds as hours, minutes and seconds; hours are not wrapped, so 90000 gives
    /// "25:00:00".
    /// </summary>
    string TimeToString(int time)
    {
        int secs = time % 60;
        int mins = (time / 60) % 60;
        int hours = time / 3600;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, mins, secs);
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void OnBuyIAPPack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();

        SingletonMono<ShopManager>.I.BuyAGamePack(mIndex);
    }
}
