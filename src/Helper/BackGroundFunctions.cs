/*
 * Loads settings and reference data through one GetData instance and stores them in the static
 * GlobalInfo, where other code reads them. RunWordPressApis also starts the web-shop background
 * workers, and RunAccountantService hands off to the accounting report service. Apart from the
 * first loads in GetCompanyInfo, each method catches its exceptions and shows a modal error box. A
 * failure therefore stops that method where it happened, while the awaiting caller carries on
 * normally. GetCompanyInfo must run before RunWordPressApis, because it sets
 * GlobalInfo.ComputerId, which RunWordPressApis compares with the stored web-service rows.
 */
using Ixbenix.DBModels;
using Ixbenix.Models;
using Ixbenix.Models.SAFT;
using Ixbenix.Models.WordPress;
using Ixbenix.Repository;
using Ixbenix.Services;
using Ixbenix.Services.WooCommerce;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;

namespace Ixbenix.Helper
{
   public class BackGroundFunctions
   {
      /// <summary>
      /// One data-access object serves every loader in this instance; the constructor creates it,
      /// so each BackGroundFunctions object has its own.
      /// </summary>
      private GetData _getData;
      public BackGroundFunctions()
      {
         _getData = new GetData();
      }

      /// <summary>
      /// Builds GlobalInfo.CompanyInfo in steps: the company row is loaded first, then the settings
      /// stored for this computer and the country's rounding rules are copied over it, so
      /// per-computer values win where both exist.
      /// </summary>
      public async Task GetCompanyInfo()
      {
         // Replaced rather than cleared in place, so code still holding the old dictionary keeps
         // its old content.
         GlobalInfo.CountryLanguage = new Dictionary<string, string>();
         GlobalInfo.CountryLanguage.Clear();


         // Other readers see this empty model while the awaits below run; the stored company row
         // replaces it further down.
         GlobalInfo.CompanyInfo = new Models.CompanyModel();
         foreach(var item in await _getData.CountryLanguageAsync())
         {
            // When the source yields a key twice, the first value is kept and later ones are
            // skipped instead of making Add throw.
            if (!GlobalInfo.CountryLanguage.ContainsKey(item.Key))
               GlobalInfo.CountryLanguage.Add(item.Key, item.Value);
         }

         // Tax rates, terminals and terminal admin functions are each replaced as a whole list.
         GlobalInfo.Taxs = await _getData.TaxsAsync();
         GlobalInfo.Terminals = await _getData.TerminalsAsync();
         GlobalInfo.VerifoneP400AdminFunctions = await _getData.VerifoneP400AdminFunctionAsync();

         GlobalInfo.CompanyInfo = await _getData.CompanyLastRowAsync();

         System.IO.MemoryStream img = null;
         // Without stored image bytes, Image is set to null rather than to an empty stream.
         if (GlobalInfo.CompanyInfo.ByteImage != null)
         {
            // The stream reads from the byte array held by the model, and its position is set to
            // the start so readers get the whole image.
            img = new System.IO.MemoryStream(GlobalInfo.CompanyInfo.ByteImage);
            img.Seek(0, System.IO.SeekOrigin.Begin);
         }

         GlobalInfo.CompanyInfo.Image = img;

         // Settings row for the computer this program runs on; this call and the reads of Id and
         // IsTss sit outside the try block, so their exceptions reach the caller instead of the
         // error box.
         var pcInfo = await _getData.ComputerByNameAsync();
         GlobalInfo.ComputerId = pcInfo.Id;
         GlobalInfo.IsTssComputer = pcInfo.IsTss;

         DankortModel dankortInfo = await _getData.DankortInfoAsync();
         GlobalInfo.Countries = await _getData.CountriesAsync();
         // Null when no country has the company's CountryId; the rounding settings then stay as
         // the company row had them.
         var country = GlobalInfo.Countries.FirstOrDefault(X => X.Id == GlobalInfo.CompanyInfo.CountryId);

         // From here on, failures are reported through the error box and leave CompanyInfo partly
         // filled.
         try
         {
            GlobalInfo.CompanyInfo.ReceiptFoder = pcInfo.ReceiptFoder;
            GlobalInfo.CompanyInfo.AutoOpenCashDrowerForCash = pcInfo.AutoOpenCashDrowerForCash;
            GlobalInfo.CompanyInfo.AutoOpenCashDrowerForDankort = pcInfo.AutoOpenCashDrowerForDankort;
            GlobalInfo.CompanyInfo.AutoWeight = pcInfo.AutoWeight;
            GlobalInfo.CompanyInfo.Tax = pcInfo.Tax;
            GlobalInfo.CompanyInfo.ShowCustomerDisplay = pcInfo.ShowCustomerDisplay;
            GlobalInfo.CompanyInfo.PrinterNameA4 = pcInfo.PrinterNameA4;
            GlobalInfo.CompanyInfo.PrinterNameSmall = pcInfo.PrinterNameSmall;
            GlobalInfo.CompanyInfo.SerialPortOfWeifgt = pcInfo.SerialPortOfWeifgt;
            GlobalInfo.CompanyInfo.SerialPortOfLED = pcInfo.SerialPortOfLED;
            GlobalInfo.CompanyInfo.SerialPortOfBlueTooth = pcInfo.SerialPortOfBlueTooth;
            GlobalInfo.CompanyInfo.WeightName = pcInfo.WeightName;
            GlobalInfo.CompanyInfo.ReceiptSize = pcInfo.ReceiptSize;
            GlobalInfo.CompanyInfo.Type = pcInfo.Type;
            GlobalInfo.CompanyInfo.IsDankortIntegrated = pcInfo.Dankort;
            GlobalInfo.CompanyInfo.Omsatning = pcInfo.Omsatning;
            GlobalInfo.CompanyInfo.CashDrawerComPort = pcInfo.CashDrawerComPort;
            GlobalInfo.CompanyInfo.IsGotTrialVersion = pcInfo.IsGotTrialVersion;
            GlobalInfo.CompanyInfo.YomaniReceiptPath = pcInfo.YomaniReceiptPath;
            GlobalInfo.CompanyInfo.TouchButtonSize = pcInfo.TouchButtonSize;
            GlobalInfo.CompanyInfo.IsMobilePayIntegrated = pcInfo.IsMobilePayIntegrated;
            GlobalInfo.CompanyInfo.EvmeBexPosId = pcInfo.EvmeBexPosId;
            GlobalInfo.CompanyInfo.LabelPrinter100mm = pcInfo.LabelPrinter100mm;
            GlobalInfo.CompanyInfo.LabelPrinter29mm = pcInfo.LabelPrinter29mm;
            GlobalInfo.CompanyInfo.AutoPrintPos = pcInfo.AutoPrintPos;
            GlobalInfo.CompanyInfo.AutoPrintKitchen = pcInfo.AutoPrintKitchen;
            // A blank kitchen printer on the computer row keeps the company's kitchen printer.
            if (!string.IsNullOrEmpty(pcInfo.PrinterKitchen))
               GlobalInfo.CompanyInfo.PrintKitchen = pcInfo.PrinterKitchen;

            // Zero or a negative id means none is set for this computer, so the company's
            // TerminalId stays.
            if (pcInfo.TerminalId > 0)
               GlobalInfo.CompanyInfo.TerminalId = pcInfo.TerminalId;

            if (country != null)
            {
               GlobalInfo.CompanyInfo.IsRounding = country.IsRounding;
               GlobalInfo.CompanyInfo.DecimalPlace = country.DecimalPlace;
            }

            // saft
            GlobalInfo.CompanyInfo.IsSAFT = pcInfo.IsSAFT;
            #region Dankort
            // With no card-settings row, all the card fields keep whatever the company row holds.
            if (dankortInfo != null)
            {
               GlobalInfo.CompanyInfo.DanAdministration = dankortInfo.Administration;
               GlobalInfo.CompanyInfo.DanAuthCode = dankortInfo.AuthCode;
               GlobalInfo.CompanyInfo.DanCurrency = dankortInfo.Currency;
               GlobalInfo.CompanyInfo.DanFee = dankortInfo.Fee;
               GlobalInfo.CompanyInfo.DanGratuity = dankortInfo.Gratuity;
               GlobalInfo.CompanyInfo.DanKeyEntry = dankortInfo.KeyEntry;
               GlobalInfo.CompanyInfo.DanParam1 = dankortInfo.Param1;
               GlobalInfo.CompanyInfo.DanPassword = dankortInfo.Password;
               GlobalInfo.CompanyInfo.DanRefnr = dankortInfo.Refnr;
               GlobalInfo.CompanyInfo.DanToken = dankortInfo.Token;
               GlobalInfo.CompanyInfo.DanType = dankortInfo.Type;
               GlobalInfo.CompanyInfo.DanFeeAmount = dankortInfo.FeeAmount;
            }
            #endregion 

            #region Flat Pay
            // This load sits inside the try, so its failure shows the error box instead of
            // reaching the caller.
            GlobalInfo.FlatPay = await _getData.FlatPayAsync();
            // The portal credentials come from the company row, not from the result loaded just
            // above.
            GlobalInfo.FlatPayPortalUserName = GlobalInfo.CompanyInfo.FlatPayPortalUserName;
            GlobalInfo.FlatPayPortalPassword = GlobalInfo.CompanyInfo.FlatPayPortalPassword;

            #endregion
         }
         catch (Exception ex)
         {
            // Shown modally; once it is closed the method returns normally.
            new View.MessageBoxCustom(ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
         }

      }
      /// <summary>
      /// Replaces GlobalInfo.FunctionsList with the stored function lines. If the load fails, the
      /// list keeps its previous content, or stays as an empty list when it was null.
      /// </summary>
      public async Task GetFunctionsList()
      {
         try
         {
            if (GlobalInfo.FunctionsList == null)
               GlobalInfo.FunctionsList = new List<FunctionLineModel>();

            GlobalInfo.FunctionsList = await _getData.FunctionLineAsync();

         }
         catch (Exception ex)
         {
            new View.MessageBoxCustom("Error: " + ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
         }
      }
      /// <summary>
      /// Fills the order-type texts and the special-price labels from the user's language texts. A
      /// non-null SpecialPriceList marks this work as done, so later calls skip it; the list is
      /// assigned only after the first six texts are read, so a failed lookup before that lets the
      /// next call run the block again.
      /// </summary>
      public async Task GetLanguageInfo()
      {
         // Runs on a worker thread, so the error boxes below are shown through the UI thread.
         await Task.Run(() =>
         {
            try
            {
               if (GlobalInfo.SpecialPriceList == null)
               {
                  try
                  {
                     // Texts come from the section named "GlobalInfo" under the keys m1 to m17,
                     // each used at a fixed place below.
                     var usrLng = Language.GetUserLanguage("GlobalInfo");
                     GlobalInfo.OrderTypeContentInCustomerInfo1 = usrLng["m1"];
                     GlobalInfo.OrderTypeContentInCustomerInfo2 = usrLng["m2"];
                     GlobalInfo.OrderTypeContentInCustomerInfo3 = usrLng["m3"];

                     // Appends to the list GlobalInfo already holds instead of replacing it, so
                     // that list must exist before this runs.
                     GlobalInfo.VarenrStegkodeModelnr.Add(usrLng["m4"]);
                     GlobalInfo.VarenrStegkodeModelnr.Add(usrLng["m5"]);
                     GlobalInfo.VarenrStegkodeModelnr.Add(usrLng["m6"]);

                     // The eleven labels are added in key order m7 to m17, so a label's position
                     // in the list follows its key.
                     GlobalInfo.SpecialPriceList = new List<string>();
                     GlobalInfo.SpecialPriceList.Add(usrLng["m7"]);
                     GlobalInfo.SpecialPriceList.Add(usrLng["m8"]);
                     GlobalInfo.SpecialPriceList.Add(usrLng["m9"]);
                     GlobalInfo.SpecialPriceList.Add(usrLng["m10"]);
                     GlobalInfo.SpecialPriceList.Add(usrLng["m11"]);
                     GlobalInfo.SpecialPriceList.Add(usrLng["m12"]);
                     GlobalInfo.SpecialPriceList.Add(usrLng["m13"]);
                     GlobalInfo.SpecialPriceList.Add(usrLng["m14"]);
                     GlobalInfo.SpecialPriceList.Add(usrLng["m15"]);
                     GlobalInfo.SpecialPriceList.Add(usrLng["m16"]);
                     GlobalInfo.SpecialPriceList.Add(usrLng["m17"]);

                     // The selected level goes back to 0 whenever the labels are built.
                     GlobalInfo.SpecialPriceLevel = 0;
                  }
                  catch (Exception ex)
                  {
                     // Invoke blocks the worker thread until the box is closed, so the task the
                     // caller awaits finishes only after the user dismisses it.
                     Application.Current.Dispatcher.Invoke(() => new View.MessageBoxCustom("Error: " + ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog());
                  }
               }
            }
            catch (Exception ex)
            {
               Application.Current.Dispatcher.Invoke(() => new View.MessageBoxCustom("Error: " + ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog());
            }
         });
      }

      /// <summary>
      /// Keeps only active payment methods and copies Id, Name, IsInternalPayment and IsRevenue
      /// into new objects; any other field stays at its default in the copies.
      /// </summary>
      public async Task GetPayments()
      {
         try
         {
            List<PaymentModel> pm = await _getData.PaymentAsync();

            // Created only after the load succeeds, so a failed load leaves the previous list in
            // place.
            GlobalInfo.ActivePayments = new List<PaymentModel>();

            foreach (var itm in pm.Where(x => x.IsActive))
            {
               GlobalInfo.ActivePayments.Add(new PaymentModel()
               {
                  Id = itm.Id,
                  Name = itm.Name,
                  IsInternalPayment = itm.IsInternalPayment,
                  IsRevenue = itm.IsRevenue,
               });
            }
         }
         catch (Exception ex)
         {
            new View.MessageBoxCustom("Error: " + ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
         }
      }

      /// <summary>
      /// Copies every stored event type, without filtering, into new objects carrying five of its
      /// fields.
      /// </summary>
      public async Task GetEventTypes()
      {
         try
         {
            List<EventTypeModel> pm = await _getData.EventTypesAsync();

            GlobalInfo.EventTypes = new List<EventTypeModel>();

            foreach (var itm in pm)
            {
               GlobalInfo.EventTypes.Add(new EventTypeModel()
               {
                  Id = itm.Id,
                  BasicType = itm.BasicType,
                  DanishDescription = itm.DanishDescription,
                  EnglishDescription = itm.EnglishDescription,
                  PredefinedBasicID = itm.PredefinedBasicID
               });
            }
         }
         catch (Exception ex)
         {
            new View.MessageBoxCustom("Error: " + ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
         }
      }

      /// <summary>
      /// Stores the mobile-payment settings as loaded; on failure the earlier GlobalInfo value
      /// stays.
      /// </summary>
      public async Task GetMobilePayInfo()
      {
         try
         {
            GlobalInfo.MobilePayInfo = await _getData.MobilePayAsync();
         }
         catch (Exception ex)
         {
            new View.MessageBoxCustom("Error: " + ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
         }
      }
       public async Task GetVexelPayInfo()
      {
         try
         {
            GlobalInfo.VexelPayInfo = await _getData.VexelPayAsync();
         }
         catch (Exception ex)
         {
            new View.MessageBoxCustom("Error: " + ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
         }
      }
      /// <summary>
      /// Fills GlobalInfo.WordPressInfo from web-service rows looked up by name, but only when one
      /// row names this computer. It then starts the web-shop workers.
      /// </summary>
      public async Task RunWordPressApis()
      {
         try
         {
            GlobalInfo.WordPressWebService = await _getData.WordPress_WebServiceAsync();
            // Gate: a row named WP_WebService_Pc_Id must have a Link equal to this computer's id
            // as text; for example, ComputerId 7 matches Link "7". ComputerId is set by
            // GetCompanyInfo, which must run first.
            if (GlobalInfo.WordPressWebService.Any(x => x.Name == "WP_WebService_Pc_Id" && x.Link == (GlobalInfo.ComputerId.ToString() ?? "")))
            {
               GlobalInfo.WordPressInfo = new WordPress_Info();
               GlobalInfo.WordPressInfo.PcId = GlobalInfo.ComputerId;
               // Each setting is the Link of the first row with that name, or null when no row has
               // it.
               GlobalInfo.WordPressInfo.WcApiBaseUrl = GlobalInfo.WordPressWebService.FirstOrDefault(x => x.Name == "WC_API_BaseUrl")?.Link;
               GlobalInfo.WordPressInfo.WpApiBaseUrl = GlobalInfo.WordPressWebService.FirstOrDefault(x => x.Name == "WP_API_BaseUrl")?.Link;
               GlobalInfo.WordPressInfo.FtpUsername = GlobalInfo.WordPressWebService.FirstOrDefault(x => x.Name == "FtpUserName")?.Link;
               GlobalInfo.WordPressInfo.FtpPassword = GlobalInfo.WordPressWebService.FirstOrDefault(x => x.Name == "FtpPassword")?.Link;
               GlobalInfo.WordPressInfo.WcApiKey = GlobalInfo.WordPressWebService.FirstOrDefault(x => x.Name == "WC_Api_Key")?.Link;
               GlobalInfo.WordPressInfo.WcApiSecret = GlobalInfo.WordPressWebService.FirstOrDefault(x => x.Name == "WC_Api_Secret")?.Link;
               GlobalInfo.WordPressInfo.FTPImageUrl = GlobalInfo.WordPressWebService.FirstOrDefault(x => x.Name == "FTP_Image_Url")?.Link;
               GlobalInfo.WordPressInfo.HttpImageUrl = GlobalInfo.WordPressWebService.FirstOrDefault(x => x.Name == "Http_Image_Url")?.Link;
               // The run interval is stored as text and parsed into a number here.
               GlobalInfo.WordPressInfo.WpApiRunsInSeconds = TryParse.ReturnIntFromText(GlobalInfo.WordPressWebService.FirstOrDefault(x => x.Name == "WP_Api_Runs_In_Seconds")?.Link);
               GlobalInfo.WordPressInfo.WpUserName = GlobalInfo.WordPressWebService.FirstOrDefault(x => x.Name == "WP_UserName")?.Link;
               GlobalInfo.WordPressInfo.WpApplicationPassword = GlobalInfo.WordPressWebService.FirstOrDefault(x => x.Name == "WP_ApplicationPassword")?.Link;
               // The workers start only when both FTP credentials are non-blank; otherwise
               // WordPressInfo is filled but nothing runs.
               if (!string.IsNullOrWhiteSpace(GlobalInfo.WordPressInfo.FtpUsername)
                     && !string.IsNullOrWhiteSpace(GlobalInfo.WordPressInfo.FtpPassword) && GlobalInfo.ComputerId == GlobalInfo.WordPressInfo.PcId)
               {
                  // Each call that gets here creates and starts a new category, product and order
                  // worker; the instances are not kept in this class.
                  var cat = new WooCommerceApiCategory();
                  cat.StartCategoryWorker();

                  var pro = new WooCommerceApiProduct();
                  pro.StartProductWorker();

                  var order = new WooCommerceApiOrder();
                  order.StartOrderWorker();
               }
            }
         }
         catch (Exception ex)
         {
            new View.MessageBoxCustom("Error: " + ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
         }
      }

      public async Task GetPosPlusBaseInfo()
      {
         try
         {
            GlobalInfo.PosPlusBaseInfo = await _getData.PosPlusBaseAsync();
         }
         catch (Exception ex)
         {
            new View.MessageBoxCustom("Error: " + ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
         }
      }

      /// <summary>
      /// Hands off to the accounting report service; its errors show the same error box as the
      /// loaders.
      /// </summary>
      public async Task RunAccountantService()
      {
         try
         {
            var service = new Services.Accountant.AccountingReportService();
            await service.SendEmailToAccountant();
         }
         catch (Exception ex)
         {
            new View.MessageBoxCustom("Error: " + ex.Message, View.MessageType.Error, View.MessageButtons.Ok).ShowDialog();
         }
      }


   }
}
