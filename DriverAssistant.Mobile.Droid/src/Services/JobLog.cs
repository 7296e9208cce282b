using System;
using System.Runtime.CompilerServices;
using DriverAssistant.Mobile.Droid.Helpers;
using DriverAssistant.Mobile.Interfaces;

namespace DriverAssistant.Mobile.Droid.Services
{
    /// <summary>
    /// The background job's log, kept in the app's log file; one writer at a time, as the job and
    /// the UI both log.
    /// </summary>
    public class JobLog : IJobLog
    {
        private readonly object sync = new object();

        public string[] Logs
        {
            get { lock (sync) return LogtoFileHelper.Read(); }
        }

        public void AddLog(string log, [CallerMemberName] string caller = "")
        {
            lock (sync) LogtoFileHelper.WriteExtra($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {caller} {log}");
        }
    }
}
