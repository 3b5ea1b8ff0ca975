/*
 * Offers the game pack at shop index 11; buying closes the dialog first and then passes mIndex to
 * ShopManager.BuyAGamePack.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyPoorComboPack2Dialog : BaseDialog
{
    int mIndex = 11;

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void OnBuyIAPPack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();

        SingletonMono<ShopManager>.I.BuyAGamePack(mIndex);
    }
}
