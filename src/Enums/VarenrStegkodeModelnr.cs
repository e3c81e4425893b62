namespace Ixbenix.Enums;

/// <summary>
/// Which number the receipt shows for an item (the company's VarenrStegkodeModelnr setting,
/// kept as the member's name): item number, model number or barcode.
/// </summary>
public enum VarenrStegkodeModelnr
{
    Varenr = 1,
    Modelnr = 2,
    Stregkode = 3,
}
