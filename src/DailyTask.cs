// Daily mission ids (ConfigDailyMission ids) that DataManager.UpdateDailyMission counts.
namespace Constants
{
    public static class DailyTask
    {
        public const int PLAY_VERSUS = 1;
        public const int PLAY_ARCADE = 2;
        public const int PLAY_SURVIVAL = 3;
        public const int REBORN_BY_VIDEO = 4;
        public const int CLAIM_TASK = 5;
        public const int USE_CASINO = 6;
    }
}
