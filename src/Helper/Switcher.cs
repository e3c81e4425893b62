using Ixbenix;
using Ixbenix.Helper;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
namespace Ixbenix.Helper
{
    public static class Switcher
{
    /// <summary>
    /// Must be assigned before Switch or SignOut is called; both dereference it without a null
    /// check.
    /// </summary>
    public static MainWindow pageSwitcher;

    /// <summary>
    /// Forwards the address unchanged to the MainWindow's Navigate.
    /// </summary>
    public static void Switch(string pageUri)
    {
        pageSwitcher.Navigate(pageUri);
    }
    public static void SignOut()
    {
        pageSwitcher.SignOut();
    }
}
}
