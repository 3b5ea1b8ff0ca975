/*
 * Rating prompt: accepting records a tracking event, sets the rating counter, grants diamonds,
 * saves and opens the store listing; declining only closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class RatingDialog : BaseDialog
{
	public Text msg;
	System.Action OnYesButton;
	System.Action OnNoButton;

	public override void Setup(DialogParams dialogParams)
	{
	}

	public void OnYes()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide();
        SingletonMono<TrackingManager>.I.TrackEvent("RATING"); 
        SingletonMono<DataManager>.I.saveData.ratingCounter = 12;
        SingletonMono<DataManager>.I.AddDiamond(3);
        // The save is written after the counter and reward are set, before leaving the app for the
        // store page.
        SingletonMono<DataManager>.I.SaveGameData();

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.sellarel.stickfighter.saiyan");
    }

    public void OnNo()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide();
	}
}
