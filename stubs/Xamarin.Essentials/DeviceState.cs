// Stand-in for Xamarin.Essentials (not usable here: its netstandard build throws for every device
// call). DeviceState is this stand-in's own: the phone stand-in and the tests set the device's state
// here, and the Essentials classes beside it answer from it.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    /// <summary>
    /// What the device knows right now: its position, its network, the permissions it granted, the
    /// photo its camera takes next, and where opened links, map routes and dialled numbers go.
    /// </summary>
    public static class DeviceState
    {
        /// <summary>The current position; null while the device has no fix.</summary>
        public static Location Location { get; set; }

        public static bool NetworkOn { get; set; } = true;

        /// <summary>Permission types (e.g. typeof(Permissions.LocationAlways)) granted so far.</summary>
        public static HashSet<Type> GrantedPermissions { get; } = new HashSet<Type>();

        /// <summary>The image file the camera captures next; null means the user cancels the camera.</summary>
        public static string NextPhoto { get; set; }

        /// <summary>Receives the links opened, the map routes started and the numbers dialled.</summary>
        public static Action<string> Output { get; set; } = Console.WriteLine;
    }
}
