using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the text from a MessageDialogParams and closes with a click sound on back.
/// </summary>
public class MessageDialog : BaseDialog
{
    public Text msg;

    public override void Setup(DialogParams dialogParams)
    {
        // Needs a MessageDialogParams; any other parameter type casts to null here.
        MessageDialogParams param = dialogParams as MessageDialogParams;

        msg.text = param.msg;
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
