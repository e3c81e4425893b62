/*
 * Shows, in a window, a file from the purchase folder of GlobalInfo.CompanyInfo whose name matches
 * the given name with any extension; only the first returned match is opened, and the window
 * closes when a navigation ends with no URI or at an .xlsx file.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using Ixbenix.Helper;
using System.Windows.Navigation;

namespace Ixbenix.View
{
    /// <summary>
    /// Interaction logic for DocumentBrowser.xaml
    /// </summary>
    public partial class DocumentBrowser : Window
    {
        public DocumentBrowser(string fileName)
        {
            InitializeComponent();

            try
            {
                var files = Directory.GetFiles(GlobalInfo.CompanyInfo.PurchaseFolder, fileName + ".*");

                // Attached before Navigate so the first load is seen; with no match, nothing loads
                // and the window stays empty.
                pdfWebViewer.Navigated += pdfWebViewer_Navigated;
                if (files.Length > 0)
                {
                    pdfWebViewer.Navigate(files[0]);

                }
            }
            catch (Exception ex)
            {
                // Errors such as a missing folder only show a message box, and the window stays
                // open.
                MessageBox.Show(ex.Message);
            }

        }

        private void pdfWebViewer_Navigated(object sender, NavigationEventArgs e)
        {
            if (e.Uri == null || e.Uri.ToString().EndsWith(".xlsx"))
            {
                Console.WriteLine("Navigation was canceled.");
                this.Close();

            }


        }

    }
}
