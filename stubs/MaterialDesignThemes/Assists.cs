// Stand-in for the MaterialDesignThemes WPF library, which no package registry reachable here serves.
// It holds only the attached properties the program sets (a hint on a field, a suffix text on a text box),
// stored on the element; the real library's styles that draw them are not part of it.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    public static class HintAssist
    {
        public static readonly DependencyProperty HintProperty = DependencyProperty.RegisterAttached(
            "Hint", typeof(object), typeof(HintAssist), new FrameworkPropertyMetadata(null));

        public static void SetHint(DependencyObject element, object value) => element.SetValue(HintProperty, value);

        public static object GetHint(DependencyObject element) => element.GetValue(HintProperty);
    }

    public static class TextFieldAssist
    {
        public static readonly DependencyProperty SuffixTextProperty = DependencyProperty.RegisterAttached(
            "SuffixText", typeof(string), typeof(TextFieldAssist), new FrameworkPropertyMetadata(null));

        public static void SetSuffixText(DependencyObject element, string value) => element.SetValue(SuffixTextProperty, value);

        public static string GetSuffixText(DependencyObject element) => (string)element.GetValue(SuffixTextProperty);
    }
}
