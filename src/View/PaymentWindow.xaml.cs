using Ixbenix.Helper;
using Ixbenix.Models;
using System.Linq;
using System.Windows;

namespace Ixbenix.View
{
    /// <summary>
    /// The payment chosen in the PaymentWindow; GiftCardNo is the card's number when the payment
    /// is a gift card (a payment that is not revenue).
    /// </summary>
    public class PaymentResult
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string GiftCardNo { get; set; }
    }

    /// <summary>
    /// Lets the cashier pick one of the active payments, or only those that are revenue.
    /// </summary>
    public partial class PaymentWindow : Window
    {
        public PaymentWindow(bool onlyRevenue)
        {
            InitializeComponent();
            lbPayments.ItemsSource = GlobalInfo.ActivePayments.Where(x => x.IsRevenue || !onlyRevenue).ToList();
        }

        public PaymentResult PaymentResult { get; private set; }

        private PaymentModel Selected => lbPayments.SelectedItem as PaymentModel;

        private void lbPayments_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            GiftCardPanel.Visibility = Selected?.IsRevenue == false ? Visibility.Visible : Visibility.Collapsed;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (Selected == null || (!Selected.IsRevenue && string.IsNullOrWhiteSpace(tbGiftCardNo.Text)))
                return;
            PaymentResult = new PaymentResult { Id = Selected.Id, Name = Selected.Name, GiftCardNo = tbGiftCardNo.Text.Trim() };
            DialogResult = true;
        }
    }
}
