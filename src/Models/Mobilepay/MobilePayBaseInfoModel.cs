/*
 * Holds the connection settings for a payment service (an id, base URL, client id and secret,
 * subscription key and merchant serial number) and raises PropertyChanged whenever one of them is
 * set, so bound views or listeners see the update. The auth model is created along with the
 * instance and is a plain property.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.ComponentModel;
using System.Net.Http.Headers;

namespace Ixbenix.Models.Mobilepay
{
    public class MobilePayBaseInfoModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        int id;
        string baseUrl;
        string clientId;
        string clientSecret;
        string subscriptionKey;
        string merchantSerialNumber;

        /// <summary>
        /// Creating MobilePayAuth here means it is non-null on a fresh instance, though its public
        /// setter can still replace it with null later.
        /// </summary>
        public MobilePayBaseInfoModel()
        {
            MobilePayAuth = new MP_AuthModel();
        }

        public int Id
        {
            get { return id; }

            set
            {
                id = value;
                // The setters raise the event on every assignment, even when the new value equals
                // the old one.
                RaisePropertyChanged("Id");
            }
        }

        public string BaseUrl
        {
            get { return baseUrl; }

            set
            {
                baseUrl = value;
                RaisePropertyChanged("BaseUrl");
            }
        }

        public string ClientId
        {
            get { return clientId; }

            set
            {
                clientId = value;
                RaisePropertyChanged("ClientId");
            }
        }

        public string ClientSecret
        {
            get { return clientSecret; }

            set
            {
                clientSecret = value;
                RaisePropertyChanged("ClientSecret");
            }
        }

        public string SubscriptionKey
        {
            get { return subscriptionKey; }

            set
            {
                subscriptionKey = value;
                RaisePropertyChanged("SubscriptionKey");
            }
        }

        public string MerchantSerialNumber
        {
            get { return merchantSerialNumber; }

            set
            {
                merchantSerialNumber = value;
                RaisePropertyChanged("MerchantSerialNumber");
            }
        }

        /// <summary>
        /// This auto-property has no notification, so replacing it never raises PropertyChanged.
        /// </summary>
        public MP_AuthModel MobilePayAuth { get; set; }

        void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so this check skips raising it.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
