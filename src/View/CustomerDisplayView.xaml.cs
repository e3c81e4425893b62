/*
 * Shows sale items in a list with translated column headers and currency and total labels, in a
 * maximized window placed beside the primary screen. The constructor takes each text from
 * GlobalInfo.CountryLanguage when its key exists. The scroll handler keeps the newest row visible.
 */
namespace Ixbenix.View
{
    using System.Windows;
    using System.Windows.Controls;
    using Ixbenix.Helper;
    public partial class CustomerDisplayView : Window
    {
        public CustomerDisplayView()
        {
            this.InitializeComponent();
            // Each key is checked before reading, so a missing entry leaves the header text set in
            // XAML.
            if (GlobalInfo.CountryLanguage.ContainsKey("CustomerDisplayPrisHeader"))
            {
                this.PrisHeader.Header = GlobalInfo.CountryLanguage["CustomerDisplayPrisHeader"]?.ToString();
            }

            if (GlobalInfo.CountryLanguage.ContainsKey("CustomerDisplayBeskrivelseHeader"))
            {
                this.BeskrivelseHeader.Header = GlobalInfo.CountryLanguage["CustomerDisplayBeskrivelseHeader"]?.ToString();
            }

            if (GlobalInfo.CountryLanguage.ContainsKey("CustomerDisplayAntalHeader"))
            {
                this.AntalHeader.Header = GlobalInfo.CountryLanguage["CustomerDisplayAntalHeader"]?.ToString();
            }

            if (GlobalInfo.CountryLanguage.ContainsKey("CustomerDisplayBelobHeader"))
            {
                this.BelobHeader.Header = GlobalInfo.CountryLanguage["CustomerDisplayBelobHeader"]?.ToString();
            }

            if (GlobalInfo.CountryLanguage.ContainsKey("Currency"))
            {
                this.labelCurrency.Text = GlobalInfo.CountryLanguage["Currency"]?.ToString();
            }

            if (GlobalInfo.CountryLanguage.ContainsKey("CustomerDisplayLabelTotal"))
            {
                this.labelTotal.Text = GlobalInfo.CountryLanguage["CustomerDisplayLabelTotal"]?.ToString();
            }

            this.WindowStartupLocation = WindowStartupLocation.Manual;
            // With manual placement, a left edge equal to the primary screen width starts the
            // window where a monitor to its right would begin.
            this.Left = SystemParameters.PrimaryScreenWidth;
            this.Top = 0;
            this.DataContext = this;
            // Maximizing waits for SourceInitialized, when the native window exists at the
            // position set above.
            this.SourceInitialized += (_, __) => this.WindowState = WindowState.Maximized;
        }

        private void listViewItems_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Once the list holds six or more items, every scroll change jumps to the last item.
            if (listViewItems.Items?.Count > 5)
            {
                listViewItems.ScrollIntoView(listViewItems.Items.GetItemAt(listViewItems.Items.Count - 1));
            }
        }
    }
}
