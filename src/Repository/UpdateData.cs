/*
 * Updates database records, with each method sending one stored-procedure call through the context
 * obtained at construction and reporting the outcome through its return value instead of by
 * throwing. Most methods build an EXEC statement as text, inlining each value and passing string
 * values through EscapeSql, then run it with ExecuteQueryAsync. The remaining methods fill a
 * name-to-value dictionary and hand it, with the procedure name, to ExecuteStoredProcedureAsync.
 * Every method catches any exception and turns it into a fallback: false, 0, -1 in UserAsync, or a
 * new empty model. Several calls read GlobalInfo.ComputerId at call time, so that value has to be
 * set before they run.
 */
using Ixbenix.DBModels;
using Ixbenix.Helper;
using Ixbenix.Models;
using Ixbenix.Models.FlatPay;
using Ixbenix.Models.Mobilepay;
using Ixbenix.Models.PosPlus;
using Ixbenix.Models.VexelPay;
using Ixbenix.Models.WordPress;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ixbenix.Repository
{
  
    
    /// <summary>
    /// Holds no state except the context, so all of its methods share that one context and can be
    /// called in any order.
    /// </summary>
    public class UpdateData
    {
        /// <summary>
        /// Assigned once in the constructor and used by every method. Both the text-query path and
        /// the dictionary path go through it.
        /// </summary>
        readonly IxbenixDataContext _context;
        public UpdateData()
        {
            // The context is fetched from IxbenixDataContextSingleton.Instance, not passed in, so
            // an instance can only talk to whatever that call returns at construction time.
            _context = IxbenixDataContextSingleton.Instance.GetContext();
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal, for example
        /// O'Brien becomes O''Brien. Non-string values go through ToString first. A null value
        /// gives null, and a null placed in an interpolated or formatted string adds no characters.
        /// It does nothing to values placed in the SQL text without quotes.
        /// </summary>
        private static string EscapeSql(object value) => value?.ToString().Replace("'", "''");

        /// <summary>
        /// Returns true once the call finishes and false on any exception, so a caller only learns
        /// whether the statement ran. It learns nothing about the returned rows.
        /// </summary>
        public async Task<bool> PengOptalingMoneyAsync(int id, int qty, decimal amount)
        {
            try
            {
                // The decimal is turned into text with the current culture before GetNumberValue
                // sees it. PengOptalingAsync, by contrast, formats its amounts with the invariant
                // culture itself.
                string query = $@"EXEC PengOptalingMoney_Update  @Id={id}, @Qty={qty}, @Amount={_context.GetNumberValue(amount.ToString())} ";


                // The result rows are mapped to PengOptalingMoneyModel and then thrown away. Only
                // the absence of an exception matters.
                await _context.ExecuteQueryAsync<PengOptalingMoneyModel>(query).ConfigureAwait(false);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Text goes into a Unicode N'' literal and language into a plain '' literal. Both are
        /// escaped first, so quotes in either value stay inside the literal.
        /// </summary>
        public async Task<bool> LanguageAsync(int id, string text, string language)
        {
            try
            {
                string query = $@"EXEC Language_Update  @Id={id}, @Text=N'{EscapeSql(text)}', @Language='{EscapeSql(language)}' ";
                await _context.ExecuteQueryAsync<bool>(query).ConfigureAwait(false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Identifies the row by the local machine name from System.Environment.MachineName, so the
        /// call always affects the computer the code is running on.
        /// </summary>
        public async Task<bool> ComputerGotTrialAsync()
        {
            try
            {
                // The machine name is inserted without EscapeSql, unlike the caller-supplied
                // strings elsewhere in this class.
                string query = $@"EXEC Computer_Update_GotTrial  @ComputerName=N'{System.Environment.MachineName}' ";
                await _context.ExecuteQueryAsync<bool>(query).ConfigureAwait(false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends the whole computer configuration in one call, so every field of the model is
        /// written, including empty ones.
        /// </summary>
        public async Task<bool> ComputerAsync(ComputerModel model)
        {
            try
            {
                // The 27 placeholders {0} to {26} must stay in step with the argument list below.
                // Adding a parameter means adding both a placeholder and an argument at the same
                // index. String fields are escaped and wrapped in N''. Numbers and booleans are
                // inlined bare, and booleans format as True or False.
                string query = string.Format(@"EXEC Computer_Update   
                 	        @Id						        ={0},
	                        @PrinterNameA4			        =N'{1}',
	                        @PrinterKitchen			        =N'{2}',
	                        @PrinterNameSmall		        =N'{3}',
	                        @AutoOpenCashDrowerForCash		={4},
	                        @AutoOpenCashDrowerForDankort	={5},
	                        @SerialPortOfBlueTooth	        =N'{6}',
	                        @SerialPortOfWeifgt		        =N'{7}',
	                        @SerialPortOfLED		        =N'{8}',
	                        @WeightName				        =N'{9}',
	                        @AutoWeight				        ={10},
	                        @ReceiptSize			        =N'{11}',
	                        
	                        @Type					        ={12},
	                        @Tax					        ={13},
	                        @ReceiptFoder			        =N'{14}',
	                        @ShowCustomerDisplay	        ={15},
	                        @Dankort				        ={16},
	                        @Omsatning				        ={17},
	                        @AutoPrintPos			        ={18},
	                        @AutoPrintKitchen		        ={19},
	                        @TerminalId				        ={20},
	                        @DataGridSize			        ={21},
	                        @IsSAFT					        ={22},
                            @CashDrawerComPort		        =N'{23}', 
                            @IsMobilePayIntegrated          ={24}, 
                            @LabelPrinter29mm               =N'{25}', 
                            @LabelPrinter100mm              =N'{26}'", 
                       
                        model.Id,
                        EscapeSql(model.PrinterNameA4),
                        EscapeSql(model.PrinterKitchen),
                        EscapeSql(model.PrinterNameSmall),
                        model.AutoOpenCashDrowerForCash,
                        model.AutoOpenCashDrowerForDankort,
                        EscapeSql(model.SerialPortOfBlueTooth),
                        EscapeSql(model.SerialPortOfWeifgt), 
                        EscapeSql(model.SerialPortOfLED), 
                        EscapeSql(model.WeightName),
                        model.AutoWeight,
                        EscapeSql(model.ReceiptSize),

                        model.Type,
                        model.Tax,
                        EscapeSql(model.ReceiptFoder),
                        model.ShowCustomerDisplay,
                        model.Dankort,
                        model.Omsatning,
                        model.AutoPrintPos,
                        model.AutoPrintKitchen,
                        model.TerminalId,
                        model.DataGridSize,
                        model.IsSAFT,
                        EscapeSql(model.CashDrawerComPort),
                        model.IsMobilePayIntegrated,
                        EscapeSql(model.LabelPrinter29mm),
                        EscapeSql(model.LabelPrinter100mm));
                        
                // The result type bool is only used to run the statement. The rows are not read.
                await _context.ExecuteQueryAsync<bool>(query).ConfigureAwait(false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Takes no arguments, so the procedure decides alone which item it updates.
        /// </summary>
        public async Task<bool> VarelagerUpdateDefaultItemAsync()
        {
            try
            {
                string query = $@"EXEC Varelager_UpdateDefaultItem ";
                await _context.ExecuteQueryAsync<bool>(query).ConfigureAwait(false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the statement as text, including the image as a binary literal. The overload
        /// taking separate arguments further down sends values through the parameter dictionary
        /// instead.
        /// </summary>
        public async Task<bool> TouchLineAsync(TouchLineModel model)
        {
            try
            {
                // Removes single quotes from Name instead of doubling them, so "Bob's" is stored
                // as "Bobs". The change is written back onto the caller's model object.
                model.Name = model.Name?.Replace("'", "");
              // A nullable bool is mapped to NULL, 1 or 0 by hand. Inlining it directly would
              // produce True or False, and a null would produce nothing.
              string show = model.Show == null ? "NULL" : (model.Show == true ? "1" : "0");
              string removeImage = model.RemoveImage == null ? "NULL" : ( model.RemoveImage == true ? "1" : "0"  );
              // When the image is not null, its bytes are written as an unquoted hex literal. For
              // example, bytes 0A and FF become "0A-FF" from BitConverter, then "0x0AFF" once the
              // dashes are removed. A null image sends NULL.
              string query = string.Format(@"EXEC Touchline_Update   
                 	        @Id						        ={0},
	                        @Name			                =N'{1}',
                            @Image                          ={2},
	                        @RemoveImage		            ={3},
	                        @IsVisible                      ={4},
	                        @TouchHeaderId	                ={5}",

                 
                 model.Id,
                 model.Name,
                 model.Image == null?"NULL":"0x"+ BitConverter.ToString(model.Image).Replace("-", ""),
                 removeImage,
                 show,
                 model.TouchHeaderId);
                await _context.ExecuteQueryAsync<bool>(query).ConfigureAwait(false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends only the customer fields that have content, so blank fields are left out of the
        /// call entirely rather than sent as empty strings.
        /// </summary>
        public async Task<bool> CustomerAsync(CustomerModel model)
        {
            try
            {
                // Collects optional named parameters, each starting with a comma so they can
                // follow @CustomerID directly. For Name "Ann", a blank City and IsActive false, it
                // grows to ", @Name =N'Ann', @MaxKredit =…, @PriceLevel =…, @IsActive = 0 ".
                string option = "";

                // Uses IsNullOrWhiteSpace, so a value of only spaces is skipped like a null.
                // SupplierAsync, by contrast, checks only for null and does send empty strings.
                if (!string.IsNullOrWhiteSpace(model.Name))
                {
                    option = option + ", @Name  =N'" + EscapeSql(model.Name) + "'";
                }

                if (!string.IsNullOrWhiteSpace(model.Address))
                {
                    option = option + ", @Address  =N'" + EscapeSql(model.Address) + "'";
                }

                if (!string.IsNullOrWhiteSpace(model.City))
                {
                    option = option + ", @City  =N'" + EscapeSql(model.City) + "'";
                }

                if (!string.IsNullOrWhiteSpace(model.PostalCode))
                {
                    option = option + ", @PostalCode  =N'" + EscapeSql(model.PostalCode) + "'";
                }

                if (!string.IsNullOrWhiteSpace(model.PhoneNo))
                {
                    option = option + ", @Tlf  =N'" + EscapeSql(model.PhoneNo) + "'";
                }

                if (!string.IsNullOrWhiteSpace(model.PersonalId))
                {
                    option = option + ", @CVR  =N'" + EscapeSql(model.PersonalId) + "'";
                }

                if (!string.IsNullOrWhiteSpace(model.WebSite))
                {
                    option = option + ", @Website  =N'" + EscapeSql(model.WebSite) + "'";
                }

                if (!string.IsNullOrWhiteSpace(model.Comment))
                {
                    option = option + ", @Comments  =N'" + EscapeSql(model.Comment) + "'";
                }

                if (!string.IsNullOrWhiteSpace(model.Email))
                {
                    option = option + ", @Email  =N'" + EscapeSql(model.Email) + "'";
                }

                // MaxKredit and PriceLevel are always appended, so these two are written on every
                // call, even when the caller did not change them.
                option = option + ", @MaxKredit  =" + _context.GetNumberValue(model.MaxCredit.ToString());

                if (!string.IsNullOrWhiteSpace(model.CardId))
                {
                    option = option + ", @KortId  =N'" + EscapeSql(model.CardId) + "'";
                }

                if (!string.IsNullOrWhiteSpace(model.PasswordValue))
                {
                    option = option + ", @WebPassword  =N'" + EscapeSql(model.PasswordValue) + "'";
                }

                option = option + string.Format(", @PriceLevel  ={0}", model.PriceLevel);

                // A null IsActive adds nothing, and true or false adds an explicit 1 or 0. This
                // keeps the stored flag unchanged when the caller gives no value.
                option = option + (model.IsActive == null ? "" : (model.IsActive == true ? ", @IsActive  = 1 " : ", @IsActive  = 0 "));

                // Every parameter is passed by name, so the optional ones in {2} can be appended
                // in any order.
                string query = string.Format(@"EXEC Customer_Update    
                 	        @Id						        ={0},
	                        @CustomerID			        ={1} 
                            {2}",

                    model.Id,
                    model.CustomerId,
                    option);


                // The result is read as object because only success or failure is needed.
                await _context.ExecuteQueryAsync<object>(query).ConfigureAwait(false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Links an item to an offer by the two ids alone. Both ids are inlined as plain integers.
        /// </summary>
        public async Task<bool> ItemOfferAsync(int itemId,int offerId)
        {
            try
            {
                string query = $@"EXEC Varelager_UpdateOffer @ItemId={itemId}, @OfferId={offerId} ";
                await _context.ExecuteQueryAsync<bool>(query).ConfigureAwait(false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// isSent is interpolated as True or False, not as 1 or 0.
        /// </summary>
        public async Task<bool> WP_GroupWordPressIsSentAsync(int id, int wordPressId,bool isSent)
        {
            try
            {
                string query = $@"EXEC WordPress_VareGruppe_Update @Id={id}, @WordPressId={wordPressId} ,@WordPressIsSent={isSent} ";
                await _context.ExecuteQueryAsync<bool>(query).ConfigureAwait(false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> GroupAsync(int id, string name = null, string description = null, bool? isActive = null,bool? showSubMenu=null,
            bool? removeImage = null, byte[] image = null)
        {
            try
            {
                string procName = "VareGruppe_Update";
                // Values travel as dictionary entries instead of inlined text, so none of them go
                // through EscapeSql or get quoted here. The image bytes are passed as they are.
                Dictionary<string, object> myParams = new Dictionary<string, object>();
                myParams.Add("@Id", id);
                if (name != null) myParams.Add("@Name", name);
                if (description != null) myParams.Add("@Description", description);
                if (isActive != null) myParams.Add("@IsActive", isActive);
                if (showSubMenu != null) myParams.Add("@ShowSubMenu", showSubMenu);
                if (removeImage != null) myParams.Add("@RemoveImage", removeImage);
                if (image != null) myParams.Add("@Image", image);
                // The int result is ignored. Success is only the absence of an exception.
                await _context.ExecuteStoredProcedureAsync<int>(procName, myParams).ConfigureAwait(false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// String fields that are null are left out, but IsActive and Id are always sent. An
        /// empty-string field is still added, because only null is checked.
        /// </summary>
        public async Task<bool> SupplierAsync(SupplierModel supplier)
        {
            try
            {
                string procName = "Supplier_Update";
                Dictionary<string, object> myParams = new Dictionary<string, object>();

                myParams.Add("@Id", supplier.Id);

                if (supplier.Name != null)
                    myParams.Add("@Name", supplier.Name);

                if (supplier.Address != null)
                    myParams.Add("@Address", supplier.Address);

                if (supplier.City != null)
                    myParams.Add("@City", supplier.City);

                if (supplier.PostalCode != null)
                    myParams.Add("@PostalCode", supplier.PostalCode);

                if (supplier.PhoneNo != null)
                    myParams.Add("@PhoneNo", supplier.PhoneNo);

                if (supplier.VatNo != null)
                    myParams.Add("@VatNo", supplier.VatNo);

                if (supplier.WebSite != null)
                    myParams.Add("@WebSite", supplier.WebSite);

                if (supplier.Comment != null)
                    myParams.Add("@Comment", supplier.Comment);

                if (supplier.Email != null)
                    myParams.Add("@Email", supplier.Email);

                // IsActive is added without a null check, so it is written on every call.
                myParams.Add("@IsActive", supplier.IsActive);

                await _context.ExecuteStoredProcedureAsync<int>(procName, myParams).ConfigureAwait(false);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Does the same as WP_GroupWordPressIsSentAsync for items, and the boolean is likewise
        /// inlined as True or False.
        /// </summary>
        public async Task<bool> WP_ItemWordPressIsSentAsync(int id, int wordPressId, bool isSent)
        {
            try
            {
                string query = $@"EXEC WordPress_Item_Update @Id={id}, @WordPressId={wordPressId} ,@WordPressIsSent={isSent} ";
                await _context.ExecuteQueryAsync<bool>(query).ConfigureAwait(false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first row the procedure sends back. If there are no rows or an exception
        /// occurs, it returns a new empty model, so callers never receive null from it.
        /// </summary>
        public async Task<MobilePayBaseInfoModel> MobilePayAsync(MobilePayBaseInfoModel mobilePay)
        {
            try
            {
                // The credential values are escaped and placed in plain '' literals, not N''
                // literals. Id is inlined as a number.
                string query = $@"EXEC MobilePay_UPDATE 
                                @Id     = {mobilePay.Id}, 
	                            @ClientId ='{EscapeSql(mobilePay.ClientId)}', 
	                            @ClientSecret ='{EscapeSql(mobilePay.ClientSecret)}', 
	                            @SubscriptionKey ='{EscapeSql(mobilePay.SubscriptionKey)}', 
	                            @MerchantSerialNumber ='{EscapeSql(mobilePay.MerchantSerialNumber)}'
                                ";
                var list = await _context.ExecuteQueryAsync<MobilePayBaseInfoModel>(query).ConfigureAwait(false);
                // The null-conditional handles a null list, and FirstOrDefault handles an empty
                // one. Both cases fall through to the empty model below.
                var result = list?.FirstOrDefault();
                if (result == null)
                    result =new MobilePayBaseInfoModel();
                
                return result;
            }
            catch (Exception e)
            {
                return new MobilePayBaseInfoModel();
            }
        }

        /// <summary>
        /// Maps the procedure's result row to MobilePayBaseInfoModel and returns a new empty one
        /// when there is no row or the call fails.
        /// </summary>
        public async Task<MobilePayBaseInfoModel> ImmediateBilagHeader_IsOrderCompletedAsync(int invoiceNo )
        {
            try
            {
                string query = $@"EXEC ImmediateBilagHeader_UpdateIsOrderCompleted  @InvoiceNo={invoiceNo}";
                var list = await _context.ExecuteQueryAsync<MobilePayBaseInfoModel>(query).ConfigureAwait(false);
                var result = list?.FirstOrDefault();
                if (result == null)
                    result = new MobilePayBaseInfoModel();
                return result;
            }
            catch (Exception e)
            {
                return new MobilePayBaseInfoModel();
            }
        }

        /// <summary>
        /// Writes the link for the given id and returns the first resulting row, or a new
        /// WebServiceDBModel when there is none or on failure.
        /// </summary>
        public async Task<WebServiceDBModel> WpWebServiceAsync(int id, string link)
        {
            try
            {
                string query = $@"EXEC WP_WebService_Update  @Id={id}, @Link='{EscapeSql(link)}'";
                var list = await _context.ExecuteQueryAsync<WebServiceDBModel>(query).ConfigureAwait(false);
                var result = list?.FirstOrDefault();
                if (result == null)
                    result = new WebServiceDBModel();
                return result;
            }
            catch (Exception e)
            {
                return new WebServiceDBModel();
            }
        }

        /// <summary>
        /// Keys the settings by GlobalInfo.ComputerId, not by any id on the model, so the row
        /// written is the one for the current computer.
        /// </summary>
        public async Task<VexelPayModel> VexelPayAsync(VexelPayModel vexelPayModel)
        {
            try
            {
                // String settings are escaped inside plain '' literals. ComputerId is inlined bare
                // from the global value at the moment the query is built.
                string query = $@"EXEC VexelPay_Update  @BaseUrl='{EscapeSql(vexelPayModel.BaseUrl)}', 
                                                    @Tid='{EscapeSql(vexelPayModel.Tid)}', 
                                                    @AuthToken='{EscapeSql(vexelPayModel.AuthToken)}',
                                                    @Ipaddress='{EscapeSql(vexelPayModel.IpAddress)}',
                                                    @ComputerId={GlobalInfo.ComputerId}, 
                                                    @Mac='{EscapeSql(vexelPayModel.Mac)}'
            ";
                var list = await _context.ExecuteQueryAsync<VexelPayModel>(query).ConfigureAwait(false);
                var result = list?.FirstOrDefault();
                if (result == null)
                    result = new VexelPayModel();
                return result;
            }
            catch (Exception e)
            {
                return new VexelPayModel();
            }
        }
        /// <summary>
        /// The boolean is inlined as True or False. The result is reduced to success or failure.
        /// </summary>
        public async Task<bool> ImmediateBilagHeader_IsOrderInProgressAsync(int headerId, bool isOrderInProgress)
        {
            try
            {
                string query = $@"EXEC ImmediateBilagHeader_UpdateIsOrderInProgress @HeaderId={headerId}, @IsOrderInProgress={isOrderInProgress} ";
                await _context.ExecuteQueryAsync<bool>(query).ConfigureAwait(false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the first integer the procedure produces for the current computer. Both an empty
        /// result and an exception give 0.
        /// </summary>
        public async Task<int> DailyReportEndAsync()
        {
            try
            {
                string query = $@"EXEC DailyReportEnd_Update @ComputerId={GlobalInfo.ComputerId} ";
              // FirstOrDefault on an empty list of ints yields 0, which looks the same as the
              // fallback in the catch block.
              return   (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception )
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns the first integer from the procedure, or 0 when there are no rows or on failure.
        /// </summary>
        public async Task<int> PengOptalingAsync(int id, decimal amount, string udenlandskeValutaType, int udenlandskeValutaValue,
            decimal dankortOptaling, string comment)
        {
            try
            {
                // Both decimals are formatted with the invariant culture, so 1234.5 is always
                // written as 1234.5 with a dot, whatever the machine's regional settings. The two
                // strings are escaped into N'' literals.
                string query = $@"EXEC PengOptaling_Update  @Id={id}, 
                                                        @Amount={amount.ToString(System.Globalization.CultureInfo.InvariantCulture)}, 
                                                        @UdenlandskeValutaType=N'{EscapeSql(udenlandskeValutaType)}', 
                                                        @UdenlandskeValutaValue={udenlandskeValutaValue},
                                                        @DankortOptaling={dankortOptaling.ToString(System.Globalization.CultureInfo.InvariantCulture)},
                                                        @Comment =N'{EscapeSql(comment)}' ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Saves the connection settings for the current computer's GlobalInfo.ComputerId. Every
        /// string is escaped into a plain '' literal.
        /// </summary>
        public async Task<int> PosPlusBaseAsync(PosPlusBaseModel model)
        {
            try
            {
                string query = $@"EXEC Sweden_PosPlusBase_Update  @ComputerId={GlobalInfo.ComputerId}, 
                                                        @CashRegisterName='{EscapeSql(model.CashRegisterName)}', 
                                                        @BaseUrl='{EscapeSql(model.BaseUrl)}', 
                                                        @CorporateId='{EscapeSql(model.CorporateId)}',
                                                        @User='{EscapeSql(model.User)}',
                                                        @Password='{EscapeSql(model.Password)}',
                                                        @AuthToken='{EscapeSql(model.AuthToken)}',
                                                        @ApplicationPackage='{EscapeSql(model.ApplicationPackage)}',
                                                        @ControlUnitSerial='{EscapeSql(model.ControlUnitSerial)}' ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Stores the escaped response text against the given id. The result is the first integer
        /// the procedure returns, or 0.
        /// </summary>
        public async Task<int> PosPlusSaleHeaderResponseAsync(int id, string posPlusResponse)
        {
            try
            {
                string query = $@"EXEC Sweden_PosPlus_SaleHeader_UpdateResponse @Id={id}, @PosPlusResponse='{EscapeSql(posPlusResponse)}' ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }
        /// <summary>
        /// Links the given id to a sale header id. Both are inlined as integers, and the method
        /// returns the first integer result or 0.
        /// </summary>
        public async Task<int> PosPlusSaleHeaderIdAsync(int id, int saleHeaderId)
        {
            try
            {
                string query = $@"EXEC Sweden_PosPlus_SaleHeader_UpdateSaleHeaderId @Id={id}, @SaleHeaderId={saleHeaderId} ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// The isDefaultTax flag is inlined as True or False.
        /// </summary>
        public async Task<int> TaxAsync(int id, bool isDefaultTax)
        {
            try
            {
                string query = $@"EXEC Tax_Update @Id={id}, @IsDefaultTax={isDefaultTax} ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public async Task<bool> CategoryAsync(int id, string name=null, bool? isActive = null,
            bool? removeImage = null, byte[] image = null)
        {
            try
            {
                string procName = "Category_Update";
                Dictionary<string, object> myParams = new Dictionary<string, object>();
                myParams.Add("@Id", id);
                if (name != null)
                {
                    myParams.Add("@Name", name);
                }

                if (isActive != null) myParams.Add("@IsActive", isActive);
                // The key name differs from the argument name, so renaming either side means
                // checking the procedure's parameter list.
                if (removeImage != null) myParams.Add("@IsDeleteImage", removeImage);
                if (image != null) myParams.Add("@Image", image);
                await _context.ExecuteStoredProcedureAsync<int>(procName, myParams).ConfigureAwait(false);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Targets the current computer through GlobalInfo.ComputerId. The flag is inlined as True
        /// or False.
        /// </summary>
        public async Task<int> ComputerTssAsync(bool isTss)
        {
            try
            {
                string query = $@"EXEC Computer_EnableTss @Id={GlobalInfo.ComputerId}, @IsTss={isTss} ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Writes the escaped client id for the current computer and returns the first integer
        /// result, or 0.
        /// </summary>
        public async Task<int> FiskalyComputerSettingAsync(string clientId)
        {
            try
            {
                string query = $@"EXEC FiskalyComputerSetting_AddOrUpdate @ComputerId={GlobalInfo.ComputerId}, @ClientId='{EscapeSql(clientId)}' ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Sends the id and target queue value as integers and returns the procedure's first
        /// integer, or 0.
        /// </summary>
        public async Task<int> TouchHeaderQueueAsync(int id, int toQueue)
        {
            try
            {
                string query = $@"EXEC TouchHeader_UpdateQueue @Id={id}, @ToQueue={toQueue} ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Keys the two escaped values by GlobalInfo.ComputerId and returns the first integer
        /// result, or 0.
        /// </summary>
        public async Task<int> FlatPayAsync(FlatPayModel model)
        {
            try
            {
                string query = $@"EXEC  FlatPay_Update 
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
        /// Only non-null arguments become parameters, as in GroupAsync. The password is sent
        /// exactly as given.
        /// </summary>
        public async Task<int> UserAsync(int id, string name = null, string userName = null,
            string password = null, string language = null, string email = null, string phoneNo = null,
            string note = null, bool? isActive = null)
        {
            try
            {
                string procName = "LoginInfo_Update";
                Dictionary<string, object> myParams = new Dictionary<string, object>();
                myParams.Add("@Id", id);
                if (name != null) myParams.Add("@Name", name);
                if (userName != null) myParams.Add("@UserName", userName);
                if (password != null) myParams.Add("@Password", password);
                if (language != null) myParams.Add("@Language", language);
                if (email != null) myParams.Add("@Email", email);
                if (phoneNo != null) myParams.Add("@PhoneNo", phoneNo);
                if (note != null) myParams.Add("@Note", note);
                if (isActive != null) myParams.Add("@IsActive", isActive);
                // On success the first integer returned by the procedure is passed back, and 0
                // when there are no rows.
                return (await _context.ExecuteStoredProcedureAsync<int>(procName, myParams).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception e)
            {
                // Returns -1 here instead of the 0 used elsewhere in this class, so a failure can
                // be told apart from an empty result.
                return -1;
            }
        }

        /// <summary>
        /// Writes the menu and four tab values for one user. Each string is escaped into a plain ''
        /// literal.
        /// </summary>
        public async Task<int> UserRightAsync(UserRightModel model)
        {
            try
            {
                string query = $@"EXEC  UserRight_Update  
	                                @UserId ={model.UserId},
	                                @Menu   ='{EscapeSql(model.MenuName)}',
	                                @Tab1	='{EscapeSql(model.Tab1)}',
	                                @Tab2	='{EscapeSql(model.Tab2)}',
	                                @Tab3	='{EscapeSql(model.Tab3)}',
	                                @Tab4	='{EscapeSql(model.Tab4)}' ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public async Task<bool> ProducerAsync(int id, string name = null, bool? isActive = null, bool? removeImage = null, byte[] image = null)
        {
            try
            {
                string procName = "Producer_Update";
                Dictionary<string, object> myParams = new Dictionary<string, object>();
                myParams.Add("@Id", id);
                if (name != null) myParams.Add("@Name", name);
                if (isActive != null) myParams.Add("@IsActive", isActive);
                // Another key name that differs from its argument name. It has to match the
                // procedure's parameter, not the C# name.
                if (removeImage != null) myParams.Add("@IsDeleteImage", removeImage);
                if (image != null) myParams.Add("@Image", image);
                await _context.ExecuteStoredProcedureAsync<int>(procName, myParams).ConfigureAwait(false);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Does the same as TouchHeaderQueueAsync for touch lines: two integers in, and the first
        /// integer result or 0 out.
        /// </summary>
        public async Task<int> TouchLineQueueAsync(int id, int toQueue)
        {
            try
            {
                string query = $@"EXEC Touchline_UpdateQueue @Id={id}, @ToQueue={toQueue} ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// This overload sends values through the parameter dictionary, unlike the model-based
        /// TouchLineAsync above. The image bytes are passed as they are, and there is no quote
        /// stripping on the name. It returns the first integer result instead of a bool.
        /// </summary>
        public async Task<int> TouchLineAsync(int id, string name = null, bool? isVisible = null, bool? removeImage = null, int? touchHeaderId = null, byte[] image = null)
        {
            try
            {
                string procName = "Touchline_Update";
                Dictionary<string, object> myParams = new Dictionary<string, object>();
                myParams.Add("@Id", id);
                if (name != null) myParams.Add("@Name", name);
                if (image != null) myParams.Add("@Image", image);
                if (removeImage != null) myParams.Add("@RemoveImage", removeImage);
                if (isVisible != null) myParams.Add("@IsVisible", isVisible);
                if (touchHeaderId != null) myParams.Add("@TouchHeaderId", touchHeaderId);
                return (await _context.ExecuteStoredProcedureAsync<int>(procName, myParams).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Builds its parameters like the TouchLineAsync overload, without a header id, and returns
        /// the procedure's first integer or 0.
        /// </summary>
        public async Task<int> TouchHeaderAsync(int id, string name = null, bool? isVisible = null, bool? removeImage = null, byte[] image = null)
        {
            try
            {
                string procName = "TouchHeader_Update";
                Dictionary<string, object> myParams = new Dictionary<string, object>();
                myParams.Add("@Id", id);
                if (name != null) myParams.Add("@Name", name);
                if (image != null) myParams.Add("@Image", image);
                if (removeImage != null) myParams.Add("@RemoveImage", removeImage);
                if (isVisible != null) myParams.Add("@IsVisible", isVisible);
                return (await _context.ExecuteStoredProcedureAsync<int>(procName, myParams).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception e)
            {
                return 0;
            }
        }

        /// <summary>
        /// Each missing supplier, payment or account selection becomes id 0, so those parameters
        /// always carry a number. Dates from GetDatabaseDateFormat are inserted without surrounding
        /// quotes, so that method's output stands as the literal itself.
        /// </summary>
        public async Task<PurchaseHeaderModel> PurchaseHeaderAsync(PurchaseHeaderModel model, string newSupplierName)
        {
            try
            {
                string query = $@"EXEC PurchaseHeader_Update 
		                                @Id			        ={model.Id},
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

                // On success this can be null when the procedure returns no rows. Only an
                // exception produces the new empty model.
                return (await _context.ExecuteQueryAsync<PurchaseHeaderModel>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return new PurchaseHeaderModel();
            }
        }

        /// <summary>
        /// Sends every item field on every call, unlike the optional-argument methods. Absent
        /// selections become null entries or fixed defaults, not missing keys.
        /// </summary>
        public async Task<int> ItemAsync( ItemModel model)
        {
            try
            {
                // SelectedUnit must be non-null, because it is dereferenced here without a null
                // check and a null would end in the catch returning 0. A unit whose id matches
                // Enums.UnitMainModel.Weight is sent as "G", and any other unit sends its
                // DanishName.
                string unitDanishName = model.SelectedUnit.Id == (int)Enums.UnitMainModel.Weight ? "G" : model.SelectedUnit.DanishName;
                string procName = "Item_Update";
                Dictionary<string, object> myParams = new Dictionary<string, object>();
                myParams.Add("@Id", model.Id);
                myParams.Add("@OfferId", model.OfferId);
                // A missing weight becomes 0. Missing tax, category and unit ids stay as null
                // values, and a missing barcode type becomes 1.
                myParams.Add("@VaegtIGram", model.Weight ?? 0);
                myParams.Add("@TaxId", model.SelectedTax?.Id);
                myParams.Add("@CategoryId", model.SelectedCategory?.Id);
                myParams.Add("@Row", model.Row);
                myParams.Add("@Columnno", model.Column);
                myParams.Add("@UnitId", model.SelectedUnit?.Id);
                myParams.Add("@BarcodeTypeId", model.SelectedBarcodeType?.Id ?? 1);
                // Each price is passed to GetDecimalPrice along with the selected unit id, so the
                // same text may convert differently for different units.
                myParams.Add("@Udsalgspris", _context.GetDecimalPrice(model.SelectedUnit.Id, model.Price));
                myParams.Add("@SpecialPrice1", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice1));
                myParams.Add("@SpecialPrice2", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice2));
                myParams.Add("@SpecialPrice3", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice3));
                myParams.Add("@SpecialPrice4", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice4));
                myParams.Add("@SpecialPrice5", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice5));
                myParams.Add("@SpecialPrice6", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice6));
                myParams.Add("@SpecialPrice7", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice7));
                myParams.Add("@SpecialPrice8", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice8));
                myParams.Add("@SpecialPrice9", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice9));
                myParams.Add("@SpecialPrice10", _context.GetDecimalPrice(model.SelectedUnit.Id, model.SpecialPrice10));
                // Volume uses the constant 1 in the unit-id position, not the selected unit.
                myParams.Add("@VolumeILiter", _context.GetDecimalPrice(1, model.VolumeLiter));
                myParams.Add("@IsActive", model.IsVisibleInWebSite);
                myParams.Add("@Description", model.Beskrivelse);
                myParams.Add("@Modelnr", model.Modelnr);
                myParams.Add("@Barcode", model.Stregkode);
                myParams.Add("@Producent", model.SelectedProducer?.Name);
                myParams.Add("@Kommentar", model.Kommontar);
                myParams.Add("@Enhed", unitDanishName);
                myParams.Add("@VareGrup", model.SelectedGroup?.Name);
                myParams.Add("@Passage", model.Passage);
                myParams.Add("@Ingredienser", model.Ingredients);
                return (await _context.ExecuteStoredProcedureAsync<int>(procName, myParams).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// The price arrives as text and goes through GetNumberValue before being inlined without
        /// quotes.
        /// </summary>
        public async Task<int> ItemPriceAsync(int itemId, string price)
        {
            try
            {
                string query = $@"EXEC Item_UpdatePrice             
                                        @Id			={itemId},
                                        @Price		={_context.GetNumberValue(price)}";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Updates by header id and returns the procedure's first integer, or 0 when there are no
        /// rows or on failure.
        /// </summary>
        public async Task<int> ImmediateBilagHeaderIsPrintedAsync(int id)
        {
            try
            {
                string query = $@"EXEC ImmediateBilagHeader_UpdateIsPrinted   @Id={id} ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Updates by sale header id and returns the first integer result, or 0.
        /// </summary>
        public async Task<int> SaleHeaderIsPrintedAsync(int id)
        {
            try
            {
                string query = $@"EXEC SaleHeader_UpdateIsPrinted  @Id={id} ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Links a sale header to a credit id. Both are inlined as integers, and the first integer
        /// result or 0 is returned.
        /// </summary>
        public async Task<int> SaleHeaderUpdateCreditInvoiceAsync(int id,int creditId)
        {
            try
            {
                string query = $@"EXEC SaleHeader_UpdateCreditInvoice  @Id={id}, @CreditId={creditId} ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Works on lines by their header id, not by line id. It returns the first integer or 0.
        /// </summary>
        public async Task<int> ImmediateBilagLineIsPrintedAsync(int headerId)
        {
            try
            {
                string query = $@"EXEC ImmediateBilagLine_UpdateIsPrinted  @HeaderId={headerId} ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Only id is always sent. A card number, amount or date is added only when given, so a
        /// call with only an amount leaves the other stored fields out of the call.
        /// </summary>
        public async Task<bool> GiftCardAsync(int id, string cardNumber = null, decimal? amount = null,
            DateTime? date = null)
        {
            try
            {
                string procName = "GiftCard_Update";
                Dictionary<string, object> myParams = new Dictionary<string, object>();
                myParams.Add("@Id",id );
                if (cardNumber != null) myParams.Add("@CardNumber", cardNumber);
                // The amount is converted to text with the current culture and then passed through
                // GetNumberValue. The dictionary entry receives that result, not the decimal
                // itself.
                if (amount != null) myParams.Add("@Amount", _context.GetNumberValue(amount.ToString()));
                // The date goes in as whatever GetDatabaseDateFormat returns, not as the DateTime
                // itself.
                if (date != null) myParams.Add("@Date", _context.GetDatabaseDateFormat(date));
                await _context.ExecuteStoredProcedureAsync<int>(procName, myParams).ConfigureAwait(false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the transaction result for a header. String values are escaped into plain ''
        /// literals, and the end date goes through GetDatabaseDateFormat without quotes.
        /// </summary>
        public async Task<int> FiskalySaleHeaderFinishTransactionAsync(int pcId, int txRevision, string transactionId, DateTime endDate,
            string state, int headerId, string qr, string receiptType)
        {
            try
            {
                // The first integer of the result set is returned, or 0 when there are no rows or
                // on failure.
                string query = $@"EXEC Fiskaly_SaleHeader_FinishTransaction  
                                    @PcId          ={pcId}, 
                                    @TxRevision     ={txRevision},
	                                @TransactionId  ='{EscapeSql(transactionId)}',
	                                @EndDate        ={_context.GetDatabaseDateFormat(endDate)},
	                                @State          ='{EscapeSql(state)}',
	                                @HeaderId       ={headerId},
	                                @QR             ='{EscapeSql(qr)}',
	                                @ReceiptType    ='{EscapeSql(receiptType)}' ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Has no id parameter, so the call identifies no row. If every argument is null, the
        /// dictionary stays empty and the procedure still runs with no parameters.
        /// </summary>
        public async Task<int> FiskalySettingAsync(string apiKey = null, string apiSecret = null,
            string token = null, string tssId = null, string adminPuk = null, string adminPin = null)
        {
            try
            {
                string procName = "FiskalySetting_Update";
                // Key names such as @API_KEY and @Tss_Id have to match the procedure exactly,
                // because they are sent as written.
                Dictionary<string, object> myParams = new Dictionary<string, object>();
                if (apiKey != null) myParams.Add("@API_KEY", apiKey);
                if (apiSecret != null) myParams.Add("@API_SECRET", apiSecret);
                if (token != null) myParams.Add("@Token", token);
                if (tssId != null) myParams.Add("@Tss_Id", tssId);
                if (adminPuk != null) myParams.Add("@AdminPuk", adminPuk);
                if (adminPin != null) myParams.Add("@Admin_Pin", adminPin);

                await _context.ExecuteStoredProcedureAsync<int>(procName, myParams).ConfigureAwait(false);
                // Returns a fixed 1 on success and ignores the procedure's result, and returns 0
                // on any exception.
                return 1;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Links an escaped transaction id to a header for the given pcId and returns the first
        /// integer or 0.
        /// </summary>
        public async Task<int> FiskalySaleHeaderIdAsync(int pcId, int headerId, string transactionId)
        {
            try
            {
                string query = $@"EXEC Fiskaly_SaleHeader_UpdateHeaderId  
                                    @PcId          ={pcId}, 
                                    @HeaderId       ={headerId},
	                                @TransactionId  ='{EscapeSql(transactionId)}' ";
                return (await _context.ExecuteQueryAsync<int>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// applicationId and activationTypeId default to 0 and date defaults to "", so a call with
        /// only applicationKey still supplies all five parameters. ComputerId comes from
        /// GlobalInfo.
        /// </summary>
        public async Task<DalModel> DalAsync(string applicationKey, int applicationId=0,
            int activationTypeId=0, string date="")
        {
            try
            {
                string query = $@"EXEC Dal_Update 
                                                @ComputerId={GlobalInfo.ComputerId},
                                                @ApplicationId={applicationId},
                                                @ActivationTypeId={activationTypeId},
                                                @Date='{EscapeSql(date)}',
                                                @ApplicationKey='{EscapeSql(applicationKey)}' ";
                // Returns null when the procedure produces no rows. A new DalModel is returned
                // only when an exception is caught.
                return (await _context.ExecuteQueryAsync<DalModel>(query).ConfigureAwait(false)).FirstOrDefault();
            }
            catch (Exception)
            {
                return new DalModel();
            }
        }

    }
}
