/*
 * Gives style classes static helpers that store values in Xamarin.Essentials Preferences and write
 * colors, images and other values into the application's resource dictionary. Plain strings go to
 * Preferences as they are, while other values are stored as JSON and read back with a fallback
 * default. Image setters can cache the resource value they first replace, so that a later call
 * with an empty path restores it. That cache is one static dictionary, shared by every subclass
 * and keyed by resource name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Infrastructure.Models.Styles
{
    public abstract class StyleBase
    {
        /// <summary>
        /// This class only adds entries, each holding the first image a caching call replaced under
        /// that resource name.
        /// </summary>
        protected static Dictionary<string, ImageSource> _dafaultImageSources = new Dictionary<string, ImageSource>();

        protected static string GetPreference(string preferenceName, string defaultValue = "")
        {
            return Preferences.Get(preferenceName, defaultValue);
        }

        protected static TValue GetPreferenceValue<TValue>(string preferenceName, TValue defaultValue = default)
        {
            // An empty stored string counts the same as no entry and returns the default.
            string preferenceValue = Preferences.Get(preferenceName, "");
            if (string.IsNullOrEmpty(preferenceValue))
            {
                return defaultValue;
            }

            try
            {
                return JsonConvert.DeserializeObject<TValue>(preferenceValue);
            }
            catch (JsonReaderException)
            {
                return defaultValue;
            }
        }

        protected static void SetPreferenceValue<TValue>(string preferenceName, TValue value)
        {
            // Null removes the key, so a later GetPreferenceValue returns its default instead of
            // parsing the stored text null.
            if (value == null)
            {
                Preferences.Remove(preferenceName);
                return;
            }

            // Strings are serialized too, so abc is stored with its surrounding quotes and must be
            // read back with GetPreferenceValue, not GetPreference.
            string stringValue = JsonConvert.SerializeObject(value);
            Preferences.Set(preferenceName, stringValue);
        }

        protected static void SetPreference(string preferenceName, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                Preferences.Remove(preferenceName);
                return;
            }

            Preferences.Set(preferenceName, value);
        }

        protected static void SetColorResource(string resourceName, string hexColor)
        {
            // An empty hex string leaves the existing color resource in place rather than clearing
            // it.
            if (string.IsNullOrEmpty(hexColor))
            {
                return;
            }

            Color color = Color.FromHex(hexColor);
            Application.Current.Resources[resourceName] = color;
        }

        protected static void SetResourceValue<TValue>(string resourceName, TValue value)
        {
            Application.Current.Resources[resourceName] = value;
        }

        protected static void SetImageResource(string resourceName, string filePath, bool cacheDefault = false)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                // Restore default value
                if (cacheDefault && _dafaultImageSources.TryGetValue(resourceName, out var defaultImageSource))
                {
                    Application.Current.Resources[resourceName] = defaultImageSource;
                    return;
                }
                // Without a cached default, the key is removed, so the resource is no longer set
                // at application level.
                Application.Current.Resources.Remove(resourceName);
                return;
            }

            // Only the first replacement is cached, because ContainsKey skips later ones. The cast
            // throws if the existing resource is not an ImageSource.
            if (cacheDefault && !_dafaultImageSources.ContainsKey(resourceName) && Application.Current.Resources.TryGetValue(resourceName, out var currentResource))
            {
                _dafaultImageSources.Add(resourceName, (ImageSource)currentResource);
            }
            Application.Current.Resources[resourceName] = ImageSource.FromFile(filePath);
        }
    }
}
