/*
 * Collects log entries; when caller is omitted, CallerMemberName fills it with the calling
 * member's name.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System.Runtime.CompilerServices;

    public interface IJobLog
    {
        string[] Logs { get; }

        void AddLog(string log, [CallerMemberName] string caller = "");
    }
}
