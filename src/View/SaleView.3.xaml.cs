using System.ComponentModel;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Ixbenix.DataModels;
using Ixbenix.Frame;
using Ixbenix.Models;
using Ixbenix.Models.Verifone;
using Ixbenix.Repositories;
using Ixbenix.Services;
using Ixbenix.Tools;
using Ixbenix.View.DialogBox;
using Ixbenix.View.MessageDialogBox;
using Ixbenix.View.Powercontrol;
using Ixbenix.View.Terminals;
using Ixbenix.View.UserControls;
using Ixbenix.ViewModels;
using Ixbenix.Database;
using Ixbenix.Database.Repositories;

namespace Ixbenix.View
{
    /// <summary>
    /// Interaction logic for SaleView.xaml
    /// </summary>
    public partial class SaleView : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Opens the payment dialog by setting IsOpen on its DialogHost.
        /// </summary>
        private void ShowVexelPayDialog()
        {
            vexelPayDialogBox.DialogHost.IsOpen = true;
        }

        /// <summary>
        /// Closes the dialog first, then resets its status text.
        /// </summary>
        private void HideVexelPayDialog()
        {
            vexelPayDialogBox.DialogHost.IsOpen = false;
            // Clearing Status on close means the next ShowVexelPayDialog opens with empty status
            // text rather than the last payment's message.
            vexelPayDialogBox.Status = "";
        }
    }
}
