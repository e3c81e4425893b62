/*
 * Activation kinds; None is zero, the default for an unset value.
 */
namespace Ixbenix.Enums
{
    public enum SupportedActivationTypes
    {
        None = 0,
        Trial = 1,
        Full = 2,
        Rent = 3,
    }
}
