// Daily mission ids (ConfigDailyMission ids) that DataManager.UpdateDailyMission counts.
namespace Constants
{
    public static class DailyTask
    {
        public const int USE_CASINO = 6;
    }
}
