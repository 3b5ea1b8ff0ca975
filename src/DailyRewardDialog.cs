using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the daily reward days and lets the player claim today's reward. DailyRewardManager holds
/// the state: CanClaimReward enables the button, and GetClaimedDay marks the current day and the
/// ones already claimed.
/// </summary>
public class DailyRewardDialog : BaseDialog
{
    public Button ClaimButton;
    public Text[] DayText;
    public GameObject[] ClaimedObj;

    public override void Setup(DialogParams dialogParams)
    {
        ClaimButton.onClick.AddListener(() =>
        {
            // Before claiming, the button calls loadInterAd50 and clears the daily reward flag on
            // MenuView.instance.
            MenuView.instance.loadInterAd50();
            MenuView.instance.isDailyRewardOpen = false; 
            
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            DialogManager.Hide();

            // The claim runs after the dialog is hidden, and UpdateUI then redraws from the
            // updated state.
            Singleton<DailyRewardManager>.I.ClaimReward();

            UpdateUI();
        });

        UpdateUI();
    }

    void UpdateUI()
    {
        ClaimButton.interactable = Singleton<DailyRewardManager>.I.CanClaimReward();

        int claimedDay = Singleton<DailyRewardManager>.I.GetClaimedDay();

        // ClaimedObj is indexed alongside DayText, so it needs at least as many entries.
        for (int i = 0; i < DayText.Length; i++)
        {
            // For example, with claimedDay 2, day index 2 turns green and the claimed markers show
            // for indices 0 and 1.
            DayText[i].color = i == claimedDay ? Color.green : Color.white;
            ClaimedObj[i].SetActive(i < claimedDay);
        }
    }

    private void OnClaimButton()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();

        Singleton<DailyRewardManager>.I.ClaimReward();

        UpdateUI();
    }
}
