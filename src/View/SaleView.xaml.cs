/*
 * A WPF point-of-sale sale screen that holds the current sale lines, the customer and the export
 * flag, and talks to payment terminals and other screens through Messenger. The constructor
 * creates the data helpers and empty models, registers the message handlers, then starts
 * LoadDataAsync, which shapes the screen from company settings and user rights, draws the touch
 * menus, checks the cash-count state and loads the two special items. Incoming messages open a
 * saved order, switch tab, move a table or start a transaction. The property setters notify
 * bindings through OnPropertyChanged, and the SaleItemsList getter also re-enables buttons from
 * the line count each time it is read.
 */
using Dapper;
using DrawingImage = System.Drawing.Image;
using MaterialDesignThemes.Wpf;
using Ixbenix.Dankort;
using Ixbenix.FlatPayApi;
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Models.Fiskaly;
using Ixbenix.Models.SAFT;
using Ixbenix.Repository;
using Ixbenix.Services;
using Ixbenix.Services.PosPlus;
using Ixbenix.View.DialogBox;
using Ixbenix.View.Terminals;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Verifone.Vim.Api;
using Verifone.Vim.Api.DeviceRequests.Display;
using Verifone.Vim.Api.Results;

namespace Ixbenix.View
{
    /// <summary>
    /// Interaction logic for SaleView.xaml
    /// </summary>
    public partial class SaleView : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so its value is shared by every SaleView instance rather than kept per screen.
        /// </summary>
        static bool isRegistered;
        public CustomerModel Customer { get; set; }
        private AddData _addData;
        private GetData _getData;
        private UpdateData _updateData;
        private DeleteData _deleteData;
        private MobilePayQRView mobilePayQRView = new MobilePayQRView();
        private EventModel eventModel;
        private DBConnection dbconnection = new DBConnection();
        private GlobalFunctions globalFunctions = new GlobalFunctions();
        private MediaPlayer mediaPlayer;
        private readonly PosPlusApi _posPlusApi;
        private bool tbtxtFocus = true;
        /// <summary>
        /// The display object is built from the configured port name at field initialisation, but
        /// LoadDataAsync clears it only when that name starts with "COM".
        /// </summary>
        private RADWAG_Weight ledDisplay = new RADWAG_Weight(GlobalInfo.CompanyInfo.SerialPortOfLED);
        private PointWareEkspedient pointWare = new PointWareEkspedient();
        private Dictionary<int, string> TableDictionary = new Dictionary<int, string>();
        public string xmlFile = @"D:\myXmlFile.xml";
        private CustomerDisplayView customerDisplay;
        private bool changeFromUpdateBTN;
        private int touchHeaderId;
        private TextBox focusedControl;
        private List<TouchHeaderModel> TouchHeadersList;
        private List<SaleLineModel> TableItems = new List<SaleLineModel>();
        private ObservableCollection<SaleLineModel> saleItemsList;
        private bool _showPrice;
        private SaleLineModel _selectedItem;
        public string searchText;
        public bool isExportInvoice;
        private FlatPayConnectApiClient flatPayConnectApiClient = new FlatPayConnectApiClient();
        private FlatPayConnectTransactionRequestModel flatPayConnectTransactionRequestModel = new FlatPayConnectTransactionRequestModel();
        private CustomerModel customer;
        private string _DankortAnswer;
        private Visibility serviceButtonsVisibility = Visibility.Collapsed;
        /// <summary>
        /// LoadDataAsync creates this file empty when it does not exist yet; an exception from that
        /// step is caught so loading carries on.
        /// </summary>
        private string jsonSale = @"D:\Sale.json";
        private Dictionary<string, string> messageName = new Dictionary<string, string>();
        private List<int> tablesHasItems = new List<int>();
        private int posPlusSaleHeaderId;
        DateTime invoiceDate;


