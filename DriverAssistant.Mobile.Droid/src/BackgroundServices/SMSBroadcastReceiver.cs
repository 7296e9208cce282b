/*
 * Receives the SMS Retriever broadcast and turns its result into an app-wide message. On success
 * it pulls the one-time code out of the SMS body and publishes it through the messaging center. On
 * timeout it publishes a timeout event, and it ignores any other status.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Common.Apis;
using DriverAssistant.Mobile.Models.Messages;

namespace DriverAssistant.Mobile.Droid.BackgroundServices
{
    [BroadcastReceiver(Enabled = true)]
    [IntentFilter(new[] { SmsRetriever.SmsRetrievedAction })]
    public class SMSBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            if (intent.Action != SmsRetriever.SmsRetrievedAction)
            {
                return;
            }

            var container = Helpers.DIContainer.Container;
            var extras = intent.Extras;
            // With no extras nothing is published, so subscribers get neither event.
            if (extras == null) return;

            var status = (Statuses)extras.Get(SmsRetriever.ExtraStatus);
            switch (status.StatusCode)
            {
                case CommonStatusCodes.Success:
                    string message = (string)extras.Get(SmsRetriever.ExtraSmsMessage);
                    string onetimecode = string.Empty;
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        // Example: "Code: 4821 Welcome" gives start 4 and end 11, and the span ":
                        // 4821 " keeps only its digits, so the code is "4821". If either marker is
                        // missing, an empty code is still sent.
                        int start = message.IndexOf(":");
                        int end = message.IndexOf("Welcome");
                        if (start != -1 && end != -1)
                        {
                            onetimecode = new string(message.Substring(start, end - start).Where(c => char.IsDigit(c)).ToArray());
                        }
                    }

                    container.Resolve<Xamarin.Forms.IMessagingCenter>().Send(new SMSCodeReceivedEvent()
                    {
                        Code = onetimecode
                    }, SMSCodeReceivedEvent.name);
                    break;
                case CommonStatusCodes.Timeout:
                    container.Resolve<Xamarin.Forms.IMessagingCenter>().Send(new SMSCodeTimeoutEvent(), SMSCodeTimeoutEvent.name);
                    break;
            }
        }
    }
}
