/// <summary>
/// Four difficulty levels numbered 0 to 3 in rising order, so EASY is the default value.
/// </summary>
public enum GameDifficult
{
    EASY = 0,
    MEDIUM = 1,
    HARD = 2,
    HELL = 3
}
