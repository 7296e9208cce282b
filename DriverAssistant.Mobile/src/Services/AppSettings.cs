using System;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile.Helpers;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DriverAssistant.Mobile.Services
{
    /// <summary>
    /// App-wide settings. The API token is read from the stored Driver row on every call, since it
    /// arrives at login after this singleton exists; the server address comes from the
    /// DRIVERASSISTANT_API_URL environment variable.
    /// </summary>
    public class AppSettings : IAppSettings
    {
        private const string ApiUrlVariable = "DRIVERASSISTANT_API_URL";
        private const string DefaultApiUrl = "http://127.0.0.1:5080/";

        private readonly IDriverContext driverContext;
        private readonly IPushToken pushToken;

        public AppSettings(IDriverContext driverContext, IPushToken pushToken)
        {
            this.driverContext = driverContext;
            this.pushToken = pushToken;
        }

        public string Version => typeof(AppSettings).Assembly.GetName().Version.ToString();

        public Guid? APIToken => driverContext.Query<Driver>().FirstOrDefault()?.DriverApiToken;

        public string PushToken => pushToken.Token;

        public DriverDeviceType DeviceType => Device.RuntimePlatform == Device.iOS ? DriverDeviceType.iOS : DriverDeviceType.Android;

        public string ApiUrl
        {
            get
            {
                var url = Environment.GetEnvironmentVariable(ApiUrlVariable);
                return string.IsNullOrWhiteSpace(url) ? DefaultApiUrl : url;
            }
        }

        public string NotificationHubConnectionString => ApiKeys.AzureListenConneciton;

        public string NotificationHubName => ApiKeys.AzureHubName;

        public bool InternetAvailable => Connectivity.NetworkAccess == NetworkAccess.Internet;

        /// <summary>
        /// The web portal is the dispatch server's own site root.
        /// </summary>
        public Uri MobilePortalUrl => new Uri(ApiUrl);
    }
}
