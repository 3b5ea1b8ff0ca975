// Kind of price or reward: ZENIE is 0 (GameSaveData.InitData treats price type 0 with price 0 as free).
public enum CurrencyType
{
    ZENIE = 0,
    DIAMOND = 1,
    ADS = 2,
    DIRECT_ADS = 3,
    COMMING_SOON = 4,
    NOEL_GIFT = 5,
}
