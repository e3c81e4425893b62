using System;
using System.Windows;
using Ixbenix.Helper;
using Ixbenix.Pages;

namespace Ixbenix
{
    /// <summary>
    /// The main window: it holds the page that Switcher navigates to.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Item numbers (Varenr) of the template items the sale screen loads: the free-price item
        /// and the offer line.
        /// </summary>
        public const int Divers = 100;
        public const int Offer = 101;

        public MainWindow()
        {
            InitializeComponent();
            Switcher.pageSwitcher = this;
            CashDrawerHelper.Start();
            Navigate(nameof(Welcome));
        }

        /// <summary>
        /// Shows the page whose class name is given.
        /// </summary>
        public void Navigate(string pageUri)
        {
            PageContent.Content = pageUri switch
            {
                nameof(Welcome) => new Welcome(),
                nameof(BackUpAndRest) => new BackUpAndRest(),
                _ => throw new ArgumentOutOfRangeException(nameof(pageUri), pageUri, null)
            };
        }

        /// <summary>
        /// Returns to the start page.
        /// </summary>
        public void SigOut()
        {
            Navigate(nameof(Welcome));
        }
    }
}
