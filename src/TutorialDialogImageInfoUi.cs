/*
 * Bound item for one tutorial image page, holding a title and a texture as EZData properties.
 * Construction starts loading the texture from a path through TextureLoader. A watchdog coroutine
 * hosted on SystemManager requests the load again when no texture has arrived in time. Only the
 * first texture delivered is kept.
 */
using EZData;
using System;
using System.Collections;
using UnityEngine;

public class TutorialDialogImageInfoUi : Context
{
	/// <summary>
	/// Seconds of network-available time to wait for a texture before requesting it again.
	/// </summary>
	private const float TEXTURE_CHECK_TIME = 2f;

	/// <summary>
	/// Handle to the running watchdog, so a reload can stop the previous watchdog before starting
	/// another.
	/// </summary>
	private Coroutine _timereCoroutine;

	private float _timer;

	private readonly Property<int> _privateIdProperty = new Property<int>();

	private readonly Property<string> _privateImageFileNameProperty = new Property<string>();

	private readonly Property<Texture2D> _privateImageTextureProperty = new Property<Texture2D>();

	private readonly Property<DateTime> _privateStartDatetimeProperty = new Property<DateTime>();

	private readonly Property<DateTime> _privateEndDatetimeProperty = new Property<DateTime>();

	private readonly Property<string> _privateTitleLabelProperty = new Property<string>();

	public int Id
	{
		get
		{
			return IdProperty.GetValue();
		}
		set
		{
			IdProperty.SetValue(value);
		}
	}

	public string ImageFileName
	{
		get
		{
			return ImageFileNameProperty.GetValue();
		}
		set
		{
			ImageFileNameProperty.SetValue(value);
		}
	}

	public Texture2D ImageTexture
	{
		get
		{
			return ImageTextureProperty.GetValue();
		}
		set
		{
			ImageTextureProperty.SetValue(value);
		}
	}

	public DateTime StartDatetime
	{
		get
		{
			return StartDatetimeProperty.GetValue();
		}
		set
		{
			StartDatetimeProperty.SetValue(value);
		}
	}

	public DateTime EndDatetime
	{
		get
		{
			return EndDatetimeProperty.GetValue();
		}
		set
		{
			EndDatetimeProperty.SetValue(value);
		}
	}

	public string TitleLabel
	{
		get
		{
			return TitleLabelProperty.GetValue();
		}
		set
		{
			TitleLabelProperty.SetValue(value);
		}
	}

	public TutorialDialogImageUi ParentUi
	{
		get;
		set;
	}

	public Property<int> IdProperty
	{
		get
		{
			return _privateIdProperty;
		}
	}

	public Property<string> ImageFileNameProperty
	{
		get
		{
			return _privateImageFileNameProperty;
		}
	}

	public Property<Texture2D> ImageTextureProperty
	{
		get
		{
			return _privateImageTextureProperty;
		}
	}

	public Property<DateTime> StartDatetimeProperty
	{
		get
		{
			return _privateStartDatetimeProperty;
		}
	}

	public Property<DateTime> EndDatetimeProperty
	{
		get
		{
			return _privateEndDatetimeProperty;
		}
	}

	public Property<string> TitleLabelProperty
	{
		get
		{
			return _privateTitleLabelProperty;
		}
	}

	public TutorialDialogImageInfoUi(string path, string label, TutorialDialogImageUi parent)
	{
		ParentUi = parent;
		TitleLabel = label;
		// Each load request may call back, so only the first texture received is stored and later
		// ones are ignored.
		LoadImageTexture(path, delegate(Texture2D texture)
		{
			if (ImageTexture == null)
			{
				ImageTexture = texture;
			}
		});
	}

	private void LoadImageTexture(string path, Action<Texture2D> callback)
	{
		// The timer is reset and any running watchdog is stopped, so only one watchdog counts
		// toward the limit at a time.
		_timer = 0f;
		if (_timereCoroutine != null)
		{
			SystemManager.Instance.StopCoroutine(_timereCoroutine);
		}
		_timereCoroutine = SystemManager.Instance.StartCoroutine(IE_Timer(path, callback));
		SingletonMonoBehaviour<TextureLoader>.Instance.LoadTexture(path, callback);
	}

	/// <summary>
	/// Time counts only while the network is reported available. After TEXTURE_CHECK_TIME (2 seconds)
	/// with no texture, the load starts again. This repeats without limit until a texture is set.
	/// </summary>
	private IEnumerator IE_Timer(string path, Action<Texture2D> callback)
	{
		while (true)
		{
			if (!Singleton<ErrorManager>.instance.IsNetwork())
			{
				yield return null;
				continue;
			}
			// Unscaled time is used, so a time scale of 0 does not stall the countdown.
			_timer += Time.unscaledDeltaTime;
			if (_timer >= TEXTURE_CHECK_TIME)
			{
				break;
			}
			yield return null;
		}
		// A texture set by the time the wait ends stops the cycle. Otherwise LoadImageTexture
		// resets the timer and starts both a new watchdog and a new request; for example, a load
		// that never answers is requested again after each 2 seconds of network time.
		if (ImageTexture == null)
		{
			LoadImageTexture(path, callback);
			UnityEngine.Debug.LogWarning("ReLoadImageTexture!");
		}
	}
}
