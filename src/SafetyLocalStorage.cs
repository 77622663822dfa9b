/*
 * Stores values in one static in-memory dictionary; setting an existing key replaces its value,
 * whatever type it held.
 */
using System.Collections.Generic;

/// <summary>
/// Values kept on the device between screens, by key.
/// </summary>
public static class SafetyLocalStorage
{
    private static readonly Dictionary<string, object> mValues = new Dictionary<string, object>();

    public static void SetString(string key, string value)
    {
        mValues[key] = value;
    }

    public static void SetInt(string key, int value)
    {
        mValues[key] = value;
    }

    public static string GetString(string key)
    {
        object value;
        // A missing key gives an empty string; a key holding an int gives null.
        return mValues.TryGetValue(key, out value) ? value as string : string.Empty;
    }

    public static int GetInt(string key)
    {
        object value;
        // A missing key, or one holding a string, gives 0.
        return mValues.TryGetValue(key, out value) && value is int ? (int)value : 0;
    }
}
