/*
 * Builds one TutorialDialogImageInfoUi per image DTO, joining the app's image root URL to each
 * file name, and publishes the resulting item count as ImageCount for binding.
 */
using EZData;
using System.Collections.Generic;
using UnityEngine;

public class TutorialDialogImageUi : Context
{
	private List<TutorialExplanationImageDto> lists;

	private readonly Property<int> _privateImageCountProperty = new Property<int>();

	private readonly Collection<TutorialDialogImageInfoUi> _privateHeaderInfoCollection = new Collection<TutorialDialogImageInfoUi>(false);

	public int ImageCount
	{
		get
		{
			return ImageCountProperty.GetValue();
		}
		set
		{
			ImageCountProperty.SetValue(value);
		}
	}

	public Property<int> ImageCountProperty
	{
		get
		{
			return _privateImageCountProperty;
		}
	}

	public Collection<TutorialDialogImageInfoUi> HeaderInfoCollection
	{
		get
		{
			return _privateHeaderInfoCollection;
		}
	}

	public void SetProperties(List<TutorialExplanationImageDto> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			TutorialExplanationImageDto dto = list[i];
			// No separator is inserted, so the root URL itself must supply any slash before the
			// file name.
			string path = SystemManager.Instance.appData.ImageRootUrl + dto.imageFileName;
			Debug.LogWarning("path = " + path);
			HeaderInfoCollection.Add(new TutorialDialogImageInfoUi(path, dto.title, this));
		}
		// The count is taken from the collection, which is not cleared first, so items from
		// earlier calls are included unless ClearView ran.
		ImageCount = HeaderInfoCollection.Count;
	}

	public void ClearView()
	{
		HeaderInfoCollection.Clear();
	}
}
