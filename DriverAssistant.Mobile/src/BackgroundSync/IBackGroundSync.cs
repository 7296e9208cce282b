/*
 * Contract for a background sync that can be started and stopped.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    public interface IBackGroundSync
    {
        void Start();

        void Stop();
    }
}
