using System.ComponentModel.DataAnnotations;

namespace Ixbenix.Enums;

/// <summary>
/// The menus a user can be given rights to; the name is the menu's key in UserRight, the display
/// name its icon.
/// </summary>
public enum SupportedMenus
{
    [Display(Name = "CashRegister")] Sale = 1,
    [Display(Name = "AccountMultiple")] Customer = 2,
    [Display(Name = "FileChart")] DailyReport = 3,
    [Display(Name = "Truck")] Supplier = 4,
    [Display(Name = "Shape")] Group = 5,
    [Display(Name = "PackageVariant")] Item = 6,
    [Display(Name = "PackageVariantClosed")] ItemList = 7,
    [Display(Name = "Sale")] Offer = 8,
    [Display(Name = "Gift")] GiftCard = 9,
    [Display(Name = "ChartBar")] Reporting = 10,
    [Display(Name = "AccountTie")] Employee = 11,
    [Display(Name = "CreditCardOutline")] PaymentRegistration = 12,
    [Display(Name = "AccountKey")] UserRights = 13,
    [Display(Name = "Cog")] Settings = 14,
    [Display(Name = "DatabaseExport")] BackUp = 15,
}
