using System.Configuration;
using System.Threading.Tasks;
using System.Windows;
using Ixbenix.Common;
using Ixbenix.Dankort;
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

        /// <summary>
        /// Loads this computer's fingerprint and the settings into GlobalInfo, the company and
        /// computer first since the others read them, then connects the P400 card terminal, and
        /// starts the web-shop sync, the accountant mail and the cash-drawer watch. Runs on the UI
        /// thread.
        /// </summary>
        internal static async Task LoadSettingsAsync()
        {
            var globalFunctions = new GlobalFunctions();
            GlobalInfo.Hardware = globalFunctions.GetHardwareData();
            var background = new BackGroundFunctions();
            await background.GetCompanyInfo();
            await background.GetFunctionsList();
            await background.GetLanguageInfo();
            await background.GetPayments();
            await background.GetEventTypes();
            await background.GetMobilePayInfo();
            await background.GetVexelPayInfo();
            await background.GetPosPlusBaseInfo();
            await globalFunctions.GetFiskalySetting();
            if (GlobalInfo.CompanyInfo.TerminalId == (int)SupportedTerminals.VerifoneP400 && GlobalInfo.CompanyInfo.IsDankortIntegrated)
                new DankortP400Core().InitialiseVim();
            await background.RunWordPressApis();
            await background.RunAccountantService();
            CashDrawerHelper.Start();
        }
    }
}
