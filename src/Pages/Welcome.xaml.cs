using System.Windows;
using System.Windows.Controls;

namespace Ixbenix.Pages
{
    /// <summary>
    /// Interaction logic for Welcome.xaml
    /// </summary>
    public partial class Welcome : UserControl
    {
        /// <summary>
        /// Welcome page has no logic beyond loading its XAML.
        /// </summary>
        public Welcome()
        {
            InitializeComponent();
        }
    }

    
}
