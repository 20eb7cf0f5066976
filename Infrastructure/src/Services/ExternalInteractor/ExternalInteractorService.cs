/*
 * Wraps Xamarin.Essentials launchers for the phone dialer, email composer, share sheet and maps
 * behind one service. The phone and email methods catch their own failures and show the exception
 * message in an alert, reporting unexpected exceptions to App Center. The share and map methods
 * return the platform task directly, so any exception they raise reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;

namespace Infrastructure.Services.ExternalInteractor
{
    public class ExternalInteractorService : IExternalInteractorService
    {
        /// <summary>
        /// Declared async void, so callers cannot await it or observe its failures; every exception
        /// from PhoneDialer.Open is handled inside instead.
        /// </summary>
        public async void OpenPhoneApp(string phone)
        {
            try
            {
                 PhoneDialer.Open(phone);
            }
            catch (ArgumentNullException e)
            {
                // Null-number and unsupported-device errors are only shown to the user and are not
                // sent to crash reporting, unlike the general case below.
                await UserDialogs.Instance.AlertAsync(e.Message);
            }
            catch (FeatureNotSupportedException ex)
            {
                await UserDialogs.Instance.AlertAsync(ex.Message);
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                await UserDialogs.Instance.AlertAsync(e.Message);
            }
        }

        public async Task OpenEmailAppAsync(string subject, string body, List<string> recipients)
        {
            try
            {
                var message = new EmailMessage
                {
                    Subject = subject,
                    Body = body,
                    To = recipients
                };
                // Recipients are passed as the To list unchanged, so an empty list opens the
                // composer with no addressee.
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException ex)
            {
                await UserDialogs.Instance.AlertAsync(ex.Message);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                await UserDialogs.Instance.AlertAsync(ex.Message);
            }
        }

        public Task ShareTextAsync(string contentToShare, string title) => Share.RequestAsync(contentToShare, title);

        public Task OpenMapAppAsync(double latitude, double longitude)
        {
            var location = new Location(latitude, longitude);
            // NavigationMode.None opens the map at the point without starting directions.
            var options = new MapLaunchOptions { NavigationMode = NavigationMode.None };

            return Map.OpenAsync(location, options);
        }
    }
}
