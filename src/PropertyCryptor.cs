using System;
using System.Globalization;
using System.Text;

/// <summary>
/// Keeps one value masked in memory, so that it can't be found and changed there as a plain number.
/// </summary>
public class PropertyCryptor
{
    static Random keyRandom = new Random();

    byte key = (byte)keyRandom.Next(1, 256);
    byte[] data = new byte[0];

    byte[] Mask(byte[] bytes)
    {
        byte[] result = new byte[bytes.Length];

        for (int i = 0; i < bytes.Length; i++)
        {
            result[i] = (byte)(bytes[i] ^ key);
        }

        return result;
    }

    public void SetProperty<T>(T value)
    {
        data = Mask(Encoding.UTF8.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// The value last set, or the type's default before any.
    /// </summary>
    public T GetProperty<T>()
    {
        if (data.Length == 0)
        {
            return default(T);
        }

        return (T)Convert.ChangeType(Encoding.UTF8.GetString(Mask(data)), typeof(T), CultureInfo.InvariantCulture);
    }
}
