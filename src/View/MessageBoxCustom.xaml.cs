using System.Windows;

namespace Ixbenix.View
{
    public enum MessageType
    {
        Info,
        Warning,
        Error,
    }

    public enum MessageButtons
    {
        Ok,
    }

    /// <summary>
    /// The program's message box: the message under a title that names its type.
    /// </summary>
    public partial class MessageBoxCustom : Window
    {
        public MessageBoxCustom(string message, MessageType type, MessageButtons buttons = MessageButtons.Ok)
        {
            InitializeComponent();
            Title = type.ToString();
            txtMessage.Text = message;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
