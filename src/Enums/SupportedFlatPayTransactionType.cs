/*
 * FlatPay transaction type, sale or refund; zero names no member.
 */
namespace Ixbenix.Enums
{
    public enum SupportedFlatPayTransactionType
    {
        SALE = 1,
        REFUND = 2
    }
}
