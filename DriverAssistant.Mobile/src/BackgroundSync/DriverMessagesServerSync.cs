/*
 * Pulls driver messages from an OData endpoint and writes each one locally with insert-or-replace.
 * The filter asks for ids above the highest stored MessageId or, when stored rows exist, an update
 * time after the latest stored one. Each response item becomes a local DriverMessage. SyncAsync
 * returns how many writes reported one affected row. A failed response writes nothing, and any
 * exception ends the pass with the count reached so far.
 */
namespace DriverAssistant.Mobile.BackgroundSync
{
    using DriverAssistant.Contracts.DriverApi;
    using DriverAssistant.Mobile.EventModels;
    using DriverAssistant.Mobile.Interfaces;
    using DriverAssistant.Mobile.LocalDB;
    using DriverAssistant.Mobile.Models;
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Looks for driver messages newer than those stored and counts how many rows were written
    /// locally.
    /// </summary>
    public class DriverMessagesServerSync : IDriverMessagesServerSync
    {
        private readonly IDriverContext driverContext;

        private readonly IHttpDataHelper httpDataHelper;

        public DriverMessagesServerSync(IDriverContext driverContext, IHttpDataHelper httpDataHelper)
        {
            this.driverContext = driverContext;
            this.httpDataHelper = httpDataHelper;
        }

        public async Task<int> SyncAsync()
        {
            int counter = 0;
            try
            {
                // The highest stored MessageId is the lower bound of the server filter; 0 when no
                // messages are stored, so all are requested.
                var maxid = driverContext.Query<DriverMessage>().Max(a => (int?)a.MessageId) ?? 0;
                var messages = new System.Collections.Generic.List<DriverMessage>();


                // This is null when no messages are stored, and then the filter tests MessageId
                // alone.
                var maxdatetime = driverContext.Query<DriverMessage>().Max(a => (DateTime?)a.UpdatedDateTime);
                // Stored ids 3 and 7 give MessageId gt 7. A stored update time adds an or clause,
                // so rows that match either condition come back.
                string url = $"odata/DriverMessagesOdata?$filter=MessageId gt {maxid}";
                if (maxdatetime != null)
                {
                    // The stored UpdatedDateTime is UTC.
                    url += $" or UpdatedDateTime gt {DateTime.SpecifyKind(maxdatetime.Value, DateTimeKind.Utc).ToString("o")}";
                }

                // The empty callbacks mean an access or server error is neither logged nor
                // reported; IsSuccess below is the only check made.
                var response = await httpDataHelper.GetDataAsync<System.Collections.Generic.IEnumerable<DriverMessageResponse>>(new HttpEvents
                {
                    OnAccessDenied = () => { },
                    OnError = msg => { }
                }, url);
                if (response.IsSuccess)
                {
                    messages.AddRange(response.Model.Select(a => new DriverMessage
                    {
                        MessageId = a.MessageId,
                        CompanyId = a.CompanyId,
                        Message = a.Message,
                        CreatedDateTimeOffset = a.CreatedDateTime,
                        UpdatedDateTimeOffset = a.CreatedDateTime
                    }));
                }

                foreach (var message in messages)
                {
                    // Only a write that reports exactly one affected row adds to the count.
                    if (await driverContext.InsertOrReplaceAsync(message) == 1)
                    {
                        counter++;
                    }
                }
            }
            catch (Exception) { }
            return counter;
        }
    }
}
