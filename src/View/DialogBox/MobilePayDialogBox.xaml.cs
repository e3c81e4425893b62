using System.Windows.Controls;

namespace Ixbenix.View.DialogBox
{
    /// <summary>
    /// The MobilePay payment waiting for the customer, by its reference and idempotency key.
    /// </summary>
    public partial class MobilePayDialogBox : UserControl
    {
        public MobilePayDialogBox()
        {
            InitializeComponent();
        }

        public string Reference { get; set; }
        public string IdempotencyKey { get; set; }
    }
}
