namespace Ixbenix.Enums;

/// <summary>
/// What a print is made from: a saved receipt, an open order, or the last one this computer saved.
/// The names are also the InvoiceOrOrder values the read procedures return.
/// </summary>
public enum SupportedPrint
{
    Invoice,
    Order,
    LastSaved,
}
