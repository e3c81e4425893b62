/*
 * Pairs a WPF UserControl instance with a string Uri.
 */
using System.Windows.Controls;

namespace Ixbenix.Models
{
    public class UserControlModel
    {
        /// <summary>
        /// Holds a reference to the control, so changes made through it affect the same instance.
        /// </summary>
        public UserControl UserControl { get; set; }

        public string Uri { get; set; }
    }
}
