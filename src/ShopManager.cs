/*
 * Runs the in-app store through OpenIAB for the Google store and grants the matching in-game
 * goods. Start maps every SKU and initialises the store. Once billing is supported, the inventory
 * is queried, and any pack still owned there is granted and then consumed. A purchase started by
 * BuyAGamePack is granted and consumed the same way when it succeeds. OnConsumePurchaseSucceeded
 * does the granting: it updates save data, shows a dialog, persists, and clears the flag that
 * blocks overlapping purchases.
 */
using UnityEngine;
using OnePF;

using RalraLia;

public class ShopManager : SingletonMono<ShopManager> {
    private const string publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    /// <summary>
    /// These product ids serve as the OpenIAB SKU, as the store-side SKU in mapSku and as keys in
    /// the saved iapPurchased counts, so changing one breaks the link to past purchases.
    /// </summary>
    public const string AGame_DiamondPack_1 = "com.dragon.tinydiamond";
    public const string AGame_DiamondPack_2 = "com.dragon.littlediamond";
    public const string AGame_DiamondPack_3 = "com.dragon.mediumdiamond";
    public const string AGame_DiamondPack_4 = "com.dragon.bigdiamond";
    public const string AGame_DiamondPack_5 = "com.dragon.superbigdiamond";
    public const string AGame_DiamondPack_6 = "com.dragon.hugediamond";
    public const string AGame_StarterPack_1 = "com.dragon.starterpack";
    public const string AGame_BuffGoldPack = "com.dragon.goldbuff";
    public const string AGame_ComboPack_1 = "com.dragon.combo5.5";
    public const string AGame_ComboPack_2 = "com.dragon.combo10.7";
    public const string AGame_PoorComboPack_1 = "com.dragon.combo1.5";
    public const string AGame_PoorComboPack_2 = "com.dragon.combo1.7";
    public const string AGame_FighterPack_1 = "com.dragon.fighter_pack.1";
    public const string AGame_FighterPack_2 = "com.dragon.fighter_pack.2";
    public const string AGame_FighterPack_3 = "com.dragon.fighter_pack.3";
    public const string AGame_FighterPack_4 = "com.dragon.fighter_pack.4";
    public const string AGame_FighterPack_50 = "com.dragon.fighter_pack.50";
    public const string AGame_FighterPack_All = "com.dragon.fighter_pack.all";
    public const string AGame_NoelPack = "com.dragon.noel_fighter_pack";
    public const string AGame_Unlock_Booster = "com.dragon.booster";
    public const string AGame_RemoveAds = "com.dragon.removeads";

    /// <summary>
    /// Order matters: BuyAGamePack takes an index into this array, the price is read at the same
    /// index, and the diamond reward table relies on the six diamond packs sitting at indices 0 to
    /// 5.
    /// </summary>
    public static readonly string[] AGamePack = new string[]
    {
	    AGame_DiamondPack_1,
        AGame_DiamondPack_2,
        AGame_DiamondPack_3,
        AGame_DiamondPack_4,
        AGame_DiamondPack_5,
        AGame_DiamondPack_6,

        AGame_StarterPack_1,
        AGame_BuffGoldPack,

        AGame_ComboPack_1,
        AGame_ComboPack_2,

        AGame_PoorComboPack_1,
        AGame_PoorComboPack_2,

        AGame_FighterPack_1,
        AGame_FighterPack_2,
        AGame_FighterPack_3,
        AGame_FighterPack_4,
        AGame_FighterPack_50,
        AGame_FighterPack_All,
        AGame_NoelPack,


        AGame_Unlock_Booster,
        AGame_RemoveAds
    };
    /// <summary>
    /// Read at the same index i as AGamePack and passed to GameDataManager.BuyIAPPack, so inserting
    /// or reordering a pack changes which value each later pack gets.
    /// </summary>
    public static readonly int[] AGamePackPrice = new int[]
    {
        1,1,1,1,1,1,
        1,1,
        1,1,1,5,
        5,5,5,5,10,2,2,
        3
    };
    /// <summary>
    /// Set by BuyAGamePack and cleared by a purchase failure, a consume failure or the end of
    /// granting. While it is set, further buy requests are ignored.
    /// </summary>
    private bool _processingPayment = false;
    /// <summary>
    /// Holds the last successfully queried inventory; nothing shown here reads it.
    /// </summary>
    private Inventory inventory_;

