// Stand-in for Xamarin.Essentials.Permissions, PermissionStatus, DeviceInfo and DevicePlatform (not
// usable here): the answers come from DeviceState; the device is an Android phone.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The state of one device permission.
    /// </summary>
    public enum PermissionStatus
    {
        Denied,
        Granted
    }

    /// <summary>
    /// Checks and requests device permissions; DeviceState.GrantedPermissions holds the granted
    /// ones, and the user grants what the app requests.
    /// </summary>
    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().RequestAsync();

        public static bool ShouldShowRationale<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().ShouldShowRationale();

        /// <summary>
        /// One permission; the type itself is the key in DeviceState.GrantedPermissions.
        /// </summary>
        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync()
            {
                lock (DeviceState.GrantedPermissions)
                {
                    return Task.FromResult(DeviceState.GrantedPermissions.Contains(GetType()) ? PermissionStatus.Granted : PermissionStatus.Denied);
                }
            }

            public virtual Task<PermissionStatus> RequestAsync()
            {
                lock (DeviceState.GrantedPermissions)
                {
                    DeviceState.GrantedPermissions.Add(GetType());
                }
                return CheckStatusAsync();
            }

            /// <summary>
            /// As Android after a refusal: true while the permission is not granted.
            /// </summary>
            public virtual bool ShouldShowRationale()
            {
                lock (DeviceState.GrantedPermissions)
                {
                    return !DeviceState.GrantedPermissions.Contains(GetType());
                }
            }
        }

        /// <summary>Location while the app is in the background too.</summary>
        public class LocationAlways : BasePermission
        {
        }

        /// <summary>Location while the app is in use; granted with LocationAlways too, as Android
        /// grants foreground location along with background location.</summary>
        public class LocationWhenInUse : BasePermission
        {
            public override Task<PermissionStatus> CheckStatusAsync()
            {
                lock (DeviceState.GrantedPermissions)
                {
                    if (DeviceState.GrantedPermissions.Contains(typeof(LocationAlways))) return Task.FromResult(PermissionStatus.Granted);
                }
                return base.CheckStatusAsync();
            }
        }
    }

    /// <summary>
    /// A device platform, compared by name.
    /// </summary>
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string name;

        private DevicePlatform(string name)
        {
            this.name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => name == other.name;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => name?.GetHashCode() ?? 0;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    /// <summary>
    /// Facts about the device: it is an Android phone.
    /// </summary>
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }
}
