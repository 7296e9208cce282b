namespace DriverAssistant.Mobile.Interfaces
{
    //
    // Summary:
    //     A contract for Toast notification requests.
    public interface IToast
    {
        /// <summary>
        /// Long and short refer to how long the toast stays visible.
        /// </summary>
        void LongToast(string message);
        void ShortToast(string message);
    }
}
