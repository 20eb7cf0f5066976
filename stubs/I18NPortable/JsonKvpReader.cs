// Stand-in for I18NPortable.JsonReader: reads a flat JSON object {"key":"text"} as a translation table.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace I18NPortable.JsonReader
{
    public class JsonKvpReader : ILocaleReader
    {
        public Dictionary<string, string> Read(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
            }
        }
    }
}
