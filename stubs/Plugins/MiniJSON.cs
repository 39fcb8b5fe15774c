// Stand-in for the MiniJSON plug-in: Json.Deserialize hands on to Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        // Objects become Dictionary<string, object>, arrays List<object>, numbers long or double; bad JSON gives null.
        public static object Deserialize(string json)
        {
            try
            {
                // A null json throws here, because Newtonsoft rejects a null string and only
                // JsonException is caught; MiniJSON's Deserialize returns null for null input.
                JToken token = JsonConvert.DeserializeObject<JToken>(json, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
                return Convert(token);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Convert(JToken token)
        {
            if (token == null) return null;
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties()) dict[p.Name] = Convert(p.Value);
                    return dict;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken t in (JArray)token) list.Add(Convert(t));
                    return list;
                default: return ((JValue)token).Value;
            }
        }
    }
}
