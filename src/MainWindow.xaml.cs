using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ixbenix.Enums;
using Ixbenix.Helper;
using Ixbenix.Pages;
using Ixbenix.View;

namespace Ixbenix
{
    /// <summary>
    /// The main window: the log-in, then the menu of the pages the user's rights open, and the
    /// page that Switcher navigates to.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Item numbers (Varenr) of the template items the sale screen loads: the free-price item
        /// and the offer line.
        /// </summary>
        public const int Divers = 100;
        public const int Offer = 101;

        /// <summary>
        /// The menus of the sale screen's rights, by the names of SupportedMenus.
        /// </summary>
        public enum PosMenu
        {
            Sale = SupportedMenus.Sale,
        }

        /// <summary>
        /// The menu: its text, the rights menu whose first tab opens it, and the page.
        /// </summary>
        private static readonly (string Text, SupportedMenus Menu, string Page)[] Pages =
        {
            ("Salg", SupportedMenus.Sale, nameof(SaleView)),
            ("Åbn / luk kasse", SupportedMenus.Sale, nameof(OpenClose)),
            ("Kasseafstemning", SupportedMenus.DailyReport, nameof(DailyReportEditView)),
            ("Kunder", SupportedMenus.Customer, "Customers"),
            ("Leverandører", SupportedMenus.Supplier, "Suppliers"),
            ("Tilbud", SupportedMenus.Offer, nameof(Tilbud)),
            ("Gavekort", SupportedMenus.GiftCard, nameof(GaveKort)),
            ("Rapporter", SupportedMenus.Reporting, nameof(ReportingView)),
            ("Verifone P400", SupportedMenus.Settings, nameof(VerifoneP400)),
            ("Backup", SupportedMenus.BackUp, nameof(BackUpAndRest)),
            ("Printertest", SupportedMenus.Settings, nameof(Print)),
        };

        public MainWindow()
        {
            InitializeComponent();
            Switcher.pageSwitcher = this;
            Navigate(nameof(Login));
        }

        /// <summary>
        /// Shows the page whose class name is given; the till's open/close window opens over the
        /// current page, and a sale screen under it is made again for the till's new state.
        /// </summary>
        public void Navigate(string pageUri)
        {
            if (pageUri == nameof(OpenClose))
            {
                new OpenClose { Owner = this }.ShowDialog();
                if (PageContent.Content is SaleView)
                    Navigate(nameof(SaleView));
                return;
            }
            if (pageUri == nameof(Print))
            {
                new Print { Owner = this }.Show();
                return;
            }
            (PageContent.Content as SaleView)?.Leave();
            PageContent.Content = pageUri switch
            {
                nameof(Login) => new Login(),
                nameof(Welcome) => new Welcome(),
                nameof(SaleView) => new SaleView(),
                nameof(BackUpAndRest) => new BackUpAndRest(),
                nameof(DailyReportEditView) => new DailyReportEditView(),
                nameof(VerifoneP400) => new VerifoneP400(),
                nameof(GaveKort) => new GaveKort(),
                nameof(ReportingView) => new ReportingView(),
                nameof(Tilbud) => new Tilbud(),
                "Customers" => new CustomersAndSuppliers(1),
                "Suppliers" => new CustomersAndSuppliers(2),
                _ => throw new ArgumentOutOfRangeException(nameof(pageUri), pageUri, null)
            };
        }

        /// <summary>
        /// After the log-in: one menu entry per page the signed-in user may open.
        /// </summary>
        public void ShowMenu()
        {
            MenuItems.Children.Clear();
            foreach (var page in Pages.Where(p => GlobalInfo.UserRights.Any(r => r.MenuName == p.Menu.ToString() && r.Tab1)))
            {
                var button = new Button { Content = page.Text, Height = 48, Margin = new Thickness(4) };
                button.Click += (sender, e) => Switcher.Switch(page.Page);
                MenuItems.Children.Add(button);
            }
            MenuPanel.Visibility = Visibility.Visible;
            Navigate(GlobalInfo.UserRights.Any(r => r.MenuName == SupportedMenus.Sale.ToString() && r.Tab1) ? nameof(SaleView) : nameof(Welcome));
        }

        /// <summary>
        /// Signs the user out and returns to the log-in.
        /// </summary>
        public void SignOut()
        {
            GlobalInfo.UserId = 0;
            GlobalInfo.Username = null;
            GlobalInfo.Fuldnavn = null;
            GlobalInfo.Userlanguage = null;
            GlobalInfo.UserRights = null;
            GlobalInfo.UsersRights = null;
            MenuPanel.Visibility = Visibility.Collapsed;
            Navigate(nameof(Login));
        }

        private void btnSignOut_Click(object sender, RoutedEventArgs e)
        {
            Switcher.SignOut();
        }
    }
}
