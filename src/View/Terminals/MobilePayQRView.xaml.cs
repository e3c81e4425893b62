using System.Threading.Tasks;
using System.Windows;

namespace Ixbenix.View.Terminals
{
    /// <summary>
    /// Shows the customer the amount and MobilePay's QR page for the payment.
    /// </summary>
    public partial class MobilePayQRView : Window
    {
        public MobilePayQRView()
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
    }
}
