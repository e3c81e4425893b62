/*
 * Manages gift cards across three tabs. The issue tab creates a card from a number, an amount and
 * an expiry date. The search tab looks a card up by number, shows what it was sold for, what is
 * used and left, and the receipts it was used on, and can change or delete it. The all-cards tab
 * lists every card, and a double-click there runs the same search. The search keeps the found card
 * in searchedCard for update and delete; issue and update both accept only an expiry date after
 * today, and message texts come from a per-user language lookup started in the constructor.
 */
using MaterialDesignThemes.Wpf;
using Newtonsoft.Json;
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Repository;
using Ixbenix.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ixbenix.Pages
{
    public partial class GaveKort : UserControl, ISwitchable
    {
        /// <summary>
        /// Receipt lines of the searched card; it is also the page's DataContext, so clearing it
        /// and nulling DataContext together empties the bound view.
        /// </summary>
        private List<GaveKortClass> list = new List<GaveKortClass>();
        /// <summary>
        /// Translated message texts by key, replaced when the language lookup finishes; it is empty
        /// until then, so the m7 and m8 lookups in the click handlers depend on that load having
        /// completed.
        /// </summary>
        Dictionary<string, string> messageName = new Dictionary<string, string>();
        private readonly GlobalFunctions globalFunctions = new GlobalFunctions();
        /// <summary>
        /// Filled each time the all-cards tab is opened.
        /// </summary>
        List<AllGaveKortClass> allGavekortList = new List<AllGaveKortClass>();
        /// <summary>
        /// The gift card found by the search, which change and delete act on.
        /// </summary>
        private AllGaveKortClass searchedCard;
        /// <summary>
        /// Builds the page and proposes a default expiry one year from today.
        /// </summary>
        public GaveKort()
        {
            // tbSearch is focused first, but tbId is focused last in this constructor, so the
            // issue number box is what ends up with focus.
            InitializeComponent();
            tbSearch.Focus();

            ////////////////////Multilanguage/////////////////////////
            Thread t = new Thread(() => Dispatcher.Invoke(new Action(async delegate
            {
                // The lookup runs on a new thread that immediately hands the work back to the UI
                // thread via Dispatcher.Invoke, so the page finishes constructing before
                // messageName holds the translated texts.
                messageName = await Ixbenix.Helper.Language.GetUserLanguage(this, "GaveKort", String.Empty);
            })));
            t.Start();
            ///////// Done Multilanguage/////////


            textBoxDateFrom.Text = DateTime.Today.AddYears(1).ToString(GlobalInfo.DateOnlyFormat);
            tbId.Focus();
        }

        
        private void AllGaveKortItem_GotFocus(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Focusing any control inside a row selects that row's item in listViewItems, so tabbing
        /// through rows moves the selection too.
        /// </summary>
        private void Item_GotFocus(object sender, RoutedEventArgs e)
        {
            ListViewItem item = (ListViewItem)sender;
            listViewItems.SelectedItem = item.DataContext;
        }

        /// <summary>
        /// Shows the issue tab's calendar; a date pick or Escape hides it again.
        /// </summary>
        private void btDateFrom_Click(object sender, RoutedEventArgs e)
        {
            gbDateFrom.Visibility = Visibility.Visible;
        }
        private void btDateFrom2_Click(object sender, RoutedEventArgs e)
        {
            gbDateFrom2.Visibility = Visibility.Visible;
        }

        private void calendarFrom_SelectedDatesChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The date is written the way the program reads it back, e.g. "24-12-2025"; a cleared
            // selection empties the box.
            textBoxDateFrom.Text = calendarFrom.SelectedDate?.ToString(GlobalInfo.DateOnlyFormat) ?? "";
            gbDateFrom.Visibility = Visibility.Hidden;
            textBoxDateFrom.Focus();
        }
        private void calendarFrom2_SelectedDatesChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // This writes the date the same way as the first calendar.
            textBoxDateFrom2.Text = calendarFrom2.SelectedDate?.ToString(GlobalInfo.DateOnlyFormat) ?? "";
            gbDateFrom2.Visibility = Visibility.Hidden;
            textBoxDateFrom2.Focus();
        }
        /// <summary>
        /// Typing "d" and pressing Enter fills a date one year from now. Trace for the issue box:
        /// "d" is replaced, the second test fails, and the else branch then sees a non-empty date
        /// in textBoxDateFrom and moves focus on. The else is tied only to the textBoxDateFrom2
        /// test, so when that box holds "d" Enter fills it without moving focus.
        /// </summary>
        private void Key_Down(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && textBoxDateFrom.Text == "d")
            {
                textBoxDateFrom.Text = DateTime.Now.AddYears(1).ToString(GlobalInfo.DateOnlyFormat);
            }
            if (e.Key == Key.Return && textBoxDateFrom2.Text == "d")
            {
                textBoxDateFrom2.Text = DateTime.Now.AddYears(1).ToString(GlobalInfo.DateOnlyFormat);
            }
            else
          if (e.Key == Key.Return && textBoxDateFrom.Text != "d" && textBoxDateFrom.Text != "")
            {
                var uie = sender as Control;
                uie.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        private void btSearch_Click(object sender, RoutedEventArgs e)
        {
            Search();
        }

        private void btMenu_Click(object sender, RoutedEventArgs e)
        {
            Switcher.Switch(nameof(Welcome));
        }

        /// <summary>
        /// Shows the card whose number is typed: what it was sold for, what is used and left,
        /// and the receipts it was used on.
        /// </summary>
        private async void Search()
        {
            // Only the first card returned for the typed text is used; no match clears the search
            // tab and leaves searchedCard null, so update and delete do nothing.
            searchedCard = (await new GetData().GiftCardsAsync(tbSearch.Text.Trim())).FirstOrDefault();
            if (searchedCard == null)
            {
                ClearSearchTab();
                return;
            }
            // Lines are fetched by the card's stored number, not by the typed text.
            list = await new GetData().GiftCardLinesAsync(searchedCard.Number);
            DataContext = list;
            tbGaveKortSolgt2.Text = TryParse.NumberFormat(searchedCard.Amount);
            tbRest.Text = TryParse.NumberFormat(searchedCard.Rest);
            // Used is sold minus remaining, e.g. Amount 500 and Rest 120 show 380 used.
            tbBrugt.Text = TryParse.NumberFormat(searchedCard.Amount - searchedCard.Rest);
            tbId2.Text = searchedCard.Number;
            tbPris2.Text = TryParse.NumberFormat(searchedCard.Amount);
            // A card without an expiry date shows an empty date box, which the update check below
            // will reject.
            textBoxDateFrom2.Text = searchedCard.ExpirationDate?.ToString(GlobalInfo.DateOnlyFormat) ?? "";
            // Enables update only once a card is found; a successful update disables it again.
            btnUdfore2.IsEnabled = true;
        }

        private async Task insert()
        {
            // The amount is parsed to two decimals and then sent as text, while update sends the
            // decimal itself.
            await new AddData().GiftCardHeaderAsync(new GiftCardModel
            {
                Number = tbId.Text.Trim(),
                Amount = TryParse.Return2DecimalFromText(tbPris.Text).ToString(),
                ExpirationDate = TryParse.ReturnDateTimeFromText(textBoxDateFrom.Text)
            });
        }

        private async Task update()
        {
            // Updates by the searched card's Id, so the number in tbId2 can be changed; callers
            // must make sure searchedCard is set.
            await new UpdateData().GiftCardAsync(searchedCard.Id, tbId2.Text.Trim(), TryParse.Return2DecimalFromText(tbPris2.Text),
                TryParse.ReturnDateTimeFromText(textBoxDateFrom2.Text));
        }
        /// <summary>
        /// This clears the issue tab plus the shared search, result and list state. ClearSearchTab does
        /// the same for the search tab and also refocuses search.
        /// </summary>
        private void DeleteAll()
        {
            tbBrugt.Text = "";
            tbId.Text = "";
            tbPris.Text = "";
            tbRest.Text = "";
            tbSearch.Text = "";
            tbGaveKortSolgt.Text = "";
            list.Clear();
            this.DataContext = null;
        }
        private void ClearSearchTab()
        {
            tbId2.Text = "";
            tbPris2.Text = "";
            tbSearch.Text = "";
            tbSearch.Focus();
            tbGaveKortSolgt2.Text = "";
            tbBrugt.Text = "";
            tbRest.Text = "";
            list.Clear();
            this.DataContext = null;
        }

        private async void btUdfore_Click(object sender, RoutedEventArgs e)
        {
            // The expiry must be strictly after today, so today's date itself is refused.
            if (TryParse.ReturnDateTimeFromText(textBoxDateFrom.Text)> DateTime.Today)
            {
                // A card is issued only with a number and a positive amount; otherwise the m7 text
                // is shown.
                if (tbId.Text != "" && TryParse.Return2DecimalFromText(tbPris.Text) > 0)
                {
                    await insert();
                    // Clearing runs after the insert has finished, so the fields are read before
                    // they are emptied.
                    DeleteAll();
                    tbId.Focus();
                }
                else
                {
                    MessageBox.Show(messageName["m7"]);
                }
            }
            else
            {
                DateTime tomorrow = DateTime.Today.AddDays(1);
                // The date is built by hand, so day and month have no leading zero, e.g. the fifth
                // of March shows as 5-3 and then the year, unlike the DateOnlyFormat used in the
                // boxes.
                MessageBox.Show(messageName["m8"] + tomorrow.Day.ToString() + "-" + tomorrow.Month.ToString() + "-" + tomorrow.Year.ToString());
            }
        }

        private void btDeleteAll_Click(object sender, RoutedEventArgs e)
        {
            DeleteAll();
        }

        private void tbSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter runs the search when there is text; Enter in an empty search box jumps to the
            // issue number box instead.
            if (e.Key == Key.Return && tbSearch.Text != "")
            {
                Search();
            }
            else if (e.Key == Key.Return && tbSearch.Text == "")
            {
                tbId.Focus();
            }

        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape hides the calendars of both tabs, whose grids use this handler.
            if (e.Key == Key.Escape)
            {
                gbDateFrom.Visibility = Visibility.Hidden;
                gbDateFrom2.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Enter moves focus to the next control, like Tab.
        /// </summary>
        private void next_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                var uie = sender as Control;
                uie.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        private async void btnDeleteKort_Click(object sender, RoutedEventArgs e)
        {
            // Without a found card there is nothing to delete.
            if (searchedCard == null)
                return;
            await new DeleteData().GiftCardAsync(searchedCard.Id);
            // Cleared after deletion so a second click cannot delete the same Id again.
            searchedCard = null;
            ClearSearchTab();
        }

        private async void btnUdfore2_Click(object sender, RoutedEventArgs e)
        {
            if (TryParse.ReturnDateTimeFromText(textBoxDateFrom2.Text) > DateTime.Today)
            {
                // searchedCard is required because update uses its Id.
                if (searchedCard != null && tbId2.Text != "" && TryParse.Return2DecimalFromText(tbPris2.Text) > 0)
                {
                    await update();
                    // After an update the button stays disabled until the next card is found.
                    btnUdfore2.IsEnabled = false;
                    // This repeats ClearSearchTab's clearing, but leaves tbSearch focused.
                    tbId2.Text ="";
                    tbPris2.Text = "";
                    tbSearch.Text = "";
                    tbSearch.Focus();
                    tbGaveKortSolgt2.Text = "";
                    tbRest.Text = "";
                    tbBrugt.Text = "";
                    list.Clear();
                    this.DataContext = null;

                }
                else
                {
                    MessageBox.Show(messageName["m7"]);
                }
            }
            else
            {
                DateTime tomorrow = DateTime.Today.AddDays(1);
                MessageBox.Show(messageName["m8"] + tomorrow.Day.ToString() + "-" + tomorrow.Month.ToString() + "-" + tomorrow.Year.ToString());
            }
        }

        /// <summary>
        /// The issue button follows the number box: any text, even spaces, enables it; an empty box
        /// disables it.
        /// </summary>
        private void tbId_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.tbId.Text))
            {
                btnUdfore.IsEnabled = true;
            }
            else
            {
                this.btnUdfore.IsEnabled = false;
            }
        }
        private async void tabControlGaveKort_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selections inside the tabs bubble up here too; only a change of tab counts.
            if (e.Source == tabControlGaveKort && tabControlGaveKort.SelectedItem == AllGaveKort)
            {
                // Loads all cards with no number filter, every time the tab is entered, so the
                // list reflects issues and deletions made on the other tabs.
                allGavekortList = await new GetData().GiftCardsAsync();
                listViewAllGaveKort.ItemsSource = allGavekortList;
            }
        }

        /// <summary>
        /// Each text box using this handler turns green when loaded if its text parses to zero.
        /// </summary>
        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (TryParse.ReturnDecimalFromText(tb.Text) == 0)
            {
               tb.Background = System.Windows.Media.Brushes.Green;
            }
        }

        /// <summary>
        /// Opens the card in the search tab.
        /// </summary>
        private void listViewAllGaveKort_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click with no card row selected does nothing.
            if (listViewAllGaveKort.SelectedItem is AllGaveKortClass card)
            {
                // Search reads tbSearch, so the number must be set before it runs.
                tbSearch.Text = card.Number;
                tabControlGaveKort.SelectedItem = TabItemSearch;
                Search();
            }
        }

        public void UtilizeState(object state)
        {
        }

        private void MainGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Either Ctrl key counts; Ctrl+L opens the language window for this page's texts.
            if ((Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)))
            {
                if (e.Key == Key.L)
                {
                    var w = new LanguageView("GaveKort", "GaveKort");
                    w.Show();
                }
            }

        }
    }
}
