using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace Ixbenix.View.DialogBox
{
    /// <summary>
    /// Shows MobilePay's payment page in the till, where the customer approves the payment.
    /// </summary>
    public partial class MobilePayWebRedirectDialogBox : UserControl
    {
        public MobilePayWebRedirectDialogBox()
        {
            InitializeComponent();
        }

        public string Reference { get; set; }
        public string IdempotencyKey { get; set; }

        public Task NavigateToQrPage(string url)
        {
            return Dispatcher.Invoke(async () =>
            {
                await webView.EnsureCoreWebView2Async();
                webView.CoreWebView2.Navigate(url);
            });
        }

        /// <summary>
        /// Leaves the payment page, so the next payment does not show the last one's.
        /// </summary>
        public void ResetPage()
        {
            webView.CoreWebView2?.Navigate("about:blank");
        }
    }
}