    private static int[] ZeniePack = new int[] { 400, 1000 };


    /// <summary>
    /// Fighter names unlocked by the pack cases through DataManager. A name that is already
    /// unlocked is skipped, so buying a pack twice unlocks nothing new.
    /// </summary>
    public static readonly string[] PackNoel_Fighters = new string[] { "Boss13", "Boss14", "Boss16", "Boss17" };

    public static readonly string[] Pack1_Fighters = new string[] { "Ultra Instinct Vegeta", "Ultra Instinct Goku", "Boss8", "Boss7" };
    public static readonly string[] Pack2_Fighters = new string[] { "Oozaru Cumber", "FU", "Boss4", "Boss5" };
    public static readonly string[] Pack3_Fighters = new string[] { "Boss1", "Boss2", "Boss3", "Boss9" };
    public static readonly string[] Pack4_Fighters = new string[] { "GOKU BLUE", "ULTRA JIREN", "NEW SAIYAN", "GOD BLACK GOKU" };
    public static readonly string[] Pack50_Fighters = new string[] { "ZAMASU", "ANDROID 17", "TOPU 4", "TOPU 9", "TOPU 1", "HIT", "JIREN", "CHAMPA U6", "ZENO", "NEW SAIYAN", "ULTRA JIREN", "GOKU BLUE", "GOD BLACK GOKU" };
    /// <summary>
    /// Contains every name from Pack50, from Pack1 to Pack3 and the starter pack's two fighters,
    /// but none of the Noel names.
    /// </summary>
    public static readonly string[] PackAll_Fighters = new string[] { "ZAMASU", "ANDROID 17", "TOPU 4", "TOPU 9", "TOPU 1", "HIT", "JIREN", "CHAMPA U6", "ZENO", "NEW SAIYAN", "ULTRA JIREN", "GOKU BLUE", "GOD BLACK GOKU",
        "Boss1","Boss2","Boss3","Boss4","Boss5","Boss7","Boss8","Boss9","Oozaru Cumber","FU","Ultra Instinct Vegeta","Ultra Instinct Goku",
        "VEGETA","GOKU_SSJ3"
    };

