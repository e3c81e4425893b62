/*
 * Supported card terminals; None is zero, so unset values mean none.
 */
namespace Ixbenix.Common;

public enum SupportedTerminals
{
    None = 0,
    VerifoneP400 = 1,
    Verifone_VX820_Yomani = 2,
    FlatPay = 3,
    VexelPay = 4
}
