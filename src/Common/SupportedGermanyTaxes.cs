/*
 * German tax choices numbered 1 and 2; zero names no member.
 */
namespace Ixbenix.Common;

public enum SupportedGermanyTaxes
{
    Steuer7 = 1,
    Steuer19 = 2,
}
