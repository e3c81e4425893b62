// Part of the stand-in for the MaterialDesignThemes WPF library (see Assists.cs): a dialog host
// that shows its content while IsOpen is true and hides it otherwise, without the library's
// animations and overlay styles.
using System.Windows;
using System.Windows.Controls;

namespace MaterialDesignThemes.Wpf
{
    public class DialogHost : ContentControl
    {
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            nameof(IsOpen), typeof(bool), typeof(DialogHost),
            new FrameworkPropertyMetadata(false, (d, e) => ((DialogHost)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public DialogHost()
        {
            Visibility = Visibility.Collapsed;
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }
    }
}
