/*
 * MobilePay user flows, QR or web redirect; zero is no member.
 */
namespace Ixbenix.Common.MobilePay;

public enum SupportedMobilePayUserFlows
{
    QR = 1,
    WEB_REDIRECT = 2,
}
