using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Copies a server dictionary onto an object's public properties: the key "defaultHitpoint" fills
/// DefaultHitpoint (letter case aside). Numbers, strings, flags and enums are
/// converted to the property's type; a date property takes a date text or a server timestamp
/// (UnixTime). Keys without a property, and values of another kind (a list for a number), are
/// left out.
/// </summary>
public class VariableAssigner
{
    static VariableAssigner instance;

    public static VariableAssigner Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new VariableAssigner();
            }
            return instance;
        }
    }

    public void Assign(IDictionary dic, object target)
    {
        var type = target.GetType();
        foreach (DictionaryEntry entry in dic)
        {
            var key = entry.Key as string;
            if (string.IsNullOrEmpty(key))
            {
                continue;
            }
            var property = type.GetProperty(key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null || !property.CanWrite || property.GetSetMethod() == null)
            {
                continue;
            }
            object value;
            if (TryConvert(entry.Value, property.PropertyType, out value))
            {
                property.SetValue(target, value);
            }
        }
    }

    static bool TryConvert(object value, Type type, out object result)
    {
        result = null;
        if (value == null)
        {
            return !type.IsValueType;
        }
        if (type.IsInstanceOfType(value))
        {
            result = value;
            return true;
        }
        if (type == typeof(DateTime))
        {
            if (value is string)
            {
                result = DateTime.Parse((string)value, CultureInfo.InvariantCulture);
            }
            else
            {
                result = UnixTime.FromUnixTime(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            return true;
        }
        if (type.IsEnum)
        {
            result = Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            return true;
        }
        if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
        {
            result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            return true;
        }
        return false;
    }
}
