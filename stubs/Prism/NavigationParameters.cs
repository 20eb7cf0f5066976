// Stand-in for Prism.Navigation's NavigationParameters, NavigationMode and navigation results.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Navigation
{
    public enum NavigationMode
    {
        Back,
        New,
        Forward,
        Refresh
    }

    public interface INavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        object this[string key] { get; }

        void Add(string key, object value);

        bool ContainsKey(string key);

        T GetValue<T>(string key);

        bool TryGetValue<T>(string key, out T value);
    }

    public class NavigationParameters : INavigationParameters
    {
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        internal NavigationMode Mode { get; set; } = NavigationMode.New;

        public object this[string key] => _entries.FirstOrDefault(e => e.Key == key).Value;

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => e.Key == key);

        public T GetValue<T>(string key) => TryGetValue(key, out T value) ? value : default;

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in _entries.Where(e => e.Key == key))
            {
                // Only a stored value already of type T matches here. Prism's own parameters also
                // convert values, for example a string to an enum or through Convert.ChangeType.
                if (entry.Value is T typed)
                {
                    value = typed;
                    return true;
                }

                if (entry.Value == null && default(T) == null)
                {
                    value = default;
                    return true;
                }
            }

            value = default;
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        // Each navigation hands the pages its own copy, marked with the navigation's mode.
        internal static NavigationParameters For(INavigationParameters source, NavigationMode mode)
        {
            var copy = new NavigationParameters { Mode = mode };
            if (source != null)
            {
                copy._entries.AddRange(source);
            }

            return copy;
        }
    }

    public static class INavigationParametersExtensions
    {
        /// <summary>
        /// Parameters that this navigation service did not make give New here, where Prism throws
        /// because no navigation mode is stored.
        /// </summary>
        public static NavigationMode GetNavigationMode(this INavigationParameters parameters) =>
            parameters is NavigationParameters own ? own.Mode : NavigationMode.New;
    }

    public interface INavigationResult
    {
        bool Success { get; }

        Exception Exception { get; }
    }

    internal sealed class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }

        public Exception Exception { get; set; }
    }
}
