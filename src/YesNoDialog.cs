/*
 * Two-button confirmation dialog: Setup copies the message and both callbacks from
 * YesNoDialogParams. Each button plays a click, hides the dialog, then runs its callback if one is
 * set.
 */
using UnityEngine;
using System;

public class YesNoDialog : BaseDialog
{
	public UnityEngine.UI.Text msg;
	System.Action OnYesButton;
	System.Action OnNoButton;

	public override void Setup(DialogParams dialogParams)
	{
		// Precondition: the params must be YesNoDialogParams, otherwise the cast yields null.
		YesNoDialogParams _params = dialogParams as YesNoDialogParams;
		msg.text = _params.msg;
		OnYesButton = _params.OnYesOption;
		OnNoButton = _params.OnNoOption;
	}

	public void OnYes()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide();
		if (OnYesButton != null)
		{
			OnYesButton();
		}
	}

	public void OnNo()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide();
		if (OnNoButton != null)
		{
			OnNoButton();
		}
	}

}
