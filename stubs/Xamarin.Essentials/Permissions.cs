// Stand-in for Xamarin.Essentials Permissions: a permission is granted once the device answers "Allow" to "Allow <name>?", and stays granted for the process.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        /// <summary>
        /// Grants are keyed by permission type and held only in memory, so a restarted app asks
        /// again. Android keeps a granted permission across app restarts.
        /// </summary>
        private static readonly HashSet<Type> Granted = new HashSet<Type>();

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
            => new TPermission().RequestAsync();

        public abstract class BasePermission
        {
            // As on Android, a permission that is not granted reads as Denied.
            public virtual Task<PermissionStatus> CheckStatusAsync()
            {
                lock (Granted)
                {
                    return Task.FromResult(Granted.Contains(GetType()) ? PermissionStatus.Granted : PermissionStatus.Denied);
                }
            }

            public virtual async Task<PermissionStatus> RequestAsync()
            {
                if (await CheckStatusAsync() == PermissionStatus.Granted)
                {
                    return PermissionStatus.Granted;
                }
                var answer = await DevicePage.Ask(page => page.DisplayActionSheet($"Allow {GetType().Name}?", null, null, "Allow", "Deny"), null);
                if (answer != "Allow")
                {
                    return PermissionStatus.Denied;
                }
                lock (Granted)
                {
                    Granted.Add(GetType());
                }
                return PermissionStatus.Granted;
            }
        }

        public class LocationWhenInUse : BasePermission { }

        public class Photos : BasePermission { }

        public class Camera : BasePermission { }

        public class StorageRead : BasePermission { }
    }
}
