// Casino prize kinds; CasinoView indexes its reward sprites by the value.
namespace Constants
{
    public enum CasinoRewardType
    {
        ZENIE = 0,
        DIAMOND = 1,
        FIGHTER = 2,
    }
}
