/*
 * Builds child objects for a bound collection and stacks them vertically by each item's height.
 * Bind finds the collection, subscribes to its insert, remove, clear and selection events, and
 * replays existing items through OnItemInsert. Each clone, made by the sibling
 * NguiListItemMultiTemplate, is named by its collection index and kept in _childrenList at that
 * index; the names let remove and selection map children back to indices. Each clone's
 * NguiSelfRepositionItemsSourceBindingTargetSetter calls RepositionContent when its size changes,
 * which lays out the stack and raises OnRepositionContent.
 */
using EZData;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/NData/Self Reposition ItemsSource Binding")]
[System.Serializable]
public class NguiSelfRepositionItemsSourceBinding : NguiBinding
{
	public enum DIRECTION
	{
		VERTICAL,
	}

	/// <summary>
	/// This is found on the same GameObject in Awake. Without it, inserts only rebind existing
	/// children, and remove and clear do nothing.
	/// </summary>
	protected NguiListItemMultiTemplate _itemTemplate;
	protected Collection                _collection;

	protected bool                      _isCollectionSelecting;

    [SerializeField]
    private DIRECTION repositionDirection = DIRECTION.VERTICAL;

    [SerializeField]
    public int topOffset = 0;

    [SerializeField]
    private int middleSpace;

    /// <summary>
    /// This is raised after each layout. It starts as an empty delegate, so Invoke needs no null
    /// check.
    /// </summary>
    public System.Action OnRepositionContent = () => { };

    /// <summary>
    /// RepositionContent sets this to the running y offset, which ends at the bottom of the last
    /// item.
    /// </summary>
    public int TotalHeight { get; set; }

    protected bool _dirty;

    protected List<GameObject> _childrenList = new List<GameObject> ();

    public override void Awake()
    {
        base.Awake();
        _itemTemplate = gameObject.GetComponent<NguiListItemMultiTemplate> ();
	}

    public override void Start()
    {
        base.Start();
    }

    private void LateUpdate()
    {
        if (_dirty)
            return;
    }

	public void RepositionContent()
	{
		_dirty = false;
		Transform myTrans = this._childrenList [0].transform;

		this.TotalHeight = 0;
		// Each item sits below the previous one by the previous item's height plus middleSpace,
		// starting at topOffset. For example, with topOffset 10, middleSpace 5 and heights 40 and
		// 30, item 0 goes to y 10 and item 1 to 10-5-40 = -35.
		for (int i = 0; i < this._childrenList.Count; i++)
		{
			var prevHeight = 0;
			
			// 全体高さから最上部分を含めない「引かざるを得ない値」を引く
			if (i >= 1)
			{
				prevHeight = _childrenList[i - 1].GetComponent<NguiSelfRepositionItemsSourceBindingTargetSetter>().GetHeight();
			}

			TotalHeight -= prevHeight;

			// 最上部が移動しない様に、高さのを引いて下げた分、最上部の常設分の位置を足して補正する
			if (i == 0)
			{
				TotalHeight += this.topOffset;
			}

			// 指定した高さの位置へ移動させる
			this._childrenList[i].transform.localPosition = new Vector2 (this._childrenList [i].transform.localPosition.x , this.TotalHeight);

			// 表示の間隔を開ける
			TotalHeight -= this.middleSpace;

			// After the last item, TotalHeight also drops by that item's height, so in the example
			// it ends at -35-5-30 = -70.
			if (i == this._childrenList.Count - 1)
			{
				// 最下部では「引かざるを得ない値」の分を戻しておく。これにより最下部の参照点がx階層目の最下部Sprite参照点になる
				TotalHeight -= this._childrenList[i].GetComponent<NguiSelfRepositionItemsSourceBindingTargetSetter>().GetHeight();
			}
		}

        OnRepositionContent.Invoke();
    }

	protected override void Unbind()
	{
		base.Unbind ();
		// After detaching from the collection, its children are destroyed through OnItemsClear so
		// no objects remain for the old collection.
		if (_collection != null)
		{
			_collection.OnItemInsert        -= OnItemInsert;
			_collection.OnItemRemove        -= OnItemRemove;
			_collection.OnItemsClear        -= OnItemsClear;
			_collection.OnSelectionChange   -= OnCollectionSelectionChange;
			_collection = null;
			
			this.OnItemsClear();
		}
	}
    
    /// <summary>
    /// データのバインディングを開始する
    /// </summary>
    protected void BaseBind()
    {
		// Here base is NguiBinding, so a subclass overriding Bind can call this to skip the
		// collection setup of this class.
		base.Bind();
	}

    /// <summary>
    /// データのバインディング解除を行う
    /// </summary>
    protected void BaseUnbind()
    {
		// This runs only the NguiBinding unbind step, leaving the collection handlers and children
		// untouched.
		base.Unbind ();
	}

	protected override void Bind()
	{
		base.Bind ();

		var context = GetContext(Path);
		if (context == null) {
			return;
		}
		
		_collection = context.FindCollection(Path, this);
		if (_collection == null) {
			return;
		}


		_collection.OnItemInsert        += OnItemInsert;
		_collection.OnItemRemove        += OnItemRemove;
		_collection.OnItemsClear        += OnItemsClear;
		_collection.OnSelectionChange   += OnCollectionSelectionChange;
	
		// Existing items are replayed as inserts at their indices, and then the selection state is
		// applied once.
		for (int i = 0; i < _collection.ItemsCount; i++)
		{
			this.OnItemInsert(i, _collection.GetBaseItem(i));
		}
	
		this.OnCollectionSelectionChange();
	}

