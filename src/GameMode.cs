/// <summary>
/// Selects one of four play modes numbered 0 to 3, with ARCADE as the default value.
/// </summary>
public enum GameMode
{
    ARCADE  = 0,
    VERSUS  = 1,
    SURVIVAL= 2,
    TRANING = 3
}
