// Working replacement for SimpleJSON: JSON.Parse and JSONNode for the reads the game makes, parsed by Newtonsoft.Json; not the real SimpleJSON.
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return new JSONNode(null);
            using (JsonTextReader reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None })
                return new JSONNode(JToken.ReadFrom(reader));
        }
    }

    // Wraps a JToken; a missing key or index gives an empty node (AsInt 0, Value "") instead of an exception.
    public class JSONNode
    {
        readonly JToken token;

        internal JSONNode(JToken token) { this.token = token; }

        public JSONNode this[int aIndex]
        {
            get
            {
                // An array gives its element; an object its aIndex-th value, as SimpleJSON does.
                JContainer c = token as JContainer;
                int k = 0;
                if (c != null && aIndex >= 0)
                    foreach (JToken t in c.Children())
                        if (k++ == aIndex) return new JSONNode(t is JProperty ? ((JProperty)t).Value : t);
                return new JSONNode(null);
            }
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JObject o = token as JObject;
                JToken t;
                return new JSONNode(o != null && aKey != null && o.TryGetValue(aKey, out t) ? t : null);
            }
        }

        public string Value
        {
            get
            {
                JValue v = token as JValue;
                if (v == null || v.Value == null) return "";
                if (v.Value is bool) return (bool)v.Value ? "true" : "false";
                return System.Convert.ToString(v.Value, CultureInfo.InvariantCulture);
            }
        }

        public int AsInt
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
        }

        public override string ToString() { return token == null ? "" : token.ToString(Formatting.None); }
    }
}
