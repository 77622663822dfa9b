using EZData;
using System;
using UnityEngine;

/// <summary>
/// Builds one child of this grid from the template for each item of the bound collection, named by
/// its index, and announces each insertion through OnInsert.
/// </summary>
[AddComponentMenu("NGUI/NData/WrapContent ItemsSource Binding")]
public class NguiWrapContentItemsSourceBinding : NguiBinding
{
	public GameObject itemTemplate;

	public event Action OnInsert;

	private Collection _collection;

	protected override void Unbind()
	{
		base.Unbind();
		if (_collection != null)
		{
			_collection.OnItemInsert -= OnItemInsert;
			_collection.OnItemsClear -= OnItemsClear;
			_collection = null;
			OnItemsClear();
		}
	}

	protected override void Bind()
	{
		base.Bind();
		IContext context = GetContext(Path);
		if (context == null)
		{
			return;
		}
		_collection = context.FindCollection(Path, this);
		if (_collection == null)
		{
			return;
		}
		_collection.OnItemInsert += OnItemInsert;
		_collection.OnItemsClear += OnItemsClear;
		for (int i = 0; i < _collection.ItemsCount; i++)
		{
			OnItemInsert(i, _collection.GetBaseItem(i));
		}
	}

	private void OnItemInsert(int position, Context item)
	{
		GameObject clonedGo = Instantiate(itemTemplate, transform);
		clonedGo.name = position.ToString();
		clonedGo.transform.SetSiblingIndex(position);
		clonedGo.SetActive(true);
		NguiItemDataContext idc = clonedGo.AddComponent<NguiItemDataContext>();
		idc.SetContext(item);
		idc.SetIndex(position);
		UIGrid grid = GetComponent<UIGrid>();
		if (grid != null)
		{
			grid.Reposition();
		}
		if (OnInsert != null)
		{
			OnInsert();
		}
	}

	// DestroyImmediate, so the grid's child list no longer holds the old items when new ones come.
	private void OnItemsClear()
	{
		while (transform.childCount > 0)
		{
			DestroyImmediate(transform.GetChild(0).gameObject);
		}
	}
}
