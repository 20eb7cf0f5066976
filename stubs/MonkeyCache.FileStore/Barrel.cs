// Stand-in for MonkeyCache.FileStore: each key is a JSON file (expiry + data) under <app data>/<Barrel.ApplicationId>/.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace MonkeyCache
{
    public interface IBarrel
    {
        T Get<T>(string key);
        void Add<T>(string key, T data, TimeSpan expireIn);
        void Empty(params string[] key);
        void EmptyAll();
    }
}

namespace MonkeyCache.FileStore
{
    public class Barrel : IBarrel
    {
        private static readonly object Gate = new object();
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public static string ApplicationId { get; set; }

        public static IBarrel Current { get; } = new Barrel();

        private class Entry
        {
            public string Key { get; set; }
            public DateTime ExpiresUtc { get; set; }
            public string Contents { get; set; }
        }

        public T Get<T>(string key)
        {
            Entry entry;
            lock (Gate)
            {
                var file = FileOf(key);
                if (!File.Exists(file))
                {
                    return default;
                }
                entry = JsonConvert.DeserializeObject<Entry>(File.ReadAllText(file));
            }
            // An expired entry gives default here, unlike MonkeyCache, whose Get returns the
            // stored data whether or not it has expired and leaves that check to IsExpired.
            if (entry == null || entry.ExpiresUtc <= DateTime.UtcNow)
            {
                return default;
            }
            if (typeof(T) == typeof(string))
            {
                return (T)(object)entry.Contents;
            }
            return JsonConvert.DeserializeObject<T>(entry.Contents, JsonSettings);
        }

        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            var contents = data is string text ? text : JsonConvert.SerializeObject(data, JsonSettings);
            var entry = new Entry { Key = key, ExpiresUtc = DateTime.UtcNow.Add(expireIn), Contents = contents };
            lock (Gate)
            {
                Directory.CreateDirectory(Folder());
                File.WriteAllText(FileOf(key), JsonConvert.SerializeObject(entry));
            }
        }

        public void Empty(params string[] key)
        {
            lock (Gate)
            {
                foreach (var k in key)
                {
                    File.Delete(FileOf(k));
                }
            }
        }

        public void EmptyAll()
        {
            lock (Gate)
            {
                if (Directory.Exists(Folder()))
                {
                    foreach (var file in Directory.GetFiles(Folder(), "*.json"))
                    {
                        File.Delete(file);
                    }
                }
            }
        }

        // Read on every call: the device may point DEVICE_APPDATA at a fresh folder for each run.
        private static string Folder()
        {
            if (string.IsNullOrEmpty(ApplicationId))
            {
                throw new InvalidOperationException("Barrel.ApplicationId must be set before the barrel is used.");
            }
            return Path.Combine(FileSystem.AppDataDirectory, ApplicationId);
        }

        private static string FileOf(string key)
            => Path.Combine(Folder(), Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key))) + ".json");
    }
}
