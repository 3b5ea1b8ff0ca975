/// <summary>
/// Menu sound effect indices from 0 to 5, with None set apart at -1.
/// </summary>
public enum MenuSoundIndex
{
    None = -1,
    BACK = 0,
    FIGHT = 1,
    READY = 2,
    KO = 3,
    CLICK = 4,
    CHOOSE = 5,
}
