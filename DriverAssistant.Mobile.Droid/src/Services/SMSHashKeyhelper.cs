using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Android.Content.PM;
using DriverAssistant.Mobile.Interfaces;

namespace DriverAssistant.Mobile.Droid.Services
{
    /// <summary>
    /// The 11-character hash that an SMS must carry for the SMS Retriever to give it to this app:
    /// SHA-256 of the package name, a space and the signing certificate's characters, its first
    /// 9 bytes in Base64 without padding, cut to 11 characters.
    /// </summary>
    public class SMSHashKeyhelper : ISMSHashKeyhelper
    {
        public string GetAppHashKey()
        {
            var context = Android.App.Application.Context;
            var packageName = context.PackageName;
            var signature = context.PackageManager.GetPackageInfo(packageName, PackageInfoFlags.Signatures).Signatures.First();
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(packageName + " " + signature.ToCharsString()));
            return Convert.ToBase64String(hash, 0, 9).TrimEnd('=').Substring(0, 11);
        }
    }
}
