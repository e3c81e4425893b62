/*
 * Supported countries numbered 1 to 9; zero, the default value, names none.
 */
namespace Ixbenix.Enums
{
    public enum SupportedCountries
    {
        Denmark = 1,
        Sweden = 2,
        Germany = 3,
        Britain = 4,
        Finland = 5,
        Kuwait = 6,
        Norway = 7,
        France = 8,
        Iraq = 9,
    }
}
