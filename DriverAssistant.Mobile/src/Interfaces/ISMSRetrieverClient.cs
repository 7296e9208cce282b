/*
 * Starts a retriever that calls onsuccess, or onfailure with a string.
 */
namespace DriverAssistant.Mobile.Interfaces
{
    using System;

    public interface ISMSRetrieverClient
    {
        void Start(Action onsuccess, Action<string> onfailure);
    }
}
