using DriverAssistant.Mobile.Interfaces;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Essentials;

namespace DriverAssistant.Mobile.Services
{
    public class PhoneDialer : IPhoneDialer
    {
        /// <summary>
        /// Places a phone call.
        /// </summary>
        /// <param name="number">Number to call.</param>
        public void MakePhoneCall(string number)
        {
            // Hands the number to the system dialer through Xamarin.Essentials without checking it
            // here.
            Xamarin.Essentials.PhoneDialer.Open(number);
        }
    }
}
