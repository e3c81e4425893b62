namespace Ixbenix.Enums;

/// <summary>
/// Countries with their own cash rounding; the values are Country ids of the database.
/// </summary>
public enum SupportedCountry
{
    Denmark = 1,
    Latvia = 10,
    UnitedStatesEnglish = 11,
}
