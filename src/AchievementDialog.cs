/*
 * Shows ad-watching progress toward a 30-ad goal as a count label and a fill bar, and closes
 * itself through the dialog manager with a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementDialog : BaseDialog
{
    public Text                         CurrentAdsWatched;
    public Image                        ProgressBar;

    public override void Setup(DialogParams dialogParams)
    {
        int adsWatched = SingletonMono<DataManager>.I.saveData.totalAdsWatched;
        // Caps the count so the bar never overfills; 45 ads shows "30/30" and fill 1.0.
        adsWatched = adsWatched > 30 ? 30 : adsWatched;
        CurrentAdsWatched.text = $"{adsWatched}/30";
        ProgressBar.fillAmount = adsWatched / 30f;
    }

    /// <summary>
    /// Hides the base OnBack, so calls through a BaseDialog reference run the base version.
    /// </summary>
    public new void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        DialogManager.Hide();
    }
}
