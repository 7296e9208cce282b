/*
 * Starts the Play Services SMS Retriever and reports back through two plain callbacks; the success
 * and failure listeners wrap the given delegates so the Java task can invoke them.
 */
using System;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Tasks;
using DriverAssistant.Mobile.Interfaces;

namespace DriverAssistant.Mobile.Droid.Services
{
    /// <summary>
    /// Starts Google Play's SMS Retriever, which then waits five minutes for the sign-in SMS and
    /// hands it to SMSBroadcastReceiver.
    /// </summary>
    public class SMSRetrieverClient : ISMSRetrieverClient
    {
        public void Start(Action onsuccess, Action<string> onfailure)
        {
            SmsRetriever.GetClient(Android.App.Application.Context).StartSmsRetriever()
                .AddOnSuccessListener(new SuccessListener(onsuccess))
                .AddOnFailureListener(new FailureListener(onfailure));
        }

        /// <summary>
        /// Listeners must derive from Java.Lang.Object so the Java side can hold and call them; the
        /// task's result value is ignored.
        /// </summary>
        private class SuccessListener : Java.Lang.Object, IOnSuccessListener
        {
            private readonly Action onsuccess;

            public SuccessListener(Action onsuccess)
            {
                this.onsuccess = onsuccess;
            }

            public void OnSuccess(Java.Lang.Object result)
            {
                onsuccess();
            }
        }

        private class FailureListener : Java.Lang.Object, IOnFailureListener
        {
            private readonly Action<string> onfailure;

            public FailureListener(Action<string> onfailure)
            {
                this.onfailure = onfailure;
            }

            /// <summary>
            /// Only the exception's message reaches the caller, so the failure type is lost.
            /// </summary>
            public void OnFailure(Java.Lang.Exception e)
            {
                onfailure(e.Message);
            }
        }
    }
}
