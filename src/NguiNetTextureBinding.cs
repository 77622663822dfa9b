/*
 * Loads a texture from the URL held in a bound string property, shows it in this object's
 * UITexture and toggles three groups of objects for loading, success and failure. Bind subscribes
 * OnChange to the property. Each change resets the groups to the loading state, records the URL
 * and asks TextureLoader to load it. The callback applies a result only when its URL is still the
 * latest one. The value NO_USER_PICTURE_URL skips loading and shows the show and error groups
 * directly.
 */
using EZData;
using UnityEngine;

[AddComponentMenu("NGUI/NData/Net Texture Binding")]
[System.Serializable]
public class NguiNetTextureBinding : NguiBinding 
{
	protected Property<string> _textureUrl;
	protected UITexture 	   _uiTexture;

    /// <summary>
    /// Holds the latest requested URL, so a load that finishes after a newer request does not
    /// overwrite the texture or the shown objects.
    /// </summary>
    private string mPrevPath = string.Empty;

    public GameObject[] hideObjects;
    public GameObject[] showObjects;
    public GameObject[] errorObjects;
	
	public override void Awake()
	{
		base.Awake();
		// The UITexture is fetched once here, and both OnChange and OnDestroy use it.
		_uiTexture = gameObject.GetComponent <UITexture> ();
	}
	
	
	protected override void Unbind()
	{
		base.Unbind ();
		// Once the property is detached and nulled here, OnChange does nothing until the next
		// Bind.
		if (_textureUrl != null)
		{
			_textureUrl.OnChange -= OnChange;
			_textureUrl = null;
		}	
	}
	
	protected override void Bind()
	{
		base.Bind();

		var context = GetContext(Path);
		if (context == null)
		{
			Debug.LogWarning("NguiTexture.UpdateBinding - context is null");
			return;
		}

		_textureUrl = context.FindProperty<string>(Path, this);

		if (_textureUrl != null)
		{
			_textureUrl.OnChange += OnChange;
		}
	}
	
	protected override void OnChange()
	{
		base.OnChange();

        if (_textureUrl != null && _textureUrl.GetValue() != null && _textureUrl.GetValue() != "NO_USER_PICTURE_URL")
        {
            string path = _textureUrl.GetValue();
            Debug.LogWarning(path);

            mPrevPath = path;

            // This is the loading state: hideObjects are active, while showObjects and
            // errorObjects are inactive.
            ResetInitialObjects();

		    SingletonMonoBehaviour<TextureLoader>.Instance.LoadTexture(path, (Texture2D texture) =>
		    {
			    // A successful load for the latest request shows showObjects and hides hideObjects
			    // and errorObjects. Results for older URLs are dropped.
			    if (texture != null && !texture.isBogus())
			    {
                    if (path == mPrevPath)
                    {
                        _uiTexture.mainTexture = texture;

                        HideObjects();
                        ShowObjects();
                        HideErrorObjects();
                    }

			    }
			    else if (path == mPrevPath)
			    {
                    // A missing or bogus texture for the latest request shows showObjects and
                    // errorObjects and hides hideObjects.
                    ShowObjects();
                    ShowErrorObjects();
                    HideObjects();
			    }
		    });

        }else if (_textureUrl != null && _textureUrl.GetValue() != null && _textureUrl.GetValue() == "NO_USER_PICTURE_URL")
        {
            // Recording this value makes a pending load for an earlier URL get ignored when it
            // returns.
            mPrevPath = _textureUrl.GetValue();
            ShowObjects();
            ShowErrorObjects();
        }
	}

    private void OnDestroy()
    {
        _uiTexture.mainTexture = null;
    }


    private void ResetInitialObjects()
    {
        foreach (var ho in hideObjects) ho.SetActive(true);

        foreach (var so in showObjects) so.SetActive(false);

        foreach (var eo in errorObjects) eo.SetActive(false);

    }

    private void HideObjects()
    {
        foreach (var ho in hideObjects) ho.SetActive(false);
    }

    private void ShowObjects()
    {
        foreach (var so in showObjects) so.SetActive(true);
    }

    private void ShowErrorObjects()
    {
        foreach (var eo in errorObjects) eo.SetActive(true);
    }

    private void HideErrorObjects()
    {
        foreach (var eo in errorObjects) eo.SetActive(false);
    }
}
