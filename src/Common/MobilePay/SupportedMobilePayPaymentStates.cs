/*
 * MobilePay payment states numbered from 1; an unset zero names none.
 */
namespace Ixbenix.Common.MobilePay;

public enum SupportedMobilePayPaymentStates
{
    CREATED = 1,
    AUTHORIZED = 2,
    ABORTED = 3,
    EXPIRED = 4,
    TERMINATED = 5,
}
