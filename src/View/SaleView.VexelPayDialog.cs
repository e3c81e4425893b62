/*
 * Shows and hides the dialog held in vexelPayDialogBox by switching its DialogHost.IsOpen flag, so
 * callers only need these two methods.
 */
using System.ComponentModel;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Ixbenix.Models;
using Ixbenix.Services;
using Ixbenix.View.DialogBox;
using Ixbenix.View.Terminals;

namespace Ixbenix.View
{
    /// <summary>
    /// Interaction logic for SaleView.xaml
    /// </summary>
    public partial class SaleView : UserControl, INotifyPropertyChanged
    {
        private void ShowVexelPayDialog()
        {
            // Opening leaves Status untouched; it is empty unless set after the last hide.
            vexelPayDialogBox.DialogHost.IsOpen = true;
        }

        private void HideVexelPayDialog()
        {
            vexelPayDialogBox.DialogHost.IsOpen = false;
            // Clearing Status here means the next show starts without the previous message.
            vexelPayDialogBox.Status = "";
        }
    }
}
