using System.Collections.Generic;

namespace Ixbenix.Models.VexelPay
{
    /// <summary>
    /// A payment to start on the VexelPay terminal: the amount in minor units, the type (SALE)
    /// and the till's own reference.
    /// </summary>
    public class VexelPayTransactionRequestModel
    {
        public int amountTrans { get; set; }
        public string transType { get; set; }
        public string reference { get; set; }
    }

    /// <summary>
    /// The started transaction: its id at VexelPay.
    /// </summary>
    public class VexelPayTransactionResponseModel
    {
        public string uti { get; set; }
    }

    /// <summary>
    /// A transaction's progress: the statuses it has passed (2 approved, 12 ended without
    /// payment), and, once it has ended, the card scheme and the cardholder's receipt.
    /// </summary>
    public class VexelPayStatusesModel
    {
        public object CardholderReceipt { get; set; }
        public string CardScheme { get; set; }
        public List<VexelPayStatusModel> statuses { get; set; }

        public List<VexelPayStatusModel> GetStatusesList()
        {
            return statuses ?? new List<VexelPayStatusModel>();
        }
    }

    public class VexelPayStatusModel
    {
        public int statusValue { get; set; }
        public string statusDescription { get; set; }
    }
}
