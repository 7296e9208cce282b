// Stands in for Android.Content.PM (PackageManager, PackageInfo, Signature, PackageInfoFlags,
// LaunchMode) of Mono.Android: what the phone knows about the installed app.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;

namespace Android.Content.PM
{
    public enum PackageInfoFlags
    {
        Signatures = 64
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1
    }

    /// <summary>
    /// A signing certificate; ToCharsString gives its bytes as hex characters.
    /// </summary>
    public class Signature : Java.Lang.Object
    {
        private readonly string chars;

        public Signature(string chars)
        {
            this.chars = chars;
        }

        public string ToCharsString()
        {
            return chars;
        }
    }

    /// <summary>
    /// The installed package: the certificates it is signed with.
    /// </summary>
    public class PackageInfo : Java.Lang.Object
    {
        public IList<Signature> Signatures { get; set; }
    }

    /// <summary>
    /// The phone's package manager. The stand-in app is signed with one fixed development
    /// certificate.
    /// </summary>
    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// The development signing certificate of the stand-in phone, as hex characters.
        /// </summary>
        public const string DevelopmentCertificate =
            "308201dd30820146020101300d06092a864886f70d010105050030373116301406035504030c0d416e64726f6964204465627567" +
            "3110300e060355040a0c07416e64726f6964310b3009060355040613025553301e170d3234303130313030303030305a170d3534" +
            "303130313030303030305a";

        internal static readonly PackageManager Instance = new PackageManager();

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return new PackageInfo
            {
                Signatures = (flags & PackageInfoFlags.Signatures) != 0 ? new List<Signature> { new Signature(DevelopmentCertificate) } : null
            };
        }

        /// <summary>
        /// The intent that starts the app's launcher activity (the one marked MainLauncher).
        /// </summary>
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            var launcher = AppManifest.ComponentTypes(typeof(Activity))
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            return new Intent(Application.Context, launcher) { Action = Intent.ActionMain };
        }
    }
}
