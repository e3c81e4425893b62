/*
 * Holds application-wide state in one static class: the signed-in user and rights, company and tax
 * data, default file paths, payment, terminal and fiscal settings, and UI status values, plus a
 * few general helpers. Values shown on screen are mostly backed by private fields whose setters
 * raise StaticPropertyChanged so static bindings refresh; the rest are plain auto-properties. No
 * load order is enforced: properties without an initializer stay null or zero until other code
 * assigns them. The helpers restart the touch keyboard, search the visual tree, read a resize
 * switch from app config and turn a list into a DataTable.
 */
using Ixbenix.ActivateComputerWebService;
using Ixbenix.Common;
using Ixbenix.DBModels;
using Ixbenix.Enums;
using Ixbenix.Models;
using Ixbenix.Models.FlatPay;
using Ixbenix.Models.Fiskaly;
using Ixbenix.Models.Mobilepay;
using Ixbenix.Models.PosPlus;
using Ixbenix.Models.SAFT;
using Ixbenix.Models.VexelPay;
using Ixbenix.Models.WordPress;
using Ixbenix.View;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ixbenix.Helper
{
    public static class GlobalInfo
    {

        private static string fuldnavn;
        private static string internetConnectionIcon;
        public static bool IsGetAllInfoDone = false;
        public static int KeyUpWaitingTime = 400;
        /// <summary>
        /// Follows the file-dialog filter format: the label comes before the bar and the patterns
        /// after it, separated by semicolons.
        /// </summary>
        public static readonly string DialogFilter = "Image files (*.jpg, *.jpeg, *.png) | *.jpg; *.jpeg; *.png";
        public static List<ItemTouchModel> TouchLineList = new List<ItemTouchModel>();
        /// <summary>
        /// Has no initializer and stays null until assigned; the decimal-format converters read
        /// CompanyInfo.DecimalPlace in their static initializers and the format extension in its
        /// constructor, so it must be set before any of them is first used.
        /// </summary>
        public static CompanyModel CompanyInfo;
        private static int _PurchaseItemCount;
        private static decimal _PurchaseAmount;
        private static int _PurchaseInvoiceCount;
        private static string _AntalVare;
        private static string _AntalBilag;
        private static string _Belob;
        private static bool _ExportInvoice;
        private static int _SpecialPriceLevel = 0;
        private static List<TerminalModel> _Terminals;
        private static List<VerifoneP400AdminFunctionModel> _VerifoneP400AdminFunctions;

        /// <summary>
        /// Plain auto-properties like this one raise no change notification, so a binding shows the
        /// value present when it was read and does not refresh on later sets.
        /// </summary>
        public static string Username
        {
            get;
            set;
        }
        /// <summary>
        /// Stores the value and then raises StaticPropertyChanged with the property's name; there
        /// is no equality check, so assigning the same name again still notifies every listener.
        /// </summary>
        public static string Fuldnavn
        {
            get => fuldnavn; set
            {
                fuldnavn = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(Fuldnavn)));
            }
        }

        public static List<UserRightModel> UserRights
        {
            get;
            set;
        }
        public static string InternetConnectionIcon
        {
            get => internetConnectionIcon; set
            {
                internetConnectionIcon = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(InternetConnectionIcon)));
            }
        }
        public static int UserId
        {
            get;
            set;
        }
        public static string Userlanguage
        {
            get;
            set;
        }
        public static List<string> CustomerNameList
        {
            get;
            set;
        }
        public static List<string> SupplierNameList
        {
            get;
            set;
        }
        public static List<string> GroupNameList
        {
            get;
            set;
        }
        public static List<string> UserListString
        {
            get;
            set;
        }
        public static Dictionary<string, string> CountryLanguage
        {
            get;
            set;
        }
        public static List<FunctionLineModel> FunctionsList
        {
            get;
            set;
        }
        public static List<TaxModel> Taxs
        {
            get;
            set;
        }
        public static string Version
        {
            get;
            set;
        }
        public static int ComputerId
        {
            get;
            set;
        }
        public static bool IsTssComputer
        {
            get;
            set;
        }
        public static string ImgOpenClose
        {
            get;
            set;
        }
        public static string Server
        {
            get;
            set;
        }
        public static bool VisKredit
        {
            get;
            set;
        }
        public static string EvmeBexName { get; set; } = "EvmeBex";
        public static string EvmeBexPosName
        {
            get;
            set;
        } = "EvmeBexPos";

        /// <summary>
        /// Defaults to the same text as EvmeBexPosName until it is set elsewhere.
        /// </summary>
        public static string EcrId
        {
            get;
            set;
        } = "EvmeBexPos";
        /// <summary>
        /// Default folder paths end in a backslash so a file name can be appended directly; the
        /// data and certificate folders default under a different root from the other EvmeBex
        /// paths.
        /// </summary>
        public static string EvmeBexDataFolder { get; set; } = "c:\\livetecpos\\Data\\";
        public static string EvmeBexLogFilePath { get; set; } = @"c:\evmebexpos\Data\log.csv";
        public static string EvmeBexFolder { get; set; } = @"c:\evmebexpos\";
        public static string EvmeBexPdfPath { get; set; } = @"c:\evmebexpos\pdf\";
        public static string EvmeBexIconPath { get; set; } = @"c:\evmebexpos\Images\logo.ico";
        public static string EvmeBexPurchasePath { get; set; } = @"c:\evmebexpos\Data\Purchase\";
        public static string EvmeBexDalPath { get; set; } = @"c:\evmebexpos\Data\dal.lic";
        /// <summary>
        /// Computed once when the class is first used, from the current user's desktop folder, with
        /// a trailing backslash added.
        /// </summary>
        public static string Desktop { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\";
        public static string ImageExtn { get; set; } = ".png";
        /// <summary>
        /// The VeriFone command and reply paths are separate strings, so changing
        /// VeriFonePointWareFolder leaves these two full paths unchanged.
        /// </summary>
        public static string VeriFoneSvarFile { get; set; } = @"C:\tmp\PWEtrayTest\svar.txt";
        public static string VeriFoneKommandoFile { get; set; } = @"c:\tmp\PWEtrayTest\kommando.txt";
        public static string VeriFonePointWareFolder { get; set; } = @"c:\tmp\PWEtrayTest\";
        public static string VeriFonePointWareInvoiceFolder { get; set; } = @"c:\tmp\PWEtrayTest\";
        public static string EvmeBexCertificatePath { get; set; } = "c:\\livetecpos\\Data\\Certificate\\";

        /// <summary>
        /// Starts as an empty list even though the type is marked nullable, so readers see null
        /// only if code assigns it.
        /// </summary>
        public static List<string>? VarenrStegkodeModelnr = new List<string>();
        public static FiskalySettingModel FiskalySetting { get; set; } = new FiskalySettingModel();
        public static List<UserControlModel> UserControlsCache { get; set; } = new List<UserControlModel>();

        public static List<CountryModel> Countries { get; set; } = new List<CountryModel>();
        public static string DateOnlyFormat { get; set; } = "dd-MM-yyyy";
        /// <summary>
        /// These one-line properties follow the same store-then-notify pattern as Fuldnavn.
        /// </summary>
        public static string AntalVare { get => _AntalVare; set { _AntalVare = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(AntalVare))); } }
        public static string AntalBilag { get => _AntalBilag; set { _AntalBilag = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(AntalBilag))); } }
        public static string Belob { get => _Belob; set { _Belob = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(Belob))); } }
        public static int SpecialPriceLevel { get => _SpecialPriceLevel; set { _SpecialPriceLevel = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(SpecialPriceLevel))); } }
        public delegate void SpecialPriceChange(int SpecialPrice);
        /// <summary>
        /// Raised only from the ExportInvoice setter, after the property change notification.
        /// </summary>
        public static event ExportChange OnChangeExport;
        public delegate void ExportChange(bool export);
        private static List<CurrencyModel> _CurrencyList = new List<CurrencyModel>();
        /// <summary>
        /// WPF binds to static properties by looking for an event with exactly this name and
        /// handler type; the sender passed is null because there is no instance.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;
        public static UserListClass UsersRights { get; set; }
        public static int PurchaseItemCount { get => _PurchaseItemCount; set { _PurchaseItemCount = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(PurchaseItemCount))); } }
        public static decimal PurchaseAmount { get => _PurchaseAmount; set { _PurchaseAmount = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(PurchaseAmount))); } }
        public static int PurchaseInvoiceCount { get => _PurchaseInvoiceCount; set { _PurchaseInvoiceCount = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(PurchaseInvoiceCount))); } }
        /// <summary>
        /// Notifies bindings, then calls OnChangeExport directly. With no subscriber the delegate
        /// is null, the call throws NullReferenceException and the empty catch absorbs it; an
        /// exception from a subscriber is absorbed the same way, and handlers later in the
        /// invocation list are then skipped.
        /// </summary>
        public static bool ExportInvoice { get => _ExportInvoice; set { _ExportInvoice = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ExportInvoice))); try { OnChangeExport(value); } catch (Exception) { } } }
        /// <summary>
        /// Only assigning a new list raises notification; adding to or removing from the current
        /// list in place does not.
        /// </summary>
        public static List<TerminalModel> Terminals { get => _Terminals; set { _Terminals = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(Terminals))); } }
        public static List<VerifoneP400AdminFunctionModel> VerifoneP400AdminFunctions { get => _VerifoneP400AdminFunctions; set { _VerifoneP400AdminFunctions = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(VerifoneP400AdminFunctions))); } }
        /// <summary>
        /// Reads a field initialized to an empty list, so the getter returns null only after
        /// someone assigns null.
        /// </summary>
        public static List<CurrencyModel> CurrencyList { get => _CurrencyList; set { _CurrencyList = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(CurrencyList))); } }

        private static string evmeBexPosVersion;


        public static string EvmeBexPosVersion
        {
            get => evmeBexPosVersion; set
            {
                evmeBexPosVersion = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(EvmeBexPosVersion)));
            }
        }
        /// <summary>
        /// The backing field is declared below the property; static field initializers still run
        /// before first use, so the getter returns "EvmeBexPos" until it is set.
        /// </summary>
        public static string EvmeBexPosLicense { get => evmeBexPosLicense; set
            {
                evmeBexPosLicense = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(EvmeBexPosLicense)));
            }
        }

        private static string evmeBexPosLicense = "EvmeBexPos";
        private static string title;
        /// <summary>
        /// Starts as the text "None", whereas dailyReportIcon, title and the customer fields start
        /// null or zero.
        /// </summary>
        private static string saleStartEndIcon = "None";
        private static string dailyReportIcon;
        private static string customerName;
        private static int customerId;
        private static bool showDialogBoxProgressBar;
        /// <summary>
        /// Held as a color string in #AARRGGBB form and exposed through CashDrowwerConnectedColor,
        /// which notifies on set.
        /// </summary>
        private static string _CashDrowwerConnectedColor = "#FF696876";

        public static string Title
        {
            get => title; set
            {
                title = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(Title)));
            }
        }
        public static string SaleStartEndIcon
        {
            get => saleStartEndIcon; set
            {
                saleStartEndIcon = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(SaleStartEndIcon)));
            }
        }
        public static string DailyReportIcon
        {
            get => dailyReportIcon; set
            {
                dailyReportIcon = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(DailyReportIcon)));
            }
        }
        public static string CustomerName
        {
            get => customerName; set
            {
                customerName = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(CustomerName)));
            }
        }
        public static int CustomerId
        {
            get => customerId; set
            {
                customerId = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(CustomerId)));
            }
        }
        public static string ConnectionString
        {
            get;
            set;
        }

        public static string EvmeBexUpdatePath { get; set; }

        /// <summary>
        /// Unlike the country and currency lists, this list has no initializer and is null until
        /// assigned.
        /// </summary>
        public static List<string> SpecialPriceList { get; set; }
        public static string OrderTypeContentInCustomerInfo1
        {
            get;
            set;
        }
        public static string OrderTypeContentInCustomerInfo2
        {
            get;
            set;
        }
        public static string OrderTypeContentInCustomerInfo3
        {
            get;
            set;
        }
        public static bool AutoUploadImageToWebSite
        {
            get;
            set;
        }
        public static FlatPayModel FlatPay
        {
            get;
            set;
        }

        public static string FlatPayPortalUserName { get; set; }
        public static string FlatPayPortalPassword { get; set; }

        public static Response FiskalyAuthenticationModel { get; set; }
        public static List<PaymentModel> ActivePayments { get; set; }
        public static string PreviousUserLanguage { get; set; }

        public static bool ShowDialogBoxProgressBar { get => showDialogBoxProgressBar; set { showDialogBoxProgressBar = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(ShowDialogBoxProgressBar))); } }

        /// <summary>
        /// Kills every running TabTip process and then starts TabTip.exe again. Any failure, such
        /// as a process that cannot be killed or an executable that cannot be found, is swallowed,
        /// so the caller cannot tell whether a keyboard appeared.
        /// </summary>
        public static void ShowKeyboard()
        {
            try
            {
                // GetProcessesByName takes the process name without the .exe extension, which is
                // why it differs from the Start argument.
                Process[] keyboards = Process.GetProcessesByName("TabTip");
                foreach (var keyboard in keyboards)
                {
                    keyboard.Kill();
                }
                Process.Start("TabTip.exe");
            }
            catch (Exception)
            {
                //ignored
            }
        }


        /// <summary>
        /// Depth-first search that checks the element itself before its children, so it returns the
        /// outermost ScrollViewer on the first branch that has one, or null if none exists. Before
        /// an element's template is applied it has no visual children and the result is null.
        /// </summary>
        public static DependencyObject GetScrollViewer(DependencyObject o)
        {
            if (o is ScrollViewer)
            {
                return o;
            }

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(o); i++)
            {
                var child = VisualTreeHelper.GetChild(o, i);

                // Stops at the first non-null subtree result; for a panel whose second child holds
                // a ScrollViewer, the first child's subtree is searched fully before the second is
                // reached.
                var result = GetScrollViewer(child);
                if (result is not null)
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Lazy inverse of Where: the predicate runs only when the result is enumerated. For 1, 2,
        /// 3 with x =&gt; x &gt; 1 it yields just 1.
        /// </summary>
        public static IEnumerable<T> ExceptWhere<T>(this IEnumerable<T> source,
                                                        Predicate<T> predicate)
        {
            return source.Where(x => !predicate(x));
        }

        /// <summary>
        /// Defaults to true when EnableResizeWindow is missing or blank. TryParse accepts True or
        /// False in any case; any other text makes it fail and set the out value to false, so a
        /// value like yes turns resizing off rather than keeping the default.
        /// </summary>
        public static bool IsResizeWindowEnable()
        {
            var IsResizeWindowEnable = true;
            var settingValue = ConfigurationManager.AppSettings["EnableResizeWindow"];
            if (!string.IsNullOrWhiteSpace(settingValue))
            {
                bool.TryParse(settingValue, out IsResizeWindowEnable);
            }
            return IsResizeWindowEnable;
        }

        /// <summary>
        /// Builds one column per property that TypeDescriptor reports for the declared type T, not
        /// the runtime type of each item, then adds one row per item in list order. An empty list
        /// gives a table with columns but no rows; a null list throws when the loop starts.
        /// </summary>
        public static DataTable ToDataTable<T>(this List<T> iList)
        {
            DataTable dataTable = new DataTable();
            PropertyDescriptorCollection propertyDescriptorCollection =
                TypeDescriptor.GetProperties(typeof(T));
            for (int i = 0; i < propertyDescriptorCollection.Count; i++)
            {
                PropertyDescriptor propertyDescriptor = propertyDescriptorCollection[i];
                Type type = propertyDescriptor.PropertyType;

                // DataColumn does not accept Nullable<> types, so for example an int? property
                // becomes an int column.
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    type = Nullable.GetUnderlyingType(type);
                }

                dataTable.Columns.Add(propertyDescriptor.Name, type);
            }
            // One array is reused for every item; Rows.Add copies its values into a new row, so
            // later overwrites do not change rows already added.
            object[] values = new object[propertyDescriptorCollection.Count];
            foreach (T iListItem in iList)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = propertyDescriptorCollection[i].GetValue(iListItem);
                }
                dataTable.Rows.Add(values);
            }
            return dataTable;
        }

        public static string CashDrowwerConnectedColor { get => _CashDrowwerConnectedColor; set { _CashDrowwerConnectedColor = value; StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(CashDrowwerConnectedColor))); } }

        /// <summary>
        /// These integration settings have no initializer and are null until assigned elsewhere;
        /// none of them raises change notification.
        /// </summary>
        public static WordPress_Info WordPressInfo { get; set; }
        public static MobilePayBaseInfoModel MobilePayInfo { get; set; }
        public static List<WebServiceDBModel> WordPressWebService { get; set; }
        public static VexelPayModel VexelPayInfo { get; set; }
        public static PosPlusBaseModel PosPlusBaseInfo { get; set; }
        public static List<EventTypeModel> EventTypes { get; set; }
        public static ApplicationKeyModel ApplicationKey { get; set; }
        public static HardwareModel Hardware { get; set; }
    }
}
