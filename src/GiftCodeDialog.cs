using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the short user ID and submits the typed gift code to GiftCodeManager.
/// </summary>
public class GiftCodeDialog : BaseDialog
{    
    public InputField GiftCodeField;

    public Text DeviceIDText;

    public override void Setup(DialogParams dialogParams)
    {
        DeviceIDText.text = string.Format("User ID: {0}", SingletonMono<GiftCodeManager>.I.GetShortUDID());
    }

    public void OnClose()
    {
        DialogManager.Hide();
    }

    public void OnUse()
    {
        string code = GiftCodeField.text;
        GiftCodeManager.eReturnCode ret = SingletonMono<GiftCodeManager>.I.SendGiftCode(code);

        // The field is cleared whether or not the code is accepted.
        GiftCodeField.text = string.Empty;

        // eReturnCode.None means success and closes nothing; any other code is shown by its enum
        // name in a MessageDialog.
        if (ret == GiftCodeManager.eReturnCode.None)
        {
            return;
        }

        MessageDialogParams param = new MessageDialogParams();
        param.msg = string.Format("Giftcode error: {0}!!", ret.ToString());

        DialogManager.Show(DialogIndex.MessageDialog, param);                
    }    
}
