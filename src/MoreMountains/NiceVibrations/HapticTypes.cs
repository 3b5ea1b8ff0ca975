/*
 * Haptic feedback kinds numbered 0 to 6: a selection tick, three outcome signals, then light,
 * medium and heavy impacts.
 */
namespace MoreMountains.NiceVibrations
{
    /// <summary>
    /// Available haptics types, meant to be paired with satisfying actions in your game
    /// </summary>
    public enum HapticTypes
    {
        Selection = 0,
        Success = 1,
        Warning = 2,
        Failure = 3,
        LightImpact = 4,
        MediumImpact = 5,
        HeavyImpact = 6
    }
}
