/*
 * Loads monster images: thumbnail sprites from per-monster atlases, and small or large textures
 * through a texture manager that can release them again.
 */
using UnityEngine;
using System;

public class SpriteLoder
{
    const string ATLAS_PATH = "Atlases/Monster/";

    CardCutinTextureManager textureManager = new CardCutinTextureManager();



    public SpriteLoder()
    {
    }

    public void LoadMonsterSprite(UISprite sprite, int monsterMasterId, Action<UISprite> onEnd)
    {
        // The id is padded to at least two digits, so 5 gives MonsterAtlas_05 and thumb_05, while
        // 123 stays 123.
        string monsterMasterId_Str = string.Format("{0:D2}", monsterMasterId);
        string atlasName = "MonsterAtlas_" + monsterMasterId_Str;
        string spriteName = "thumb_" + monsterMasterId_Str;

        string atlasPrefabPath = ATLAS_PATH + atlasName;

        // Once the bundle load finishes, the atlas is taken from Resources by the path without its
        // extension and assigned; the value passed to the callback is not used.
        SingletonMonoBehaviour<AssetBundleLoader>.Instance.Load<UIAtlas>(atlasPrefabPath + ".prefab", (tex) =>
        {
            UIAtlas atlas = Resources.Load<UIAtlas>(atlasPrefabPath);
            sprite.atlas = atlas;
            sprite.spriteName = spriteName;
            if (onEnd != null) {
                onEnd(sprite);
            }
        },true);
    }

    public void LoadSprite( int monsterMasterId, Action<Texture> onEnd)
    {
        var path = "Assets/29_CommonScene/Resources/Textures/Monster/S/" + monsterMasterId;
        textureManager.GetTexture(path, onEnd);
    }

    public void LoadSpriteL(int monsterMasterId, Action<Texture> onEnd)
    {
        var path = "Assets/29_CommonScene/Resources/Textures/Monster/L/" + monsterMasterId;
        textureManager.GetTexture(path, onEnd);
    }

    /// <summary>
    /// Builds the same path as LoadSpriteL, so it frees the large texture loaded for that id.
    /// </summary>
    public void ReleaseSpriteL(int monsterMasterId)
    {
        var path = "Assets/29_CommonScene/Resources/Textures/Monster/L/" + monsterMasterId;
        textureManager.Release(path);
    }
}
