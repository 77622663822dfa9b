using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Typed reads from the dictionaries and lists that server replies and socket messages are parsed
/// into, and the JSON conversion both ways. A missing key or a null value reads as the type's
/// default (0, false, null).
/// </summary>
public static class CollectionExtension
{
    static object GetValue(IDictionary dic, string key)
    {
        return dic.Contains(key) ? dic[key] : null;
    }

    public static object GetObject(this IDictionary dic, string key)
    {
        return GetValue(dic, key);
    }

    public static int GetInt(this IDictionary dic, string key)
    {
        var value = GetValue(dic, key);
        return value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }

    public static long GetLong(this IDictionary dic, string key)
    {
        var value = GetValue(dic, key);
        return value == null ? 0 : Convert.ToInt64(value, CultureInfo.InvariantCulture);
    }

    public static float GetFloat(this IDictionary dic, string key)
    {
        var value = GetValue(dic, key);
        return value == null ? 0f : Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    public static bool GetBool(this IDictionary dic, string key)
    {
        var value = GetValue(dic, key);
        return value != null && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
    }

    public static string GetString(this IDictionary dic, string key)
    {
        var value = GetValue(dic, key);
        return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A number is read as a server timestamp (UnixTime), a string as a date text.
    /// </summary>
    public static DateTime GetDateTime(this IDictionary dic, string key)
    {
        var value = GetValue(dic, key);
        if (value == null)
        {
            return default(DateTime);
        }
        if (value is string)
        {
            return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
        }
        return UnixTime.FromUnixTime(Convert.ToInt64(value, CultureInfo.InvariantCulture));
    }

    public static IDictionary GetDictionary(this IDictionary dic, string key)
    {
        return GetValue(dic, key) as IDictionary;
    }

    public static IDictionary GetDictionary(this IList list, int index)
    {
        return list[index] as IDictionary;
    }

    public static IList GetList(this IDictionary dic, string key)
    {
        return GetValue(dic, key) as IList;
    }

    /// <summary>
    /// The list's dictionaries, in order; null when the key holds no list.
    /// </summary>
    public static List<IDictionary> GetDictionaryList(this IDictionary dic, string key)
    {
        var list = dic.GetList(key);
        if (list == null)
        {
            return null;
        }
        var result = new List<IDictionary>();
        foreach (var item in list)
        {
            var itemDic = item as IDictionary;
            if (itemDic != null)
            {
                result.Add(itemDic);
            }
        }
        return result;
    }

    public static string ToJsonString(this IDictionary dic)
    {
        return JsonConvert.SerializeObject(dic);
    }

    public static string ToJsonString(this IList list)
    {
        return JsonConvert.SerializeObject(list);
    }

    /// <summary>
    /// Parses JSON into Dictionary&lt;string, object&gt; for objects and List&lt;object&gt; for arrays;
    /// numbers come as long or double.
    /// </summary>
    public static object FromJsonString(string json)
    {
        // Date-like strings stay strings; callers parse them.
        var reader = new JsonTextReader(new System.IO.StringReader(json));
        reader.DateParseHandling = DateParseHandling.None;
        return ToPlain(JToken.ReadFrom(reader));
    }

    internal static object ToPlain(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                var dic = new Dictionary<string, object>();
                foreach (var property in (JObject)token)
                {
                    dic[property.Key] = ToPlain(property.Value);
                }
                return dic;
            case JTokenType.Array:
                var list = new List<object>();
                foreach (var item in (JArray)token)
                {
                    list.Add(ToPlain(item));
                }
                return list;
            case JTokenType.Null:
            case JTokenType.Undefined:
                return null;
            default:
                return ((JValue)token).Value;
        }
    }
}
