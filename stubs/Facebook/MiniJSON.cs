// Working replacement for Facebook's MiniJSON: Json.Deserialize on Newtonsoft.Json; not the real MiniJSON.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        // Objects become Dictionary<string, object>, arrays List<object>, integers long, other numbers double;
        // text that isn't JSON gives null.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                    return ToPlain(JToken.ReadFrom(reader));
            }
            catch (JsonException) { return null; }
        }

        static object ToPlain(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)t).Properties()) d[p.Name] = ToPlain(p.Value);
                    return d;
                case JTokenType.Array:
                    List<object> l = new List<object>();
                    foreach (JToken c in t) l.Add(ToPlain(c));
                    return l;
                case JTokenType.Integer:
                    object v = ((JValue)t).Value;
                    if (v is System.Numerics.BigInteger) return (double)(System.Numerics.BigInteger)v;
                    return System.Convert.ToInt64(v, System.Globalization.CultureInfo.InvariantCulture);
                case JTokenType.Float: return System.Convert.ToDouble(((JValue)t).Value, System.Globalization.CultureInfo.InvariantCulture);
                default: return ((JValue)t).Value; // string, bool or null
            }
        }
    }
}
