namespace Ixbenix.Enums;

/// <summary>
/// SAF-T amount type of a cash-register line: C for credit (a sale), D for debit (a return).
/// </summary>
public enum SupportedSAFTAmntTps
{
    C,
    D,
}
