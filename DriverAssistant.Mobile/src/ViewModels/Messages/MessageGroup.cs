namespace DriverAssistant.Mobile.ViewModels.Messages
{
    /// <summary>
    /// One row of the messages list: a company with its newest message; a tap opens that
    /// company's conversation by CompanyId.
    /// </summary>
    public class MessageGroup
    {
        public int CompanyId { get; set; }

        public string CompanyName { get; set; }

        public string LatestMessage { get; set; }

        public string DateTimeDisplay { get; set; }
    }
}
