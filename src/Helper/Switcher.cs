using Ixbenix;
using Ixbenix.Helper;
using Ixbenix.ViewModel;
using Ixbenix.Views;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
namespace Ixbenix.Helper
{
    public static class Switcher
{
    /// <summary>
    /// Must be assigned before Switch or SigOut is called; both dereference it without a null
    /// check.
    /// </summary>
    public static Master pageSwitcher;

    /// <summary>
    /// Forwards the address unchanged to the Master's Navigate.
    /// </summary>
    public static void Switch(string pageUri)
    {
        pageSwitcher.Navigate(pageUri);
    }
    public static void SigOut()
    {
        pageSwitcher.SigOut();
    }
}
}
