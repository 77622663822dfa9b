using System;
using System.Collections;

/// <summary>
/// Reads values out of the dictionaries and lists that JSON data is parsed into.
/// </summary>
public static class CollectionExtension
{
    /// <summary>
    /// The value as an int; 0 when the key is missing.
    /// </summary>
    public static int GetInt(this IDictionary dic, string key)
    {
        return Convert.ToInt32(dic[key]);
    }

    public static IDictionary GetDictionary(this IList list, int index)
    {
        return list[index] as IDictionary;
    }
}
