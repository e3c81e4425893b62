using System.Windows.Controls;

namespace Ixbenix.View.DialogBox
{
    /// <summary>
    /// The Verifone P400 payment, with the text the terminal asks the till to show.
    /// </summary>
    public partial class VerifoneDialogBox : UserControl
    {
        public VerifoneDialogBox()
        {
            InitializeComponent();
        }
    }
}