    /// <summary>
    /// Every subscription here has a matching removal in OnDisable, so re-enabling the object does
    /// not register a handler twice.
    /// </summary>
    void OnEnable()
    {
        OpenIABEventManager.billingSupportedEvent += OnBillingSupported;
        OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;
        OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
        OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceded;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
        OpenIABEventManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;
        OpenIABEventManager.transactionRestoredEvent += OnTransactionRestored;
        OpenIABEventManager.restoreSucceededEvent += OnRestoreSucceeded;
        OpenIABEventManager.restoreFailedEvent += OnRestoreFailed;
    }
    void Start()
    {
        // Keeps the store alive across scene loads, such as the battle scene load, so the event
        // handlers are still present when a store result arrives.
        DontDestroyOnLoad(this);

        // SKUs must be mapped before OpenIAB.init. Each one maps to the same id on the Google
        // store.
        for (int i = 0; i < AGamePack.Length; i++)
        {
            OpenIAB.mapSku(AGamePack[i], OpenIAB_Android.STORE_GOOGLE, AGamePack[i]);
        }

        Options options = new Options();
        // Timeouts are in milliseconds: 20 seconds for the inventory check and 10 seconds for
        // store discovery.
        options.checkInventoryTimeoutMs = 20000;
        options.discoveryTimeoutMs = 10000;
        // The automatic inventory check is off because OnBillingSupported queries the inventory
        // explicitly.
        options.checkInventory = false;
        options.availableStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
        options.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
        
        options.verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING;
        options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
        // Registers the key for the Google store, the only store that can be found and preferred.
        options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, publicKey);
        OpenIAB.init(options);
    }

    void OnDisable()
    {
        OpenIABEventManager.billingSupportedEvent -= OnBillingSupported;
        OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
        OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceeded;
        OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
        OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceded;
        OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
        OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumePurchaseFailed;
        OpenIABEventManager.transactionRestoredEvent -= OnTransactionRestored;
        OpenIABEventManager.restoreSucceededEvent -= OnRestoreSucceeded;
        OpenIABEventManager.restoreFailedEvent -= OnRestoreFailed;
    }

    private bool VerifyDeveloperPayload(string developerPayload)
    {
        
        return true;
    }

    #region Events Handling
    private void OnBillingSupported()
    {
        // Queries all packs. The result arrives in OnQueryInventorySucceeded or
        // OnQueryInventoryFailed.
        OpenIAB.queryInventory(AGamePack);
    }

    private void OnBillingNotSupported(string error)
    {
    }


    /// <summary>
    /// Every pack still owned in the store inventory is granted and then consumed. This delivers a
    /// purchase whose consumption did not complete in an earlier session.
    /// </summary>
    private void OnQueryInventorySucceeded(Inventory inventory)
    {
        inventory_ = inventory;
        for (int i = 0; i < AGamePack.Length; i++)
        {
            if (inventory.HasPurchase(AGamePack[i]))
            {
                Purchase purchase = inventory.GetPurchase(AGamePack[i]);
                if (purchase != null)
                {
                    // The grant is applied and saved before consumeProduct is requested. The same
                    // order is used in OnPurchaseSucceded.
                    OnConsumePurchaseSucceeded(purchase);
                    OpenIAB.consumeProduct(purchase);
                }
            }
        }

        // Refreshes once after the whole loop, so the UI shows everything granted above.
        ViewManager.RefreshView();
    }

    private void OnQueryInventoryFailed(string error)
    {
    }

    /// <summary>
    /// packIndex indexes AGamePack. An index out of range throws in the tracking line, before the
    /// flag is set, so the store stays usable.
    /// </summary>
    public void BuyAGamePack(int packIndex)
    {
        if (_processingPayment)
            return;

        SingletonMono<TrackingManager>.I.TrackEvent("CLICK_IAP", "package", AGamePack[packIndex]);

        _processingPayment = true;
        // The developer payload sent is empty.
        OpenIAB.purchaseProduct(AGamePack[packIndex], string.Empty);
    }
    /// <summary>
    /// Called when the store reports a completed purchase; granting goes through the same method
    /// used for the inventory path.
    /// </summary>
    private void OnPurchaseSucceded(Purchase purchase)
    {
        if (!VerifyDeveloperPayload(purchase.DeveloperPayload))
            return;

        OnConsumePurchaseSucceeded(purchase);
        OpenIAB.consumeProduct(purchase);
    }
    private void OnPurchaseFailed(int errorCode, string error)
    {
        // Clearing the flag lets the player try again after a failed or cancelled purchase.
        _processingPayment = false;
    }
    /// <summary>
    /// Finds the pack by a linear search of AGamePack, and its index i selects the price and the
    /// diamond reward. If the SKU matches no pack, nothing is granted, but the flag is still
    /// cleared and the view refreshed.
    /// </summary>
    private void OnConsumePurchaseSucceeded(Purchase purchase)
    {
        for (int i = 0; i < AGamePack.Length; i++)
        {
            if (purchase.Sku == AGamePack[i])
            {
                // The count is created at 0 for a first purchase, so the increment after the
                // switch always finds a key.
                var iapPurchased = SingletonMono<DataManager>.I.saveData.iapPurchased;
                if (!iapPurchased.ContainsKey(AGamePack[i]))
                    iapPurchased[AGamePack[i]] = 0;

                Singleton<GameDataManager>.I.BuyIAPPack(AGamePack[i], AGamePackPrice[i]);

                switch (AGamePack[i])
                {
                    case AGame_DiamondPack_1:
                    case AGame_DiamondPack_2:
                    case AGame_DiamondPack_3:
                    case AGame_DiamondPack_4:
                    case AGame_DiamondPack_5:
                    case AGame_DiamondPack_6:
                        {
                            // Indexed by i, which works only while the diamond packs are the first
                            // six entries of AGamePack. For example, i = 2 gives 400 diamonds.
                            int[] rewardPack = new int[] { 100, 150, 400, 1000, 3000, 7000 };
                            int diamond = rewardPack[i];

                            if (SingletonMono<DataManager>.I.hasFirstPurchaseBonus)
                            {
                                // The bonus is half the base, rounded down by integer division.
                                // For i = 2 the total is 400 + 200 = 600, and for i = 1 it is 150
                                // + 75 = 225.
                                diamond += rewardPack[i] / 2;
                            }

                            SingletonMono<DataManager>.I.saveData.diamond += diamond;

                            // The dialog shows the total including any bonus, not the base amount.
                            BuyDiamondDialogParams buyDiamondDialogParams = new BuyDiamondDialogParams();
                            buyDiamondDialogParams.diamond = diamond;
                            DialogManager.Show(DialogIndex.BuyDiamondDialog, buyDiamondDialogParams);
                        }
                        break;
                    case AGame_StarterPack_1:
                        {
                            // Each unlock is guarded, so a character the player already owns is
                            // not unlocked again.
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("VEGETA"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("VEGETA");
                            }
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("GOKU_SSJ3"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("GOKU_SSJ3");
                            }

                            var dialogParams = new MessageDialogParams();
                            dialogParams.msg = "Starter Pack 1 purchase success";
                            DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
                        }
                        break;
                    case AGame_BuffGoldPack:
                        {
                            SingletonMono<DataManager>.I.saveData.buffgold = true;

                            var dialogParams = new MessageDialogParams();
                            dialogParams.msg = "Buff Win Gold purchase success";
                            DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
                        }
                        break;
                    // The cheaper and regular SKUs share this content and differ only in SKU and
                    // price slot.
                    case AGame_PoorComboPack_1:
                    case AGame_ComboPack_1:
                        {
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("ULTRA JIREN"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("ULTRA JIREN");
                            }
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("GOKU BLUE"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("GOKU BLUE");
                            }
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("GOD BLACK GOKU"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("GOD BLACK GOKU");
                            }

                            var dialogParams = new MessageDialogParams();
                            dialogParams.msg = "Combo Pack 1 purchase success";
                            DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
                        }
                        break;
                    case AGame_PoorComboPack_2:
                    case AGame_ComboPack_2:
                        {
                            // Unlocks nine characters. Blue Vegeta, Frieza Gold and Future 17
                            // appear in none of the fighter name arrays.
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("NEW SAIYAN"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("NEW SAIYAN");
                            }
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("ZENO"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("ZENO");
                            }
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("CHAMPA U6"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("CHAMPA U6");
                            }
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("JIREN"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("JIREN");
                            }
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("HIT"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("HIT");
                            }
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("TOPU 1"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("TOPU 1");
                            }
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("BLUE VEGETA"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("BLUE VEGETA");
                            }
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("FRIEZA GOLD"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("FRIEZA GOLD");
                            }
                            if (!SingletonMono<DataManager>.I.IsUnlockCharacter("FUTURE 17"))
                            {
                                SingletonMono<DataManager>.I.saveData.UnlockNewCharacter("FUTURE 17");
                            }

                            var dialogParams = new MessageDialogParams();
                            dialogParams.msg = "Combo Pack 2 purchase success";
                            DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
                        }
                        break;
                    case AGame_FighterPack_1:
                        {
                            // The fighter pack cases differ only in the name array they loop over
                            // and the message text.
                            for (int j = 0; j < Pack1_Fighters.Length; j++)
                            {
                                if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack1_Fighters[j]))
                                {
                                    SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack1_Fighters[j]);
                                }
                            }

                            var dialogParams = new MessageDialogParams();
                            dialogParams.msg = "Fighter Pack 1 purchase success";
                            DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
                        }
                        break;
                    case AGame_FighterPack_2:
                        {
                            for (int j = 0; j < Pack2_Fighters.Length; j++)
                            {
                                if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack2_Fighters[j]))
                                {
                                    SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack2_Fighters[j]);
                                }
                            }

                            var dialogParams = new MessageDialogParams();
                            dialogParams.msg = "Fighter Pack 2 purchase success";
                            DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
                        }
                        break;
                    case AGame_FighterPack_3:
                        {
                            for (int j = 0; j < Pack3_Fighters.Length; j++)
                            {
                                if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack3_Fighters[j]))
                                {
                                    SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack3_Fighters[j]);
                                }
                            }

                            var dialogParams = new MessageDialogParams();
                            dialogParams.msg = "Fighter Pack 3 purchase success";
                            DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
                        }
                        break;
                    case AGame_FighterPack_4:
                        {
                            for (int j = 0; j < Pack4_Fighters.Length; j++)
                            {
                                if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack4_Fighters[j]))
                                {
                                    SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack4_Fighters[j]);
                                }
                            }

                            var dialogParams = new MessageDialogParams();
                            dialogParams.msg = "Fighter Pack 4 purchase success";
                            DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
                        }
                        break;
                    case AGame_FighterPack_50:
                        {
                            for (int j = 0; j < Pack50_Fighters.Length; j++)
                            {
                                if (!SingletonMono<DataManager>.I.IsUnlockCharacter(Pack50_Fighters[j]))
                                {
                                    SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(Pack50_Fighters[j]);
                                }
                            }

                            var dialogParams = new MessageDialogParams();
                            dialogParams.msg = "Special Fighter Pack purchase success";
                            DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
                        }
                        break;
                    case AGame_FighterPack_All:
                        {
                            for (int j = 0; j < PackAll_Fighters.Length; j++)
                            {
                                if (!SingletonMono<DataManager>.I.IsUnlockCharacter(PackAll_Fighters[j]))
                                {
                                    SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(PackAll_Fighters[j]);
                                }
                            }

                            var dialogParams = new MessageDialogParams();
                            dialogParams.msg = "All Fighter Pack purchase success";
                            DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
                        }
                        break;
                    case AGame_NoelPack:
                        {
                            for (int j = 0; j < PackNoel_Fighters.Length; j++)
                            {
                                if (!SingletonMono<DataManager>.I.IsUnlockCharacter(PackNoel_Fighters[j]))
                                {
                                    SingletonMono<DataManager>.I.saveData.UnlockNewCharacter(PackNoel_Fighters[j]);
                                }
                            }

                            var dialogParams = new MessageDialogParams();
                            dialogParams.msg = "Noel Pack purchase success";
                            DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
                        }
                        break;
                    case AGame_Unlock_Booster:
                        {
                            // No save data changes here; the pack only opens its dialog.
                            DialogManager.Show(DialogIndex.BoosterDialogAfterBuyIAP);
                        }
                        break;
                    case AGame_RemoveAds:
                        {
                        }
                        break;
                    default:
                        break;
                }

                // The count is incremented after the grant, and one SaveGameData call then
                // persists the grant and the count together. The break ends the search, since a
                // SKU appears once in AGamePack.
                iapPurchased[AGamePack[i]]++;
                SingletonMono<DataManager>.I.SaveGameData();
                break;
            }
        }

        // Reached on every path, matched or not, including the inventory path, where no purchase
        // may have been pending.
        _processingPayment = false;
        ViewManager.RefreshView();
    }

    private void OnConsumePurchaseFailed(string error)
    {
        // The goods were already granted and saved before consumption was requested, so only the
        // flag is reset here.
        _processingPayment = false;
    }
    private void OnTransactionRestored(string sku)
    {
    }
    private void OnRestoreSucceeded()
    {
    }
    private void OnRestoreFailed(string error)
    {
    }


    void OnRemoveAdsSuccess()
    {
        // The view is refreshed before the message opens, so ad-related UI is already updated
        // behind the dialog.
        SingletonMono<DataManager>.I.UnlockAds();
        ViewManager.RefreshView();
        var dialogParams = new MessageDialogParams();
        dialogParams.msg = "The advertisement has been removed!!";
        DialogManager.Show(DialogIndex.MessageDialog, dialogParams);
    }
    #endregion
}
