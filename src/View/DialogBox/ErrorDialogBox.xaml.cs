using System.Windows.Controls;

namespace Ixbenix.View.DialogBox
{
    /// <summary>
    /// Tells the cashier that the payment was stopped and the sale not saved.
    /// </summary>
    public partial class ErrorDialogBox : UserControl
    {
        public ErrorDialogBox()
        {
            InitializeComponent();
        }

        private void Ok_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogHost.IsOpen = false;
        }
    }
}
