/// <summary>
/// Keeps fixed tuning values in one place: effect and reskin scales, ad and unlock limits, combo
/// length, cooldowns, pack time limits and resource paths. The path strings containing {0} are
/// format templates that need one argument, such as a map or character name, before they can be
/// loaded. The menu and in-game avatar templates resolve to the same folder.
/// </summary>
public class GameConfig
{
    public const float BASE_EFFECT_SIZE = 35f;
    public const float RESKIN_CONFIG_BODY_SCALE = 1f;
    public const float RESKIN_CONFIG_SPRITE_SCALE = 15f;
    public const int MAX_VIEW_ADS_REWARD = 20;
    public const int SHOW_ADS_MATCH = 1;
    public const int BOOST_BONUS_TIME = 3; //day

    public const int UNLOCK_NEW_CHAR_NUM = 3;
    public const int MAX_ATK_COMBO = 4;
    #region Ressource Path
    public const string EFFECT_POOL_NAME = "InGameEffect";
    public const string MAP_PATH = "Map/{0}";
    public const string NPC_PREFAB_PATH = "Characters/AI";
    public const string PLAYER_PREFAB_PATH = "Characters/PLAYER";
    public const string FIGHETR_CONFIG_PATH = "CharacterInfo/{0}";
    public const string INTRO_PATH = "UI/Intro/{0}";
    public const string MENU_AVATAR_PATH = "UI/MenuAvatar/{0}";
    public const string INGAME_AVATAR_PATH = "UI/MenuAvatar/{0}";
    #endregion
    public const int CASINO_TIME_COOLDOWN = 900;
    public const int STARTER_PACK_LIMIT_TIME = 86400;
    public const int COMBO_PACK_1_LIMIT_TIME = 86400;
    public const int COMBO_PACK_2_LIMIT_TIME = 86400;


}
