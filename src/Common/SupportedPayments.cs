namespace Ixbenix.Common
{
    /// <summary>
    /// The business wants to preserve backward compatibility for PaymentModule, so regardless of what happens below,
    /// DO NOT DELETE OR CHANGE values from below: only increment them, and add new for new Payment
    /// </summary>
    public enum SupportedPayments
    {
        DankortDenmark = 1,
        MobilePayDenmark = 2,
        Overførsel = 3,
        DankortGermany = 4,
        DankortFinland = 5,
        Justeat = 6,
        Gavekort = 7,
        Wolt = 8,
        Foodora = 9,
        MobilePayWeb = 10,
        WebShop = 11,
        DankortSweden = 12,
        MobilePaySweden = 13,
    }
}
