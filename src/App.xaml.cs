using System.Configuration;
using System.Windows;
using Ixbenix.Helper;
using PdfSharp.Fonts;

namespace Ixbenix
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // The repository and the backup page both use the connection string ConnectionString1.
            GlobalInfo.ConnectionString = ConfigurationManager.ConnectionStrings["ConnectionString1"].ConnectionString;
            // PDFsharp 6 draws the PDF invoices with the fonts installed in Windows.
            GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            base.OnStartup(e);
        }
    }
}
