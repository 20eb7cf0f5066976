/*
 * Checks and, when needed, asks for location, photo, camera and storage-read permissions, with
 * localized text for the follow-up dialog. Each public request method passes its permission type
 * and strings to one shared routine. That routine returns true only when the final status is
 * Granted.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using Acr.UserDialogs;
using I18NPortable;

namespace Infrastructure.Services.Permissions
{
    using Permissions = Xamarin.Essentials.Permissions;

    public class PermissionsService : IPermissionsService
    {
        private readonly II18N _localization;

        public PermissionsService(II18N localization)
        {
            _localization = localization;
        }

        /// <summary>
        /// Uses the passed instance's own status check, so no prompt is shown.
        /// </summary>
        public async Task<bool> IsPermissionGranted<T>(T permission) where T : Permissions.BasePermission
        {
            return (await permission.CheckStatusAsync()) == PermissionStatus.Granted;
        }

        public Task<bool> CheckAndRequestLocationPermissionAsync()
        {
            // The keys pick the localized title and body of the settings dialog shown when access
            // is denied.
            return CheckAndRequestPermissionAsync<Permissions.LocationWhenInUse>(_localization["location_permissions_title"],
                _localization["location_permissions_description"]);
        }

        public Task<bool> AskingForPhotosPermission()
        {
            return CheckAndRequestPermissionAsync<Permissions.Photos>(_localization["photo_permissions_title"],
                _localization["photo_permissions_description"]);
        }

        public Task<bool> AskingForCameraPermission()
        {
            return CheckAndRequestPermissionAsync<Permissions.Camera>(_localization["camera_permissions_title"],
                _localization["camera_permissions_description"]);
        }

        public Task<bool> AskingForReadStoragePermission()
        {
            return CheckAndRequestPermissionAsync<Permissions.StorageRead>(
                _localization["read_storage_permissions_title"], 
                _localization["read_storage_permissions_description"]);
        }
        
        private async Task<bool> CheckAndRequestPermissionAsync<T>(string title, string description) where T : Permissions.BasePermission, new()
        {
            try
            {
                PermissionStatus status = PermissionStatus.Unknown;
                // Status checks run on the UI thread, and the result is carried out through the
                // captured local.
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    status = await Permissions.CheckStatusAsync<T>();
                });

                if (status != PermissionStatus.Granted)
                {
                    // The status returned by the prompt is not used; the status is read again
                    // afterwards.
                    await Permissions.RequestAsync<T>();
                    await Device.InvokeOnMainThreadAsync(async () =>
                    {
                        status = await Permissions.CheckStatusAsync<T>();
                    });
                    status = await Permissions.CheckStatusAsync<T>();

                    // Denied leads to a dialog that can open the app's settings page; whichever
                    // button is chosen, false is returned.
                    if (status == PermissionStatus.Denied)
                    {
                        if (await UserDialogs.Instance.ConfirmAsync(description, title, _localization["go_to_settings"], _localization["cancel"]))
                        {
                            AppInfo.ShowSettingsUI();
                        }
                        return false;
                    }
                }
                // Statuses other than Granted and Denied, such as Restricted or Unknown, end here
                // as false.
                if (status == PermissionStatus.Granted)
                {
                    return true;
                }
                return false;
            }
            catch (System.Exception ex)
            {
                // Any exception is reported to App Center and treated as not granted.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                return false;
            }
        }
    }
}
