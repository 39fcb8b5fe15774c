/*
 * Deserializes JSON through one shared settings object that is built on first use. Its resolver
 * exposes every instance property and field, public or not, and the settings skip null values. The
 * resolver adds properties first and fields after, marks them all readable and writable, and then
 * sets each property's writability back to whether it has a setter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

public static class JsonConvertWrapper
{
    /// <summary>
    /// Built on the first DeserializeObject call and reused by every later call. The
    /// SerializeObject and DeserializeObject calls made straight on JsonConvert elsewhere do not
    /// use it.
    /// </summary>
    static JsonSerializerSettings jsonSetting = null;
    public static T DeserializeObject<T>(string jsonText)
    {
        if (jsonSetting == null)
        {
            jsonSetting = new JsonSerializerSettings()
            {
                ContractResolver = new ForceJSONSerializePrivatesResolver(),
                NullValueHandling = NullValueHandling.Ignore
            };
        }
        return JsonConvert.DeserializeObject<T>(jsonText, jsonSetting);
    }
}

public class ForceJSONSerializePrivatesResolver : DefaultContractResolver
{
    /// <summary>
    /// Reflects over the members itself instead of calling base.CreateProperties, so private
    /// properties and fields are included whatever the memberSerialization mode.
    /// </summary>
    protected override System.Collections.Generic.IList<Newtonsoft.Json.Serialization.JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
    {
        var pis = type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

        List<Newtonsoft.Json.Serialization.JsonProperty> jsonProperties = new List<Newtonsoft.Json.Serialization.JsonProperty>();

        foreach (var pi in pis)
        {
            jsonProperties.Add(base.CreateProperty(pi, memberSerialization));
        }

        var fis = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

        foreach (var fi in fis)
        {
            jsonProperties.Add(base. CreateProperty(fi, memberSerialization));
        }

        // Forced on so that private setters and read-only fields are filled in during
        // deserialization; a property with no setter at all stays unwritten.
        jsonProperties.ForEach(p => { p.Writable = true; p.Readable = true; });
        // Works only because properties were added before fields, so indices 0 to pis.Length-1 are
        // the properties. Example: with two properties and three fields, entries 0 and 1 are reset
        // here and the three fields stay writable.
        for (int i = 0; i < pis.Length; i++)
            jsonProperties[i].Writable = pis[i].CanWrite;

        return jsonProperties;
    }

    public ForceJSONSerializePrivatesResolver()
    {
    }
}
