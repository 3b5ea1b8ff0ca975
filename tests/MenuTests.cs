// Tests of the menu: start and music, mode and difficulty, fighter choice, the fighter shop, the IAP shop,
// the pack dialogs (billing answers unpaid; a test alone raises a success) and the casino.
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Constants;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test boots the host. Tests whose saved data must carry over share one Play.NewDataDir
/// between boots, and the menu adds 30 zeni each time it shows.
/// </summary>
public class MenuTests
{
    // Clicks the n-th listed button of that name (0-based), as items of one list share their names.
    static string ClickNth(Host host, string name, int n)
    {
        host.Screen();
        // Each button maps to its position if its name matches and to -1 otherwise. The n-th match
        // is taken, and if there are too few matches ElementAt throws.
        int index = host.Buttons.Select((b, i) => b.name == name ? i : -1).Where(i => i >= 0).ElementAt(n);
        // The host's click command counts buttons from 1.
        return host.Run("click " + (index + 1));
    }

    static int Count(Host host, string name)
    {
        // Buttons is read right after Screen so the count is for the view now shown.
        host.Screen();
        return host.Buttons.Count(b => b.name == name);
    }

    [Fact]
    public void MenuMusicPlaysOnlyWhenMusicIsOn()
    {
        string dir = Play.NewDataDir();
        // The first boot on a new data dir shows 30 zeni and plays the MAIN music.
        Assert.Contains("== MenuView | dialogs: - | zeni 30 | diamonds 0 | music MAIN", Play.Boot(dir).Screen());
        // The music switch is turned off before the second boot on the same dir, which then starts
        // silent and with 30 more zeni.
        DataManager.I.isMusicOn = false;

        Host host = Play.Boot(dir);

        // Line ends are reduced to newline alone, so the newline right after diamonds 0 proves no
        // music part follows.
        Assert.Contains("== MenuView | dialogs: - | zeni 60 | diamonds 0\n", host.Screen().Replace("\r", ""));
        Assert.False(AudioManager.I.musicSource.isPlaying);
    }

    [Fact]
    public void ModeAndDifficultyLeadToTheirViews()
    {
        string dir = Play.NewDataDir();
        Host host = Play.Boot(dir);
        host.Click("OnStartGame");

        // The default mode is versus with a 30 reward, and one difficulty press gives MEDIUM.
        string screen = host.Click("OnDifficultChange");
        Assert.Contains("LBL_MODE_NAME: VERSUS MODE | SelectModeView/LBL_REWARD: x 30 | SelectModeView/LBL_DIFFICULT: DIFFICULTY: MEDIUM", screen);
        // Survival shows its reward as unknown.
        Assert.Contains("LBL_REWARD: x???", host.Click("OnSelectMode(2)"));
        host.Click("OnSelectMode(0)");
        Assert.Contains("== ArcadeView", host.Click("OnGo"));
        Assert.Equal(GameMode.ARCADE, GameManager.I.gameMode);
        Assert.Equal(GameDifficult.MEDIUM, GameManager.I.gameDifficult);

        host.Click("OnBack");
        // Mode 3 goes through the versus fighter pick but sets the training mode.
        host.Click("OnSelectMode(3)");
        Assert.Contains("== VersusView", host.Click("OnGo"));
        host.Click("P1DoneBtn");
        Assert.Contains("== PrepareFightView", host.Click("P2DoneBtn"));
        Assert.Equal(GameMode.TRANING, GameManager.I.gameMode);

        // the chosen difficulty is kept
        Play.Boot(dir).Click("OnStartGame");
        Assert.Equal(GameDifficult.MEDIUM, DataManager.I.saveData.gameDifficult);
    }

