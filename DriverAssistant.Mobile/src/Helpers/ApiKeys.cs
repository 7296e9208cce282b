/*
 * Central constants for service identifiers and keys. The first two hold literal strings, while
 * each remaining constant equals its own name through nameof, so those act as lookup keys rather
 * than values.
 */
namespace DriverAssistant.Mobile.Helpers
{
    public static class ApiKeys
    {
        public const string MobileCenteriOS = "YOUR_APPCENTER_IOS_SECRET";
        public const string MobileCenterAndroid = "YOUR_APPCENTER_ANDROID_SECRET";

        public const string AzureServiceBusName = nameof(AzureServiceBusName);
        public const string AzureServiceBusUrl = nameof(AzureServiceBusUrl);
        public const string AzureKey = nameof(AzureKey);

        public const string GoogleSenderId = nameof(GoogleSenderId);
        public const string AzureHubName = nameof(AzureHubName);
        public const string AzureListenConneciton = nameof(AzureListenConneciton);
    }
}
