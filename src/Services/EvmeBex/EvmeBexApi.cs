/*
 * Keeps the application's license record in the local table and checks it against the activation
 * web service. ValidationLicense first imports a waiting key file, then, when online, looks up the
 * stored record by this machine's hardware values. It sends an encrypted hardware combination plus
 * the record's activation type name to the service and saves any returned key, falling back to
 * AutoGenerateTrialLicess when the reply is empty. The trial and subscription requests follow the
 * same scheme: they encrypt CombinationId joined by '|' to an activation type name, then decrypt
 * the reply and split it on '|' to fill the stored record.
 */
using Ixbenix.ActivateComputerWebService;
using Ixbenix.Enums;
using Ixbenix.Helper;
using Ixbenix.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Ixbenix.Repository;
using Ixbenix.View;

namespace Ixbenix.Services.EvmeBex
{
    public class EvmeBexApi
    {
        private readonly GetData _getData;
        private readonly UpdateData _updateData;
        private readonly GlobalFunctions _globalFunctions;

        /// <summary>
        /// The activation service client is called synchronously in ValidationLicense and
        /// AddSubscribtion and asynchronously in AutoGenerateTrialLicess.
        /// </summary>
        private readonly ActivateComputerSoapClient _activateComputerSoapClient;

        public EvmeBexApi()
        {
            _getData = new GetData();
            _updateData = new UpdateData();
            _globalFunctions = new GlobalFunctions();
            _activateComputerSoapClient = new ActivateComputerSoapClient();
        }

