namespace Ixbenix.Enums;

/// <summary>
/// EventType ids of the print events the receipt printing logs.
/// </summary>
public enum EventType
{
    InvoicePrint = 5,
    InvoiceDuplicatePrint = 6,
    InvoiceCreditNoAndPrint = 7,
    OrderPrint = 8,
    FøloSedelPrint = 9,
}