    [Fact]
    public void FighterChoiceSetsPlayerNpcAndMap()
    {
        string dir = Play.NewDataDir();
        Host host = Play.Boot(dir);
        host.Click("OnStartGame");
        host.Click("OnGo");
        // only the unlocked fighters can be chosen
        Assert.Equal(2, Count(host, "BTN_CHOOSE"));

        // The second unlocked fighter becomes P1 and OnChangeStage picks the TOURNAMENT map,
        // giving player 1, NPC 0 and map 1.
        ClickNth(host, "BTN_CHOOSE", 1);
        Assert.Contains("stageName: TOURNAMENT", host.Click("OnChangeStage"));
        host.Click("P1DoneBtn");
        ClickNth(host, "BTN_CHOOSE", 0);
        Assert.Contains("== PrepareFightView", host.Click("P2DoneBtn"));
        Assert.Equal((1, 0, 1), (GameManager.I.player, GameManager.I.npc, GameManager.I.map));

        // arcade: an unlocked fighter joins the list; the first other fighter is the enemy
        DataManager.I.UnlockNewCharacter(CurrencyType.ZENIE, 0, "GOHAN");
        host = Play.Boot(dir);
        host.Click("OnStartGame");
        host.Click("OnSelectMode(0)");
        host.Click("OnGo");
        Assert.Equal(3, Count(host, "BTN_CHOOSE"));
        ClickNth(host, "BTN_CHOOSE", 2);
        Assert.Contains("== PrepareFightView", host.Click("OnFight"));
        // Picking the third fighter makes it the player, with the first other fighter (record 0)
        // as the enemy and map 0.
        Assert.Equal((2, 0, 0), (GameManager.I.player, GameManager.I.npc, GameManager.I.map));
    }

    [Fact]
    public void ShopUnlocksWithZeniAndDiamondsOnlyWhenTheyAreEnoughAndSaves()
    {
        string dir = Play.NewDataDir();
        Host host = Play.Boot(dir);
        string screen = host.Click("OnShop");
        // The unlock buttons follow shop order, and bought fighters drop out, so index 0 moves
        // from GOHAN to PICCOLO to Ultra Instinct Goku below.
        Assert.Contains("BTN_UNLOCK/LBL_PRICE: x300 | BTN_UNLOCK/LBL_PRICE: x50 | BTN_UNLOCK/LBL_PRICE: x500 | "
            + "BTN_UNLOCK/VIEWADS: View total 30 Ads to unlock | BTN_UNLOCK/VIEWADS: View 0/2 Ads to unlock | "
            + "OBJ_GOTOSTORE/Text: NOEL GIFT | OBJ_UNLOCKED/Text: COMMING SOON!", screen);

        Assert.Contains("Are you sure you want to buy GOHAN?", ClickNth(host, "BTN_UNLOCK", 0));
        // A fresh boot gives 30 zeni, short of GOHAN's 300.
        Assert.Contains("You don't have enough resources to unlock!!", host.Click("OnYes"));
        host.Click("OnBack");
        Assert.False(DataManager.I.IsUnlockCharacter("GOHAN"));

        // With 30 + 300 = 330 zeni GOHAN is bought and 30 are left; 60 diamonds buy PICCOLO for 50
        // and leave 10.
        DataManager.I.AddZeni(300);
        DataManager.I.AddDiamond(60);
        ClickNth(host, "BTN_UNLOCK", 0);
        Assert.Contains("dialogs: MessageDialog | zeni 30 | diamonds 60", host.Click("OnYes"));
        host.Click("OnBack");
        Assert.Contains("Are you sure you want to buy PICCOLO?", ClickNth(host, "BTN_UNLOCK", 0));
        Assert.Contains("You have unlocked a new warrior!!", host.Click("OnYes"));
        host.Click("OnBack");
        // Ultra Instinct Goku for 500 diamonds stays out of reach
        ClickNth(host, "BTN_UNLOCK", 0);
        // The 500-diamond buy is refused and the 10 diamonds stay.
        Assert.Contains("diamonds 10", host.Click("OnYes"));
        Assert.Contains("You don't have enough resources", host.Screen());

        // A new boot on the same dir reads the purchases back. Zeni shows 60: the 30 left plus the
        // menu's 30.
        Play.Boot(dir);
        Assert.True(DataManager.I.IsUnlockCharacter("GOHAN") && DataManager.I.IsUnlockCharacter("PICCOLO"));
        Assert.False(DataManager.I.IsUnlockCharacter("Ultra Instinct Goku"));
        Assert.Equal((60, 10), (DataManager.I.zeni, DataManager.I.diamond));
    }

