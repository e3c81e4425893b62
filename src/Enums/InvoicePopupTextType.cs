namespace Ixbenix.Enums;

/// <summary>
/// Order types written in an order's Kommentar2.
/// </summary>
public enum InvoicePopupTextType
{
    Følgeseddel,
}
