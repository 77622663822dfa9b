/*
 * Per-object override that the action manager reads: it can suppress the click sound or animation
 * and supplies its own resource name, taken from a target object chosen in Awake.
 */
using UnityEngine;

public abstract class TonicAbstractGUIActionTarget : MonoBehaviour
{
	#region inspector

	[SerializeField]
	private string _targetPath;
	[SerializeField]
	protected GameObject targetObject;

	[SerializeField]
	public bool forceNotPlaySound = false;
	[SerializeField]
	public bool forceNotPlayAnim = false;

	#endregion

	public abstract string GetCustomResourceName();

	protected virtual void Awake()
	{
		// A non-empty path overrides an assigned targetObject; with neither, the object itself
		// becomes the target.
		if(_targetPath != string.Empty && _targetPath != null) 
		{
			targetObject = transform.FindChild(_targetPath).gameObject;
		}
		else if(targetObject == null)
		{
			targetObject = gameObject;
		}
	}
}
