/*
 * Offer dialog that either closes on OK or closes and asks ShopManager to buy the pack at
 * PackIndex.
 */
using UnityEngine;

public class NoelPackDialog : BaseDialog
{
    /// <summary>
    /// Pack index passed to BuyAGamePack; a value set in the inspector replaces this default.
    /// </summary>
    public int PackIndex = 18;

    public override void Setup(DialogParams dialogParams)
    {
        
    }

    public override void WalkIn()
    {
        base.WalkIn();
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void OnBuyIAPPack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        // The dialog is hidden before the purchase call is made.
        SingletonMono<ShopManager>.I.BuyAGamePack(PackIndex);
    }
}