    [Fact]
    public void AdFightersUnlockByVideosAndTheOthersOnlyShow()
    {
        string dir = Play.NewDataDir();
        Host host = Play.Boot(dir);
        host.Click("OnShop");

        // the direct-ad fighter: one video each press, unlocked at its price of 2
        Assert.Contains("View 1/2 Ads to unlock", ClickNth(host, "BTN_UNLOCK", 4));
        Assert.Contains("You have unlocked a new warrior!!", ClickNth(host, "BTN_UNLOCK", 4));
        Assert.True(DataManager.I.IsUnlockCharacter("FRIEZA"));
        host.Click("OnBack");
        // the ads fighter shows the count of all videos seen
        Assert.Contains("dialogs: AchievementDialog", ClickNth(host, "BTN_UNLOCK", 3));
        Assert.Contains("CurrentAdsWatched: 2/30", host.Screen());
        host.Click("OnBack");
        // the Noel-gift fighter's button does nothing, the coming-soon one has none
        host.Click("OBJ_GOTOSTORE");
        Assert.False(DataManager.I.IsUnlockCharacter("Boss15"));

        // the thirtieth video seen elsewhere unlocks the ads fighter when the shop opens
        for (int i = 2; i < 30; i++)
            DataManager.I.ViewRewaredAds();
        host = Play.Boot(dir);
        Assert.Contains("You have unlocked a new warrior!!", host.Click("OnShop"));
        Assert.True(DataManager.I.IsUnlockCharacter("TRUNKS"));
        Assert.False(DataManager.I.IsUnlockCharacter("Boss4"));
    }

    [Fact]
    public void IapShopSellsZeniForDiamondsAndByVideoAndRefusesUnpaidPacks()
    {
        Host host = Play.Boot();
        // 50 diamonds are added: the first zeni pack takes 40 of them for 100 zeni, leaving 30 +
        // 100 = 130 zeni and 10 diamonds.
        DataManager.I.AddDiamond(50);
        host.Click("OnShop");
        Assert.Contains("== IAPShopView", host.Click("OnIAP"));

        string screen = host.Click("OnBuyZeni0");
        Assert.Contains("dialogs: BuyZeniDialog | zeni 130 | diamonds 10", screen);
        Assert.Contains("LBL_ZENI: x100", screen);
        host.Click("OnOK");
        // The second zeni pack costs more than the 10 diamonds left.
        Assert.Contains("You don't have enough resources to buy!!", host.Click("OnBuyZenie1"));
        host.Click("OnBack");

        Assert.Contains("Watch ads video to get 20 Zenie!!", host.Click("OnWatchAdsBuyZenie"));
        // optionButton confirms the video, which adds 20 zeni (130 to 150) and logs a WATCH_ADS
        // event.
        screen = host.Click("optionButton");
        Assert.Contains("dialogs: BuyZeniDialog | zeni 150 | diamonds 10", screen);
        Assert.Contains("[event] facebook WATCH_ADS", screen);
        host.Click("OnOK");

        // Billing answers unpaid, so the packs give nothing: a second later the balances are
        // unchanged and no purchase is saved.
        Assert.Contains("[billing] purchase com.dragon.tinydiamond: not paid", host.Click("OnBuyIAPPack(0)"));
        Assert.Contains("[billing] purchase com.dragon.hugediamond: not paid", host.Click("OnBuyIAPPack(5)"));
        Assert.Contains("dialogs: - | zeni 150 | diamonds 10", host.Run("wait 1"));
        Assert.Empty(DataManager.I.saveData.iapPurchased);
    }

