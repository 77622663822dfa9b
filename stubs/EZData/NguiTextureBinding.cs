// Stand-in for NData's NguiTextureBinding (the NData library is not here): shows a Texture2D property
// on this object's UITexture.
using EZData;
using UnityEngine;

public class NguiTextureBinding : NguiBinding
{
    private Property<Texture2D> _property;
    private UITexture _texture;

    public override void Awake()
    {
        base.Awake();
        _texture = GetComponent<UITexture>();
    }

    protected override void Unbind()
    {
        base.Unbind();
        if (_property != null)
        {
            _property.OnChange -= OnChange;
            _property = null;
        }
    }

    protected override void Bind()
    {
        base.Bind();
        var context = GetContext(Path);
        if (context == null) return;
        _property = context.FindProperty<Texture2D>(Path, this);
        if (_property != null) _property.OnChange += OnChange;
    }

    protected override void OnChange()
    {
        base.OnChange();
        if (_property != null && _texture != null) _texture.mainTexture = _property.GetValue();
    }
}
