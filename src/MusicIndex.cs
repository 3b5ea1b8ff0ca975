/// <summary>
/// Music track indices from 0 to 4, with None at -1 and MAIN as the default value 0.
/// </summary>
public enum MusicIndex
{
    None = -1,
    MAIN = 0,
    ARCADE = 1,
    VERUS = 2,
    PREPARE = 3,
    BATTLE = 4,
}
