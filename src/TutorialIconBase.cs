using UnityEngine;

/// <summary>
/// An icon the tutorial puts over the screen to point at something.
/// </summary>
public class TutorialIconBase : MonoBehaviour
{
	public class InputData
	{
		public Vector3 position;
	}

	public void Show(InputData inputData)
	{
		base.transform.localPosition = inputData.position;
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}
}