        /// <summary>
        /// Returns -1 when there is no internet connection, so the caller can run offline, and 0
        /// when any step throws. Otherwise it returns the ApplicationId of the record found before
        /// any key update, so a key saved during this call does not change the returned value.
        /// </summary>
        public async Task<int> ValidationLicense()
        {
            try
            {
                // Check if the dal file exists, read it and move it into the table
                await ReadFromDalFileToDalTable();

                //not connected, allow offline mode
                if (_globalFunctions.IsConnectedToInternet() == false)
                {
                    return -1;
                }

                /// Prepare motherboard and serial number values
                var dal = new DalModel();

                // These four values select the local record, and that record supplies the
                // ActivationTypeId and ApplicationId used in the service call.
                dal.Date = GlobalInfo.Hardware.PcFolderDate;
                dal.SerialNumber = GlobalInfo.Hardware.PcSerialNumber;
                dal.MotherboardId = GlobalInfo.Hardware.PcMotherboardId;
                dal.ApplicationIdName = GlobalInfo.EvmeBexPosName;

                dal = await _getData.DalAsync(dal);

                //call web services for activetion

                /// Prepare WS input for encryption
                var combinationId = GlobalInfo.Hardware.CombinationId + "|" + ((SupportedActivationTypes)dal.ActivationTypeId).ToString();
                var encryptedCombinationId = StringCipher.Encrypt(combinationId);

                // A non-empty reply is stored as the new key exactly as received, with zeros for
                // application id and activation type. It is decrypted only to read the trial value
                // from its third '|' field; when that field is absent, an empty string is stored
                // instead.
                var Newkey = _activateComputerSoapClient.ValidateNewKeyDK(encryptedCombinationId, dal.ApplicationId);

                if (!string.IsNullOrEmpty(Newkey))
                {
                    //Decrypt the key response

                    var arr = StringCipher.Decrypt(Newkey).Split('|');
                    string IsTrial="";
                    if(arr.Length > 2){
                        IsTrial = arr[2];
                    }
                    await _updateData.DalAsync(Newkey, 0, 0, IsTrial);
                }
                else
                {
                    //missing record
                    await AutoGenerateTrialLicess();
                }
                return dal.ApplicationId;

            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns false when offline, when this computer already got a trial, when the reply
        /// contains "error" in any letter case, or when anything throws. It returns true otherwise,
        /// even when the decrypted reply has too few fields and nothing is stored.
        /// </summary>
        public async Task<bool> AutoGenerateTrialLicess()
        {
            try
            {
                //not connected
                if (_globalFunctions.IsConnectedToInternet() == false)
                {
                    return false;
                }

                var computer = await _getData.ComputerByNameAsync();
                // The flag is set by ComputerGotTrialAsync after a stored trial, which limits each
                // computer to one automatic trial.
                if (computer.IsGotTrialVersion == true)
                {
                    return false;
                }

                // RegionInfo throws for a neutral or invariant culture name, and the outer catch
                // then returns false.
                RegionInfo myRi1 = new RegionInfo(System.Globalization.CultureInfo.CurrentCulture.Name);
                string countryName = myRi1.DisplayName;
                string hostName = System.Net.Dns.GetHostName();

                string publicIP = "";
                using (HttpClient client = new HttpClient())
                {
                    // A failed request for the public address throws, so no trial is requested.
                    publicIP = await client.GetStringAsync("https://api.ipify.org");
                }

                //get combination
                ArrayOfString vars = new ArrayOfString
                {
                    hostName,
                    countryName, // Please pass the country name
                    publicIP, // Please pass the public IP obtained above
                    "auto"
                };
                //call web services for activetion

                try
                {
                    /// Prepare WS input for encryption
                    var combinationId = GlobalInfo.Hardware.CombinationId + "|" + SupportedActivationTypes.Trial.ToString();
                    var encryptedCombinationId = StringCipher.Encrypt(combinationId);

                    var response = await _activateComputerSoapClient.AddNewComputerDKAsync(vars, encryptedCombinationId);

                    if (response.Body.AddNewComputerDKResult.ToLower().Contains("error"))
                        return false;

                    // The trial button setting is cleared and saved as soon as the reply lacks
                    // "error", before it is decoded, so it stays off even if no key is stored.
                    Properties.Settings.Default.btnActiveTrial = false;
                    Properties.Settings.Default.Save();

                    /// Decrypt the returned combinationId
                    var combinations = StringCipher.Decrypt(response.Body.AddNewComputerDKResult)?.Split('|');
                    // The reply needs more than five fields: index 2 is the trial value, 3 the
                    // activation type name and 5 the application id. A name that is not a
                    // SupportedActivationTypes member, or a non-numeric id, throws and returns
                    // false.
                    if (combinations != null && combinations.Length > 5)
                    {
                        int activationType = (int)(SupportedActivationTypes)Enum.Parse(typeof(SupportedActivationTypes), (string)combinations[3]);
                        int applicationId = int.Parse(combinations[5]);
                        string IsTrial = combinations[2].ToString();
                        var key = StringCipher.Decrypt(response.Body.AddNewComputerDKResult);
                        // The encrypted reply itself is stored as the key, as in
                        // ValidationLicense.
                        await _updateData.DalAsync(response.Body.AddNewComputerDKResult, applicationId, activationType, IsTrial);
                        await _updateData.ComputerGotTrialAsync();
                    }

                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// messageName must hold the texts under keys m1 to m4, one for each outcome, because the
        /// indexer throws KeyNotFoundException for a missing key.
        /// </summary>
        public async Task<bool> AddSubscribtion(string registrarionNo, string companyName, string email, string phoneNo, Dictionary<string, string> messageName)
        {
            if (_globalFunctions.IsConnectedToInternet() == false)
            {
                new MessageBoxCustom(messageName["m1"] ?? "", MessageType.Info, MessageButtons.Ok).ShowDialog();
                return false;
            }

            // IsNullOrEmpty lets whitespace-only values through, and the service receives them.
            if (string.IsNullOrEmpty(registrarionNo) || string.IsNullOrEmpty(companyName) || string.IsNullOrEmpty(email) || string.IsNullOrEmpty(phoneNo))
            {
                new MessageBoxCustom(messageName["m2"] ?? "", MessageType.Info, MessageButtons.Ok).ShowDialog();
                return false;
            }

            //get combination

            ArrayOfString vars = new ArrayOfString
            {
                registrarionNo, // Please pass your registration number here
                companyName, // Please pass the company name
                email, // Please pass the email address 
                phoneNo, // Please pass the phone no
            };

            string response = "";
            try
            {
                /// Prepare WS input for encryption
                var combinationId = GlobalInfo.Hardware.CombinationId + "|" + SupportedActivationTypes.Rent.ToString();
                var encryptedCombinationId = StringCipher.Encrypt(combinationId);

                response = _activateComputerSoapClient.AddNewComputerDK(vars, encryptedCombinationId);
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
                return false;
            }

            /// if response not empty, save it into the local database
            if (!string.IsNullOrWhiteSpace(response))
            {
                var decryptedResponse = StringCipher.Decrypt(response);
                // This reply uses a different layout from the trial reply: index 0 is the
                // application id and index 1 the activation type name. This code runs outside the
                // try, so an Enum.Parse failure reaches the caller.
                var combinations = decryptedResponse.Split('|');

                var applicationId = TryParse.ReturnIntFromText(combinations[0]);
                var activationType = (int)(SupportedActivationTypes)Enum.Parse(typeof(SupportedActivationTypes), (string)combinations[1]);

                // The trial value is PcFolderDate parsed as a long and multiplied by 1704; a
                // non-numeric PcFolderDate makes long.Parse throw.
                await _updateData.DalAsync(response, applicationId, activationType, ((long.Parse(GlobalInfo.Hardware.PcFolderDate) * 1704)+"")??"");
                // Login is enabled before the confirmation box is shown.
                Messenger.Send("EnableLogin", null);
                new MessageBoxCustom(messageName["m3"] ?? "", MessageType.Info, MessageButtons.Ok).ShowDialog();

                return true;
            }
            else
            {
                new MessageBoxCustom(messageName["m4"] ?? "", MessageType.Info, MessageButtons.Ok).ShowDialog();
            }

            return false;
        }

        #region Helper Functions

        /// <summary>
        /// Only the first line of the file is read. Errors are shown in a message box and not
        /// rethrown, so ValidationLicense continues with whatever the table already holds.
        /// </summary>
        private async Task ReadFromDalFileToDalTable()
        {
            //check if dal file is exist , import the dal
            if (!System.IO.File.Exists(GlobalInfo.EvmeBexDalPath))
            {
                return;
            }

            //read combinationId from dal file
            var dalModel = new DalModel();

            try
            {
                using (System.IO.StreamReader file = System.IO.File.OpenText(GlobalInfo.EvmeBexDalPath))
                {
                    var combinationId = "";
                    combinationId = file.ReadLine(); //reed actcvation code into key variable

                    if (!string.IsNullOrWhiteSpace(combinationId))
                    {
                        var decryptedResponse = StringCipher.Decrypt(combinationId);
                        var combinations = decryptedResponse?.Split('|');
                        if (combinations != null && combinations.Length > 5)
                        {
                            // Field order is motherboard, serial number, date, activation type,
                            // then application id at index 5; index 4 is not read. The whole
                            // encrypted line is kept as ApplicationKey.
                            dalModel.MotherboardId = combinations[0];
                            dalModel.SerialNumber = combinations[1];
                            dalModel.Date = combinations[2];
                            dalModel.ActivationTypeId = (int)(SupportedActivationTypes)Enum.Parse(typeof(SupportedActivationTypes), (string)combinations[3]);
                            dalModel.ApplicationId = TryParse.ReturnIntFromText(combinations[5]);
                            dalModel.ApplicationIdName = GlobalInfo.EvmeBexPosName;
                            dalModel.ApplicationKey = combinationId;
                            
                        }
                    }
                }

                // The file is deleted only when the lookup returns a record with Id above zero.
                // Otherwise it stays and is read again on the next ValidationLicense call.
                if ((await _getData.DalAsync(dalModel)).Id > 0)
                {
                    //record is already exist so delete the file
                    System.IO.File.Delete(GlobalInfo.EvmeBexDalPath);
                }
            }
            catch (Exception ex)
            {
                new MessageBoxCustom(ex.Message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            }
        }


        #endregion
    }
}
