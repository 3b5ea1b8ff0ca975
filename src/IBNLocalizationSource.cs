/*
 * Contract for looking up a localized string by its id in a given locale.
 */
using RalraLia;

public interface IBNLocalizationSource
{
    string GetString(string id, BNLocale locale);
}
