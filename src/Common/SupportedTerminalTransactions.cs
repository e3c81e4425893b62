/*
 * Terminal transaction outcome, success or failure; zero is no member.
 */
namespace Ixbenix.Common;

public enum SupportedTerminalTransactions
{
    Succeed = 1,
    Failed = 2
}
