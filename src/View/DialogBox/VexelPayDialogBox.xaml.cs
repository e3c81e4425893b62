using System.Windows.Controls;

namespace Ixbenix.View.DialogBox
{
    /// <summary>
    /// The VexelPay payment waiting for the terminal.
    /// </summary>
    public partial class VexelPayDialogBox : UserControl
    {
        public VexelPayDialogBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The payment's last status on the terminal.
        /// </summary>
        public string Status
        {
            get => tbStatus.Text;
            set => tbStatus.Text = value;
        }
    }
}
