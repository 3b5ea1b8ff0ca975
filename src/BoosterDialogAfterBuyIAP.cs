/*
 * Starts a match with all three boost flags on after a booster purchase, without checking or
 * lowering any saved booster count and whatever the game mode; OnBack only closes the dialog.
 */
using UnityEngine;

public class BoosterDialogAfterBuyIAP : BaseDialog
{
    public override void Setup(DialogParams dialogParams)
    {

    }

    public void OnNext()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        SingletonMono<GameManager>.I.BoostPower = true;
        SingletonMono<GameManager>.I.BoostHp = true;
        SingletonMono<GameManager>.I.BoostKi = true;

        SingletonMono<GameManager>.I.OnPlay();
        DialogManager.Hide();
    }

    public void OnBack()
    {

        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
