using System;
using System.Security.Cryptography;

/// <summary>
/// Encryption of the binary payloads sent to and received from the servers: AES-GCM under the given
/// key (16, 24 or 32 bytes), as nonce (12 bytes), cipher text, tag (16 bytes). The room server reads
/// and writes the same form.
/// </summary>
public static class ServerCryptFacade
{
    private const int NONCE_SIZE = 12;
    private const int TAG_SIZE = 16;

    public static byte[] Encrypt(byte[] data, byte[] key)
    {
        byte[] result = new byte[NONCE_SIZE + data.Length + TAG_SIZE];
        RandomNumberGenerator.Fill(new Span<byte>(result, 0, NONCE_SIZE));
        using (var aes = new AesGcm(key, TAG_SIZE))
        {
            aes.Encrypt(new ReadOnlySpan<byte>(result, 0, NONCE_SIZE), data,
                new Span<byte>(result, NONCE_SIZE, data.Length), new Span<byte>(result, NONCE_SIZE + data.Length, TAG_SIZE));
        }
        return result;
    }

    /// <summary>
    /// Null when the data was not encrypted under this key.
    /// </summary>
    public static byte[] Decrypt(byte[] data, byte[] key)
    {
        if (data == null || data.Length < NONCE_SIZE + TAG_SIZE)
        {
            return null;
        }
        int size = data.Length - NONCE_SIZE - TAG_SIZE;
        byte[] result = new byte[size];
        using (var aes = new AesGcm(key, TAG_SIZE))
        {
            try
            {
                aes.Decrypt(new ReadOnlySpan<byte>(data, 0, NONCE_SIZE), new ReadOnlySpan<byte>(data, NONCE_SIZE, size),
                    new ReadOnlySpan<byte>(data, NONCE_SIZE + size, TAG_SIZE), result);
            }
            catch (CryptographicException)
            {
                return null;
            }
        }
        return result;
    }
}
