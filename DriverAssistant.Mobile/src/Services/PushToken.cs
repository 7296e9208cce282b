/*
 * Holds the device's push notification token, cached in a field and stored in Xamarin.Essentials
 * Preferences under the push_token key.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Xamarin.Forms;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Mobile;
using Xamarin.Essentials;
using DriverAssistant.Contracts.DriverApi;
using DriverAssistant.Mobile.Models.Messages;

namespace DriverAssistant.Mobile.Services
{
    public class PushToken : IPushToken
    {
        private string Push_Token = string.Empty;
        public string Token 
        { 
            get 
            {
                try
                {
                    // While the cached value is empty or whitespace, every read goes back to
                    // Preferences. A failed read is ignored and the current cached value is
                    // returned.
                    if (string.IsNullOrWhiteSpace(Push_Token))
                    {
                        Push_Token =  Preferences.Get("push_token", string.Empty);  
                    }
                }
                catch (Exception) { }
                return Push_Token;
            } 
            set 
            {
                Preferences.Set("push_token", value);
                Push_Token = value;
            }  
        }
    }
}
