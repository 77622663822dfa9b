// Stand-in for NGUI's widgets (the NGUI library is not here): UIRect, UIWidget, UILabel, UISprite,
// UITexture, UIPanel, UIFont, UIAtlas. They keep what is set; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>Anchors are not laid out here: nothing to update.</summary>
    public void ResetAndUpdateAnchors() { }
}

public class UIWidget : UIRect
{
    public delegate void OnDimensionsChanged();

    /// <summary>Raised when the width or height changes.</summary>
    public OnDimensionsChanged onChange;

    /// <summary>
    /// Width and height store any value as given; NGUI's setters first raise a value below minWidth
    /// or minHeight to that minimum.
    /// </summary>
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { if (mWidth != value) { mWidth = value; if (onChange != null) onChange(); } }
    }

    public int height
    {
        get { return mHeight; }
        set { if (mHeight != value) { mHeight = value; if (onChange != null) onChange(); } }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    /// <summary>
    /// Always null, and the setter ignores its value; NGUI's base widget returns its material's
    /// main texture and throws NotImplementedException on set.
    /// </summary>
    public virtual Texture mainTexture { get { return null; } set { } }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }

    [SerializeField] string mText = "";
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;
    public UIFont bitmapFont;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }
}

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";
    [SerializeField] UIAtlas mAtlas;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }
}

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;

    public override Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}

public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    public int depth;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}

public class UIFont : MonoBehaviour
{
}

public class UIAtlas : MonoBehaviour
{
}
