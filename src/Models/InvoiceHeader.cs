using Caliburn.Micro;

namespace App.BLL.Model
{
    /// <summary>
    /// A row of the purchase report; its changes reach the report's collection.
    /// </summary>
    public class InvoiceHeader : PropertyChangedBase
    {
    }
}
