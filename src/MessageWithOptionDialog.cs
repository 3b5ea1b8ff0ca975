/*
 * Message dialog with an extra option button whose label and callback come from
 * MessageWithOptionDialogParams, plus a back button with its own callback. Both handlers play a
 * click, hide the dialog first and then run their callback if one was given.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MessageWithOptionDialog : BaseDialog
{
	public Text msg;
	public Text optionText;
	public Text okText;
	public Text adsText;
	public Button optionButton;
	System.Action OnOptionButton;
	System.Action OnBackButton;
	public override void Setup(DialogParams dialogParams)
	{
		// Precondition: the params must be MessageWithOptionDialogParams, otherwise the cast
		// yields null.
		MessageWithOptionDialogParams _params = dialogParams as MessageWithOptionDialogParams;
		msg.text = _params.msg;
		OnOptionButton = _params.OnOptionButton;
		OnBackButton = _params.OnBackButton;

		// Setup can run again on the same dialog, so earlier handlers are removed before adding
		// this one.
		optionButton.onClick.RemoveAllListeners();
		optionButton.onClick.AddListener(() =>
		{
			SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
			DialogManager.Hide();
			if (OnOptionButton != null)
			{
				OnOptionButton();
			}
		});
		optionText.text = _params.option;
		// Keeps the label's current text when no default option is supplied.
		if(!string.IsNullOrEmpty(_params.defaultOption)) okText.text = _params.defaultOption;
        optionButton.image.color = new Color(0.2f, 1, 0, 1);

		// The ads label is shown only when the params ask for it.
		adsText.gameObject.SetActive(_params.isWatchAds);
	}

	public void OnBack()
	{
		SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		DialogManager.Hide();
		if (OnBackButton != null)
		{
			OnBackButton();
		}
	}

}
