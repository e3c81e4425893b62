using System.Windows.Controls;

namespace Ixbenix.View.DialogBox
{
    /// <summary>
    /// The FlatPay payment waiting for the terminal.
    /// </summary>
    public partial class FlatpayDialogBox : UserControl
    {
        public FlatpayDialogBox()
        {
            InitializeComponent();
        }
    }
}