        public SaleView()
        {
            try
            {
                InitializeComponent();
                _addData = new AddData();
                _getData = new GetData();
                _updateData = new UpdateData();
                _deleteData = new DeleteData();
                mediaPlayer = new MediaPlayer();
                FiskalyTransaction = new FiskalyModel();
                saleItemsList = new ObservableCollection<SaleLineModel>();
                // The property setter raises PropertyChanged for the new collection, while the
                // field assignment above only gives the getter a non-null list to count.
                SaleItemsList = new ObservableCollection<SaleLineModel>();
                customer = new CustomerModel();
                Customer = new CustomerModel();
                _selectedItem = new SaleLineModel();
                // The SelectedItem setter unsubscribes from the current _selectedItem before
                // replacing it, so _selectedItem must already be non-null, which the line above
                // guarantees.
                SelectedItem = new SaleLineModel();
				// The flag is static, so only one SaleView at a time subscribes
				// StartTransactionOnMessage, and one "StartTransAction" message starts one
				// transaction; Leave frees it for the next sale screen.
				if (!isRegistered)
				{
					Messenger.Register<string>(this,StartTransactionOnMessage);
					isRegistered = true;
				}
				
                // Verifone P400 results, failures and display requests arrive as typed messages,
                // so each handler receives only its own message type.
                Messenger.Register<TransactionResult>(this, GetVerifoneP400TransactionResult);
                Messenger.Register<TransactionFailureResult>(this, GetVerifoneP400TransactionFailureResult);
                Messenger.Register<DisplayRequestData>(this, GetVerifoneP400DisplayRequest);
                // A saved order arrives as a dictionary whose key is the line list and whose value
                // is the header; OpenOrder reads only the first pair.
                Messenger.Register<Dictionary<List<SaleLineModel>, SaleHeaderModel>>(this, OpenOrder);
                // ChangeTab, MoveTableToAnotherTable and StartTransactionOnMessage all receive
                // every string message. Each handler acts only on the text it recognises and
                // ignores the rest.
                Messenger.Register<string>(this,ChangeTab);
                Messenger.Register<string>(this,MoveTableToAnotherTable);
                // A constructor cannot await, so loading runs unawaited; the continuation runs
                // only when the task faults and shows the inner exception's message in a dialog on
                // the UI thread through the Dispatcher.
                LoadDataAsync().ContinueWith(t => Dispatcher.Invoke(() => new MessageBoxCustom(t.Exception.InnerException.Message, MessageType.Error).ShowDialog()), TaskContinuationOptions.OnlyOnFaulted);
                // The PosPlus client exists only for Sweden, so _posPlusApi stays null for every
                // other country; being readonly, it can only be set here.
                if (GlobalInfo.CompanyInfo.CountryId == (int)Enums.SupportedCountries.Sweden)
                {
                    _posPlusApi = new PosPlusApi();
                }
            }
            catch (Exception)
            { }

        }
        /// <summary>
        /// For the message "ClickOnDistinationTable_12" the suffix parses to 12, and the first
        /// child button named "bt12" is passed to TableClick with false; if no button matches,
        /// nothing happens.
        /// </summary>
        private async void MoveTableToAnotherTable(string input)
        {
            if (input.StartsWith("ClickOnDistinationTable_"))
            {
                foreach (Button button in ListBoxItems.Children)
                {
                    int id = TryParse.ReturnIntFromText(input.Substring(("ClickOnDistinationTable_").Length));
                    if (button.Name == ("bt" + id))
                    {
                        await TableClick(button, false);
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Work starts on a thread-pool thread; everything that touches controls is marshalled
        /// through Dispatcher.Invoke, and awaiting the Task returned by the async lambda makes this
        /// method finish only after the whole UI setup has run.
        /// </summary>
        public async Task<bool> LoadDataAsync()
        {
            return await Task.Run(async () =>
            {
                // Only Yomani terminals get a watcher. It raises OnYomaniAnswerChanged whenever
                // svar.txt in the PointWare folder is written or changed.
                if (GlobalInfo.CompanyInfo.TerminalId == (int)Common.SupportedTerminals.Verifone_VX820_Yomani)
                {
                    // Keeping the watcher in the yomaniWatcher field means the view holds a
                    // reference to it after this lambda returns.
                    var watcher = yomaniWatcher = new FileSystemWatcher
                    {
                        Path = GlobalInfo.VeriFonePointWareFolder,

                        NotifyFilter = NotifyFilters.LastWrite
                                   | NotifyFilters.FileName
                                   | NotifyFilters.DirectoryName
                                   | NotifyFilters.LastAccess,

                        Filter = ("svar.txt"),
                    };
                    watcher.Changed += OnYomaniAnswerChanged;
                    watcher.EnableRaisingEvents = true;
                }
                await this.Dispatcher.Invoke(async () =>
                {
                    tbInput.Focus();
                    SetGridWidthFromProperties();
                    if (!GlobalInfo.CompanyInfo.IsRounding)
                    {
                        TextBlockTotalIkkeAfrund.Visibility = Visibility.Hidden;
                        tbTotalIkkeAfrund.Visibility = Visibility.Hidden;
                    }

                    // When the value is null, neither branch runs and the label keeps its XAML
                    // visibility.
                    if (GlobalInfo.CompanyInfo?.Omsatning == true)
                    {
                        LabelPengIKassen.Visibility = Visibility.Visible;
                    }
                    else if (GlobalInfo.CompanyInfo?.Omsatning == false)
                    {
                        LabelPengIKassen.Visibility = Visibility.Hidden;
                    }

                    if (!GlobalInfo.CompanyInfo.Tax)
                    {
                        tbSubTotalNetto.Visibility = Visibility.Hidden;
                        TextBoxMoms.Visibility = Visibility.Hidden;
                    }
                    if (GlobalInfo.CompanyInfo.Type)
                    {
                        ServiceButtonsVisibility = Visibility.Visible;
                    }

                    // Tab1, Tab2 and Tab3 of the Sale entry in the user rights enable the sale,
                    // search and order tabs in that order.
                    if (!GlobalInfo.UserRights.FirstOrDefault(x => x.MenuName == MainWindow.PosMenu.Sale.ToString()).Tab1)
                    {
                        TabItemSale.IsEnabled = false;
                    }
                    if (!GlobalInfo.UserRights.FirstOrDefault(x => x.MenuName == MainWindow.PosMenu.Sale.ToString()).Tab2)
                    {
                        TabItemSearch.IsEnabled = false;
                    }
                    if (!GlobalInfo.UserRights.FirstOrDefault(x => x.MenuName == MainWindow.PosMenu.Sale.ToString()).Tab3)
                    {
                        TabItemOrder.IsEnabled = false;
                    }
                    checkBoxAllItem.IsChecked = true;
                    if (GlobalInfo.CompanyInfo.ShowCustomerDisplay)
                    {
                        // Any open window named "CustomerDisp" is closed first, so loading again
                        // does not leave two customer displays; the new display binds its list to
                        // the same SaleItemsList collection and so mirrors the sale lines.
                        Window w = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.Name.Equals("CustomerDisp"));
                        w?.Close();
                        customerDisplay = new CustomerDisplayView();
                        customerDisplay.listViewItems.DataContext = SaleItemsList;
                        customerDisplay.Show();
                    }

                    // Totals and payment fields start collapsed, whatever visibility the earlier
                    // settings chose.
                    TextBlockSubTotalNetto.Visibility = Visibility.Collapsed;
                    TextBlockTilbage.Visibility = Visibility.Collapsed;

                    TextBlockKontant.Visibility = Visibility.Collapsed;
                    TextBlockDankort.Visibility = Visibility.Collapsed;
                    TextBlockGaveKort.Visibility = Visibility.Collapsed;
                    TextBlockKredit.Visibility = Visibility.Collapsed;

                    tbSubTotalNetto.Visibility = Visibility.Collapsed;
                    LabTilbagB.Visibility = Visibility.Collapsed;

                    textBoxKontant.Visibility = Visibility.Collapsed;
                    textBoxDankort.Visibility = Visibility.Collapsed;
                    tbKreditTotal.Visibility = Visibility.Collapsed;
                    SearchItemsList = new ObservableCollection<SaleLineModel>();
                    if (!GlobalInfo.IsResizeWindowEnable())
                    {
                        topGridSplitter.Visibility = Visibility.Collapsed;
                        mainGridSplitter.Visibility = Visibility.Collapsed;
                        bottomGridSplitter.Visibility = Visibility.Collapsed;
                    }
                    if (GlobalInfo.CompanyInfo.SerialPortOfLED.StartsWith("COM"))
                    {
                        ledDisplay.clearDisplay();
                    }
                    messageName = await Helper.Language.GetUserLanguage(this,$"{Models.Language.LanguageForm.kasse}", $"");

                    // DrawTouchHeaders fills TouchHeadersList; the lines drawn are those of the
                    // first header with Show set, and only when its Id is above 0.
                    await DrawTouchHeaders();

                    if (TouchHeadersList?.Count > 0)
                    {
                        if (TouchHeadersList.FirstOrDefault(x => x.Show)?.Id > 0)
                        {
                            await DrawTouchLines(TouchHeadersList.FirstOrDefault(x => x.Show).Id);
                        }
                    }
                    // With fewer than two visible headers the header menu is hidden, since there
                    // is nothing to switch between.
                    if (TouchHeadersList.Where(x => x.Show).Count() < 2)
                    {
                        GMenu.Visibility = Visibility.Collapsed;

                    }

                    // When the status check returns false, the sale and X-print buttons stay
                    // disabled and the start amount is not loaded.
                    if (await _getData.KasseAfstemningStatusAsync())
                    {
                        await PengIkassen();
                        LabelStartBelob.Text = TryParse.NumberFormat((await _getData.KasseAfstemningTableAsync()).StartBelob);
                    }
                    else
                    {
                        btnSale.IsEnabled = false;
                        btnPrintX.IsEnabled = false;
                    }
                    ItemModel item = await _getData.ItemByIdentityAsync(MainWindow.Divers.ToString() ?? "");
                    DiversItem = new SaleLineModel(item);

                    ItemModel offerItem = await _getData.ItemByIdentityAsync(MainWindow.Offer.ToString() ?? "");
                    Offer = new ObservableCollection<ItemModel>();
                    Offer.Add(offerItem);

                    // DataContext is set only after the lists and items above are ready, so
                    // bindings resolve against this view's filled properties.
                    this.DataContext = this;
                    // ShowPrice raises a change only when the value differs, and the field
                    // defaults to false, so this notifies the bindings.
                    ShowPrice = true;

                    try
                    {
                        if (!File.Exists(jsonSale))
                        {
                            File.Create(jsonSale).Dispose();
                        }
                    }
                    catch (Exception) { }
                    // Old Fiskaly transactions are cancelled before the function-dependent
                    // handlers and controls below are enabled.
                    await FiskalyCancelOldTransaction();
                    // Special price level messages are received only when the
                    // SpecialPriceAutoChange function is shown.
                    if (GlobalInfo.FunctionsList?.FirstOrDefault(x => x.Name == "SpecialPriceAutoChange")?.Show == true)
                    {
                        Messenger.Register<int>(this, GetSpecialPriceLevel);
                    }
                    if (GlobalInfo.FunctionsList?.FirstOrDefault(x => x.Name == "Export")?.Show == true)
                    {
                        CheckBoxIsExportInvoice.Visibility = Visibility.Visible;
                    }
                });
                return true;
            });
        }
        /// <summary>
        /// Clears the current lines, loads the customer from the header's CustomerId, copies the
        /// export flag, adds each line of the first list, and then recalculates totals.
        /// </summary>
        private async void OpenOrder(Dictionary<List<SaleLineModel>, SaleHeaderModel> order)
        {
            SaleItemsList.Clear();
            GetCustomer(order.Values.FirstOrDefault().CustomerId.ToString() ?? "");
            // The IsExportInvoice setter calls OnExportChange, which runs here before the order's
            // lines are added.
            IsExportInvoice = order.Values.FirstOrDefault().Export;
            foreach (SaleLineModel item in order.Keys.FirstOrDefault())
            {
                SaleItemsList.Add(item);
            }
            await UpdateTotalPrice();
        }
        private void ChangeTab(string tabItem)
        {
            if (tabItem == "TabItemSale")
            {
                SaleTabControl.SelectedValue = TabItemSale;
            }
        }
		/// <summary>
		/// Only the exact text "StartTransAction" starts the open-order transaction; any other
		/// string is ignored.
		/// </summary>
		private async void StartTransactionOnMessage(string action)
        {
            if(action== "StartTransAction")
            {
				await StartTransactionOnOpenOrder();
			}
        }
        /// <summary>
        /// Static, so the value is shared by every SaleView instance.
        /// </summary>
        private static decimal GlobalTotal
        {
            get; set;
        }
        public FiskalyModel FiskalyTransaction { get; set; }

        public ObservableCollection<SaleLineModel> SearchItemsList { get; set; }

        /// <summary>
        /// Each read also sets button states from the line count, with null treated as empty: with
        /// three lines the thermal, A4 and email buttons are disabled and discount, comment, update
        /// and save are enabled; an empty list reverses this. The null check on btnThermalPrinter
        /// skips this while the controls do not exist yet.
        /// </summary>
        public ObservableCollection<SaleLineModel> SaleItemsList
        {
            get
            {
                if (btnThermalPrinter != null)
                {
                    btnThermalPrinter.IsEnabled = saleItemsList != null ? saleItemsList.Count == 0 : true;
                    btnPrintA4One.IsEnabled = saleItemsList != null ? saleItemsList.Count == 0 : true;
                    btnEmail.IsEnabled = saleItemsList != null ? saleItemsList.Count == 0 : true;
                    btnDicount.IsEnabled = saleItemsList != null ? saleItemsList.Count > 0 : false;
                    btnSaleComment.IsEnabled = saleItemsList != null ? saleItemsList.Count > 0 : false;
                    btnUpdateLines.IsEnabled = saleItemsList != null ? saleItemsList.Count > 0 : false;
                    btnSaveAll.IsEnabled = saleItemsList != null ? saleItemsList.Count > 0 : false;
                }
                return saleItemsList;
            }

            set
            {
                // A null assignment is ignored, so the previous collection and its bindings stay
                // in place.
                if (value is null) { return; }
                saleItemsList = value;
                OnPropertyChanged();
            }
        }
        public Visibility ServiceButtonsVisibility
        {
            get { return serviceButtonsVisibility; }
            set { serviceButtonsVisibility = value; OnPropertyChanged(); }
        }
        private SaleLineModel DiversItem { get; set; }
        private ObservableCollection<ItemModel> Offer { get; set; }
        public bool ShowPrice
        {
            get
            {
                return _showPrice;
            }

            set
            {
                if (_showPrice != value)
                {
                    _showPrice = value;
                    OnPropertyChanged();
                }
            }
        }
        public SaleLineModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                if (value is null) { return; }
                _selectedItem.PropertyChanged -= ChildObjectValueChanged;

                _selectedItem = value;

                _selectedItem.PropertyChanged += ChildObjectValueChanged;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// For "12|Name" the text before the first '|' is parsed to 12 and GetCustomer loads that
        /// customer; text without '|' is stored without a lookup, and the property change is raised
        /// in every case.
        /// </summary>
        public string SearchText
        {
            get
            {
                return searchText;
            }
            set
            {
                // Blank or whitespace input is stored as an empty string and resets Customer to a
                // new empty model, sold at the normal price level.
                searchText = string.IsNullOrWhiteSpace(value) ? string.Empty : value;
                if (string.IsNullOrWhiteSpace(value))
                {
                    Customer = new CustomerModel();
                    GlobalInfo.SpecialPriceLevel = 0;
                }
                else if (searchText.Contains("|"))
                {
                    var id = TryParse.ReturnIntFromText(SearchText.Split('|')[0]);
                    GetCustomer(id.ToString() ?? "");
                }
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Every assignment calls OnExportChange, even when the value is unchanged, and does so
        /// before the property change is raised.
        /// </summary>
        public bool IsExportInvoice
        {
            get
            {
                return isExportInvoice;
            }
            set
            {
                isExportInvoice = value;
                OnExportChange();
                OnPropertyChanged();
            }
        }
    }
}
