// Stand-in for Xamarin.Essentials FileSystem, Preferences, AppInfo and VersionTracking: the app-data folder of the device, preferences.json in it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        // Read on every call: the device may point DEVICE_APPDATA at a fresh folder for each run.
        public static string AppDataDirectory
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("DEVICE_APPDATA");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ElmeLor");
                }
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }

    public static class Preferences
    {
        private static readonly object Gate = new object();

        public static string Get(string key, string defaultValue) => Read(key) ?? defaultValue;

        public static int Get(string key, int defaultValue)
            => int.TryParse(Read(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        public static bool Get(string key, bool defaultValue) => bool.TryParse(Read(key), out var value) ? value : defaultValue;

        // As on the phone, setting null removes the key.
        public static void Set(string key, string value) => Change(all => { if (value == null) all.Remove(key); else all[key] = value; });

        public static void Set(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, bool value) => Set(key, value.ToString());

        public static void Remove(string key) => Change(all => all.Remove(key));

        public static void Clear() => Change(all => all.Clear());

        private static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "preferences.json");

        private static Dictionary<string, string> Load()
            => File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();

        private static string Read(string key)
        {
            lock (Gate)
            {
                return Load().TryGetValue(key, out var value) ? value : null;
            }
        }

        private static void Change(Action<Dictionary<string, string>> change)
        {
            lock (Gate)
            {
                var all = Load();
                change(all);
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(all, Formatting.Indented));
            }
        }
    }

    public static class AppInfo
    {
        /// <summary>
        /// A fixed name here, whereas Xamarin.Essentials reads the installed app's package name.
        /// </summary>
        public static string PackageName => "com.elmelor.app";

        /// <summary>
        /// This comes from the running Application's assembly version, or 1.0.0 when there is none.
        /// Xamarin.Essentials reads the version from the platform's app package.
        /// </summary>
        public static Version Version => Application.Current?.GetType().Assembly.GetName().Version ?? new Version(1, 0, 0);

        public static void ShowSettingsUI() => DevicePage.Shown("settings: " + PackageName);
    }

    public static class VersionTracking
    {
        public static string CurrentVersion => AppInfo.Version.ToString(3);

        public static string CurrentBuild => Math.Max(AppInfo.Version.Build, 0).ToString(CultureInfo.InvariantCulture);
    }
}

namespace Xamarin.Essentials.Interfaces
{
    public interface IAppInfo
    {
    }
}

namespace Xamarin.Essentials.Implementation
{
    public class AppInfoImplementation : Interfaces.IAppInfo
    {
    }
}