	/// <summary>
	/// Callback method when adding an item
	/// </summary>
	/// <param name="position">Position.</param>
	/// <param name="item">Item.</param>
	protected virtual void OnItemInsert(int position, Context item)
	{
        GameObject clonedGo = null;
        if (_itemTemplate != null)
        {
			// Every item context must be a MultiBindItemsUi, or the cast throws; its
			// ItemTemplateIndex chooses the template.
			MultiBindItemsUi tItemContext = (MultiBindItemsUi)item;
			int templateIndex = tItemContext.ItemTemplateIndex;
            clonedGo = this._itemTemplate.Instantiate(item, position, templateIndex);
            clonedGo.SetActive(true);
			// The clone is named before it is parented, so the loop below renames only existing
			// children. Those at or above position go up by one; for example, inserting at 1 turns
			// 1 and 2 into 2 and 3.
			clonedGo.name = string.Format("{0}", position);

	        // 挿入位置に添える名前を付け、それ以降の名前を変更する
	        for (var i = 0; i < transform.childCount; i++)
	        {
		        var child = transform.GetChild(i).gameObject;

		        var index = 0;
		        if (int.TryParse(child.name, out index))
		        {
			        if (index >= position)
			        {
		                child.name = string.Format("{0}", (index + 1));
			        }
		        }
	        }
            
            clonedGo.transform.parent = gameObject.transform;
            clonedGo.transform.localScale = Vector3.one;

            clonedGo.transform.localPosition = Vector3.back;
            
            // Kept at its collection position, and RepositionContent stacks in this order. Each
            // item's size changes then trigger RepositionContent.
            _childrenList.Insert(position, clonedGo);

            // 追加した
            clonedGo.GetComponent<NguiSelfRepositionItemsSourceBindingTargetSetter>().OnChange += RepositionContent;
        }
        else
        {
            // Without a template, the child already at that index is reused with the new context
            // and index. Positions past the child count are ignored.
            if (position < transform.childCount)
            {
            clonedGo = transform.GetChild(position).gameObject;
                var idc = clonedGo.GetComponent<NguiItemDataContext>();
			    if (idc != null)
			    {
				    idc.SetContext(item);
				    idc.SetIndex(position);
			    }
		    }
		}
	}

    private static System.Collections.IEnumerator Sample(UIPanel panel)
    {
		yield return new WaitForSeconds(0.1f);
    }

	/// <summary>
	/// Callback method when removing an item
	/// </summary>
	/// <param name="position">Position.</param>
	protected virtual void OnItemRemove(int position)
	{
		// Without a template, nothing is destroyed and no names shift.
		if (_itemTemplate == null) {
			return;
		}
	
		// 名前から要素を拾えないか確認する
		for (var i = 0; i < transform.childCount; i++)
		{
			var child = transform.GetChild(i).gameObject;
			
			var index = 0;
			if (int.TryParse(child.name, out index))
			{
				if (index == position)
				{
					// The matching child leaves both _childrenList and the hierarchy immediately,
					// so the renaming pass below no longer sees it.
					_childrenList.Remove(child);
					DestroyImmediate(child);
					break;
				}
			}
		}

		// 要素より後のオブジェクの名前を変更する
        for (var i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i).gameObject;

            var index = 0;
            if (int.TryParse(child.name, out index))
            {
                // Names above the removed index drop by one; for example, removing 1 from 0, 1 and
                // 2 leaves 0 and 1.
                if (index > position)
                {
                    child.name = string.Format("{0}", (index - 1));
                }
            }
		}
		
		_dirty = true;
	}


	/// <summary>
	/// Callback method when clearing all items
	/// </summary>
	protected virtual void OnItemsClear()
	{
		if (_itemTemplate == null) {
			return;
		}

		// This destroys every child of this transform, including any that were not created from
		// the template.
		while (transform.childCount > 0) {
			DestroyImmediate(transform.GetChild(0).gameObject);
		}
        
        _childrenList.Clear();

		_dirty = true;
	}

	public void OnSelectionChange(GameObject selectedObject)
	{
		// The flag keeps a nested call from running while SelectItem is in progress. Children
		// whose names are not numbers are never selected.
		if (_collection != null && !_isCollectionSelecting){

			_isCollectionSelecting = true;

			for (var i = 0; i < transform.childCount; i++){

	            var child = transform.GetChild(i).gameObject;
			    if (selectedObject != child)
				    continue;
			    
			    var tIndex = 0;
			    if (int.TryParse(child.name, out tIndex))
			    {
				    _collection.SelectItem(tIndex);
				    break;
			    }
			}

			_isCollectionSelecting = false;
		}
	}
	
	protected virtual void OnCollectionSelectionChange()
	{
		// Each index-named child is marked selected only when its index equals the collection's
		// SelectedIndex.
		for (var i = 0; i < transform.childCount; i++){

            var child = transform.GetChild(i).gameObject;
		    var index = 0;
		    if (int.TryParse(child.name, out index))
		    {
		        var ctx = child.GetComponent<NguiItemDataContext>();
		        if (ctx != null)
		        {
					ctx.SetSelected(index == _collection.SelectedIndex);
		        }
		    }
		}
	}
}
