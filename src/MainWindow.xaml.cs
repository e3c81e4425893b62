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
        public MainWindow()
        {
            InitializeComponent();
            Switcher.pageSwitcher = this;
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
