// Locale that a localization source is asked for.
namespace RalraLia
{
    public enum BNLocale
    {
        English,
    }
}
