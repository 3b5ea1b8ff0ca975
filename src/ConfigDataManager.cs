// The config tables, loaded from Resources "Config/<TableName>" on first use (again after the asset is gone).
using UnityEngine;

public static class ConfigDataManager
{
    static ConfigFighter _fighter;
    static ConfigBattleMap _battleMap;
    static ConfigDailyMission _dailyMission;
    static ConfigGameMode _gameMode;
    static ConfigAI _ai;

    public static ConfigFighter configFighter { get { return Get(ref _fighter); } }
    public static ConfigBattleMap configBattleMap { get { return Get(ref _battleMap); } }
    public static ConfigDailyMission configDailyMission { get { return Get(ref _dailyMission); } }
    public static ConfigGameMode configGameMode { get { return Get(ref _gameMode); } }
    public static ConfigAI configAI { get { return Get(ref _ai); } }

    /// <summary>
    /// The cached reference compares equal to null once its asset has been destroyed or unloaded,
    /// which triggers a fresh Resources.Load. The asset file must be named after the class, for
    /// example Config/ConfigAI for ConfigAI, or null comes back.
    /// </summary>
    static T Get<T>(ref T table) where T : ScriptableObject
    {
        if (table == null)
            table = Resources.Load<T>("Config/" + typeof(T).Name);
        return table;
    }
}
