using System.Configuration;
using System.Windows;
using Ixbenix.Helper;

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
            base.OnStartup(e);
        }
    }
}
