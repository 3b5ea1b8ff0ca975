/// <summary>
/// Identifies each popup dialog by a fixed integer. None is -1 and the named dialogs run from 2 to
/// 28, with no member at 0 or 1, so default(DialogIndex), which is 0, matches no named dialog.
/// </summary>
public enum DialogIndex
{
    None = -1,
    MessageDialog = 2,
    ExitGameDialog = 3,
    DailyLoginDialog = 4,
    BuyZeniDialog = 5,
    MessageWithOptionDialog = 6,
    BuyDiamondDialog = 7,
    BuyStarterPackDialog = 8,
    YesNoDialog = 9,
    BoosterDialog = 10,
    AchievementDialog = 11,
    BuyComboPack1Dialog = 12,
    BuyComboPack2Dialog = 13,
    BuyFighterPack1Dialog = 14,
    BuyFighterPack2Dialog = 15,
    BuyFighterPack3Dialog = 16,
    BuyFighterPack4Dialog = 17,
    BuyFighterPack50Dialog = 18,
    BuyFighterPackAllDialog = 19,
    RatingDialog = 20,
    GiftCodeDialog = 21,
    NoelPackDialog = 22,
    NoelGiftDialog = 23,
    BoosterDialogAfterBuyIAP = 24,
    DailyRewardDialog = 25,
    HelpDialog = 26,
    BuyPoorComboPack1Dialog = 27,
    BuyPoorComboPack2Dialog = 28,
}
