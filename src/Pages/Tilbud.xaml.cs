/*
 * Builds and edits item offers on one WPF page with two areas. In the first, items found by
 * barcode, model or item number are collected as lines with a quantity, total price and dates. In
 * the second, one item is looked up and its offer is changed or removed. Confirming the lines
 * stores one offer through AddData and links each listed item to its id through UpdateData. The
 * in-memory varePrisList feeds the list view, which is rebound by resetting DataContext after each
 * change. lastOfferId is refreshed from the store on load and after each new offer, and it caps
 * what the offer id boxes accept.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Repository;
using ListBox = System.Windows.Controls.ListBox;
using Timer = System.Timers.Timer;
using UserControl = System.Windows.Controls.UserControl;

namespace Ixbenix.Pages
{
    /// <summary>
    ///     Interaction logic for Tilbud.xaml
    /// </summary>
    public partial class Tilbud : UserControl, Helper.ISwitchable
    {
        /// <summary>
        /// This is the upper bound for the offer id fields, and only GetLastOfferId assigns it.
        /// </summary>
        private int lastOfferId;
        /// <summary>
        /// The lines of the offer being built. The view sees changes only when DataContext is set
        /// to null and back to this list.
        /// </summary>
        private readonly List<VarePris> varePrisList = new List<VarePris>();
        /// <summary>
        /// Its autocomplete methods take listboxItemAuto and return a list box, which the handlers
        /// assign back to listboxItemAuto.
        /// </summary>
        private readonly GlobalFunctions globalFunctions = new GlobalFunctions();
        /// <summary>
        /// Replaced by the user-language lookup started in the constructor, and empty until that
        /// lookup completes.
        /// </summary>
        private Dictionary<string, string> messageName = new Dictionary<string, string>();
        /// <summary>
        /// The item found on the adjustment tab; 0 before a search finds one.
        /// </summary>
        private int adjustItemId;

        public Tilbud()
        {
            InitializeComponent();

            // Dispatcher.Invoke runs the lambda on the UI thread, so the language lookup and the
            // assignment to messageName happen there, not on the new thread.
            var thread = new Thread(() =>
            {
                Dispatcher.Invoke(async () =>
                {
                    messageName = await Helper.Language.GetUserLanguage(this, "Tilbud", "");
                });
            });

            thread.Start();

            // The discount column header names the currency only when the country language map has
            // a Currency key; otherwise the header set in XAML stays.
            if (GlobalInfo.CountryLanguage.ContainsKey("Currency"))
                vcRabatIKr.Header = "Rabat i " + GlobalInfo.CountryLanguage["Currency"];
            // The offer period defaults to today through seven days later.
            tbDateFrom.Text = DateTime.Today.ToString();
            tbDateTo.Text = DateTime.Today.AddDays(7).ToString();

            // Return and F2 move focus forward and F1 moves it back, so quantity and price can be
            // filled from the keyboard.
            textBoxTotalpris.KeyDown += TextBox_KeyDown;
            textBoxAntal.KeyDown += TextBox_KeyDown;

            listViewItems.KeyDown += ListViewItems_KeyDown;

            btnMenu.Click += ButtonMenu_Click;
            ButtonSletLinje.Click += ButtonSletLinje_Click;
            btnUdfore.Click += ButtonUdfore_Click;

            textBoxAntal.Focus();

            // Both numeric boxes reject any input that is not digits or the decimal separator.
            textBoxAntal.PreviewTextInput += PreviewTextInput;
            textBoxTotalpris.PreviewTextInput += PreviewTextInput;

            // Return adds a line, the preview and text-changed handlers drive the autocomplete
            // list, and F1 moves focus back.
            textBoxStregkode.KeyDown += TextBoxStregKode_KeyDown;
            textBoxStregkode.PreviewKeyDown += TextBoxStregVarenr_PreviewKeyDown;
            textBoxStregkode.TextChanged += TextBoxStregVarenr_TextChanged;

            // GetLastOfferId sets lastOfferId before it returns, so the TextChanged check raised
            // by this assignment already compares against the fresh ceiling.
            Loaded += async (sender, e) => tbOfferId.Text = (await GetLastOfferId()).ToString();
        }

        /// <summary>
        /// The highest stored offer id, which also becomes the ceiling TbOfferId_TextChanged
        /// enforces.
        /// </summary>
        private async Task<int> GetLastOfferId()
        {
            // The id is kept in lastOfferId as well as returned, so callers that ignore the result
            // still refresh the ceiling.
            var quotationId = await new GetData().OfferLastIdAsync();
            lastOfferId = quotationId;
            return quotationId;
        }

        private void Item_GotFocus(object sender, RoutedEventArgs e)
        {
            // Selecting the row that took focus keeps SelectedItem in step with keyboard focus,
            // and DeleteLine deletes whatever is selected.
            var row = sender as ListViewItem;
            listViewItems.SelectedItem = row.DataContext;
        }

        #region Validation

        private static bool AreAllValidNumericCharsAndSymbol(string str)
        {
            var result = true;
            // Exactly the current culture's decimal separator passes. Otherwise every character
            // must be a digit, so "7" passes and "7a" fails, and an empty string passes.
            if (str == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) return true;
            for (int i = 0, n = str.Length; i < n; i++)
            {
                var c = str[i];
                result &= char.IsDigit(c);
            }

            return result;
        }

        private void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled to true stops the text from reaching the box.
            e.Handled = !AreAllValidNumericCharsAndSymbol(e.Text);
            base.OnPreviewTextInput(e);
        }

        #endregion

        /// <summary>
        ///     Beregner efter varenummeret
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxStregKode_KeyDown(object sender, KeyEventArgs e)
        {
            var control = sender as Control;

            // Return adds the typed item as a line and F1 steps back; other keys are left to the
            // box.
            if (e.Key == Key.Return)
            {
                InsertLine();
            }
            else if (e.Key == Key.F1)
            {
                control.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
            }
        }

        private async void InsertLine()
        {
            try
            {
                // The typed text is compared with the barcode, the model number and the parsed
                // item number of every line. The first match shows a message and ends the method,
                // so no item is listed twice.
                var alreadyExists = false;
                // check if line exist
                if (varePrisList.Count > 0)
                    foreach (var vp in varePrisList)
                        if (vp.Stregkode == textBoxStregkode.Text
                            || vp.Modelnr == textBoxStregkode.Text
                            || vp.Varenr == TryParse.ReturnIntFromText(textBoxStregkode.Text))
                        {
                            alreadyExists = true;
                            MessageBox.Show(
                                "Du har allered tilføjet varen, hvis du skal indre tilbud skal du slet linjen og tilføje den igen!"
                            );
                            break;
                        }
                if (alreadyExists) return;

                // The lookup uses the same text that the duplicate check used, and an Id of 0
                // means no item matched.
                var item = await new GetData().ItemByIdentityAsync(textBoxStregkode.Text);
                if (item.Id == 0)
                {
                    MessageBox.Show("Varen findes ikke");
                    return;
                }

                // The offer sells MiniAntal of the item for Pris in all; the discount is against
                // the normal price of that quantity.
                var antal = TryParse.ReturnIntFromText(textBoxAntal.Text);
                var pris = TryParse.ReturnDecimalFromText(textBoxTotalpris.Text);
                // The discount is the normal price times the quantity minus the offer total: a
                // normal price of 50, quantity 3 and total 120 gives 150 - 120 = 30. An unselected
                // start date becomes today, but the end date may stay empty.
                varePrisList.Add(new VarePris
                {
                    Id = item.Id,
                    Varenr = item.Varenr,
                    Stregkode = item.Stregkode,
                    Modelnr = item.Modelnr,
                    Beskrivelse = item.Beskrivelse,
                    MiniAntal = antal,
                    Pris = pris,
                    RabatIKr = TryParse.ReturnDecimalFromText(item.Price) * antal - pris,
                    StartDato = tbDateFrom.SelectedDate ?? DateTime.Today,
                    SlutDato = tbDateTo.SelectedDate,
                    TilbudId = item.OfferId
                });
                // Clearing DataContext first makes the bindings re-read the same list instance.
                DataContext = null;
                DataContext = varePrisList;
                // Clearing the box and refocusing it readies the page for the next scan.
                textBoxStregkode.Text = "";
                textBoxStregkode.Focus();
            }
            catch (Exception exception)
            {
                // Failures from the lookup or parsing are shown as a message and leave the page
                // open.
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        ///     Giver flyt rundt i inputfelter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            var control = sender as Control;
            var tb = sender as TextBox;

            // In a box named tbDateFrom or tbDateTo, typing "d" and pressing Return puts today's
            // short date in the box.
            if (tb.Name == "tbDateFrom" || tb.Name == "tbDateTo")
                if (e.Key == Key.Return && tb.Text == "d")
                {
                    tb.Text = DateTime.Now.ToShortDateString();
                    return;
                }

            // F1 and F2 are ignored while the barcode box has focus, since that box handles its
            // own keys.
            if (e.Key == Key.Return || (e.Key == Key.F2 && !textBoxStregkode.IsFocused))
            {
                control.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
            else if (e.Key == Key.F1 && !textBoxStregkode.IsFocused)
            {
                control.MoveFocus(new TraversalRequest(FocusNavigationDirection.Previous));
            }
        }

        private void ButtonMenu_Click(object sender, RoutedEventArgs e)
        {
            // Leaves this page for the page registered under the Welcome name.
            Switcher.Switch(nameof(Welcome));
        }

        private void TextBoxSlutDate_KeyDown(object sender, KeyEventArgs e)
        {
            var control = sender as Control;
            // Only Return moves focus on from here.
            if (e.Key == Key.Return)
                control.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        private void DeleteLine()
        {
            // With nothing selected, or a selection that is not a VarePris, the list is left as it
            // is.
            if (listViewItems.SelectedItem is VarePris line)
            {
                // The list is bound through the DataContext, so it is reset to show the change.
                varePrisList.Remove(line);
                DataContext = null;
                DataContext = varePrisList;
            }
        }

        private void ListViewItems_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Delete:
                    // Delete removes the selected line only when lines exist, then returns to the
                    // barcode box for the next scan.
                    if (varePrisList.Count > 0)
                    {
                        DeleteLine();
                        textBoxStregkode.Focus();
                    }

                    break;

                case Key.Return:
                    // Return jumps to the confirm button, but only when there is something to
                    // confirm.
                    if (varePrisList.Count > 0) btnUdfore.Focus();
                    break;
                case Key.F1:
                    textBoxStregkode.Focus();
                    break;
            }
        }

        private void ButtonSletLinje_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the Delete key, the button leaves focus where it is.
            DeleteLine();
        }

        private async void ButtonUdfore_Click(object sender, RoutedEventArgs e)
        {
            // An empty list does nothing, so no empty offer is stored.
            if (varePrisList.Count > 0)
            {
                // count marks the first pass, and offerId holds the new offer's id for all later
                // lines.
                var count = 0;
                var offerId = 0;
                foreach (var s in varePrisList)
                {
                    count++;
                    // The offer is stored on the first pass from the first line's quantity, price
                    // and dates, so one offer per confirmation covers all the lines' items.
                    if (count == 1)
                        try
                        {
                            // The price is written with the invariant culture, so 12.5 is stored
                            // as "12.5" whatever the UI culture is.
                            offerId = await new AddData().OfferAsync(new OfferModel
                            {
                                Quantity = s.MiniAntal,
                                OfferPrice = s.Pris.ToString(CultureInfo.InvariantCulture),
                                StartDate = s.StartDato,
                                EndDate = s.SlutDato
                            });
                            // Refreshes both the ceiling and the id box to the newest stored
                            // offer.
                            tbOfferId.Text = (await GetLastOfferId()).ToString();
                        }
                        catch (Exception exception)
                        {
                            MessageBox.Show(exception.Message);
                        }

                    // If storing failed, offerId is still 0, so the loop stops before any item is
                    // linked. The lines stay listed, so the user can confirm again.
                    if (offerId < 1)
                    {
                        MessageBox.Show("Tilbud blev ikke registreret");
                        return;
                    }

                    // Each line's item is pointed at the shared offer id.
                    await new UpdateData().ItemOfferAsync(s.Id, offerId);
                }

                // Once every item is linked, the lines are dropped and the view is emptied.
                MessageBox.Show("Tilbud blev registreret");
                varePrisList.Clear();
                DataContext = null;
                textBoxStregkode.Focus();
            }
        }

        /// <summary>
        ///     Handle short-cut
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape hides all four calendar panels and ignores any other shortcut.
            if (e.Key == Key.Escape)
            {
                gbDateFrom.Visibility = Visibility.Collapsed;
                gbDateTo.Visibility = Visibility.Collapsed;

                gbDateFrom2.Visibility = Visibility.Collapsed;
                gbDateTo2.Visibility = Visibility.Collapsed;
                return;
            }

            // Ctrl+L opens the language editor for this page.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                if (e.Key == Key.L)
                {
                    var languageView = new View.LanguageView("Tilbud", "Tilbud");
                    languageView.Show();
                }
        }

        private void ListboxAuto_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var listbox = sender as ListBox;
                // Only key presses on an entry of the list named listboxItemAuto are acted on.
                if (e.OriginalSource is ListBoxItem)
                {
                    var element = e.OriginalSource as ListBoxItem;
                    var txt = element.Content as string;

                    if (listbox.Name == "listboxItemAuto")
                    {
                        if (e.Key == Key.Return)
                        {
                            var splitChar = '|'; // varenummer and varenavn is combine with one char
                            // Entries join the item number and name with '|', so "1042|Hammer"
                            // puts "1042" in the barcode box.
                            var splitText = txt.Split(splitChar);
                            textBoxStregkode.Text = splitText[0];
                            textBoxStregkode.Focus();
                            // Hiding the list and clearing its source keeps the next autocomplete
                            // search from showing stale entries.
                            listboxItemAuto.Visibility = Visibility.Hidden;
                            listboxItemAuto.ItemsSource = null;
                        }
                        else if (e.Key == Key.Escape)
                        {
                            listboxItemAuto.Visibility = Visibility.Hidden;
                            listboxItemAuto.ItemsSource = null;
                            textBoxStregkode.Focus();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        ///     Check if key is a char or a number
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxStregVarenr_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The helper gets the key and the list box, and its returned list box replaces the
            // field.
            listboxItemAuto = globalFunctions.TxtBox_PreviewKeyDown(sender, e, listboxItemAuto);
        }

        /// <summary>
        ///     Check if key is a signe
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void TextBoxStregVarenr_TextChanged(object sender, TextChangedEventArgs e)
        {
            // len counts the text after an "s " prefix. "s ham" gives 3 and searches for "ham",
            // while "s " or text without the prefix gives 0 and an empty list.
            var len = 0;
            var txtBox = sender as TextBox;

            if (txtBox.Text.StartsWith("s "))
                len = txtBox.Text.Substring(2, txtBox.Text.Length - 2).Length;

            // The items whose description holds the text after "s " are offered; otherwise the
            // list is hidden.
            listboxItemAuto = globalFunctions.TxtBox_TextChanged(listboxItemAuto, txtBox.Text,
                len > 0 ? await new GetData().ItemNamesAsync(txtBox.Text.Substring(2)) : new List<string>());
        }

        /// <summary>
        /// Both tbOfferId and tbId raise this handler, and it checks the box that raised it.
        /// Writing the ceiling backraises TextChanged again, but that value is not above the
        /// ceiling, so it does not loop.
        /// </summary>
        private void TbOfferId_TextChanged(object sender, TextChangedEventArgs e)
        {
            // If lastOfferId is 40 and 57 is typed, the box is reset to 40 and a message shows the
            // limit.
            var offerIdBox = (TextBox)sender;
            if (TryParse.ReturnIntFromText(offerIdBox.Text) > lastOfferId)
            {
                offerIdBox.Text = lastOfferId.ToString();
                MessageBox.Show("Tilbud id må ikke være > " + lastOfferId.ToString());
            }
        }

        private void BtSearch_Click(object sender, RoutedEventArgs e)
        {
            Search();
        }

        private void TbSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) Search();
        }

        /// <summary>
        /// Finds the item by number or barcode and shows the offer it has now.
        /// </summary>
        private async void Search()
        {
            // Selecting the text lets the next scan overwrite it.
            tbSearch.SelectAll();
            // The boxes are cleared before the lookup, so an item without an offer shows nothing
            // from the previous item.
            DeleteAll();
            var item = await new GetData().ItemByIdentityAsync(tbSearch.Text);
            // An unknown item leaves adjustItemId at 0, and UpdateOffer then refuses to run.
            adjustItemId = item.Id;
            listBox1.ItemsSource = item.Id == 0 ? null : new List<string> { item.Varenr + "|" + item.Stregkode + "|" + item.Beskrivelse };
            if (item.Id == 0)
            {
                MessageBox.Show("Varen findes ikke");
                return;
            }

            // An item with no offer looks up id 0, and an offer whose Id comes back null leaves
            // the cleared boxes empty.
            var offer = await new GetData().OfferByIdAsync(item.OfferId ?? 0);
            if (offer.Id == null) return;
            tbAntal.Text = offer.Quantity.ToString();
            tbPris.Text = offer.OfferPrice;
            tbId.Text = offer.Id.ToString();
            tbDateFrom2.SelectedDate = offer.StartDate;
            tbDateTo2.SelectedDate = offer.EndDate;
        }

        private void DeleteAll()
        {
            // adjustItemId is not reset here, so a following update still targets the last found
            // item.
            tbAntal.Text = "";
            tbId.Text = "";
            tbPris.Text = "";
            tbDateFrom2.Text = "";
            tbDateTo2.Text = "";
        }

        /// <summary>
        /// Gives the found item the offer in the id box. With no id, a quantity makes a new offer
        /// from the boxes, and without one the item's offer is removed.
        /// </summary>
        private async void UpdateOffer()
        {
            // Without a found item, focus goes to the search box instead.
            if (adjustItemId == 0)
            {
                tbSearch.Focus();
                return;
            }

            // Three cases follow. An id in the box is linked as it is. An empty id with a
            // quantity, say 2, creates a new offer first. An empty id without a quantity passes 0
            // on.
            var offerId = TryParse.ReturnIntFromText(tbId.Text);
            if (offerId == 0 && TryParse.ReturnIntFromText(tbAntal.Text) > 0)
            {
                // Here the price text is passed exactly as typed.
                offerId = await new AddData().OfferAsync(new OfferModel
                {
                    Quantity = TryParse.ReturnIntFromText(tbAntal.Text),
                    OfferPrice = tbPris.Text,
                    StartDate = tbDateFrom2.SelectedDate ?? DateTime.Today,
                    EndDate = tbDateTo2.SelectedDate
                });
                // Only the ceiling is refreshed; the id box keeps its old text.
                await GetLastOfferId();
            }

            // The update counts as done only when the store reports success. Otherwise the boxes
            // are kept so the user can try again.
            if (offerId >= 0 && await new UpdateData().ItemOfferAsync(adjustItemId, offerId))
            {
                MessageBox.Show("Tilbud blev opdateret");
                DeleteAll();
                tbSearch.Focus();
            }
            else
            {
                MessageBox.Show("Tilbud blev ikke opdateret");
            }
        }

        private void Update_Click(object sender, RoutedEventArgs e)
        {
            UpdateOffer();
        }

        private void TiludRegulering_Loaded(object sender, RoutedEventArgs e)
        {
            // The adjustment area starts with focus in its search box.
            tbSearch.Focus();
        }

        private void BtDateFrom_Click(object sender, RoutedEventArgs e)
        {
            // The panel stays shown until a date is picked or Escape hides it.
            gbDateFrom.Visibility = Visibility.Visible;
        }

        private void BtDateFrom2_Click(object sender, RoutedEventArgs e)
        {
            gbDateFrom2.Visibility = Visibility.Visible;
        }

        private void CalendarFrom_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // The picker takes the date itself, so no text has to be cut or parsed; a cleared
            // selection clears it.
            tbDateFrom.SelectedDate = calendarFrom.SelectedDate;
            // After a date is picked, the panel closes and focus returns to its picker, so typing
            // can go on.
            gbDateFrom.Visibility = Visibility.Collapsed;
            tbDateFrom.Focus();
        }

        private void BtDateTo_Click(object sender, RoutedEventArgs e)
        {
            gbDateTo.Visibility = Visibility.Visible;
        }

        private void CalendarTo_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same as the start date: the picked date goes to the picker, and a cleared selection
            // clears it.
            tbDateTo.SelectedDate = calendarTo.SelectedDate;
            gbDateTo.Visibility = Visibility.Collapsed;
            tbDateTo.Focus();
        }

        private void CalendarFrom2_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // The adjustment area's pickers follow the same pattern as the new-offer pickers.
            tbDateFrom2.SelectedDate = calendarFrom2.SelectedDate;
            gbDateFrom2.Visibility = Visibility.Collapsed;
            tbDateFrom2.Focus();
        }

        private void BtDateTo2_Click(object sender, RoutedEventArgs e)
        {
            gbDateTo2.Visibility = Visibility.Visible;
        }

        private void CalendarTo2_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Sets the end date of the offer that the adjustment area edits.
            tbDateTo2.SelectedDate = calendarTo2.SelectedDate;
            gbDateTo2.Visibility = Visibility.Collapsed;
            tbDateTo2.Focus();
        }

        private void ButtonIndseat_Click(object sender, RoutedEventArgs e)
        {
            // Adds the line just as Return in the barcode box does.
            InsertLine();
        }

        #region ISwitchable Members

        /// <summary>
        /// The state passed when switching to this page is ignored.
        /// </summary>
        public void UtilizeState(object state)
        {
        }

        #endregion
    }
}
