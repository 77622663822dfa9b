using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The layer above the tutorial's dimming. A swapped object shows a copy here in its place; a moved
/// object comes here itself. Delete takes the copies away and puts the moved objects back.
/// </summary>
public class TutorialSwapObjectManager : MonoBehaviour
{
	private List<GameObject> swapObjects = new List<GameObject>();

	private List<KeyValuePair<Transform, Transform>> moveObjects = new List<KeyValuePair<Transform, Transform>>();

	public void Swap(Transform target)
	{
		GameObject copy = Object.Instantiate(target.gameObject, base.transform);
		copy.transform.position = target.position;
		swapObjects.Add(copy);
	}

	public void Move(Transform target)
	{
		moveObjects.Add(new KeyValuePair<Transform, Transform>(target, target.parent));
		target.SetParent(base.transform, true);
	}

	public void Delete()
	{
		foreach (GameObject swapObject in swapObjects)
		{
			Object.Destroy(swapObject);
		}
		swapObjects.Clear();
		foreach (KeyValuePair<Transform, Transform> moveObject in moveObjects)
		{
			if (moveObject.Key != null)
			{
				moveObject.Key.SetParent(moveObject.Value, true);
			}
		}
		moveObjects.Clear();
	}
}