    [Fact]
    public void PackDialogsOpenAndTheirBuysAreRefusedUnpaid()
    {
        Host host = Play.Boot();
        (string open, string dialog, string sku)[] packs =
        {
            ("OnStarterPack", "BuyStarterPackDialog", "starterpack"),
            ("OnFighterPack(0)", "BuyFighterPack1Dialog", "fighter_pack.1"),
            ("OnFighterPack(3)", "BuyFighterPack4Dialog", "fighter_pack.4"),
            ("OnFighterPack(4)", "BuyFighterPack50Dialog", "fighter_pack.50"),
            ("OnFighterPack(5)", "BuyFighterPackAllDialog", "fighter_pack.all"),
            ("OnFighterPack(6)", "NoelPackDialog", "noel_fighter_pack"),
            ("dialog BuyComboPack1Dialog", "BuyComboPack1Dialog", "combo5.5"),
            ("dialog BuyComboPack2Dialog", "BuyComboPack2Dialog", "combo10.7"),
            ("dialog BuyPoorComboPack1Dialog", "BuyPoorComboPack1Dialog", "combo1.5"),
            ("dialog BuyPoorComboPack2Dialog", "BuyPoorComboPack2Dialog", "combo1.7"),
        };
        foreach (var pack in packs)
        {
            // Entries starting with dialog are opened with the host's dialog command; the others
            // are clicked.
            string screen = pack.open.StartsWith("dialog") ? host.Run(pack.open) : host.Click(pack.open);
            Assert.Contains("dialogs: " + pack.dialog + " |", screen);
            // Every pack's buy button is named OnBuyIAPPack, and each one sends its own
            // com.dragon. sku.
            Assert.Contains("[billing] purchase com.dragon." + pack.sku + ": not paid", host.Click("OnBuyIAPPack"));
            // Half a second after the refusal the dialog is gone, and zeni and diamonds are still
            // at the boot's 30 and 0.
            Assert.Contains("dialogs: - | zeni 30 | diamonds 0", host.Run("wait 0.5"));
        }
        // The poor combo pack shows a countdown just under 48 hours; only its start is checked,
        // since the last digit may tick.
        Assert.Contains("Limit time: 47:59:5", host.Run("dialog BuyPoorComboPack1Dialog"));
        host.Click("OnOK");
        Assert.Contains("[billing] purchase com.dragon.removeads: not paid", host.Click("OnRemoveAds"));
        host.Run("wait 0.5");
        Assert.Empty(DataManager.I.saveData.iapPurchased);
        // No pack was paid for, so only the two starting fighters are unlocked.
        Assert.Equal(2, DataManager.I.GetNumUnlockedCharacter());
    }

    [Fact]
    public void ABoosterPaidForShowsTheBoosterDialogAfterBuyingThatPlaysBoosted()
    {
        Host host = Play.Boot();
        host.Run("dialog BoosterDialog");
        Assert.Contains("[billing] purchase com.dragon.booster: not paid", host.Click("OnBuyBoosterIAP"));
        Assert.Contains("dialogs: BoosterDialog |", host.Run("wait 0.5"));

        // only a test raises the billing's success
        OpenIABEventManager.purchaseSucceededEvent(new Purchase { Sku = ShopManager.AGame_Unlock_Booster });
        // The success adds the after-buy dialog on top of the booster dialog and records one
        // purchase of the booster sku.
        Assert.Contains("dialogs: BoosterDialog, BoosterDialogAfterBuyIAP |", host.Screen());
        Assert.Equal(1, DataManager.I.saveData.iapPurchased[ShopManager.AGame_Unlock_Booster]);

        Assert.Contains("== PrepareFightView", host.Click("OnNext"));
        // OnNext from that dialog starts a fight with the power, HP and KI boosts all on.
        Assert.True(GameManager.I.BoostPower && GameManager.I.BoostHp && GameManager.I.BoostKi);
    }

