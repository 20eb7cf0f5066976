// Stand-in for Xamarin.Essentials MainThread, Connectivity and Geolocation: the UI thread of Xamarin.Forms, always online, the location the device set.
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => Device.BeginInvokeOnMainThread(action);

        public static Task InvokeOnMainThreadAsync(Action action) => Device.InvokeOnMainThreadAsync(action);

        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => Device.InvokeOnMainThreadAsync(funcTask);
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public override string ToString() => FormattableString.Invariant($"{Latitude},{Longitude}");
    }

    public enum GeolocationAccuracy { Default, Lowest, Low, Medium, High, Best }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public static class Geolocation
    {
        // Set by the device stand-in; null means the phone has no fix.
        public static Location DeviceLocation { get; set; }

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(DeviceLocation);
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException() { }
        public FeatureNotEnabledException(string message) : base(message) { }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException() { }
        public FeatureNotSupportedException(string message) : base(message) { }
    }

    // What the phone shows or asks: one-way things on "Device.Shown", questions through the current page's own dialogs.
    public static class DevicePage
    {
        public static void Shown(string text)
            => MessagingCenter.Send<object, string>(Application.Current ?? new object(), "Device.Shown", text);

        // Asked on the UI thread, on the current page.
        public static Task<T> Ask<T>(Func<Page, Task<T>> ask, T noPage)
            => Device.InvokeOnMainThreadAsync(() =>
            {
                var page = Current;
                return page == null ? Task.FromResult(noPage) : ask(page);
            });

        // The page on screen: the top popup, else the top modal page, else the main page.
        public static Page Current
        {
            get
            {
                var main = Application.Current?.MainPage;
                return PopupNavigation.Instance.PopupStack.LastOrDefault() ?? main?.Navigation.ModalStack.LastOrDefault() ?? main;
            }
        }
    }
}
