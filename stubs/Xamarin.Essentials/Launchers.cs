// Stand-in for Xamarin.Essentials Browser, Share, Email, PhoneDialer, Map and MediaPicker: shown on the device's "Device.Shown" channel; the photo file is asked of the device.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        /// <summary>
        /// Any string is printed as given. Xamarin.Essentials first turns the string into a Uri, so
        /// there a null, empty or malformed uri throws.
        /// </summary>
        public static Task OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            DevicePage.Shown("browser: " + uri);
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }
        public string Uri { get; set; }
        public string Title { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(string text, string title) => RequestAsync(new ShareTextRequest { Text = text, Title = title });

        public static Task RequestAsync(ShareTextRequest request)
        {
            DevicePage.Shown($"share: {request.Title} | {string.Join(" ", new[] { request.Text, request.Uri }).Trim()}");
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; } = new List<string>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            DevicePage.Shown($"mail: {string.Join(",", message.To ?? new List<string>())} | {message.Subject} | {message.Body}");
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
            {
                throw new ArgumentNullException(nameof(number));
            }
            DevicePage.Shown("dial: " + number);
        }
    }

    public enum NavigationMode { None, Default, Bicycling, Driving, Transit, Walking }

    public class MapLaunchOptions
    {
        public string Name { get; set; }
        public NavigationMode NavigationMode { get; set; } = NavigationMode.None;
    }

    public static class Map
    {
        public static Task OpenAsync(Location location, MapLaunchOptions options)
        {
            DevicePage.Shown($"map: {location} {options?.Name} ({options?.NavigationMode ?? NavigationMode.None})");
            return Task.CompletedTask;
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath) { FullPath = fullPath; }
        public string FullPath { get; }
    }

    public static class MediaPicker
    {
        public static Task<FileResult> CapturePhotoAsync() => AskForFile("Take a photo");

        public static Task<FileResult> PickPhotoAsync() => AskForFile("Choose a photo");

        // The device answers with a file path; empty or cancel means no photo.
        private static async Task<FileResult> AskForFile(string message)
        {
            var path = await DevicePage.Ask(page => page.DisplayPromptAsync("Photo file", message), null);
            return string.IsNullOrWhiteSpace(path) ? null : new FileResult(path.Trim());
        }
    }
}
