// Stand-in for I18NPortable: finds the embedded translation files of an assembly and looks keys up in the chosen locale.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace I18NPortable
{
    public interface ILocaleReader
    {
        Dictionary<string, string> Read(Stream stream);
    }

    // The app only checks that a language has been loaded.
    public class PortableLanguage
    {
    }

    public interface II18N : INotifyPropertyChanged
    {
        string this[string key] { get; }
        string Locale { get; }
        PortableLanguage Language { get; }
        II18N AddLocaleReader(ILocaleReader reader, string extension);
        II18N SetNotFoundSymbol(string symbol);
        II18N SetFallbackLocale(string locale);
        II18N SetResourcesFolder(string folderName);
        II18N SetLogger(Action<string> output);
        II18N Init(Assembly hostAssembly);
    }

    public class I18N : II18N
    {
        public static II18N Current { get; } = new I18N();

        private readonly Dictionary<string, ILocaleReader> _readers = new Dictionary<string, ILocaleReader>();
        // locale -> (resource name, reader)
        private readonly Dictionary<string, (string Resource, ILocaleReader Reader)> _locales = new Dictionary<string, (string, ILocaleReader)>();
        private Dictionary<string, string> _translations = new Dictionary<string, string>();
        private Assembly _assembly;
        private string _notFoundSymbol = "?";
        private string _fallbackLocale;
        private string _resourcesFolder = "Locales";
        private Action<string> _logger = _ => { };

        // The locale is chosen once, by Init, and never changes, so there is nothing to tell subscribers.
        public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }

        public string this[string key]
        {
            get
            {
                if (key != null && _translations.TryGetValue(key, out var text))
                {
                    return text;
                }
                _logger($"[I18N] key not found: {key}");
                return _notFoundSymbol + key + _notFoundSymbol;
            }
        }

        public PortableLanguage Language { get; private set; }

        /// <summary>
        /// Only Init sets this here; in I18NPortable, assigning Locale loads that locale and raises
        /// PropertyChanged.
        /// </summary>
        public string Locale { get; private set; }

        public II18N AddLocaleReader(ILocaleReader reader, string extension)
        {
            _readers[extension.StartsWith(".") ? extension : "." + extension] = reader;
            return this;
        }

        public II18N SetNotFoundSymbol(string symbol)
        {
            _notFoundSymbol = symbol ?? string.Empty;
            return this;
        }

        public II18N SetFallbackLocale(string locale)
        {
            _fallbackLocale = locale;
            return this;
        }

        public II18N SetResourcesFolder(string folderName)
        {
            _resourcesFolder = folderName;
            return this;
        }

        public II18N SetLogger(Action<string> output)
        {
            _logger = output ?? (_ => { });
            return this;
        }

        public II18N Init(Assembly hostAssembly)
        {
            _assembly = hostAssembly;
            _locales.Clear();
            foreach (var name in hostAssembly.GetManifestResourceNames())
            {
                if (!name.Contains(_resourcesFolder + "."))
                {
                    continue;
                }
                var reader = _readers.FirstOrDefault(r => name.EndsWith(r.Key, StringComparison.OrdinalIgnoreCase));
                if (reader.Value == null)
                {
                    continue;
                }
                var parts = name.Split('.');
                _locales[parts[parts.Length - 2]] = (name, reader.Value);
            }
            if (_locales.Count == 0)
            {
                throw new InvalidOperationException($"No locales found in {hostAssembly.GetName().Name} under {_resourcesFolder}");
            }

            var device = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            var locale = _locales.ContainsKey(device) ? device
                : _fallbackLocale != null && _locales.ContainsKey(_fallbackLocale) ? _fallbackLocale
                : _locales.Keys.First();
            Load(locale);
            return this;
        }

        private void Load(string locale)
        {
            var (resource, reader) = _locales[locale];
            using (var stream = _assembly.GetManifestResourceStream(resource))
            {
                _translations = reader.Read(stream) ?? new Dictionary<string, string>();
            }
            Locale = locale;
            Language = new PortableLanguage();
            _logger($"[I18N] locale {locale} loaded with {_translations.Count} keys");
        }
    }
}
