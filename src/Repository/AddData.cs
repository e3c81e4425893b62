/*
 * Records point-of-sale data by calling SQL Server stored procedures: each public async method
 * wraps one procedure, and most return the id or row that the procedure selects back. Most methods
 * build an EXEC statement as text with the values inlined. Strings go inside quoted literals,
 * either after EscapeSql doubles their apostrophes or after the apostrophes are stripped. Decimals
 * go through InvariantCulture or _context.GetNumberValue, and dates through
 * _context.GetDatabaseDateFormat. Other methods pass named values, or a DataTable, to
 * ExecuteStoredProcedureAsync, and two open their own SqlConnection. The data-writing methods
 * catch every exception and return a fallback value instead of throwing.
 */
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Models.FlatPay;
using Ixbenix.Models.PosPlus;
using Ixbenix.Models.SAFT;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace Ixbenix.Repository
{
    /// <summary>
    /// The only state is the context the class keeps, so an instance can be created wherever a
    /// write is needed. Callers tell success from failure only through the returned value, because
    /// none of the async methods lets an exception escape.
    /// </summary>
    public class AddData
    {
        /// <summary>
        /// Used by every method that goes through ExecuteQueryAsync or ExecuteStoredProcedureAsync,
        /// and for the GetNumberValue, GetDatabaseDateFormat and GetDecimalPrice formatting
        /// helpers. EventWithSqlCommandAsync and EventCashtransactionLineAsync do not use it.
        /// </summary>
        private readonly IxbenixDataContext _context;
        public AddData()
        {
            // Taken from IxbenixDataContextSingleton.Instance once at construction, not per call,
            // so an instance keeps the context it was built with.
            this._context = IxbenixDataContextSingleton.Instance.GetContext();
        }

        /// <summary>
        /// Doubles each apostrophe so the text can sit inside a single-quoted SQL literal; for
        /// example it's becomes it''s, which SQL reads back as it's. A null value returns null, and
        /// string interpolation writes null as nothing, so a null field is sent as an empty literal
        /// '' rather than as NULL.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return value?.ToString()?.Replace("'", "''");
        }
        
        /// <summary>
        /// Writes one event row through Event_Add and returns its id. A positive id means success.
        /// It returns -1 when the procedure gives no row or a value of 0 or less, and 0 when
        /// anything throws.
        /// </summary>
        public async Task<int> EventAsync(EventModel model)
        {
            try
            {
                // Changes the caller's model: EmpID is overwritten with the logged-in user from
                // GlobalInfo before the query is built, so any EmpID the caller set is ignored.
                model.EmpID = GlobalInfo.UserId;
                // The amount is formatted with InvariantCulture, so a value such as 12.5 is
                // written as 12.5. A comma-decimal culture would produce 12,5, which the EXEC text
                // would read as two separate arguments.
                var query = $"EXEC Event_Add @EventReportID={model.EventReportID}, @EventTypeID={model.EventTypeID}, " +
                    $"@TransID={model.TransID}, @EmpID={model.EmpID}, @EventText='{EscapeSql(model.EventText)}', @ComputerID={GlobalInfo.ComputerId}, " +
                    $"@EventAmount={model.EventAmount.ToString(System.Globalization.CultureInfo.InvariantCulture)} ";
                var list = await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                // FirstOrDefault on an empty list yields 0, so "no row" and "a row holding 0" both
                // map to -1. For example, [57] returns 57 and [] returns -1.
                return list.FirstOrDefault() > 0 ? list.FirstOrDefault() : -1;
            }
            catch (Exception)
            {
                // Returns 0 here, not -1, so callers can tell an exception apart from a
                // non-positive result.
                return 0;
            }
        }

        /// <summary>
        /// Calls Event_Add like EventAsync, but through its own SqlConnection with typed parameters
        /// instead of inline text, so no escaping or culture formatting is involved. EmpID is
        /// passed as the model holds it and is not replaced from GlobalInfo. Returns the scalar id,
        /// or -1 for no result or any failure.
        /// </summary>
        public async Task<int> EventWithSqlCommandAsync(EventModel eventModel)
        {
            int eventId = -1;

            try
            {
                // Task.Run with an async lambda unwraps the lambda's inner Task<int>, so this
                // await yields the int directly. The whole body, including the blocking
                // conn.Open(), runs on a thread-pool thread.
                eventId = await Task.Run(async () =>
                {
                    using (SqlConnection conn = new SqlConnection(GlobalInfo.ConnectionString))
                    using (SqlCommand command = new SqlCommand("Event_Add", conn))
                    {
                        // With the StoredProcedure command type, the command text is only the
                        // procedure name, and the parameters are bound by name rather than spliced
                        // into SQL.
                        command.CommandType = CommandType.StoredProcedure;

                        // Add input parameters
                        command.Parameters.AddWithValue("@EventReportID", eventModel.EventReportID);
                        command.Parameters.AddWithValue("@EventTypeID", eventModel.EventTypeID);
                        command.Parameters.AddWithValue("@TransID", eventModel.TransID);
                        command.Parameters.AddWithValue("@EmpID", eventModel.EmpID);
                        command.Parameters.AddWithValue("@EventText", eventModel.EventText);
                        command.Parameters.AddWithValue("@ComputerID", GlobalInfo.ComputerId);
                        // AddWithValue infers each SQL type from the runtime value, so the types
                        // sent follow the model's property types.
                        command.Parameters.AddWithValue("@EventAmount", eventModel.EventAmount);

                        // The connection is opened only after all parameters are added. The using
                        // blocks dispose the command and connection when the lambda returns or
                        // throws.
                        conn.Open();
                        object result = await command.ExecuteScalarAsync();
                        // ExecuteScalar returns the first column of the first row, or null when
                        // there are no rows, which maps to -1. A DBNull or non-int value fails the
                        // cast and lands in the catch, which also gives -1 because eventId keeps
                        // its initial value.
                        return (result != null) ? (int)result : -1;
                    }
                });
            }
            catch (Exception ex)
            {
                // Only the message goes to the console. The exception is swallowed and the method
                // returns -1.
                Console.WriteLine(ex.Message);
            }

            return eventId;
        }
        /// <summary>
        /// Creates an X-report event for this computer through EventXReport_Add. It follows
        /// EventAsync's convention: a positive id, -1 for none or non-positive, and 0 on exception.
        /// </summary>
        public async Task<int> EventXReportAsync()
        {
            try
            {
                // ComputerId is passed by position, so it binds to the procedure's first declared
                // parameter.
                var query = $"EXEC EventXReport_Add {GlobalInfo.ComputerId}";
                var list = await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return list.FirstOrDefault() > 0 ? list.FirstOrDefault() : -1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Stores a cash-transaction record through EventCashTransaction_Add. Unlike EventAsync,
        /// every failure path returns -1, so an exception and a non-positive result look the same
        /// to the caller.
        /// </summary>
        public async Task<int> EventCashTransactionAsync(EventCashtransactionModel model)
        {
            try
            {
                // String fields go through EscapeSql, so a null field reaches the procedure as an
                // empty string. @PaymentCodeId is filled from DegitalPaymentTypeId, and
                // IsSignatureValid is written as the quoted text '1' or '0'.
                var query = $@"EXEC EventCashTransaction_Add 
                            @TransID={model.TransID}, 
                            @TransTypeId={model.TransTypeId}, 
                            @AmntTp='{EscapeSql(model.AmntTp)}', 
                            @Signature='{EscapeSql(model.Signature)}', 
                            @KeyVersion='{EscapeSql(model.KeyVersion)}', 
                            @CertificateData='{EscapeSql(model.CertificateData)}', 
                            @PaymentCodeId={model.DegitalPaymentTypeId}, 
                            @ReceiptData='{EscapeSql(model.ReceiptData)}', 
                            @IsSignatureValid='{(model.IsSignatureValid ? 1 : 0)}'";

                var list = await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return (list.FirstOrDefault() > 0) ? list.FirstOrDefault() : -1;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Sends one row per sale line to EventCashTransactionLine_Add in a single call, as a
        /// table-valued parameter. Returns true once the procedure has run and false on any
        /// exception; the procedure's own result is not read.
        /// </summary>
        public async Task<bool> EventCashtransactionLineAsync(int eventCashtransactionId, int eventTypeId, List<SaleLineModel> lines)
        {
            try
            {
                // Each light model holds only the parent transaction id, the line id, the event
                // type as text and a one-letter amount type.
                List<EventCashtransactionLineLightModel> models = [];

                foreach (var item in lines)
                {
                    // AmntTp is 'C' when TotalPriceAsIs is zero or more and 'D' when it is
                    // negative; for example, 25 and 0 give 'C' and -25 gives 'D'. char.Parse turns
                    // the one-letter enum name into its char.
                    models.Add(new EventCashtransactionLineLightModel
                    {
                        EventCashtransactionId = eventCashtransactionId,
                        LineID = item.Id,
                        LineType = eventTypeId.ToString(),
                        AmntTp = item.TotalPriceAsIs >= 0 ? char.Parse(Enums.SupportedSAFTAmntTps.C.ToString()) : char.Parse(Enums.SupportedSAFTAmntTps.D.ToString()),
                    });
                }

                // GlobalInfo.ToDataTable turns the list into the DataTable sent as @List, so its
                // columns follow the light model's properties.
                var dt = GlobalInfo.ToDataTable(models);

                // Uses a connection of its own built from GlobalInfo.ConnectionString rather than
                // _context. It is opened asynchronously and disposed when the block ends.
                using (SqlConnection connection = new(GlobalInfo.ConnectionString))
                {
                    await connection.OpenAsync().ConfigureAwait(false);

                    using (SqlCommand command = new("EventCashTransactionLine_Add", connection) { CommandType = CommandType.StoredProcedure })
                    {
                        // Setting SqlDbType to Structured makes the DataTable go to the procedure
                        // as a table-valued parameter.
                        command.Parameters.AddWithValue("@List", dt).SqlDbType = SqlDbType.Structured;
                        await command.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Adds a correction line for this computer through EventReportCorrLine_Add. Returns a
        /// positive id, or -1 for a non-positive result, an empty result or an exception.
        /// </summary>
        public async Task<int> EventReportCorrLineAsync(EventReportCorrLineModel model)
        {
            try
            {
                // CorrLineAmnt uses InvariantCulture, so its decimal point is a dot in the EXEC
                // text whatever the machine's culture is.
                var query = $@"EXEC EventReportCorrLine_Add @CorrLineType='{EscapeSql(model.CorrLineType)}', @CorrLineAmnt={model.CorrLineAmnt.ToString(System.Globalization.CultureInfo.InvariantCulture)}, @ComputerId={GlobalInfo.ComputerId} ";
                var list = await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return (list.FirstOrDefault() > 0) ? list.FirstOrDefault() : -1;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Records one money row for a PengOptaling id through PengOptalingMoney_Add. Returns -1
        /// both for failure and for a non-positive result.
        /// </summary>
        public async Task<int> PengOptalingMoneyAsync(PengOptalingMoneyModel model)
        {
            try
            {
                // The ids and Qty are inlined with their default formatting; only Amount is given
                // InvariantCulture so a fractional value keeps a dot.
                var query = $"EXEC PengOptalingMoney_Add @PengOptalingId={model.PengOptalingId}, @MoneyId={model.MoneyId}, @Qty={model.Qty}, @Amount={model.Amount.ToString(System.Globalization.CultureInfo.InvariantCulture)}, @PaymentId={model.PaymentId} ";
                var list = await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return list.FirstOrDefault() > 0 ? list.FirstOrDefault() : -1;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Registers this machine's name through Computer_Add and maps the first returned row to a
        /// ComputerModel. Returns null both when the procedure gives no row and when it throws.
        /// </summary>
        public async Task<ComputerModel> ComputerAsync()
        {
            try
            {
                // The N prefix makes the literal Unicode, so a machine name with non-ASCII
                // characters keeps them.
                var query = "EXEC Computer_Add @ComputerName=N'" + Environment.MachineName + "' ";
                var list = await this._context.ExecuteQueryAsync<ComputerModel>(query).ConfigureAwait(false);
                return list.FirstOrDefault();
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Creates a customer through Customer_Add and returns the row the procedure selects back.
        /// It never returns null: an empty result and an exception both yield a new, empty
        /// CustomerModel, so callers can only tell failure by its fields.
        /// </summary>
        public async Task<CustomerModel> CustomerAsync(CustomerModel model)
        {
            try
            {
                // Every text field is a Unicode N'' literal passed through EscapeSql, so
                // apostrophes survive and null fields become empty strings. MaxCredit is rendered
                // with the current culture, then passed through GetNumberValue and placed
                // unquoted.
                var query = $@"EXEC Customer_Add 
                           @Name=N'{EscapeSql(model.Name)}', 
                           @Address =N'{EscapeSql(model.Address)}', 
                           @City =N'{EscapeSql(model.City)}',
                           @PostalCode =N'{EscapeSql(model.PostalCode)}', 
                           @Tlf =N'{EscapeSql(model.PhoneNo)}', 
                           @CVR =N'{EscapeSql(model.PersonalId)}', 
                           @Website =N'{EscapeSql(model.WebSite)}', 
                           @Comments =N'{EscapeSql(model.Comment)}', 
                           @Email =N'{EscapeSql(model.Email)}', 
                           @MaxKredit ={_context.GetNumberValue(model.MaxCredit.ToString())}, 
                           @KortId =N'{EscapeSql(model.CardId)}', 
                           @WebPassword =N'{EscapeSql(model.PasswordValue)}', 
                           @PriceLevel ={model.PriceLevel} 
                            ";
                var list = await this._context.ExecuteQueryAsync<CustomerModel>(query).ConfigureAwait(false);
                // The list?. guards against a null list as well as an empty one; both fall back to
                // new().
                return list?.FirstOrDefault() ?? new();
            }
            catch (Exception)
            {
                return new();
            }
        }

        /// <summary>
        /// Adds a Touchline row through Touchline_Add. Returns true whenever the statement runs
        /// without throwing, whatever the procedure returns, and false on any exception.
        /// </summary>
        public async Task<bool> TouchLineAsync(TouchLineModel model)
        {
            try
            {
                // The image bytes become a hexadecimal binary literal. For bytes {10, 255},
                // BitConverter gives 0A-FF, removing the dashes gives 0AFF, and the prefix makes
                // 0x0AFF. A null image is sent as SQL NULL, and @ItemId is taken from VareId.
                var query = $@"EXEC Touchline_Add   
                 	        @ItemId					={model.VareId},
	                        @Name			        =N'{EscapeSql(model.Name)}',
                            @Image                  ={(model.Image != null ? "0x" + BitConverter.ToString(model.Image).Replace("-", "") : "NULL")},
	                        @TouchHeaderId	        ={model.TouchHeaderId}";
                // The bool result list is discarded; only whether the statement ran matters.
                await this._context.ExecuteQueryAsync<bool>(query).ConfigureAwait(false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates an offer through Offer_Add, with values passed as named parameters rather than
        /// inline text. Returns the procedure's first value, 0 when the list is null or empty, and
        /// -1 on exception.
        /// </summary>
        public async Task<int> OfferAsync(OfferModel model)
        {
            try
            {
                var proc = "Offer_Add";
                // OfferPrice is a string, and replacing commas with dots turns an entry such as
                // 12,50 into 12.50 before it is sent. A null OfferPrice throws here, so the method
                // returns -1.
                var keyValuePairs = new Dictionary<string, object>
                {
                    { "@Quantity", model.Quantity },
                    { "@Price", model.OfferPrice.Replace(',','.') },
                    { "@StartDate", model.StartDate },
                    { "@EndDate", model.EndDate }
                };
                var list = await this._context.ExecuteStoredProcedureAsync<int>(proc, keyValuePairs).ConfigureAwait(false);
                // FirstOrDefault on an int list already yields 0 when the list is empty, so the ??
                // 0 matters only when the list itself is null.
                return list?.FirstOrDefault() ?? 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public async Task<int> PaymentSaleHeaderAsync(int paymentId, int invoiceId)
        {
            try
            {
                var query = $@"EXEC Payment_SaleHeader_Add   
                 	        @PaymentId	    ={paymentId},
	                        @SaleHeaderId   ={invoiceId} ";
                var list = await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return list?.FirstOrDefault() ?? 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Stores a reference and an idempotency key against a sale header through
        /// MobilePay_SaleHeader_Add. A null idempotencyKey becomes an empty quoted string through
        /// EscapeSql, not NULL. Returns the first value or 0, and -1 on exception.
        /// </summary>
        public async Task<int> MobilePaySaleHeaderAsync(int headerId, string reference, string? idempotencyKey)
        {
            try
            {
                var query = $@"EXEC MobilePay_SaleHeader_Add   
                 	        @HeaderId	    ={headerId},
	                        @Reference      ='{EscapeSql(reference)}', 
                            @IdempotencyKey ='{EscapeSql(idempotencyKey)}'";
                var list = await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return list?.FirstOrDefault() ?? 0;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Creates a PengOptaling record for this computer and returns its id. Returns 0 both for
        /// an empty result and on exception, so 0 means no id was obtained.
        /// </summary>
        public async Task<int> PengOptalingAsync()
        {
            try
            {
                var query = $"EXEC PengOptaling_Add @ComputerId={GlobalInfo.ComputerId} ";
                return (await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Logs an event through Sweden_PosPlusLog_Add, together with the raw request text. Returns
        /// the first value, or 0 when the result is empty or on exception.
        /// </summary>
        public async Task<int> SwedenPosPlusLogAsync(PosPlusLogModel model, string requestModel)
        {
            try
            {
                // Apostrophes are removed, not doubled, and the caller's model is changed in
                // place. A null Description becomes an empty string.
                model.Description = model.Description?.Replace("'", "") ?? "";
                // Name has no null check, so a null Name throws here, the catch returns 0 and
                // nothing is logged.
                model.Name = model.Name.Replace("'", "");
                // requestModel goes through EscapeSql instead, so its apostrophes are kept.
                var query = $@"EXEC Sweden_PosPlusLog_Add @ComputerId={GlobalInfo.ComputerId}, 
	                                                     @ReceiptNumber={model.ReceiptNumber},
	                                                     @Name='{model.Name}', 
	                                                     @Description='{model.Description}',
	                                                     @Sweden_PosPlusEventTypeId={model.Sweden_PosPlusEventTypeId},
                                                         @RequestModel='{EscapeSql(requestModel)}'";
                return (await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Creates a sale header for this computer and invoice date through
        /// Sweden_PosPlus_SaleHeader_Add and returns the selected row. An empty result gives null,
        /// while an exception gives a new empty PosPlusSaleHeader.
        /// </summary>
        public async Task<PosPlusSaleHeader> PosPlusSaleHeaderAsync(DateTime invoiceDate)
        {
            try
            {
                // The date is placed unquoted, exactly as GetDatabaseDateFormat renders it.
                var query = $"EXEC Sweden_PosPlus_SaleHeader_Add @ComputerId={GlobalInfo.ComputerId}, @InvoiceDate={_context.GetDatabaseDateFormat(invoiceDate)}";
                return (await _context.ExecuteQueryAsync<PosPlusSaleHeader>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return new();
            }
        }

        /// <summary>
        /// Creates a VareGruppe through VareGruppe_Add with named parameters. Returns the new id,
        /// or 0 on an empty result or exception.
        /// </summary>
        public async Task<int> VareGruppeAsync(string name, string description, bool isShowInWebsite, bool isShowSubMenu, byte[] image)
        {
            try
            {
                // Apostrophes are stripped from both strings even though they are sent as
                // parameters. A null description or name throws on Replace, so the method returns
                // 0.
                description = description.Replace("'", "");
                name = name.Replace("'", "");
                var proc = "VareGruppe_Add";
                // isShowInWebsite fills @IsActive. A null image is replaced with an empty byte
                // array, so @Image never receives null.
                var keyValuePairs = new Dictionary<string, object>
                {
                    { "@Navn", name },
                    { "@Description", description },
                    { "@IsActive", isShowInWebsite },
                    { "@ShowSubMenu", isShowSubMenu },
                    { "@Image", image ?? [] }
                };
                return (await _context.ExecuteStoredProcedureAsync<int>(proc, keyValuePairs).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Creates a supplier through Supplier_Add and returns the first value, or 0 when the
        /// result is empty or on exception.
        /// </summary>
        public async Task<int> SupplierAsync(SupplierModel model)
        {
            try
            {
                // Each text field loses its apostrophes in place on the caller's model. The ?.
                // leaves null fields null instead of throwing.
                model.Name = model.Name?.Replace("'", "");
                model.Address = model.Address?.Replace("'", "");
                model.City = model.City?.Replace("'", "");
                model.PostalCode = model.PostalCode?.Replace("'", "");
                model.PhoneNo = model.PhoneNo?.Replace("'", "");
                model.VatNo = model.VatNo?.Replace("'", "");
                model.WebSite = model.WebSite?.Replace("'", "");
                model.Comment = model.Comment?.Replace("'", "");
                model.Email = model.Email?.Replace("'", "");

                // A null field interpolates as nothing, so it reaches the procedure as N'' rather
                // than NULL. PhoneNo fills @Tlf and VatNo fills @CVR.
                var query = @$"EXEC Supplier_Add 
	                                @Name=N'{model.Name}',
	                                @Address=N'{model.Address}',
	                                @City=N'{model.City}',
	                                @PostalCode=N'{model.PostalCode}',
	                                @Tlf=N'{model.PhoneNo}',
	                                @CVR=N'{model.VatNo}',
	                                @Website=N'{model.WebSite}',
	                                @Comments=N'{model.Comment}',
	                                @Email=N'{model.Email}'";
                // An empty result gives 0, the same value the catch returns.
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Creates a category with an optional image through Category_Add. A null name stays null
        /// through the ?. replace, and a null image is sent as an empty byte array.
        /// </summary>
        public async Task<int> CategoryAsync(string name, byte[]? image = null)
        {
            try
            {
                name = name?.Replace("'", "");
                var proc = "Category_Add";
                var keyValuePairs = new Dictionary<string, object>
                {
                    { "@Name", name },
                    { "@Image", image ?? [] }
                };
                // The ?. and ?? 0 cover a null list; an empty list already gives 0.
                return (await _context.ExecuteStoredProcedureAsync<int>(proc, keyValuePairs).ConfigureAwait(false))?.FirstOrDefault() ?? 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Saves the company settings through CompanyInformation_Add as named parameters, passed as
        /// the model holds them with no quote handling. Only ByteImage gets a fallback, an empty
        /// array when null. Returns the first value, or 0 when the result is empty or on exception.
        /// </summary>
        public async Task<int> CompanyAsync(CompanyModel companyModel)
        {
            try
            {
                var proc = "CompanyInformation_Add";
                var keyValuePairs = new Dictionary<string, object>
                {
                    {"@Navn", companyModel.Navn },
                    {"@Adresse", companyModel.Adresse },
                    {"@City", companyModel.City},
                    {"@Postnr", companyModel.Postnr },
                    {"@Tlfnr", companyModel.PhoneNumber },
                    {"@Email", companyModel.Email },
                    {"@Hjemmeside", companyModel.Hjemmeside },
                    {"@CVR", companyModel.CVR },
                    {"@Pnr", companyModel.Pnr },
                    {"@Ean", companyModel.Ean},
                    {"@Banknavn", companyModel.Banknavn},
                    {"@Kontonr", companyModel.Kontonr },
                    {"@Image" ,companyModel.ByteImage ?? [] },
                    {"@WeightUnit" ,companyModel.WeightUnit },
                    {"@VarenrStegkodeModelnr" ,companyModel.VarenrStegkodeModelnr },
                    {"@KasseAfstemningMedKredit" ,companyModel.KasseAfstemningMedKredit },
                    {"@KasseAfstemningMedBetalGlaeld" ,companyModel.KasseAfstemningMedBetalGlaeld },
                    {"@Country_Id" ,companyModel.CountryId },
                    {"@EmailPassword" ,companyModel.EmailPassword },
                    {"@BackupFolder" ,companyModel.BackUpFolder },
                    {"@EmailPort" ,companyModel.EmailPort },
                    {"@SmtpClient" ,companyModel.SmtpClient },
                    {"@EmailBody" ,companyModel.EmailBody },
                    {"@FlatPayPortalUserName" ,companyModel.FlatPayPortalUserName },
                    {"@FlatPayPortalPassword" ,companyModel.FlatPayPortalPassword },
                    {"@Number" ,companyModel.Number },
                    {"@Building" ,companyModel.Building },
                    {"@AdditionalAddressDetails" ,companyModel.AdditionalAddressDetails },
                    {"@Region" ,companyModel.Region },
                    {"@CertificatePassword" ,companyModel.CertificatePassword },
                    {"@CertificateFileName" ,companyModel.CertificateFileName },
                    {"@AccountantEmail" ,companyModel.AccountantEmail },
                    {"@PurchaseFolder" ,companyModel.PurchaseFolder },
                    {"@BackupTimerInMinutes" ,companyModel.BackupTimerInMinutes }
                };
                return (await _context.ExecuteStoredProcedureAsync<int>(proc, keyValuePairs).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Creates a TouchHeader in the same way as CategoryAsync: the name is stripped of
        /// apostrophes, a null image becomes an empty array, and the first value or 0 is returned.
        /// </summary>
        public async Task<int> TouchHeaderAsync(string name, byte[]? image = null)
        {
            try
            {
                name = name?.Replace("'", "");
                var proc = "TouchHeader_Add";
                var keyValuePairs = new Dictionary<string, object>
                {
                    { "@Name", name },
                    { "@Image", image ?? [] }
                };
                return (await _context.ExecuteStoredProcedureAsync<int>(proc, keyValuePairs).ConfigureAwait(false))?.FirstOrDefault() ?? 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Stores the fields of a DankortModel for this computer through DankortInfo_Add. Returns
        /// the first value, or 0 when the result is empty or on exception.
        /// </summary>
        public async Task<int> DankortInfoAsync(DankortModel model)
        {
            try
            {
                // Text fields are escaped Unicode literals. Fee, KeyEntry and FeeAmount are placed
                // unquoted with their default ToString text, which follows their types and the
                // current culture.
                var query = $@"EXEC  DankortInfo_Add 
	                                @ComputerId     ={GlobalInfo.ComputerId},
	                                @Administration =N'{EscapeSql(model.Administration)}',
	                                @AuthCode		=N'{EscapeSql(model.AuthCode)}',
	                                @Currency		=N'{EscapeSql(model.Currency)}',
	                                @Fee			={model.Fee},
	                                @Gratuity		=N'{EscapeSql(model.Gratuity)}',
	                                @KeyEntry		={model.KeyEntry},
	                                @Param1			=N'{EscapeSql(model.Param1)}',
	                                @Password		=N'{EscapeSql(model.Password)}',
	                                @Refnr			=N'{EscapeSql(model.Refnr)}',
	                                @Token			=N'{EscapeSql(model.Token)}',
	                                @Type			=N'{EscapeSql(model.Type)}',
	                                @FeeAmount		={model.FeeAmount}";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Stores Tid and GuId for this computer through FlatPay_Add as escaped non-Unicode
        /// literals. Returns the first value, or 0 on an empty result or exception.
        /// </summary>
        public async Task<int> FlatPayAsync(FlatPayModel model)
        {
            try
            {
                var query = $@"EXEC  FlatPay_Add 
	                                @ComputerId         ={GlobalInfo.ComputerId},
	                                @Tid                ='{EscapeSql(model.Tid)}',
	                                @GuId		        ='{EscapeSql(model.GuId)}'";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Records the card scheme, the response text and the transaction id against a sale header
        /// through FlatPay_SaleHeader_Add. Each string is escaped into a quoted literal. Returns
        /// the first value, and 0 for a null list, an empty list or an exception.
        /// </summary>
        public async Task<int> FlatPaySaleHeaderAsync(int headerId, string cardScheme, string flatpayResponse, string transactionId)
        {
            try
            {
                var query = $@"EXEC FlatPay_SaleHeader_Add 
                                        @SaleHeaderId={headerId},
                                        @CardScheme='{EscapeSql(cardScheme)}',
                                        @FlatpayResponse='{EscapeSql(flatpayResponse)}',
                                        @TransactionId='{EscapeSql(transactionId)}'";
                var list = await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return list?.FirstOrDefault() ?? 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Creates a login through LoginInfo_Add from a UserModel. Returns the first value, or 0 on
        /// an empty result or exception.
        /// </summary>
        public async Task<int> LoginInfoAsync(UserModel model)
        {
            try
            {
                // SelectedLanguage is dereferenced without a null check, so a model with no
                // language selected throws and the method returns 0. PasswordValue is placed in an
                // escaped N'' literal exactly as given.
                var query = "EXEC LoginInfo_Add " +
                                        $"@Name		=N'{EscapeSql(model.Name)}'," +
                                        $"@UserName	=N'{EscapeSql(model.UserName)}'," +
                                        $"@Password	=N'{EscapeSql(model.PasswordValue)}'," +
                                        $"@Language	=N'{EscapeSql(model.SelectedLanguage.Name)}'," +
                                        $"@Email		=N'{EscapeSql(model.Email)}'," +
                                        $"@PhoneNo	=N'{EscapeSql(model.PhoneNo)}'," +
                                        $"@Note		=N'{EscapeSql(model.Note)}'";
                var list = await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return list?.FirstOrDefault() ?? 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Attaches an image to an item through Item_Image_Add. The name loses its apostrophes, and
        /// a null image becomes an empty byte array.
        /// </summary>
        public async Task<int> ItemImageAsync(int itemId, string imageName, byte[] image)
        {
            try
            {
                imageName = imageName?.Replace("'", "");
                var proc = "Item_Image_Add";
                var keyValuePairs = new Dictionary<string, object>
                {
                    { "@ItemId", itemId },
                    { "@ImageName", imageName},
                    { "@Image", image ?? [] }
                };
                return (await _context.ExecuteStoredProcedureAsync<int>(proc, keyValuePairs).ConfigureAwait(false))?.FirstOrDefault() ?? 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Links an item to a color through ItemColor_Add, with both ids written as integers.
        /// Returns the first value, or 0 on an empty result or exception.
        /// </summary>
        public async Task<int> ItemColorAsync(int itemId, int colorId)
        {
            try
            {
                var query = $"EXEC ItemColor_Add @Item_Id={itemId}, @Color_Id={colorId} ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Creates a producer using the same parameter handling and return values as CategoryAsync.
        /// </summary>
        public async Task<int> ProducerAsync(string name, byte[]? image = null)
        {
            try
            {
                name = name?.Replace("'", "");
                var proc = "Producer_Add";
                var keyValuePairs = new Dictionary<string, object>
                {
                    { "@Name", name },
                    { "@Image", image ?? [] }
                };
                return (await _context.ExecuteStoredProcedureAsync<int>(proc, keyValuePairs).ConfigureAwait(false))?.FirstOrDefault() ?? 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Calls AccountantSentEmail_Add with a quarter's start and end dates. Returns the first
        /// value, or 0 on an empty result or exception.
        /// </summary>
        public async Task<int> AccountantSentEmailAsync(DateTime quarterStart, DateTime quarterEnd)
        {
            try
            {
                // Both dates are joined into the text unquoted, exactly as GetDatabaseDateFormat
                // renders them.
                var query = "EXEC AccountantSentEmail_Add @QuarterStart=" + _context.GetDatabaseDateFormat(quarterStart) + ", @QuarterEnd=" + _context.GetDatabaseDateFormat(quarterEnd) + " ";
                return (await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Adds one line to an existing purchase header through PurchaseLine_Add. buyPrice is
        /// formatted with the current culture, then passed through GetNumberValue before being
        /// inlined.
        /// </summary>
        public async Task<int> PurchaseLineAsync(int headerId, int itemId, int quantity, decimal buyPrice)
        {
            try
            {
                var query = $@"EXEC PurchaseLine_Add @HeaderId={headerId}, 
                                                    @ItemId={itemId},
                                                    @Quantity = {quantity},
                                                    @BuyPrice ={_context.GetNumberValue(buyPrice.ToString())}";
                return (await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Creates a purchase header through PurchaseHeader_Add and returns the row the procedure
        /// selects back.
        /// </summary>
        public async Task<PurchaseHeaderModel> PurchaseHeaderAsync(PurchaseHeaderModel model, string newSupplierName)
        {
            try
            {
                // A missing supplier, payment or account selection is sent as id 0.
                // newSupplierName is separate from SelectedSupplier and is escaped as its own
                // literal. Amount, Weight, CurrencyValue and TaxValue go to GetNumberValue as the
                // model holds them, and IsIncludeTax is inlined with its default text.
                var query = $@"EXEC PurchaseHeader_Add 
		                                @SupplierId			={model.SelectedSupplier?.Id ?? 0}, 
		                                @PaymentId			={model.SelectedPayment?.Id ?? 0},
		                                @AccountId			={model.SelectedAccount?.Id ?? 0},
		                                @Amount				={_context.GetNumberValue(model.Amount)},    
		                                @Weight				={_context.GetNumberValue(model.Weight)},
		                                @CurrencyValue		={_context.GetNumberValue(model.CurrencyValue)},
		                                @TaxValue			={_context.GetNumberValue(model.TaxValue)},
		                                @IsIncludeTax		={model.IsIncludeTax},
		                                @InvoiceDate		={_context.GetDatabaseDateFormat(model.InvoiceDate)},
		                                @PaymentDate		={_context.GetDatabaseDateFormat(model.PaymentDate)},
		                                @SupplierName		=N'{EscapeSql(newSupplierName)}',   
                                        @ExternalInvoiceNo	=N'{EscapeSql(model.ExternalInvoiceNo)}',   
		                                @Comment			=N'{EscapeSql(model.Comment)}'";
                // An empty result gives null, while the catch below gives a new empty model, so
                // callers can receive either shape on failure.
                return (await this._context.ExecuteQueryAsync<PurchaseHeaderModel>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return new();
            }
        }

        /// <summary>
        /// Creates an account through Account_Add. The three bools interpolate as the words True
        /// and False and are placed unquoted in the EXEC text.
        /// </summary>
        public async Task<int> AccountAsync(string name, bool moms, bool isIndOutPayment, bool isSaleItem)
        {
            try
            {
                var query = $@"EXEC Account_Add 
                                        @Name			 =N'{EscapeSql(name)}',
                                        @Moms			 ={moms},
                                        @IsIndOutPayment ={isIndOutPayment},
                                        @IsSaleItem		 ={isSaleItem}";
                return (await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Adds or updates one nutritional value for an item through
        /// Item_NutritionalFact_AddOrUpdate. value is formatted with the current culture, then
        /// passed through GetNumberValue and inlined.
        /// </summary>
        public async Task<int> ItemNutritionalFactAsync(int itemId, int nutritionalFactId, decimal value)
        {
            try
            {
                var query = $@"EXEC Item_NutritionalFact_AddOrUpdate 
                                        @ItemId			    ={itemId},
                                        @NutritionalFactId	={nutritionalFactId},
                                        @Value              ={_context.GetNumberValue(value.ToString())} ";
                return (await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Creates an item through Item_Add with named parameters built from the model. Returns the
        /// new id, or 0 on an empty result or exception.
        /// </summary>
        public async Task<int> ItemAsync(ItemModel model)
        {
            try
            {
                // Weight items are stored with the unit text G, and other units use the unit's
                // DanishName. SelectedUnit is dereferenced here and in every price entry, so a
                // null SelectedUnit throws and the method returns 0.
                string enhed = model.SelectedUnit.Id == (int)Enums.UnitMainModel.Weight ? "G" : model.SelectedUnit.DanishName;
                var proc = "Item_Add";
                // The unit id is passed to GetDecimalPrice with each price, while VolumeILiter
                // passes a fixed 1. A missing barcode type defaults to 1 and a missing weight to
                // 0. Missing tax, category or unit ids are sent as null, and the producer and
                // group are sent by name, not id.
                var keyValuePairs = new Dictionary<string, object>
                {
                    { "@OfferId", model.OfferId },
                    { "@VaegtIGram", model.Weight ?? 0},
                    { "@TaxId", model.SelectedTax?.Id},
                    { "@CategoryId", model.SelectedCategory?.Id },
                    { "@Row", model.Row },
                    { "@Columnno", model.Column },
                    { "@UnitId", model.SelectedUnit?.Id },
                    { "@BarcodeTypeId", model.SelectedBarcodeType?.Id ?? 1},
                    { "@Udsalgspris", _context.GetDecimalPrice(model.SelectedUnit.Id, model.Price) },
                    { "@SpecialPrice1", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice1) },
                    { "@SpecialPrice2", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice2) },
                    { "@SpecialPrice3", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice3) },
                    { "@SpecialPrice4", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice4) },
                    { "@SpecialPrice5", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice5) },
                    { "@SpecialPrice6", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice6) },
                    { "@SpecialPrice7", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice7) },
                    { "@SpecialPrice8", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice8) },
                    { "@SpecialPrice9", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice9) },
                    { "@SpecialPrice10", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice10) },
                    { "@VolumeILiter", _context.GetDecimalPrice(1, model.VolumeLiter) },
                    { "@IsActive", model.IsVisibleInWebSite },
                    { "@Description", model.Beskrivelse },
                    { "@Modelnr", model.Modelnr },
                    { "@Barcode", model.Stregkode },
                    { "@Producent", model.SelectedProducer?.Name },
                    { "@Kommentar", model.Kommontar },
                    { "@Enhed", enhed },
                    { "@VareGrup", model.SelectedGroup?.Name },
                    { "@Passage", model.Passage },
                    { "@Ingredienser", model.Ingredients }
                };
                return (await _context.ExecuteStoredProcedureAsync<int>(proc, keyValuePairs).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public async Task<int> SaleHeaderAsync(SaleHeaderModel model)
        {
            try
            {
                var query = $@"EXEC SaleHeader_Add
	                                @Date	            ={_context.GetDatabaseDateFormat(model.Date)},
	                                @SalgerID			={model.SalerId},
	                                @KundeID			={model.KundeId},
	                                @kreditId			={model.CreditId},
	                                @ComputerId			={GlobalInfo.ComputerId},
	                                @Kontant			={_context.GetNumberValue(model.Kontant.ToString())},
	                                @Dankort			={_context.GetNumberValue(model.Dankort.ToString())},
	                                @Amount			    ={_context.GetNumberValue(model.Amount.ToString())},
	                                @Refund	            ={_context.GetNumberValue(model.Refund.ToString())},
	                                @Weight			    ={_context.GetNumberValue(model.Weight.ToString())},
	                                @NetAmount			={_context.GetNumberValue(model.NetAmount.ToString())},
	                                @VatAmount			={_context.GetNumberValue(model.VatAmount.ToString())},
	                                @Export				={model.Export},
	                                @ShowInkMoms		={GlobalInfo.CompanyInfo.Tax}";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Sends the same header fields as SaleHeaderAsync to ImmediateBilagHeader_Add, plus the
        /// isOrderPayedInWP flag and two comments. The comments are escaped Unicode literals, so
        /// nulls arrive as empty strings.
        /// </summary>
        public async Task<int> ImmediateBilagHeaderAsync(SaleHeaderModel model, bool isOrderPayedInWP)
        {
            try
            {
                var query = $@"EXEC ImmediateBilagHeader_Add 
	                                @Date	            ={_context.GetDatabaseDateFormat(model.Date)},
	                                @SalgerID			={model.SalerId},
	                                @KundeID			={model.KundeId},
	                                @kreditId			={model.CreditId},
	                                @ComputerId			={GlobalInfo.ComputerId},
	                                @Kontant			={_context.GetNumberValue(model.Kontant.ToString())},
	                                @Dankort			={_context.GetNumberValue(model.Dankort.ToString())},
	                                @Amount			    ={_context.GetNumberValue(model.Amount.ToString())},
	                                @Refund	            ={_context.GetNumberValue(model.Refund.ToString())},
	                                @Weight			    ={_context.GetNumberValue(model.Weight.ToString())},
	                                @NetAmount			={_context.GetNumberValue(model.NetAmount.ToString())},
	                                @VatAmount			={_context.GetNumberValue(model.VatAmount.ToString())},
	                                @Export				={model.Export},
	                                @ShowInkMoms		={GlobalInfo.CompanyInfo.Tax},
	                                @IsOrderPayedInWP	={isOrderPayedInWP},
                                    @Comment            =N'{EscapeSql(model.Kommentar)}',
	                                @Comment2           =N'{EscapeSql(model.Kommentar2)}'";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Sends all sale lines in one call to SaleLines_Add as a table-valued parameter. Returns
        /// the first value, or 0 on an empty result or exception.
        /// </summary>
        public async Task<int> SaleLinesAsync(DataTable dt)
        {
            try
            {
                // Overwrites the caller's DataTable name with SaleLineToDBModel before wrapping
                // the table. ImmediateBilagLinesAsync sets the same name.
                dt.TableName = "SaleLineToDBModel";
                TableValuedParameter<DataTable> parameters = new(dt);
                var proc = "SaleLines_Add";
                return (await _context.ExecuteStoredProcedureAsync<int>(proc, parameters).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Sends lines to ImmediateBilagLines_Add in the same table form, with the same TableName,
        /// as SaleLinesAsync.
        /// </summary>
        public async Task<int> ImmediateBilagLinesAsync(DataTable dt)
        {
            try
            {
                dt.TableName = "SaleLineToDBModel";
                TableValuedParameter<DataTable> parameters = new(dt);
                var proc = "ImmediateBilagLines_Add";
                return (await _context.ExecuteStoredProcedureAsync<int>(proc, parameters).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Calls KasseAfstemning_Add with this computer, the user and the start amount, and returns
        /// the first value, or 0 on an empty result or exception. The amount is formatted with the
        /// current culture, then passed through GetNumberValue.
        /// </summary>
        public async Task<int> DailyReportStart(int userId, string userName, decimal startAmount)
        {
            try
            {
                var query = $@"EXEC KasseAfstemning_Add 
                                    @ComputerId={GlobalInfo.ComputerId}, 
                                    @UserId={userId}, 
                                    @StartAmount={_context.GetNumberValue(startAmount.ToString())}, 
                                    @UserName=N'{EscapeSql(userName)}' ";
                return (await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Calls KasseAl_Add with a KasseAfstemning id and a user, and returns the first value or
        /// 0. The user name is an escaped Unicode literal.
        /// </summary>
        public async Task<int> KasseAlEnd(int kasseAfstemningID, int userId, string userName)
        {
            try
            {
                var query = $@"EXEC KasseAl_Add  
                                    @KasseAfstemningID={kasseAfstemningID},
                                    @UserId     ={userId}, 
                                    @UserName   =N'{EscapeSql(userName)}' ";
                return (await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Adds a gift-card line to a sale header through GiftCardLine_Add. The amount is formatted
        /// with the current culture, then passed through GetNumberValue, and the card number is an
        /// escaped Unicode literal.
        /// </summary>
        public async Task<int> GiftCardLineAsync(int saleHeaderId, decimal amount, string cardNumber)
        {
            try
            {
                var query = $@"EXEC GiftCardLine_Add  
                                    @SaleHeaderId={saleHeaderId}, 
                                    @CardNumber=N'{EscapeSql(cardNumber)}', 
                                    @Amount={_context.GetNumberValue(amount.ToString())} ";
                return (await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Creates a gift card header from the card's number, amount and expiration date. Amount is
        /// a string: a null Amount reaches GetNumberValue as an empty string, and a null Number
        /// becomes N''.
        /// </summary>
        public async Task<int> GiftCardHeaderAsync(GiftCardModel model)
        {
            try
            {
                var query = "EXEC GiftCardHeader_Add  " +
                                    $"@CardNumber=N'{EscapeSql(model.Number)}', " +
                                    $"@Amount={_context.GetNumberValue(model.Amount ?? "")}, " +
                                    $"@Date={_context.GetDatabaseDateFormat(model.ExpirationDate)}";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Calls GiftCard_Refund with the old and new invoice ids. Returns the first value, or 0 on
        /// an empty result or exception.
        /// </summary>
        public async Task<int> GiftCardRefundAsync(int oldInvoiceId, int newInvoiceId)
        {
            try
            {
                var query = $@"EXEC GiftCard_Refund    
                                    @OldInvoiceId={oldInvoiceId}, 
                                    @NewInvoiceId={newInvoiceId} ";
                return (await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Calls CustomerLine_AddCredit with the old and new invoice ids, with the same return
        /// values as GiftCardRefundAsync.
        /// </summary>
        public async Task<int> CustomerLineRefundAsync(int oldInvoiceId, int newInvoiceId)
        {
            try
            {
                var query = $@"EXEC CustomerLine_AddCredit 
                                    @OldInvoiceId={oldInvoiceId}, 
                                    @NewInvoiceId={newInvoiceId} ";
                return (await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Calls LagerStatusStartEnd_Add with isOpen written unquoted as True or False.
        /// </summary>
        public async Task<int> LagerStatusStartEndAsync(bool isOpen)
        {
            try
            {
                var query = $"EXEC LagerStatusStartEnd_Add @IsOpen={isOpen} ";
                return (await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Adds one item id and quantity through LagerStatusTemp_Add; both are inlined as plain
        /// integers.
        /// </summary>
        public async Task<int> LagerStatusTempAsync(int itemId, int quantity)
        {
            try
            {
                var query = $"EXEC LagerStatusTemp_Add @ItemId={itemId}, @Quantity={quantity} ";
                return (await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Calls FiskalySetting_Add for the computer id given as the argument, not for
        /// GlobalInfo.ComputerId.
        /// </summary>
        public async Task<int> FiskalySettingAsync(int computerId)
        {
            try
            {
                var query = $"EXEC FiskalySetting_Add @ComputerId={computerId} ";
                return (await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Calls Fiskaly_SaleHeader_StartTransaction with the pc id, transaction revision,
        /// transaction id, start date and state. The two longs go in as integers, the strings as
        /// escaped non-Unicode literals, and the date as GetDatabaseDateFormat renders it.
        /// </summary>
        public async Task<int> FiskalySaleHeaderAsync(long pcId, long txRevision, string transactionId, DateTime startDate, string state)
        {
            try
            {
                var query = $@"EXEC Fiskaly_SaleHeader_StartTransaction   
	                                @PcId			={pcId},
	                                @TxRevision		={txRevision},
	                                @TransactionId	='{EscapeSql(transactionId)}', 
	                                @StartDate		={_context.GetDatabaseDateFormat(startDate)},
	                                @State			='{EscapeSql(state)}'";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Links a child item to a parent item, with a quantity and a price, through
        /// ItemParentChild_Add. The price is formatted with the current culture, then passed
        /// through GetNumberValue.
        /// </summary>
        public async Task<ItemParentChildModel> ItemParentChildAsync(int parentId, int childId, int quantity, decimal price)
        {
            try
            {
                var query = $@"EXEC ItemParentChild_Add @ParentId={parentId}, 
                                                       @ChildId={childId},
                                                       @Quantity={quantity},
                                                       @Price={_context.GetNumberValue(price.ToString())} ";
                // Returns the row the procedure selects back, or null when the result is empty.
                return (await _context.ExecuteQueryAsync<ItemParentChildModel>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                // An exception gives a new empty model rather than null, so this failure shape
                // differs from the empty-result case above.
                return new();
            }
        }
    }
}
