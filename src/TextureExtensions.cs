using UnityEngine;

public static class TextureExtensions
{
    /// <summary>
    /// True for a texture that holds no image, such as the stand-in texture Unity gives when
    /// downloaded bytes could not be read as one.
    /// </summary>
    public static bool isBogus(this Texture2D texture)
    {
        return texture == null || texture.EncodeToPNG() == null;
    }
}
