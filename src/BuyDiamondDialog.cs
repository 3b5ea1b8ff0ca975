/*
 * Shows how many diamonds were received, written as "x" and the amount, and closes on OK.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyDiamondDialog : BaseDialog
{
    public Text LBL_DIAMOND;

    public override void Setup(DialogParams dialogParams)
    {
        // The parameter must be a BuyDiamondDialogParams, since any other type becomes null and
        // the next line throws.
        BuyDiamondDialogParams param = dialogParams as BuyDiamondDialogParams;

        LBL_DIAMOND.text = string.Format("x{0}", param.diamond);
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
