/*
 * Clones one of several item templates for list bindings. Depending on ItemTypeMode, templateIndex
 * picks either a prefab from TemplateArray or a prefab loaded by name through Resources. Each
 * clone gets a NguiItemDataContext holding the item's context and index. Any UIDragCamera in the
 * clone that has no camera is pointed at DraggableCamera.
 */
using UnityEngine;
using EZData;


[AddComponentMenu("NGUI/NData/List Item Multi Template")]
[System.Serializable]
public class NguiListItemMultiTemplate : MonoBehaviour
{

	public enum ITEM_TYPE
	{
		PREFAB,
		PREFAB_NAME,
	}
	
////////////////////////////////////////////////////////////////	
    public GameObject[] TemplateArray;
    public string[] prefabNameArray;
    [SerializeField]
    private ITEM_TYPE _itemTypeMode;
    public ITEM_TYPE ItemTypeMode
    {
        get { return _itemTypeMode; }
        set { _itemTypeMode = value; }
    }

    public UIDraggableCamera DraggableCamera;
	
	// items use this method to instantiate themselves
	public virtual GameObject Instantiate(Context itemContext, int index, int templateIndex)
	{
	    GameObject template = null;

	    if (_itemTypeMode == ITEM_TYPE.PREFAB)
	    {
	        template = TemplateArray[templateIndex];
	    }
	    else if (_itemTypeMode == ITEM_TYPE.PREFAB_NAME)
	    {
	        template = Resources.Load(prefabNameArray[templateIndex]) as GameObject;
	    }

	    var clonedGo = GameObject.Instantiate(template) as GameObject;

        foreach (var dc in clonedGo.GetComponentsInChildren<UIDragCamera>())
		{
			if (dc.draggableCamera == null && DraggableCamera != null) dc.draggableCamera = DraggableCamera;
		}
        
		var idc = clonedGo.AddComponent<NguiItemDataContext>();

        // The clone is parented here only while SetContext runs and is then detached, so the
        // caller chooses its final parent.
        clonedGo.transform.parent = gameObject.transform;
		idc.SetContext(itemContext);
		clonedGo.transform.parent = null;

        idc.SetIndex(index);
		
	    return clonedGo;
	}	
}
