/*
 * Shows a full-screen list of sale items with localized column headers and total labels, placed
 * just right of the primary display. The constructor loads the markup first. That load fills the
 * element fields through IComponentConnector.Connect and hooks a GotFocus handler onto the item
 * style through IStyleConnector.Connect. Only then does the constructor overwrite header and label
 * text from GlobalInfo.CountryLanguage. Focusing a row selects its data item, and every selection
 * change scrolls the list to its end once it holds more than 15 items.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Ixbenix.Helper;

namespace Ixbenix.Pages
{
    public class CustomerDisplayOld : Window, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        /// <summary>
        /// Element references are assigned by Connect while the markup loads, so they stay null
        /// until InitializeComponent has run.
        /// </summary>
        internal CustomerDisplayOld CustomerDisp;
        internal System.Windows.Controls.Border mask1;
        internal System.Windows.Controls.Border mask2;
        internal System.Windows.Controls.ListView listViewItems;
        internal System.Windows.Controls.GridViewColumn AntalHeader;
        internal System.Windows.Controls.GridViewColumn BeskrivelseHeader;
        internal System.Windows.Controls.GridViewColumn PrisHeader;
        internal System.Windows.Controls.GridViewColumn BelobHeader;
        internal System.Windows.Controls.Label labelCurrency;
        internal System.Windows.Controls.Label LabelTotalBelob;
        internal System.Windows.Controls.Label labelTotal;
        internal System.Windows.Controls.Label LabelRabat;

        /// <summary>
        /// Guards InitializeComponent so the markup is loaded at most once per instance.
        /// </summary>
        private bool _contentLoaded;

        public CustomerDisplayOld()
        {
            // This must run first, because the columns and labels changed below are only assigned
            // during this load.
            this.InitializeComponent();
            // Each text is replaced only when its key exists, so a missing key keeps the markup's
            // text, and a key mapped to null leaves the header or label empty.
            if (GlobalInfo.CountryLanguage.ContainsKey("CustomerDisplayPrisHeader")) {
                this.PrisHeader.Header = GlobalInfo.CountryLanguage["CustomerDisplayPrisHeader"]?.ToString();
            }

            if (GlobalInfo.CountryLanguage.ContainsKey("CustomerDisplayBeskrivelseHeader")) {
                this.BeskrivelseHeader.Header = GlobalInfo.CountryLanguage["CustomerDisplayBeskrivelseHeader"]?.ToString();
            }

            if (GlobalInfo.CountryLanguage.ContainsKey("CustomerDisplayAntalHeader")) {
                this.AntalHeader.Header = GlobalInfo.CountryLanguage["CustomerDisplayAntalHeader"]?.ToString();
            }

            if (GlobalInfo.CountryLanguage.ContainsKey("CustomerDisplayBelobHeader")) {
                this.BelobHeader.Header = GlobalInfo.CountryLanguage["CustomerDisplayBelobHeader"]?.ToString();
            }

            if (GlobalInfo.CountryLanguage.ContainsKey("Currency")) {
                this.labelCurrency.Content = GlobalInfo.CountryLanguage["Currency"]?.ToString();
            }

            if (GlobalInfo.CountryLanguage.ContainsKey("CustomerDisplayLabelTotal")) {
                this.labelTotal.Content = GlobalInfo.CountryLanguage["CustomerDisplayLabelTotal"]?.ToString();
            }
            // Manual placement with Left set to the primary screen's width puts the left edge just
            // past the primary display, e.g. x = 1920 when the primary screen is 1920 pixels wide.
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.Left = SystemParameters.PrimaryScreenWidth;
            this.Top = 0;
            // Holds 1 through 100 in order, and the DataContext set below exposes it to bindings.
            this.Percents = new List<int>();
            for (int i = 1; i <= 100; i++) {
                this.Percents.Add(i);
            }
            // Binding against the window itself lets the markup read Percents and the window's
            // other public members directly.
            this.DataContext = this;
            // Maximizing waits until the native window exists, so it fills the screen that the
            // position above placed it on.
            this.SourceInitialized += (s, e) =>
            {
                WindowState = WindowState.Maximized;
            };
        }

        static void sergio_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            MessageBox.Show("ok");
        }

        /// <summary>
        /// Every item container reaches this through the style EventSetter added in
        /// IStyleConnector.Connect. Focusing a row makes its bound data item the list's selection,
        /// which then raises OnSelectionChanged.
        /// </summary>
        private void Item_GotFocus(object sender, RoutedEventArgs e)
        {
            // Lookup the data context for the item that got focus
            ListViewItem item = (ListViewItem)sender;
            listViewItems.SelectedItem = item.DataContext;
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With 15 or fewer items nothing scrolls. From 16 items on, each selection change
            // jumps to the last row so the newest lines stay visible.
            if (listViewItems.Items.Count > 15) {
                (GetScrollViewer(listViewItems) as ScrollViewer).ScrollToEnd();
            }
        }

        public List<int> Percents
        {
            get; set;
        }

        /// <summary>
        /// Searches the visual tree depth-first. It returns o itself when o is a ScrollViewer,
        /// otherwise the first one found among its descendants in child order, or null when there
        /// is none.
        /// </summary>
        public static DependencyObject GetScrollViewer(DependencyObject o)
        {
            // Return the DependencyObject if it is a ScrollViewer
            if (o is ScrollViewer)
            { return o; }

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(o); i++)
            {
                var child = VisualTreeHelper.GetChild(o, i);
                var result = GetScrollViewer(child);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// LoadComponent parses this window's XAML resource and calls back into both Connect
        /// methods for named elements and the item style.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0"), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Ixbenix;component/pages/customerdisplayold.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0"), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            // Connection ids follow the markup's named elements and hooked events. Id 5 belongs to
            // the item style and is handled by IStyleConnector.Connect, so here it reaches the
            // default case.
            switch (connectionId)
            {
                case 1:
                    this.CustomerDisp = (CustomerDisplayOld)target;
                    break;
                case 2:
                    this.mask1 = (System.Windows.Controls.Border)target;
                    break;
                case 3:
                    this.mask2 = (System.Windows.Controls.Border)target;
                    break;
                case 4:
                    this.listViewItems = (System.Windows.Controls.ListView)target;
                    this.listViewItems.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.OnSelectionChanged);
                    break;
                case 6:
                    this.AntalHeader = (System.Windows.Controls.GridViewColumn)target;
                    break;
                case 7:
                    this.BeskrivelseHeader = (System.Windows.Controls.GridViewColumn)target;
                    break;
                case 8:
                    this.PrisHeader = (System.Windows.Controls.GridViewColumn)target;
                    break;
                case 9:
                    this.BelobHeader = (System.Windows.Controls.GridViewColumn)target;
                    break;
                case 10:
                    this.labelCurrency = (System.Windows.Controls.Label)target;
                    break;
                case 11:
                    this.LabelTotalBelob = (System.Windows.Controls.Label)target;
                    break;
                case 12:
                    this.labelTotal = (System.Windows.Controls.Label)target;
                    break;
                case 13:
                    this.LabelRabat = (System.Windows.Controls.Label)target;
                    break;
                default:
                    this._contentLoaded = true;
                    break;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode, System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0"), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target)
        {
            // Only the item container style has a hook, and the added EventSetter sends GotFocus
            // from every row to Item_GotFocus.
            if (connectionId == 5)
            {
                System.Windows.EventSetter eventSetter = new System.Windows.EventSetter();
                eventSetter.Event = System.Windows.UIElement.GotFocusEvent;
                eventSetter.Handler = new System.Windows.RoutedEventHandler(this.Item_GotFocus);
                ((System.Windows.Style)target).Setters.Add(eventSetter);
            }
        }
    }
}
