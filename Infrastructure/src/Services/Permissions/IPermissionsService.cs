/*
 * Permission checks built on Xamarin.Essentials: the location, photos, camera and storage calls
 * each return a bool result, and IsPermissionGranted accepts any BasePermission subtype.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Infrastructure.Services.Permissions
{
    public interface IPermissionsService
    {
        Task<bool> CheckAndRequestLocationPermissionAsync();

        Task<bool> AskingForPhotosPermission();

        Task<bool> AskingForCameraPermission();

        Task<bool> AskingForReadStoragePermission();

        Task<bool> IsPermissionGranted<T>(T permission)
            where T : Xamarin.Essentials.Permissions.BasePermission;
    }
}
