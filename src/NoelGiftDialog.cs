/*
 * Shows either a countdown for the gift fighter or a claim button, based on NoelGiftManager's
 * remaining time cut to whole seconds. While time remains, a coroutine polls once per second,
 * updates the countdown text and swaps to the claim state when it reaches zero. Claiming unlocks
 * the gift fighter and refreshes the current view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NoelGiftDialog : BaseDialog
{
    public Button OKButton;
    public Button ClaimButton;
    public Text CooldownText;

    public override void Setup(DialogParams dialogParams)
    {
        // The cast drops the fraction, so 0.7 seconds left counts as 0 and the claim state is
        // shown.
        int remainTime = (int)Singleton<NoelGiftManager>.I.GetRemainTime();
        if (remainTime > 0)
        {
            OKButton.gameObject.SetActive(true);
            ClaimButton.gameObject.SetActive(false);
            CooldownText.gameObject.SetActive(true);
            CooldownText.text = "Cooldown: " + TimeToString(remainTime);

            StartCoroutine(CRCooldown());
        }
        else
        {
            OKButton.gameObject.SetActive(false);
            ClaimButton.gameObject.SetActive(true);
            CooldownText.gameObject.SetActive(false);
        }
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void OnClaim()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // Unlocks with ADS currency at price 0, then refreshes the current view so it can redraw
        // through its Refresh override.
        SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.ADS, 0, NoelGiftManager.sNoelGiftFighter);
        ViewManager.RefreshView();
        DialogManager.Hide();
    }

    /// <summary>
    /// Ends after switching to the claim state; Unity also stops it if the dialog object is
    /// deactivated.
    /// </summary>
    IEnumerator CRCooldown()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            int remainTime = (int)Singleton<NoelGiftManager>.I.GetRemainTime();
            if (remainTime <= 0)
            {
                OKButton.gameObject.SetActive(false);
                ClaimButton.gameObject.SetActive(true);
                CooldownText.gameObject.SetActive(false);
                break;
            }
            else
            {
                CooldownText.text = "Cooldown: " + TimeToString(remainTime);
            }
        }
    }

    /// <summary>
    /// Formats seconds as hours:minutes:seconds, e.g. 3725 gives 1, 2 and 5, printed "01:02:05";
    /// hours are not capped at 24.
    /// </summary>
    string TimeToString(int time)
    {
        var seconds = time % 60;
        var minutes = (time / 60) % 60;
        var hours = time / 3600;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hours, minutes, seconds);
    }
}
