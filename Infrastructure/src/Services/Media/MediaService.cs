/*
 * Lets the user choose a photo source from a popup, then captures or picks an image through
 * Xamarin.Essentials MediaPicker and returns its file path. GetPhotoAsync opens the popup, which
 * returns the chosen option's localized label, and routes by platform. The Android path calls
 * MediaPicker directly. The iOS path first asks the permissions service and waits a configured
 * delay before opening the picker. Cancelling, denied permissions, an unrecognised option, an
 * unsupported platform and any caught exception all return an empty string rather than null.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Essentials;
using Infrastructure.Services.Permissions;
using Infrastructure.Utils.Constants;
using Infrastructure.Utils.Extensions;
using Infrastructure.ViewModels.Popups;
using GooglePlacesApi.Models;
using I18NPortable;

namespace Infrastructure.Services.Media
{
    /// <summary>
    /// Implements all logic related to media features, like taking picture, ... <see cref="IMediaService"/>
    /// </summary>
    public class MediaService : IMediaService
    {
        #region -- IMediaService implementation --
        private readonly INavigationService _navigationService;
        private readonly IPermissionsService _permissionsService;
        private readonly II18N _localization;

        public MediaService(INavigationService navigationService,
                            IPermissionsService permissionsService,
                            II18N localization)
        {
            _navigationService = navigationService;
            _permissionsService = permissionsService;
            _localization = localization;
        }
        

        /// <inheritdoc/>
        public async Task<string> GetPhotoAsync()
        {
            // The popup yields the localized text of the tapped option, later compared with the
            // "open_camera" and "choose_from_library" entries; a null or empty result ends the
            // flow with an empty string.
            var actionSheetResult = await _navigationService.NavigateAsync<string, string>(UpdatePhotoOptionPopupViewModel.PageName, string.Empty, false);
            if (string.IsNullOrEmpty(actionSheetResult))
            {
                return string.Empty;
            }
            
            try
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    return await GetPhotoAndroid(actionSheetResult);
                }

                if (Device.RuntimePlatform == Device.iOS)
                {
                    return await GetPhotoiOS(actionSheetResult);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the permission requests, the picker or the platform switch are
                // reported and turned into an empty path.
                Crashes.TrackError(ex);
                return string.Empty;
            }

            // Reached on platforms other than Android and iOS.
            return string.Empty;
        }

        #endregion

        #region -- Private helpers --

        private async Task<string> GetPhotoiOS(string takePhotoOptionResult)
        {
            // Matching uses the exact localized string, so the popup and this method must use the
            // same translation keys; any other label skips both branches and returns an empty
            // string.
            if (takePhotoOptionResult.Equals(_localization["open_camera"]))
            {
                // On iOS the switch asks for photo-library access; other platforms hit the
                // throwing arm, which GetPhotoAsync catches.
                var isStoragePermissionGranted = Device.RuntimePlatform switch
                {
                    Device.iOS => await _permissionsService.AskingForPhotosPermission(),
                    Device.Android => await _permissionsService.AskingForReadStoragePermission(),
                    _ => throw new ArgumentOutOfRangeException($"Not expected Runtime Platform value: {Device.RuntimePlatform}")
                };
                var isCameraPermissionGranted = await _permissionsService.AskingForCameraPermission();

                // The camera needs both library and camera permission; if either is denied, the
                // method falls through to the library check, which cannot match, and returns an
                // empty string.
                if (isStoragePermissionGranted && isCameraPermissionGranted)
                {
                    return await TakePhotoAsync();
                }
            }

            if (takePhotoOptionResult.Equals(_localization["choose_from_library"]))
            {
                var isStoragePermissionGranted = Device.RuntimePlatform switch
                {
                    Device.iOS => await _permissionsService.AskingForPhotosPermission(),
                    Device.Android => await _permissionsService.AskingForReadStoragePermission(),
                    _ => throw new ArgumentOutOfRangeException($"Not expected Runtime Platform value: {Device.RuntimePlatform}")
                };
                // Picking from the library needs only the library/storage permission, not camera
                // access.
                if (isStoragePermissionGranted)
                {
                    return await PickPhotoAsync();
                }
            }

            return string.Empty;
        }

        private async Task<string> GetPhotoAndroid(string takePhotoOptionResult)
        {
            if (takePhotoOptionResult.Equals(_localization["open_camera"]))
            {
                // No permission is requested on this path; a cancelled capture gives null, which
                // is mapped to an empty path.
                var result = await MediaPicker.CapturePhotoAsync();
                return result?.FullPath ?? string.Empty;
            }

            if (takePhotoOptionResult.Equals(_localization["choose_from_library"]))
            {
                var result = await MediaPicker.PickPhotoAsync();
                return result?.FullPath ?? string.Empty;
            }

            return string.Empty;
        }

        private async Task<string> TakePhotoAsync()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS the picker opens only after AppConstants.MediaConstants.IosDelay has
                // elapsed, which follows the permission prompts in GetPhotoiOS.
                await Task.Delay(AppConstants.MediaConstants.IosDelay);
            }

            var photo = await MediaPicker.CapturePhotoAsync();
            return photo == null ? string.Empty : photo.FullPath;
        }

        private async Task<string> PickPhotoAsync()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                await Task.Delay(AppConstants.MediaConstants.IosDelay);
            }

            var photo = await MediaPicker.PickPhotoAsync();
            // A cancelled pick returns null from MediaPicker, which becomes an empty string here.
            return photo == null ? string.Empty : photo.FullPath;
        }

        #endregion
    }
}
