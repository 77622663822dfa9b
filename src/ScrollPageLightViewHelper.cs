using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The page dots under a paged list: one light per page, named "1", "2", ... in page order, the
/// current page's lit.
/// </summary>
public class ScrollPageLightViewHelper : MonoBehaviour
{
	[SerializeField]
	private GameObject _pageLightPrefab;

	[SerializeField]
	private string _onSpriteName = "page_on";

	[SerializeField]
	private string _offSpriteName = "page_off";

	private List<UISprite> _lightList = new List<UISprite>();

	/// <summary>
	/// Lights beyond count are kept hidden for a later, longer list.
	/// </summary>
	public void CreatePageLight(int count)
	{
		for (int i = 0; i < count; i++)
		{
			if (i >= _lightList.Count)
			{
				GameObject light = Object.Instantiate(_pageLightPrefab, base.transform);
				light.name = (i + 1).ToString();
				_lightList.Add(light.GetComponent<UISprite>());
			}
			_lightList[i].gameObject.SetActive(true);
		}
		for (int j = count; j < _lightList.Count; j++)
		{
			_lightList[j].gameObject.SetActive(false);
		}
	}

	public void ActivateLight(int index)
	{
		for (int i = 0; i < _lightList.Count; i++)
		{
			_lightList[i].spriteName = (i == index) ? _onSpriteName : _offSpriteName;
		}
	}
}
