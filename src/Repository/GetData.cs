/*
 * Wraps each database read the till makes as one async method that runs a single named stored
 * procedure on the shared data context. Arguments go in as a dictionary of @-named parameters, and
 * some values, such as GlobalInfo.ComputerId, are read from global state at call time rather than
 * taken from the caller. Every method follows the same shape: await the call without resuming on
 * the caller's context, take the first row for a single-item lookup, turn a null result into the
 * method's fallback, and turn any exception into that same fallback. Apart from
 * ComputerByNameAsync, which may run a second procedure, each method makes one call and keeps no
 * state besides the context.
 */
using Ixbenix.DBModels;
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Models.Fiskaly;
using Ixbenix.Models.FlatPay;
using Ixbenix.Models.Mobilepay;
using Ixbenix.Models.PosPlus;
using Ixbenix.Models.SAFT;
using Ixbenix.Models.VexelPay;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ixbenix.Repository
{
    /// <summary>
    /// Reads from the database through stored procedures. A lookup whose result some caller uses
    /// without a null check gives an empty model or list when nothing is found or the call fails;
    /// the others give null.
    /// </summary>
    public class GetData
    {
        /// <summary>
        /// Set once when a GetData is constructed and used by every method. Because it is a field
        /// initializer, an exception from getting the context happens at construction and is not
        /// caught by any method's try block.
        /// </summary>
        private readonly IxbenixDataContext _context = IxbenixDataContextSingleton.Instance.GetContext();

        /// <summary>
        /// Accounting lines of the sales between start and end, one voucher per day.
        /// </summary>
        public async Task<List<AccountCSVModel>> AccountSalesAsIsAsync(DateTime start, DateTime end)
        {
            // Any exception, from the call or from awaiting it, ends in the catch. A caller
            // therefore cannot tell a failed read from a range with no sales, since both give an
            // empty list.
            try
            {
                // Start and end are sent unchanged as @Start and @End. Whether the end bound is
                // inclusive is decided by the procedure.
                var list = await _context.ExecuteStoredProcedureAsync<AccountCSVModel>("Account_GetSalesAsIs", new Dictionary<string, object>
                {
                    { "@Start", start },
                    { "@End", end }
                }).ConfigureAwait(false);
                // A null list becomes an empty one, so callers can loop over the result without a
                // null check.
                return list ?? new List<AccountCSVModel>();
            }
            catch (Exception)
            {
                return new List<AccountCSVModel>();
            }
        }

        /// <summary>
        /// Accounting lines of the daily reports closed between start and end, with the counted
        /// money and its difference, one voucher per report.
        /// </summary>
        public async Task<List<AccountCSVModel>> AccountSalesWithReconciliationAsync(DateTime start, DateTime end)
        {
            try
            {
                // Takes the same parameters and uses the same fallbacks as AccountSalesAsIsAsync.
                // Only the procedure differs, so both methods give rows of the same
                // AccountCSVModel shape.
                var list = await _context.ExecuteStoredProcedureAsync<AccountCSVModel>("Account_GetSalesWithReconciliation", new Dictionary<string, object>
                {
                    { "@Start", start },
                    { "@End", end }
                }).ConfigureAwait(false);
                return list ?? new List<AccountCSVModel>();
            }
            catch (Exception)
            {
                return new List<AccountCSVModel>();
            }
        }

        public async Task<AccountantSentEmailModel> AccountantSentEmailLastRowAsync(DateTime start, DateTime end)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<AccountantSentEmailModel>("AccountantSentEmail_GetLastRow", new Dictionary<string, object>
                {
                    { "@QuarterStart", start },
                    { "@QuarterEnd", end }
                }).ConfigureAwait(false);
                // When several rows come back, only the first is used, so the procedure's ordering
                // decides which row is the "last" one.
                return list?.FirstOrDefault() ?? new AccountantSentEmailModel();
            }
            catch (Exception)
            {
                return new AccountantSentEmailModel();
            }
        }

        /// <summary>
        /// The company with this computer's receipt footer, tax and Bluetooth port.
        /// </summary>
        public async Task<CompanyModel> CompanyByIdAsync(int id)
        {
            try
            {
                // GlobalInfo.ComputerId is read when the call is made, so the computer-specific
                // parts of the result follow whatever id it holds at that moment.
                var list = await _context.ExecuteStoredProcedureAsync<CompanyModel>("CompanyInformation_GetById", new Dictionary<string, object>
                {
                    { "@Id", id },
                    { "@ComputerId", GlobalInfo.ComputerId }
                }).ConfigureAwait(false);
                // An unknown id gives a new CompanyModel whose properties keep their defaults.
                // Callers must check its fields rather than null to tell it from a stored company.
                return list?.FirstOrDefault() ?? new CompanyModel();
            }
            catch (Exception)
            {
                return new CompanyModel();
            }
        }

        public async Task<CompanyModel> CompanyLastRowAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<CompanyModel>("CompanyInformation_GetLastRow").ConfigureAwait(false);
                return list?.FirstOrDefault() ?? new CompanyModel();
            }
            catch (Exception)
            {
                return new CompanyModel();
            }
        }

        /// <summary>
        /// This computer's row, found by its machine name and added when it is missing.
        /// </summary>
        public async Task<ComputerModel> ComputerByNameAsync()
        {
            try
            {
                // One dictionary serves both procedures, because Computer_Add takes the same
                // @ComputerName. The name comes from Environment.MachineName, so a renamed machine
                // is not found by its old row and gets a new row added.
                var parameters = new Dictionary<string, object>
                {
                    { "@ComputerName", Environment.MachineName }
                };
                // The parentheses make ?. apply to the awaited list, so a null list gives a null
                // computer and leads on to the add.
                var computer = (await _context.ExecuteStoredProcedureAsync<ComputerModel>("Computer_GetByName", parameters).ConfigureAwait(false))?.FirstOrDefault();
                if (computer == null)
                {
                    // Reached only when the lookup found nothing. The added row is read back from
                    // Computer_Add's own result, so if that procedure returns no row, computer
                    // stays null.
                    computer = (await _context.ExecuteStoredProcedureAsync<ComputerModel>("Computer_Add", parameters).ConfigureAwait(false))?.FirstOrDefault();
                }
                // If both the lookup and the add give nothing, the caller gets an empty model. An
                // exception from either call ends in the catch with the same empty model.
                return computer ?? new ComputerModel();
            }
            catch (Exception)
            {
                return new ComputerModel();
            }
        }

        /// <summary>
        /// Gives the countries in the procedure's order, or an empty list when there are none or
        /// the read fails.
        /// </summary>
        public async Task<List<CountryModel>> CountriesAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<CountryModel>("Country_Get").ConfigureAwait(false);
                return list ?? new List<CountryModel>();
            }
            catch (Exception)
            {
                return new List<CountryModel>();
            }
        }

        /// <summary>
        /// The receipt texts of the newest company's country.
        /// </summary>
        public async Task<List<CountryLanguageModel>> CountryLanguageAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<CountryLanguageModel>("CountryLanguage_Get").ConfigureAwait(false);
                // No parameter is sent, so which country's texts come back depends only on the
                // data the procedure sees.
                return list ?? new List<CountryLanguageModel>();
            }
            catch (Exception)
            {
                return new List<CountryLanguageModel>();
            }
        }

        /// <summary>
        /// Gives null, not an empty model, both when no customer has the id and when the read
        /// fails. Callers must therefore check for null before use.
        /// </summary>
        public async Task<CustomerModel> CustomerByIdAsync(int id)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<CustomerModel>("Customer_GetById", new Dictionary<string, object>
                {
                    { "@Id", id }
                }).ConfigureAwait(false);
                // FirstOrDefault on an empty list also gives null, so a null list, no matching row
                // and an error all look the same to the caller.
                return list?.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The customer that stands for a restaurant table; null when there is no such table.
        /// </summary>
        public async Task<CustomerModel> CustomerByTableNameAsync(string tableName)
        {
            try
            {
                // The table name is passed unchanged. How it is matched, for example whether case
                // matters, is up to the procedure.
                var list = await _context.ExecuteStoredProcedureAsync<CustomerModel>("Customer_GetByTableName", new Dictionary<string, object>
                {
                    { "@TableName", tableName }
                }).ConfigureAwait(false);
                return list?.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gives the daily report for a reconciliation id, or null when the report is missing or
        /// the read fails.
        /// </summary>
        public async Task<DailyReportModel> DailyReportAsync(int kasseAfstemningId)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<DailyReportModel>("DailyReport_Get", new Dictionary<string, object>
                {
                    { "@KasseAfstemningId", kasseAfstemningId }
                }).ConfigureAwait(false);
                return list?.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// This computer's licence row of the given hardware; added from the given values when there is
        /// none, and a given key (the licence file's) replaces its values.
        /// </summary>
        public async Task<DalModel> DalAsync(DalModel dal)
        {
            // The dal argument is read inside the try, so a null dal throws here and ends in an
            // empty DalModel, the same as a failed call.
            try
            {
                // GlobalInfo.ComputerId ties the row to this computer. The seven values taken from
                // dal are sent on every call, whether or not a row already exists, because the
                // procedure needs them to add a row.
                var list = await _context.ExecuteStoredProcedureAsync<DalModel>("Dal_Get", new Dictionary<string, object>
                {
                    { "@ComputerId", GlobalInfo.ComputerId },
                    { "@MotherboardId", dal.MotherboardId },
                    { "@SerialNumber", dal.SerialNumber },
                    { "@Date", dal.Date },
                    { "@ApplicationIdName", dal.ApplicationIdName },
                    { "@ApplicationKey", dal.ApplicationKey },
                    { "@ApplicationId", dal.ApplicationId },
                    { "@ActivationTypeId", dal.ActivationTypeId }
                }).ConfigureAwait(false);
                // On no row or a failed read, the caller gets an empty DalModel rather than an
                // exception or null.
                return list?.FirstOrDefault() ?? new DalModel();
            }
            catch (Exception)
            {
                return new DalModel();
            }
        }

        /// <summary>
        /// Gives this computer's Dankort settings, or null when it has none or they cannot be read.
        /// </summary>
        public async Task<DankortModel> DankortInfoAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<DankortModel>("DankortInfo_Get", new Dictionary<string, object>
                {
                    { "@ComputerId", GlobalInfo.ComputerId }
                }).ConfigureAwait(false);
                return list?.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The signature of the newest cash transaction, which the next one is signed against;
        /// "" when there is none.
        /// </summary>
        public async Task<string> EventCashTransactionLastSignatureAsync()
        {
            try
            {
                // The procedure returns a single string column, which is read here as a list of
                // strings; only the first string is used.
                var list = await _context.ExecuteStoredProcedureAsync<string>("EventCashTransaction_GetLastSignature").ConfigureAwait(false);
                // A null list, an empty list and a stored null signature all give "", so a caller
                // cannot tell them apart.
                return list?.FirstOrDefault() ?? "";
            }
            catch (Exception)
            {
                // A failed read also gives "", the same result as when there is no transaction.
                return "";
            }
        }

        /// <summary>
        /// Gives the event types, or an empty list when there are none or the read fails.
        /// </summary>
        public async Task<List<EventTypeModel>> EventTypesAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<EventTypeModel>("EventType_Get").ConfigureAwait(false);
                return list ?? new List<EventTypeModel>();
            }
            catch (Exception)
            {
                return new List<EventTypeModel>();
            }
        }

        /// <summary>
        /// The computer's Fiskaly transaction that is still open and linked to no receipt.
        /// </summary>
        public async Task<FiskalyModel> FiskalySaleHeaderAsync(int computerId)
        {
            try
            {
                // The caller's computerId is sent as @PcId instead of GlobalInfo.ComputerId, so
                // the caller chooses which computer's open transaction is read.
                var list = await _context.ExecuteStoredProcedureAsync<FiskalyModel>("Fiskaly_SaleHeader_GetOpen", new Dictionary<string, object>
                {
                    { "@PcId", computerId }
                }).ConfigureAwait(false);
                // Null means either that there is no open transaction or that it could not be
                // read; the two cases are not told apart.
                return list?.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gives the Fiskaly settings of the given computer. An empty model comes back when there
        /// are none or the read fails, so callers can read its properties without a null check.
        /// </summary>
        public async Task<FiskalySettingModel> FiskalySettingAsync(int computerId)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<FiskalySettingModel>("FiskalySetting_Get", new Dictionary<string, object>
                {
                    { "@ComputerId", computerId }
                }).ConfigureAwait(false);
                return list?.FirstOrDefault() ?? new FiskalySettingModel();
            }
            catch (Exception)
            {
                return new FiskalySettingModel();
            }
        }

        /// <summary>
        /// Gives this computer's FlatPay settings, keyed by GlobalInfo.ComputerId at call time. An
        /// empty model comes back when there are none or the read fails.
        /// </summary>
        public async Task<FlatPayModel> FlatPayAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<FlatPayModel>("FlatPay_Get", new Dictionary<string, object>
                {
                    { "@ComputerId", GlobalInfo.ComputerId }
                }).ConfigureAwait(false);
                return list?.FirstOrDefault() ?? new FlatPayModel();
            }
            catch (Exception)
            {
                return new FlatPayModel();
            }
        }

        /// <summary>
        /// Gives the FlatPay record linked to a receipt, or null when the receipt has none or the
        /// read fails.
        /// </summary>
        public async Task<FlatPaySaleHeaderModel> FlatPaySaleHeaderAsync(int saleHeaderId)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<FlatPaySaleHeaderModel>("FlatPay_SaleHeader_GetBySaleHeaderId", new Dictionary<string, object>
                {
                    { "@SaleHeaderId", saleHeaderId }
                }).ConfigureAwait(false);
                return list?.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gives the function lines, or an empty list when there are none or the read fails.
        /// </summary>
        public async Task<List<FunctionLineModel>> FunctionLineAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<FunctionLineModel>("FunctionLine_Get").ConfigureAwait(false);
                return list ?? new List<FunctionLineModel>();
            }
            catch (Exception)
            {
                return new List<FunctionLineModel>();
            }
        }

        /// <summary>
        /// The receipt or order saved last on the computer.
        /// </summary>
        public async Task<SaleHeaderModel> HeaderLastSavedAsync(int computerId)
        {
            try
            {
                // The computerId comes from the caller, not from GlobalInfo, so the last saved
                // receipt of another computer can be read as well.
                var list = await _context.ExecuteStoredProcedureAsync<SaleHeaderModel>("Header_GetLastSaved", new Dictionary<string, object>
                {
                    { "@ComputerId", computerId }
                }).ConfigureAwait(false);
                // Null when nothing has been saved on the computer yet, and also when the read
                // fails.
                return list?.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gives the ImmediateBilag header with this id, read into a SaleHeaderModel, or null when
        /// it is missing or the read fails.
        /// </summary>
        public async Task<SaleHeaderModel> ImmediateBilagHeaderAsync(int id)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<SaleHeaderModel>("ImmediateBilagHeader_GetById", new Dictionary<string, object>
                {
                    { "@Id", id }
                }).ConfigureAwait(false);
                return list?.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gives the lines of an ImmediateBilag header in the same SaleLineModel shape that
        /// SaleLinesAsync gives for receipts. An empty list comes back when there are none or the
        /// read fails.
        /// </summary>
        public async Task<List<SaleLineModel>> ImmediateBilagLinesAsync(int headerId)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<SaleLineModel>("ImmediateBilagLines_Get", new Dictionary<string, object>
                {
                    { "@HeaderId", headerId }
                }).ConfigureAwait(false);
                return list ?? new List<SaleLineModel>();
            }
            catch (Exception)
            {
                return new List<SaleLineModel>();
            }
        }

        /// <summary>
        /// Gives an item by id. A missing item gives a new ItemModel rather than null, so callers
        /// that need to know must check its fields.
        /// </summary>
        public async Task<ItemModel> ItemByIdAsync(int id)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<ItemModel>("Item_GetById", new Dictionary<string, object>
                {
                    { "@Id", id }
                }).ConfigureAwait(false);
                return list?.FirstOrDefault() ?? new ItemModel();
            }
            catch (Exception)
            {
                return new ItemModel();
            }
        }

        /// <summary>
        /// The item with this item number (Varenr) or barcode, given as text; an empty text finds none.
        /// </summary>
        public async Task<ItemModel> ItemByIdentityAsync(string identity)
        {
            try
            {
                // The text is sent as one parameter, and the procedure matches it against either
                // an item number or a barcode.
                var list = await _context.ExecuteStoredProcedureAsync<ItemModel>("Item_GetByIdentity", new Dictionary<string, object>
                {
                    { "@Identity", identity }
                }).ConfigureAwait(false);
                // No match gives an empty ItemModel, the same as a failed read, so this lookup
                // never returns null.
                return list?.FirstOrDefault() ?? new ItemModel();
            }
            catch (Exception)
            {
                return new ItemModel();
            }
        }

        /// <summary>
        /// The amount per payment taken on the computer during the daily report.
        /// </summary>
        public async Task<List<KasseAfstemningPaymentModel>> KasseAfstemningPaymentAsync(int kasseAfstemningId, int computerId)
        {
            try
            {
                // Both ids come from the caller, so this can read a computer other than the one in
                // GlobalInfo.ComputerId.
                var list = await _context.ExecuteStoredProcedureAsync<KasseAfstemningPaymentModel>("KasseAfstemning_GetPayments", new Dictionary<string, object>
                {
                    { "@KasseAfstemningId", kasseAfstemningId },
                    { "@ComputerId", computerId }
                }).ConfigureAwait(false);
                return list ?? new List<KasseAfstemningPaymentModel>();
            }
            catch (Exception)
            {
                return new List<KasseAfstemningPaymentModel>();
            }
        }

        /// <summary>
        /// The daily reports opened on the given day.
        /// </summary>
        public async Task<List<KasseAfstemningSearchModel>> KasseAfstemningSearchAsync(DateTime date)
        {
            try
            {
                // Only the date is sent; how its time of day is treated is decided by the
                // procedure.
                var list = await _context.ExecuteStoredProcedureAsync<KasseAfstemningSearchModel>("KasseAfstemning_Search", new Dictionary<string, object>
                {
                    { "@Date", date }
                }).ConfigureAwait(false);
                return list ?? new List<KasseAfstemningSearchModel>();
            }
            catch (Exception)
            {
                return new List<KasseAfstemningSearchModel>();
            }
        }

        /// <summary>
        /// True while this computer has an open daily report.
        /// </summary>
        public async Task<bool> KasseAfstemningStatusAsync()
        {
            try
            {
                // Runs the same procedure as KasseAfstemningTableAsync but keeps only whether a
                // report is open.
                var list = await _context.ExecuteStoredProcedureAsync<KasseAfstemningTableModel>("KasseAfstemning_GetOpen", new Dictionary<string, object>
                {
                    { "@ComputerId", GlobalInfo.ComputerId }
                }).ConfigureAwait(false);
                // The null-conditional makes the comparison lifted: no row gives null > 0, which
                // is false. Worked example: a row with KasserapportId 7 gives true, a row with 0
                // gives false, and no row gives false.
                return list?.FirstOrDefault()?.KasserapportId > 0;
            }
            catch (Exception)
            {
                // A failed read reports no open report, so an error looks the same to callers as a
                // closed day.
                return false;
            }
        }

        /// <summary>
        /// This computer's open daily report.
        /// </summary>
        public async Task<KasseAfstemningTableModel> KasseAfstemningTableAsync()
        {
            try
            {
                // When no report is open, an empty model comes back instead of null. Callers must
                // look at its fields to tell this case apart, the way KasseAfstemningStatusAsync
                // checks KasserapportId.
                var list = await _context.ExecuteStoredProcedureAsync<KasseAfstemningTableModel>("KasseAfstemning_GetOpen", new Dictionary<string, object>
                {
                    { "@ComputerId", GlobalInfo.ComputerId }
                }).ConfigureAwait(false);
                return list?.FirstOrDefault() ?? new KasseAfstemningTableModel();
            }
            catch (Exception)
            {
                return new KasseAfstemningTableModel();
            }
        }

        /// <summary>
        /// Gives a daily report by id, whether open or closed. An empty model comes back when it is
        /// missing or cannot be read.
        /// </summary>
        public async Task<KasseAfstemningTableModel> KasseAfstemningTableByIdAsync(int id)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<KasseAfstemningTableModel>("KasseAfstemning_GetById", new Dictionary<string, object>
                {
                    { "@Id", id }
                }).ConfigureAwait(false);
                return list?.FirstOrDefault() ?? new KasseAfstemningTableModel();
            }
            catch (Exception)
            {
                return new KasseAfstemningTableModel();
            }
        }

        /// <summary>
        /// The Z-report JSON stored with the daily report, or null.
        /// </summary>
        public async Task<string> KasseAfstemningZReportAsync(int kasseAfstemningId)
        {
            try
            {
                // The JSON comes back as a single string column and is not parsed here.
                var list = await _context.ExecuteStoredProcedureAsync<string>("KasseAfstemning_GetZReport", new Dictionary<string, object>
                {
                    { "@KasseAfstemningId", kasseAfstemningId }
                }).ConfigureAwait(false);
                // Null covers three cases alike: no report, no stored JSON, or a failed read.
                return list?.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gives the MobilePay settings. Unlike FlatPayAsync and VexelPayAsync, no computer id is
        /// sent, so the result does not depend on which computer asks.
        /// </summary>
        public async Task<MobilePayBaseInfoModel> MobilePayAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<MobilePayBaseInfoModel>("MobilePay_Get").ConfigureAwait(false);
                return list?.FirstOrDefault() ?? new MobilePayBaseInfoModel();
            }
            catch (Exception)
            {
                return new MobilePayBaseInfoModel();
            }
        }

        /// <summary>
        /// The coins and bank notes of the company's country.
        /// </summary>
        public async Task<List<MoneyModel>> MoneyByCountryIdAsync()
        {
            try
            {
                // GlobalInfo.CompanyInfo is read inside the try, so any exception from reading it
                // ends in an empty list instead of reaching the caller.
                var list = await _context.ExecuteStoredProcedureAsync<MoneyModel>("Money_GetByCountryId", new Dictionary<string, object>
                {
                    { "@CountryId", GlobalInfo.CompanyInfo.CountryId }
                }).ConfigureAwait(false);
                return list ?? new List<MoneyModel>();
            }
            catch (Exception)
            {
                return new List<MoneyModel>();
            }
        }

        /// <summary>
        /// What the computer took in between openDate and closeDate.
        /// </summary>
        public async Task<MoneyInBoxModel> MoneyInBoxAsync(DateTime openDate, DateTime closeDate, int computerId)
        {
            try
            {
                // The period and the computer both come from the caller; nothing from GlobalInfo
                // is used.
                var list = await _context.ExecuteStoredProcedureAsync<MoneyInBoxModel>("KasseAfstemning_GetMoneyInBox", new Dictionary<string, object>
                {
                    { "@OpenDate", openDate },
                    { "@CloseDate", closeDate },
                    { "@ComputerId", computerId }
                }).ConfigureAwait(false);
                // On no row or a failed read, the caller gets an empty model whose amounts are the
                // model's defaults.
                return list?.FirstOrDefault() ?? new MoneyInBoxModel();
            }
            catch (Exception)
            {
                return new MoneyInBoxModel();
            }
        }

        /// <summary>
        /// The offer while it runs; an empty model otherwise.
        /// </summary>
        public async Task<OfferModel> OfferByIdAsync(int offerId)
        {
            try
            {
                // The offer id is sent as @Id. Whether the offer is running is checked by the
                // procedure, so an offer that is not running looks the same as a missing one.
                var list = await _context.ExecuteStoredProcedureAsync<OfferModel>("Offer_GetById", new Dictionary<string, object>
                {
                    { "@Id", offerId }
                }).ConfigureAwait(false);
                return list?.FirstOrDefault() ?? new OfferModel();
            }
            catch (Exception)
            {
                return new OfferModel();
            }
        }

        /// <summary>
        /// Gives the payment types, or an empty list when there are none or the read fails.
        /// </summary>
        public async Task<List<PaymentModel>> PaymentAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<PaymentModel>("Payment_Get").ConfigureAwait(false);
                return list ?? new List<PaymentModel>();
            }
            catch (Exception)
            {
                return new List<PaymentModel>();
            }
        }

        /// <summary>
        /// Gives the PengOptalingMoney rows of one PengOptaling id, or an empty list when there are
        /// none or the read fails.
        /// </summary>
        public async Task<List<PengOptalingMoneyModel>> PengOptalingMoneyAsync(int pengOptalingId)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<PengOptalingMoneyModel>("PengOptalingMoney_GetByPengOptalingId", new Dictionary<string, object>
                {
                    { "@PengOptalingId", pengOptalingId }
                }).ConfigureAwait(false);
                return list ?? new List<PengOptalingMoneyModel>();
            }
            catch (Exception)
            {
                return new List<PengOptalingMoneyModel>();
            }
        }

        /// <summary>
        /// Gives this computer's PosPlus base settings, keyed by GlobalInfo.ComputerId. An empty
        /// model comes back when there are none or the read fails.
        /// </summary>
        public async Task<PosPlusBaseModel> PosPlusBaseAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<PosPlusBaseModel>("Sweden_PosPlusBase_Get", new Dictionary<string, object>
                {
                    { "@ComputerId", GlobalInfo.ComputerId }
                }).ConfigureAwait(false);
                return list?.FirstOrDefault() ?? new PosPlusBaseModel();
            }
            catch (Exception)
            {
                return new PosPlusBaseModel();
            }
        }

        /// <summary>
        /// Gives the PosPlus record of a receipt. Unlike FlatPaySaleHeaderAsync, it gives an empty
        /// model rather than null when there is none or the read fails.
        /// </summary>
        public async Task<PosPlusSaleHeader> PosPlusSaleHeaderByHeaderIdAsync(int saleHeaderId)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<PosPlusSaleHeader>("Sweden_PosPlus_SaleHeader_GetBySaleHeaderId", new Dictionary<string, object>
                {
                    { "@SaleHeaderId", saleHeaderId }
                }).ConfigureAwait(false);
                return list?.FirstOrDefault() ?? new PosPlusSaleHeader();
            }
            catch (Exception)
            {
                return new PosPlusSaleHeader();
            }
        }

        /// <summary>
        /// Gives a receipt header by id, or null when it is missing or cannot be read.
        /// </summary>
        public async Task<SaleHeaderModel> SaleHeaderAsync(int id)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<SaleHeaderModel>("SaleHeader_GetById", new Dictionary<string, object>
                {
                    { "@Id", id }
                }).ConfigureAwait(false);
                return list?.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The receipt's lines; each Id is the line's own id.
        /// </summary>
        public async Task<List<SaleLineModel>> SaleLinesAsync(int headerId)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<SaleLineModel>("SaleLines_Get", new Dictionary<string, object>
                {
                    { "@HeaderId", headerId }
                }).ConfigureAwait(false);
                // A receipt with no lines and a failed read both give an empty list.
                return list ?? new List<SaleLineModel>();
            }
            catch (Exception)
            {
                return new List<SaleLineModel>();
            }
        }

        /// <summary>
        /// Gives the taxes, or an empty list when there are none or the read fails.
        /// </summary>
        public async Task<List<TaxModel>> TaxsAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<TaxModel>("Tax_Get").ConfigureAwait(false);
                return list ?? new List<TaxModel>();
            }
            catch (Exception)
            {
                return new List<TaxModel>();
            }
        }

        /// <summary>
        /// Gives the terminals, or an empty list when there are none or the read fails.
        /// </summary>
        public async Task<List<TerminalModel>> TerminalsAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<TerminalModel>("Terminal_Get").ConfigureAwait(false);
                return list ?? new List<TerminalModel>();
            }
            catch (Exception)
            {
                return new List<TerminalModel>();
            }
        }

        /// <summary>
        /// Gives the Verifone P400 admin functions, or an empty list when there are none or the
        /// read fails.
        /// </summary>
        public async Task<List<VerifoneP400AdminFunctionModel>> VerifoneP400AdminFunctionAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<VerifoneP400AdminFunctionModel>("VerifoneP400AdminFunction_Get").ConfigureAwait(false);
                return list ?? new List<VerifoneP400AdminFunctionModel>();
            }
            catch (Exception)
            {
                return new List<VerifoneP400AdminFunctionModel>();
            }
        }

        /// <summary>
        /// Gives this computer's VexelPay settings, keyed by GlobalInfo.ComputerId. An empty model
        /// comes back when there are none or the read fails.
        /// </summary>
        public async Task<VexelPayModel> VexelPayAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<VexelPayModel>("VexelPay_Get", new Dictionary<string, object>
                {
                    { "@ComputerId", GlobalInfo.ComputerId }
                }).ConfigureAwait(false);
                return list?.FirstOrDefault() ?? new VexelPayModel();
            }
            catch (Exception)
            {
                return new VexelPayModel();
            }
        }

        /// <summary>
        /// Gives the web service rows, or an empty list when there are none or the read fails.
        /// </summary>
        public async Task<List<WebServiceDBModel>> WordPress_WebServiceAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<WebServiceDBModel>("WP_WebService_Get").ConfigureAwait(false);
                return list ?? new List<WebServiceDBModel>();
            }
            catch (Exception)
            {
                return new List<WebServiceDBModel>();
            }
        }

        /// <summary>
        /// Item groups shown in the web shop that are not sent to it since they last changed.
        /// </summary>
        public async Task<List<GroupModel>> WordPressGroupsNotSentAsync()
        {
            try
            {
                // Nothing here marks the groups as sent, so calling again gives the same groups
                // until something else records them as sent.
                var list = await _context.ExecuteStoredProcedureAsync<GroupModel>("WordPress_VareGruppe_GetNotSent").ConfigureAwait(false);
                return list ?? new List<GroupModel>();
            }
            catch (Exception)
            {
                return new List<GroupModel>();
            }
        }

        /// <summary>
        /// Items shown in the web shop that are not sent to it since they last changed.
        /// </summary>
        public async Task<List<ItemModel>> WordPressItemsNotSentAsync()
        {
            try
            {
                // As with the groups, nothing here marks items as sent, so repeated calls return
                // the same items.
                var list = await _context.ExecuteStoredProcedureAsync<ItemModel>("WordPress_Item_GetNotSent").ConfigureAwait(false);
                return list ?? new List<ItemModel>();
            }
            catch (Exception)
            {
                return new List<ItemModel>();
            }
        }

        /// <summary>
        /// Gives the images of one item, or an empty list when it has none or the read fails.
        /// </summary>
        public async Task<List<ItemImageModel>> ItemImagesAsync(int itemId)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<ItemImageModel>("Item_Image_GetByItemId", new Dictionary<string, object>
                {
                    { "@ItemId", itemId }
                }).ConfigureAwait(false);
                return list ?? new List<ItemImageModel>();
            }
            catch (Exception)
            {
                return new List<ItemImageModel>();
            }
        }

        /// <summary>
        /// The web-shop order numbers already taken into the till; null when they cannot be read.
        /// </summary>
        public async Task<List<string>> WordPressOrderNumbersAsync()
        {
            try
            {
                // The list is returned without a null fallback, unlike the other list reads. A
                // null result can therefore come from the call itself as well as from the catch,
                // and callers must check before use.
                return await _context.ExecuteStoredProcedureAsync<string>("WordPress_Order_GetNumbers").ConfigureAwait(false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The text rows of a screen (its window name) in a language.
        /// </summary>
        public async Task<List<LanguageModel>> LanguageAsync(string window, string userLanguage)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<LanguageModel>("Language_Get", new Dictionary<string, object>
                {
                    { "@Window", window },
                    { "@UserLanguage", userLanguage }
                }).ConfigureAwait(false);
                // An unknown screen or language gives an empty list, so text lookups simply find
                // nothing instead of failing.
                return list ?? new List<LanguageModel>();
            }
            catch (Exception)
            {
                return new List<LanguageModel>();
            }
        }

        /// <summary>
        /// The active user with this user name and password; null when there is none.
        /// </summary>
        public async Task<UserModel> UserByLoginAsync(string userName, string password)
        {
            try
            {
                // The user name and password go to the procedure unchanged, and the match is made
                // there.
                var list = await _context.ExecuteStoredProcedureAsync<UserModel>("LoginInfo_GetByLogin", new Dictionary<string, object>
                {
                    { "@UserName", userName },
                    { "@Password", password }
                }).ConfigureAwait(false);
                // A wrong login and a failed read both give null, so a database error shows up as
                // a refused login.
                return list?.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The stored menu rights of a user.
        /// </summary>
        public async Task<List<UserRightModel>> UserRightsAsync(int userId)
        {
            try
            {
                // Only the rights stored for the user come back. A user with none and a failed
                // read both give an empty list.
                var list = await _context.ExecuteStoredProcedureAsync<UserRightModel>("UserRight_GetByUserId", new Dictionary<string, object>
                {
                    { "@UserId", userId }
                }).ConfigureAwait(false);
                return list ?? new List<UserRightModel>();
            }
            catch (Exception)
            {
                return new List<UserRightModel>();
            }
        }

        /// <summary>
        /// The touch menu's pages, in their order.
        /// </summary>
        public async Task<List<TouchHeaderModel>> TouchHeadersAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<TouchHeaderModel>("TouchHeader_Get").ConfigureAwait(false);
                return list ?? new List<TouchHeaderModel>();
            }
            catch (Exception)
            {
                return new List<TouchHeaderModel>();
            }
        }

        /// <summary>
        /// The item buttons of a touch-menu page, in their order.
        /// </summary>
        public async Task<List<TouchLineModel>> TouchLinesAsync(int touchHeaderId)
        {
            try
            {
                // Gives the buttons of the touch-menu page with this id, or an empty list for an
                // unknown page or a failed read.
                var list = await _context.ExecuteStoredProcedureAsync<TouchLineModel>("Touchline_GetByTouchHeaderId", new Dictionary<string, object>
                {
                    { "@TouchHeaderId", touchHeaderId }
                }).ConfigureAwait(false);
                return list ?? new List<TouchLineModel>();
            }
            catch (Exception)
            {
                return new List<TouchLineModel>();
            }
        }

        /// <summary>
        /// The restaurant tables.
        /// </summary>
        public async Task<List<TableModel>> TablesAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<TableModel>("Tables_Get").ConfigureAwait(false);
                // No tables and a failed read both give an empty list.
                return list ?? new List<TableModel>();
            }
            catch (Exception)
            {
                return new List<TableModel>();
            }
        }

        /// <summary>
        /// The open orders of the computer and the web shop.
        /// </summary>
        public async Task<List<SaleHeaderModel>> OpenOrdersAsync(int computerId)
        {
            try
            {
                // The rows come from the ImmediateBilag procedure, so open orders are returned as
                // SaleHeaderModel, the same shape as receipts.
                var list = await _context.ExecuteStoredProcedureAsync<SaleHeaderModel>("ImmediateBilagHeader_GetOpen", new Dictionary<string, object>
                {
                    { "@ComputerId", computerId }
                }).ConfigureAwait(false);
                return list ?? new List<SaleHeaderModel>();
            }
            catch (Exception)
            {
                return new List<SaleHeaderModel>();
            }
        }

        /// <summary>
        /// A gift card with what is left on it as its Amount; null when there is none.
        /// </summary>
        public async Task<GiftCardModel> GiftCardByNumberAsync(string cardNumber)
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<GiftCardModel>("GiftCard_GetByNumber", new Dictionary<string, object>
                {
                    { "@CardNumber", cardNumber }
                }).ConfigureAwait(false);
                // An unknown card number and a failed read both give null.
                return list?.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The active customers by name.
        /// </summary>
        public async Task<List<CustomerModel>> CustomersAsync()
        {
            try
            {
                var list = await _context.ExecuteStoredProcedureAsync<CustomerModel>("Customer_GetActive").ConfigureAwait(false);
                // No active customers and a failed read both give an empty list.
                return list ?? new List<CustomerModel>();
            }
            catch (Exception)
            {
                return new List<CustomerModel>();
            }
        }

        /// <summary>
        /// The gift cards, or the one with this number.
        /// </summary>
        public async Task<List<AllGaveKortClass>> GiftCardsAsync(string cardNumber = null)
        {
            try
            {
                // The default null cardNumber is put into the dictionary as it is. What a null
                // value means is decided by the procedure and by how the context sends it.
                var list = await _context.ExecuteStoredProcedureAsync<AllGaveKortClass>("GiftCard_GetAll", new Dictionary<string, object>
                {
                    { "@CardNumber", cardNumber }
                }).ConfigureAwait(false);
                return list ?? new List<AllGaveKortClass>();
            }
            catch (Exception)
            {
                return new List<AllGaveKortClass>();
            }
        }

        /// <summary>
        /// The receipts a gift card was used or refunded on.
        /// </summary>
        public async Task<List<GaveKortClass>> GiftCardLinesAsync(string cardNumber)
        {
            try
            {
                // The card number is passed unchanged. A card that was never used and a failed
                // read both give an empty list.
                var list = await _context.ExecuteStoredProcedureAsync<GaveKortClass>("GiftCardLine_GetByCardNumber", new Dictionary<string, object>
                {
                    { "@CardNumber", cardNumber }
                }).ConfigureAwait(false);
                return list ?? new List<GaveKortClass>();
            }
            catch (Exception)
            {
                return new List<GaveKortClass>();
            }
        }

        /// <summary>
        /// The highest offer id stored; 0 when there is none or it cannot be read.
        /// </summary>
        public async Task<int> OfferLastIdAsync()
        {
            try
            {
                // The procedure gives a single int column, which is read here as a list of int.
                var list = await _context.ExecuteStoredProcedureAsync<int>("Offer_GetLastId").ConfigureAwait(false);
                // The result is worked out in three ways. A null list makes list?.FirstOrDefault()
                // a null int?, which ?? turns into 0. An empty list gives FirstOrDefault's own 0.
                // A list holding 42 gives 42.
                return list?.FirstOrDefault() ?? 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// The active items whose description holds the text, as "Varenr|Beskrivelse".
        /// </summary>
        public async Task<List<string>> ItemNamesAsync(string text)
        {
            try
            {
                // Each string joins two values with |, so callers split it at the |. A text that
                // matches nothing gives an empty list.
                var list = await _context.ExecuteStoredProcedureAsync<string>("Item_GetNames", new Dictionary<string, object>
                {
                    { "@Text", text }
                }).ConfigureAwait(false);
                return list ?? new List<string>();
            }
            catch (Exception)
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// The active suppliers by name.
        /// </summary>
        public async Task<List<SupplierModel>> SuppliersAsync()
        {
            try
            {
                // No active suppliers and a failed read both give an empty list.
                var list = await _context.ExecuteStoredProcedureAsync<SupplierModel>("Supplier_GetActive").ConfigureAwait(false);
                return list ?? new List<SupplierModel>();
            }
            catch (Exception)
            {
                return new List<SupplierModel>();
            }
        }

        /// <summary>
        /// The account lines of the customer with this customer number between two dates.
        /// </summary>
        public async Task<List<CustomersLines>> CustomerLinesAsync(int customerId, DateTime fromDate, DateTime toDate)
        {
            try
            {
                // The customer number is sent as @CustomerId, and both dates are sent unchanged.
                var list = await _context.ExecuteStoredProcedureAsync<CustomersLines>("Customer_GetLines", new Dictionary<string, object>
                {
                    { "@CustomerId", customerId },
                    { "@FromDate", fromDate },
                    { "@ToDate", toDate }
                }).ConfigureAwait(false);
                return list ?? new List<CustomersLines>();
            }
            catch (Exception)
            {
                return new List<CustomersLines>();
            }
        }

        /// <summary>
        /// The customers with an amount on credit.
        /// </summary>
        public async Task<List<CustomerCreditModel>> CustomersWithCreditAsync()
        {
            try
            {
                // No customers with credit and a failed read both give an empty list.
                var list = await _context.ExecuteStoredProcedureAsync<CustomerCreditModel>("Customer_GetWithCredit").ConfigureAwait(false);
                return list ?? new List<CustomerCreditModel>();
            }
            catch (Exception)
            {
                return new List<CustomerCreditModel>();
            }
        }

        /// <summary>
        /// The purchase vouchers dated from one day to the end of another.
        /// </summary>
        public async Task<List<InvoiceHeader>> PurchasesAsync(DateTime fromDate, DateTime toDate)
        {
            try
            {
                // The dates go in as given. Stretching toDate to the end of its day is done by the
                // procedure, not here.
                var list = await _context.ExecuteStoredProcedureAsync<InvoiceHeader>("PurchaseHeader_GetByDate", new Dictionary<string, object>
                {
                    { "@FromDate", fromDate },
                    { "@ToDate", toDate }
                }).ConfigureAwait(false);
                return list ?? new List<InvoiceHeader>();
            }
            catch (Exception)
            {
                return new List<InvoiceHeader>();
            }
        }
    }
}
