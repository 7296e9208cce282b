// Stands in for Google Play services as the app uses it: Android.Gms.Auth.Api.Phone (SmsRetriever,
// SmsRetrieverClient), Android.Gms.Common.Apis (Statuses, CommonStatusCodes) and Android.Gms.Tasks
// (Task, IOnSuccessListener, IOnFailureListener). Starting the retriever always succeeds; it then
// waits five minutes for one SMS. When the phone receives an SMS (ReceiveSms) while it waits, it
// broadcasts SmsRetrievedAction with status Success and the message; when the wait runs out, with
// status Timeout.
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace Android.Gms.Common.Apis
{
    /// <summary>
    /// Status codes of Play services results.
    /// </summary>
    public class CommonStatusCodes : Java.Lang.Object
    {
        public const int Success = 0;
        public const int Timeout = 15;
    }

    /// <summary>
    /// The result status of a Play services call (Java's com.google.android.gms.common.api.Status).
    /// </summary>
    public class Statuses : Java.Lang.Object, IParcelable
    {
        public Statuses(int statusCode)
        {
            this.StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnSuccessListener
    {
        void OnSuccess(Java.Lang.Object result);
    }

    public interface IOnFailureListener
    {
        void OnFailure(Java.Lang.Exception e);
    }

    /// <summary>
    /// A finished Play services call. It succeeded (the stand-in phone always has Play services):
    /// success listeners hear it on the UI thread, failure listeners never do.
    /// </summary>
    public class Task : Java.Lang.Object
    {
        public Task AddOnSuccessListener(IOnSuccessListener listener)
        {
            UiThread.Post(() => listener.OnSuccess(null));
            return this;
        }

        public Task AddOnFailureListener(IOnFailureListener listener)
        {
            return this;
        }
    }
}

namespace Android.Gms.Auth.Api.Phone
{
    /// <summary>
    /// Starts the wait for one SMS meant for the app.
    /// </summary>
    public class SmsRetrieverClient : Java.Lang.Object
    {
        public Tasks.Task StartSmsRetriever()
        {
            SmsRetriever.StartWaiting();
            return new Tasks.Task();
        }
    }

    /// <summary>
    /// The SMS Retriever: its broadcast action and extras, and (stand-in) the SMS arriving.
    /// </summary>
    public class SmsRetriever : Java.Lang.Object
    {
        public const string SmsRetrievedAction = "com.google.android.gms.auth.api.phone.SMS_RETRIEVED";
        public const string ExtraStatus = "com.google.android.gms.auth.api.phone.EXTRA_STATUS";
        public const string ExtraSmsMessage = "com.google.android.gms.auth.api.phone.EXTRA_SMS_MESSAGE";

        /// <summary>
        /// How long a started retriever waits for its SMS.
        /// </summary>
        private static readonly TimeSpan WaitTime = TimeSpan.FromMinutes(5);

        private static readonly object sync = new object();
        private static Timer timeout;

        public static SmsRetrieverClient GetClient(Context context)
        {
            return new SmsRetrieverClient();
        }

        /// <summary>
        /// The phone receives an SMS (stand-in). True when a started retriever was waiting and so
        /// the app gets the message; false when no retriever waits, as then Play services ignores it.
        /// </summary>
        public static bool ReceiveSms(string message)
        {
            if (!StopWaiting()) return false;
            Broadcast(CommonStatusCodes.Success, message);
            return true;
        }

        internal static void StartWaiting()
        {
            lock (sync)
            {
                timeout?.Dispose();
                Timer started = null;
                started = timeout = new Timer(_ =>
                {
                    lock (sync)
                    {
                        if (timeout != started) return;
                        timeout = null;
                    }
                    started.Dispose();
                    Broadcast(CommonStatusCodes.Timeout, null);
                }, null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
                started.Change(WaitTime, Timeout.InfiniteTimeSpan);
            }
        }

        private static bool StopWaiting()
        {
            lock (sync)
            {
                if (timeout == null) return false;
                timeout.Dispose();
                timeout = null;
                return true;
            }
        }

        private static void Broadcast(int statusCode, string message)
        {
            var intent = new Intent(SmsRetrievedAction);
            intent.PutExtra(ExtraStatus, new Statuses(statusCode));
            if (message != null) intent.PutExtra(ExtraSmsMessage, message);
            Application.Context.SendBroadcast(intent);
        }
    }
}
