/// <summary>
/// Screen identifiers with explicit values: None is -1 and the views run from 0 to 15, so EmptyView
/// is the default. A banner position setting also lives in this file.
/// </summary>
public enum ViewIndex {//Don't Change
    None = -1,
        EmptyView =0,
        MenuView=1,
        ArcadeView = 2,
        VersusView = 3,
        PrepareFightView=4,
        UnlockFighterView = 5,
        SettingView = 6,
        CreditView = 7,
        PauseView = 8,
        HelpView = 9,
        SelectModeView = 10,
        ShopView = 11,
        RewardView = 12,
        IAPShopView = 13,
        //----New View Add Below This Line----
        TutorialView = 14,
        CasinoView = 15
}

/// <summary>
/// Banner placement, TOP 1 or BOTTOM 2, with no member at 0, so the default value matches neither.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2,
}
