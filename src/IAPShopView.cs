/*
 * Shop screen view that shows the zeni and diamond balances, the time-limited starter pack and
 * first-purchase markers, and handles buying zeni with diamonds or by watching an ad. Setup and
 * WalkedIn both call Refresh, so entering the view redraws it from DataManager. Every zeni
 * purchase path ends in OnBuyZeniResult, which checks the diamond balance, moves currency,
 * refreshes the view and shows the result dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPShopView : View
{
    public GameObject OBJ_STARTER_PACK;
    public Text LBL_ZENIE;
    public Text LBL_DIAMOND;
    public GameObject[] OBJ_FIRSTPURCHASE;
    public override void Setup(ViewParams viewParams)
    {
        Refresh();
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.SHOP);
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
        Refresh();
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }

    public override void Refresh()
    {
        LBL_ZENIE.text = SingletonMono<DataManager>.I.zeni.ToString();
        LBL_DIAMOND.text = SingletonMono<DataManager>.I.diamond.ToString();

        // The starter pack shows only if it was never bought (missing key or count 0) and fewer
        // than STARTER_PACK_LIMIT_TIME seconds have passed since starterPackTime; with a limit of
        // 3600, 1000 elapsed seconds shows it.
        if (SingletonMono<DataManager>.I.saveData.iapPurchased.ContainsKey("com.dragon.starterpack") &&
            SingletonMono<DataManager>.I.saveData.iapPurchased["com.dragon.starterpack"] > 0)
        {
            OBJ_STARTER_PACK.SetActive(false);
        }
        else if ((DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds < GameConfig.STARTER_PACK_LIMIT_TIME)
        {
            OBJ_STARTER_PACK.SetActive(true);
        }
        else
        {
            OBJ_STARTER_PACK.SetActive(false);
        }
        
        {
            bool hasFirstPurchase = SingletonMono<DataManager>.I.hasFirstPurchaseBonus;
            // Every first-purchase marker is hidden on each refresh.
            for (int i = 0; i < OBJ_FIRSTPURCHASE.Length; i++)
            {
                OBJ_FIRSTPURCHASE[i].SetActive(false);
            }

            // Passing true includes inactive children, so CheckIAP components under hidden objects
            // are enabled too.
            foreach (CheckIAP checkIAP in GetComponentsInChildren<CheckIAP>(true))
            {
                checkIAP.enabled = true;
            }
        }
    }

    public void OnBuyAds()
    {
        
    }
    
    public void OnBuyZeni0()
    {
        // 40 diamonds buy 100 zeni; OnBuyZenie1 trades 200 diamonds for 600.
        OnBuyZeniResult(40, 100);
    }

    public void OnBuyZenie1()
    {
        OnBuyZeniResult(200, 600);
    }

    public void OnWatchAdsBuyZenie()
    {
        MessageWithOptionDialogParams message = new MessageWithOptionDialogParams();
        message.isWatchAds = true;
        message.option = "Watch";
        message.defaultOption = "Back";
        message.OnBackButton = () => { };
        message.OnOptionButton = () =>
        {
            SingletonMono<AdsManager>.I.ShowVideo((error) =>
            {
                Singleton<GameDataManager>.I.WatchAds("BUY_COIN");
                // A price of 0 passes the balance check whenever diamonds are not negative, so the
                // ad grants 20 zeni without spending any.
                OnBuyZeniResult(0, 20);
            });
        };
        message.msg = string.Format("Watch ads video to get 20 Zenie!!");
        DialogManager.Show(DialogIndex.MessageWithOptionDialog, message);
    }

    public void OnBuyIAPPack(int index)
    {
        SingletonMono<ShopManager>.I.BuyAGamePack(index);
    }

    private void OnBuyZeniResult(int diamondPrice, int zenieReward)
    {
        // Nothing is spent when the balance is short: with 30 diamonds, a 40 diamond purchase only
        // shows the message.
        if (SingletonMono<DataManager>.I.diamond < diamondPrice)
        {
            MessageDialogParams message = new MessageDialogParams();
            message.msg = "You don't have enough resources to buy!!";
            DialogManager.Show(DialogIndex.MessageDialog, message);
        }
        else
        {
            SingletonMono<DataManager>.I.SpendDiamond(diamondPrice);
            SingletonMono<DataManager>.I.AddZeni(zenieReward);
            // Runs after both currency changes, so the refreshed view sees the new balances.
            ViewManager.RefreshView();
            BuyZeniDialogParams _params = new BuyZeniDialogParams();
            _params.zeni = zenieReward;
            DialogManager.Show(DialogIndex.BuyZeniDialog, _params);
        }
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        // The view switch runs in the load-view callback, after the loading screen has started.
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
        {
            ViewManager.SwitchPrevious();
        });
    }
}
