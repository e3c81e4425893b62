/*
 * MobilePay payment methods, numbered from 1, so zero matches no member.
 */
namespace Ixbenix.Common.MobilePay;

public enum SupportedMobilePayPaymentMethods
{
    WALLET = 1,
    CARD = 2,
}