    static int Prize(string screen, string unit)
    {
        // Reads the number in front of the given unit word in the prize message; if there is no
        // prize in that unit it returns 0.
        Match m = Regex.Match(screen, "你得到了 (\\d+) " + unit);
        return m.Success ? int.Parse(m.Groups[1].Value) : 0;
    }

    // The wheel is a static that a new process builds afresh.
    static void FreshWheel()
    {
        // The private static sConfigReward is set to null through reflection, so each casino test
        // starts from a wheel no earlier test has changed, for example by the fighter prize
        // leaving it.
        typeof(CasinoView).GetField("sConfigReward", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    // Spins with that button until the wheel stops; checks the prize was added.
    static string Spin(Host host, string button, int zeniCost, int diamondCost)
    {
        // The expected balances are taken before the click with the spin's cost already taken off.
        int zeni = DataManager.I.zeni - zeniCost, diamonds = DataManager.I.diamond - diamondCost;
        // The text from the click and from one more second is joined, so the message shown once
        // the wheel stops is included.
        string screen = host.Click(button) + host.Run("wait 1");
        Assert.Contains("dialogs: MessageDialog", screen);
        // The first unit word pairs with zeni and the second with diamonds. For example, 30 zeni
        // added, a 30-zeni spin and a 20-zeni prize end at the old balance + 20.
        Assert.Equal((zeni + Prize(screen, "宝珠"), diamonds + Prize(screen, "钻石")), (DataManager.I.zeni, DataManager.I.diamond));
        host.Click("OnBack");
        return screen;
    }

    [Fact]
    public void CasinoFreeSpinThenZeniAndDiamondSpinsPayPrizesAndCountTheTask()
    {
        FreshWheel();
        string dir = Play.NewDataDir();
        Host host = Play.Boot(dir);
        DataManager.I.UnlockNewCharacter(CurrencyType.ZENIE, 0, "Ultra Instinct Goku");
        host.Click("OnCasino");

        // The first spin is free and starts a cooldown of about fifteen minutes; only the start of
        // its seconds is checked.
        Assert.Contains("FreeCooldownText: Free on 00:14:5", Spin(host, "FreeSpin", 0, 0));
        // during the cooldown a spin costs 30 zeni
        DataManager.I.AddZeni(30);
        Spin(host, "FreeSpin", 30, 0);
        DataManager.I.AddDiamond(10);
        Spin(host, "BuySpin", 0, 10);

        // too little money: the zeni spin toasts, the diamond spin says so
        DataManager.I.SpendZeni(DataManager.I.zeni);
        // With no zeni during the cooldown, the free button only shows a toast; with no diamonds,
        // the buy button shows a message.
        Assert.Contains("[toast] 请在倒计时完成后再试", host.Click("FreeSpin"));
        DataManager.I.SpendDiamond(DataManager.I.diamond);
        Assert.Contains("You don't have enough resources to spin!!", host.Click("BuySpin"));

        // the cooldown and the task count are saved
        Assert.Contains("LBL_CASINO_TIME: 00:14:5", Play.Boot(dir).Screen());
        // All three spins (free, zeni and diamond) count toward the daily casino task.
        Assert.Equal(3, DataManager.I.GetDailyMission(DailyTask.USE_CASINO).number);
    }

    [Fact]
    public void CasinoFighterPrizeUnlocksTheFighterAndLeavesTheWheel()
    {
        FreshWheel();
        Host host = Play.Boot();
        host.Click("OnCasino");
        CasinoView view = Object.FindObjectOfType<CasinoView>();
        // Before the prize, the first reward slot shows no text.
        Assert.Equal("", view.RewardTexts[0].text);

        // Grants the fighter prize directly, without spinning.
        view.GetCasinoReward(CasinoRewardType.FIGHTER, 1);

        Assert.Contains("你解锁了 Ultra Instinct Goku 英雄", host.Screen());
        Assert.True(DataManager.I.IsUnlockCharacter("Ultra Instinct Goku"));
        // After the fighter leaves the wheel, the first slot shows 5.
        Assert.Equal("5", view.RewardTexts[0].text);
    }
}
