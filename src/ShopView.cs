/*
 * Builds and maintains the fighter shop screen, with one ShopItem card for each configured fighter
 * whose unlock price is not zero. Each card is wired to a purchase path chosen by its currency
 * type and by the sign of its price. Setup fills the currency labels and builds the cards once,
 * and PreWalkIn then calls Refresh, which rewrites prices and unlocked states on the cards that
 * already exist. Every purchase path ends in UnlocFighter, which checks the balance for zeni and
 * diamond prices, asks DataManager to unlock the fighter, updates the labels and marks the
 * matching card. Ad-based unlocks keep a watch counter for each fighter in the save data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System;
using DG.Tweening;

public class ShopView : View
{
    /// <summary>
    /// Label showing DataManager.zeni, written in Setup and again after each successful unlock.
    /// </summary>
    public Text zenie;
    /// <summary>
    /// Label for DataManager.diamond, kept in step with zenie at the same two points.
    /// </summary>
    public Text diamond;
    /// <summary>
    /// Parent under which InitShopItem places each cloned card, so the cards appear in config
    /// record order.
    /// </summary>
    public Transform itemListRoot;
    /// <summary>
    /// Prefab cloned once per shop entry; it is expected to carry a ShopItem component, which is
    /// read with GetComponent right after cloning.
    /// </summary>
    public GameObject shopItem;

    /// <summary>
    /// Null until InitShopItem runs. Position k holds the card for the k-th config record with a
    /// non-zero unlock_price, which lets Refresh walk the records with a separate counter instead
    /// of storing record indices.
    /// </summary>
    private List<ShopItem> shopItemList;

    #region VIEW
    public override void Setup(ViewParams viewParams)
    {
        // Balances are read fresh on each Setup, while the cards themselves are built only on the
        // first call.
        zenie.text = SingletonMono<DataManager>.I.zeni.ToString();
        diamond.text = SingletonMono<DataManager>.I.diamond.ToString();
        InitShopItem();
    }

    public override bool PreWalkIn()
    {
        // Switches the 2D UI layer to the shop layout before Refresh brings card prices and lock
        // states up to date.
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.SHOP);
        Refresh();
        return base.PreWalkIn();
    }

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);
        // Dismisses the loading overlay with no completion callback.
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView(null);
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }

    public override void Refresh()
    {
        // There is nothing to update before InitShopItem has built the cards.
        if (shopItemList == null)
            return;
        List<ConfigFighterRecord> fighterDataList = ConfigDataManager.configFighter.records;
        // index counts only the shop records, so it advances in the same steps that were used to
        // fill shopItemList.
        int index = 0;
        for (int i = 0; i < fighterDataList.Count; i++)
        {
            // This must skip exactly the records InitShopItem skips, or index would point at the
            // wrong card. Example: with records priced 0, 500, 0, 3, record 1 maps to card 0 and
            // record 3 maps to card 1.
            if (fighterDataList[i].unlock_price == 0)
                continue;

            if (!SingletonMono<DataManager>.I.IsUnlockCharacter(fighterDataList[i].name))
            {
                // For an ads-based price the card shows the absolute price with zero progress.
                // Other locked types, such as zeni or diamond, keep the values set in
                // InitShopItem.
                if (fighterDataList[i].price_type == CurrencyType.ADS)
                {
                    int adsWatched = SingletonMono<DataManager>.I.saveData.totalAdsWatched;
                    shopItemList[index].SetPrice(fighterDataList[i].price_type, Mathf.Abs(fighterDataList[i].unlock_price), 0);
                }
                else if (fighterDataList[i].price_type == CurrencyType.DIRECT_ADS)
                {
                    // Per-fighter counters exist only for the four names in the switch, so any
                    // other DIRECT_ADS fighter shows zero progress.
                    int adsWatched = 0;
                    switch (fighterDataList[i].name)
                    {
                        case "FRIEZA":
                            adsWatched = SingletonMono<DataManager>.I.saveData.friezaAdsWatched;
                            break;
                        case "FUTURE 17":
                            adsWatched = SingletonMono<DataManager>.I.saveData.futureAdsWatched;
                            break;
                        case "FRIEZA GOLD":
                            adsWatched = SingletonMono<DataManager>.I.saveData.frieza3AdsWatched;
                            break;
                        case "BLUE VEGETA":
                            adsWatched = SingletonMono<DataManager>.I.saveData.blueVegetaAdsWatched;
                            break;
                    }
                    shopItemList[index].SetPrice(fighterDataList[i].price_type, Mathf.Abs(fighterDataList[i].unlock_price), adsWatched);
                }
            }
            else
            {
                // Covers fighters unlocked since the cards were built as well as those already
                // owned.
                shopItemList[index].SetUnlocked(true);
            }

            // Advances for every non-skipped record, locked or not, to keep the pairing with
            // shopItemList.
            index++;
        }
    }
    #endregion

    #region METHOD
    /// <summary>
    /// Builds the cards once per view instance; later calls return at once, so Refresh is the only
    /// way to update them. For each non-free record it clones the prefab and dresses the Spine
    /// skeleton with the record's skin. It then picks one display state from price_type and the
    /// sign of unlock_price, testing the cases in the order written.
    /// </summary>
    private void InitShopItem()
    {
        if (shopItemList != null)
            return;
        shopItemList = new List<ShopItem>();

        List<ConfigFighterRecord> fighterDataList = ConfigDataManager.configFighter.records;
        for (int i = 0, iCount = fighterDataList.Count; i < iCount; i++)
        {
            // Records with unlock_price 0 get no card, and Refresh relies on the same rule.
            if (fighterDataList[i].unlock_price == 0)
                continue;
            // Copied on each iteration because the lambdas below capture it. A C# for-loop
            // variable is shared by all iterations, so capturing i would see its final value.
            int fighterIndex = i;
            GameObject go = Instantiate(shopItem);
            go.transform.SetParent(itemListRoot);
            // Resets the scale after reparenting, since SetParent keeps world scale by default and
            // could leave the card scaled by the parent.
            go.transform.localScale = Vector3.one;

            ShopItem item = go.GetComponent<ShopItem>();
            item.IMG_FIGHTER.Skeleton.SetSkin(fighterDataList[i].skin_name);
            // Reapplies the setup pose so the slot attachments follow the skin just set.
            item.IMG_FIGHTER.Skeleton.SetSlotsToSetupPose();
            // Random.Range with ints excludes the upper bound, so this picks idle_1_1, idle_2_1 or
            // idle_3_1, looping on track 0.
            item.IMG_FIGHTER.AnimationState.SetAnimation(0, string.Format("idle_{0}_1", UnityEngine.Random.Range(1, 4)), true);
            item.fighterIndex = fighterIndex;
            if (!SingletonMono<DataManager>.I.IsUnlockCharacter(fighterDataList[i].name))
            {
                // Gift fighters show only the store object, relabeled, and its click listener does
                // nothing.
                if (fighterDataList[i].price_type == CurrencyType.NOEL_GIFT)
                {
                    item.BTN_UNLOCK.gameObject.SetActive(false);
                    item.OBJ_UNLOCKED.SetActive(false);
                    item.OBJ_GOTOSTORE.SetActive(true);
                    item.OBJ_GOTOSTORE.GetComponent<Button>().onClick.RemoveAllListeners();
                    item.OBJ_GOTOSTORE.GetComponent<Button>().onClick.AddListener(() =>
                    {
                    });
                    item.OBJ_GOTOSTORE.GetComponentInChildren<Text>().text = "NOEL GIFT";
                }
                else if (fighterDataList[i].unlock_price < 0)
                {
                    // A negative price that is not a gift sells the fighter through the IAP shop.
                    // The card's store button plays a sound and then switches to IAPShopView
                    // behind the loading overlay.
                    item.BTN_UNLOCK.gameObject.SetActive(false);
                    item.OBJ_UNLOCKED.SetActive(false);
                    item.OBJ_GOTOSTORE.SetActive(true);
                    item.OBJ_GOTOSTORE.GetComponent<Button>().onClick.RemoveAllListeners();
                    item.OBJ_GOTOSTORE.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
                        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
                        {
                            ViewManager.SwitchView(ViewIndex.IAPShopView);
                        });
                    });
                    // A price of exactly -1 in zeni marks a time-limited starter-pack card, which
                    // is hidden once STARTER_PACK_LIMIT_TIME seconds have passed since
                    // saveData.starterPackTime. Example: with a limit of 86400 and 90000 seconds
                    // elapsed, isActive is false. The hidden card still joins shopItemList.
                    if (fighterDataList[i].unlock_price == -1 && fighterDataList[i].price_type == CurrencyType.ZENIE)
                    {
                        bool isActive = (DateTimeHelper.GetTimeNow() - SingletonMono<DataManager>.I.saveData.starterPackTime).TotalSeconds < GameConfig.STARTER_PACK_LIMIT_TIME;
                        item.gameObject.SetActive(isActive);
                    }
                }
                else if (fighterDataList[i].price_type == CurrencyType.ADS)
                {
                    // Ads-unlocked fighters use a red button that only opens the achievement
                    // dialog. The unlock itself happens here, once the game-wide total of ads
                    // watched reaches the price.
                    item.BTN_UNLOCK.gameObject.SetActive(true);
                    item.BTN_UNLOCK.image.color = Color.red;
                    item.OBJ_UNLOCKED.SetActive(false);
                    item.OBJ_GOTOSTORE.SetActive(false);
                    int adsWatched = SingletonMono<DataManager>.I.saveData.totalAdsWatched;
                    string fighterName = fighterDataList[i].name;
                    int price = Mathf.Abs(fighterDataList[i].unlock_price);
                    item.BTN_UNLOCK.onClick.RemoveAllListeners();
                    item.BTN_UNLOCK.onClick.AddListener(() =>
                    {
                        DialogManager.Show(DialogIndex.AchievementDialog);
                    });
                    item.SetPrice(fighterDataList[i].price_type, price, 0);
                    // Negative prices were caught earlier, so the price here is positive. Example:
                    // with unlock_price 5 and totalAdsWatched 7, the fighter unlocks while the
                    // cards are being built, and UnlocFighter shows its success dialog.
                    if (adsWatched >= price)
                    {
                        UnlocFighter(fighterIndex);
                    }
                }
                else if (fighterDataList[i].price_type == CurrencyType.DIRECT_ADS)
                {
                    // Direct-ads fighters use a blue button. Each click plays one rewarded video,
                    // which counts toward that fighter's own counter.
                    item.BTN_UNLOCK.gameObject.SetActive(true);
                    item.BTN_UNLOCK.image.color = Color.blue;
                    item.OBJ_UNLOCKED.SetActive(false);
                    item.OBJ_GOTOSTORE.SetActive(false);
                    int adsWatched = SingletonMono<DataManager>.I.saveData.totalAdsWatched;
                    string fighterName = fighterDataList[i].name;
                    int price = Mathf.Abs(fighterDataList[i].unlock_price);
                    item.BTN_UNLOCK.onClick.RemoveAllListeners();
                    item.BTN_UNLOCK.onClick.AddListener(() =>
                    {
                        // Without an available video the player gets a message instead, and no
                        // counter changes.
                        if (SingletonMono<AdsManager>.I.IsVideoAvaiable())
                        {
                            SingletonMono<AdsManager>.I.ShowVideo((error) =>
                            {
                                // Only a video that ends with no error counts. Any other result
                                // leaves the counters and save data untouched.
                                if (error == AdsManager.AdsVideoEndError.None)
                                {
                                    Singleton<GameDataManager>.I.WatchAds("UNLOCK_CHARACTER");
                                    // Only these four names advance a counter. The watch is
                                    // reported to GameDataManager for any fighter.
                                    switch (fighterName)
                                    {
                                        case "FRIEZA":
                                            SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_1");
                                            SingletonMono<DataManager>.I.saveData.friezaAdsWatched += 1;
                                            // Example: with a price of 3 and a counter of 2 before
                                            // the video, the counter becomes 3, which reaches the
                                            // price and unlocks the fighter.
                                            if (SingletonMono<DataManager>.I.saveData.friezaAdsWatched >= price)
                                            {
                                                UnlocFighter(fighterIndex);
                                            }
                                            break;
                                        case "FUTURE 17":
                                            SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_2");
                                            SingletonMono<DataManager>.I.saveData.futureAdsWatched += 1;
                                            if (SingletonMono<DataManager>.I.saveData.futureAdsWatched >= price)
                                            {
                                                UnlocFighter(fighterIndex);
                                            }
                                            break;
                                        case "FRIEZA GOLD":
                                            SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_3");
                                            SingletonMono<DataManager>.I.saveData.frieza3AdsWatched += 1;
                                            if (SingletonMono<DataManager>.I.saveData.frieza3AdsWatched >= price)
                                            {
                                                UnlocFighter(fighterIndex);
                                            }
                                            break;
                                        case "BLUE VEGETA":
                                            SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_4");
                                            SingletonMono<DataManager>.I.saveData.blueVegetaAdsWatched += 1;
                                            if (SingletonMono<DataManager>.I.saveData.blueVegetaAdsWatched >= price)
                                            {
                                                UnlocFighter(fighterIndex);
                                            }
                                            break;
                                    }
                                    // Saves after the counter change, then Refresh redraws every
                                    // card with the new counts.
                                    SingletonMono<DataManager>.I.SaveGameData();
                                    SingletonMono<DataManager>.I.ViewRewaredAds();
                                    Refresh();
                                } 
                            });
                        }
                        else
                        {
                            MessageDialogParams param = new MessageDialogParams();
                            param.msg = "Ads not available! Please come back later!";
                            DialogManager.Show(DialogIndex.MessageDialog, param);
                        }
                    });
                    // Reads the same per-fighter counter as the click handler, both to show
                    // progress and to unlock at build time if the count already meets the price.
                    int watchedAds = 0;
                    switch (fighterName)
                    {
                        case "FRIEZA":
                            watchedAds = SingletonMono<DataManager>.I.saveData.friezaAdsWatched;
                            break;
                        case "FUTURE 17":
                            watchedAds = SingletonMono<DataManager>.I.saveData.futureAdsWatched;
                            break;
                        case "FRIEZA GOLD":
                            watchedAds = SingletonMono<DataManager>.I.saveData.frieza3AdsWatched;
                            break;
                        case "BLUE VEGETA":
                            watchedAds = SingletonMono<DataManager>.I.saveData.blueVegetaAdsWatched;
                            break;
                    }
                    item.SetPrice(fighterDataList[i].price_type, price, watchedAds);
                    if (watchedAds >= price)
                    {
                        UnlocFighter(fighterIndex);
                    }
                }
                else if (fighterDataList[i].price_type == CurrencyType.COMMING_SOON)
                {
                    // Coming-soon fighters show no button, and the unlocked panel is reused to
                    // carry the notice text.
                    item.BTN_UNLOCK.gameObject.SetActive(false);
                    item.OBJ_UNLOCKED.SetActive(true);
                    item.OBJ_UNLOCKED.GetComponentInChildren<Text>().text = "COMMING SOON!";
                    item.OBJ_GOTOSTORE.SetActive(false);
                }
                else
                {
                    // The remaining locked types, zeni and diamond among them, are bought through
                    // a yes/no confirmation. The balance check happens later, inside UnlocFighter.
                    item.BTN_UNLOCK.gameObject.SetActive(true);
                    item.OBJ_UNLOCKED.SetActive(false);
                    item.OBJ_GOTOSTORE.SetActive(false);
                    item.BTN_UNLOCK.onClick.RemoveAllListeners();
                    item.BTN_UNLOCK.onClick.AddListener(() =>
                    {
                        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
                        YesNoDialogParams param = new YesNoDialogParams();
                        param.OnYesOption = () =>
                        {
                            UnlocFighter(fighterIndex);
                        };
                        // The name is looked up by the captured fighterIndex when clicked, not by
                        // i.
                        param.msg = string.Format("Are you sure you want to buy {0}?", fighterDataList[fighterIndex].name);
                        DialogManager.Show(DialogIndex.YesNoDialog, param);
                    });
                    item.SetPrice(fighterDataList[i].price_type, Mathf.Abs(fighterDataList[i].unlock_price), 0);
                }
            }
            else
            {
                // For an owned fighter the card is shown unlocked and no listener is attached.
                item.SetUnlocked(true);
            }

            // Every branch adds its card, including hidden starter-pack cards, which preserves the
            // position rule that Refresh relies on.
            shopItemList.Add(item);
        }
    }

    /// <summary>
    /// The single unlock step shared by every purchase path. Zeni and diamond prices need a balance
    /// of at least the absolute price. ADS and DIRECT_ADS pass without a balance check because
    /// their callers compare watch counts first. Any other type ends in the not-enough-resources
    /// message.
    /// </summary>
    private void UnlocFighter(int fighterIndex)
    {
        List<ConfigFighterRecord> fighterDataList = ConfigDataManager.configFighter.records;
        ConfigFighterRecord fighterData = fighterDataList[fighterIndex];
        // && binds tighter than ||, so each currency test pairs with its own balance. Example: a
        // zeni price of -1 needs at least 1 zeni, and a diamond price of 50 fails with 49
        // diamonds.
        if ((fighterData.price_type == CurrencyType.ZENIE && SingletonMono<DataManager>.I.zeni >= Mathf.Abs(fighterData.unlock_price))
            || fighterData.price_type == CurrencyType.DIAMOND && SingletonMono<DataManager>.I.diamond >= Mathf.Abs(fighterData.unlock_price)
            || fighterData.price_type == CurrencyType.ADS
            || fighterData.price_type == CurrencyType.DIRECT_ADS)
        {
            // Receives the absolute price, so a price stored as negative is passed as positive.
            SingletonMono<DataManager>.I.UnlockNewCharacter(fighterData.price_type, Mathf.Abs(fighterData.unlock_price), fighterData.name);

            // Labels are refreshed after the call, so they show the balance DataManager holds once
            // the unlock is done.
            zenie.text = SingletonMono<DataManager>.I.zeni.ToString();
            diamond.text = SingletonMono<DataManager>.I.diamond.ToString();
            // Matches on fighterIndex, the config record index, rather than list position, since
            // cards and records are numbered differently.
            for (int i = 0, iCount = shopItemList.Count; i < iCount; i++)
            {
                if (shopItemList[i].fighterIndex == fighterIndex)
                {
                    shopItemList[i].SetUnlocked(true);
                }
            }

            MessageDialogParams param = new MessageDialogParams();
            param.msg = "You have unlocked a new warrior!!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
        }
        else
        {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "You don't have enough resources to unlock!!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
        }
    }

    #endregion

    #region BTN EVENT
    /// <summary>
    /// Goes to the IAP shop behind the loading overlay; the view switch runs in the overlay's
    /// callback.
    /// </summary>
    public void OnIAP()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
        {
            ViewManager.SwitchView(ViewIndex.IAPShopView);
        });
    }

    /// <summary>
    /// Returns to the menu with the back sound, switching inside the overlay callback as OnIAP
    /// does.
    /// </summary>
    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView(() =>
        {
            ViewManager.BackEmptyWithView(ViewIndex.MenuView);
        });
    }
    #endregion
}
