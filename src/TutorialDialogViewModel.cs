/*
 * Scene-side owner of the tutorial image dialog. Callers set the image list and tutorial type.
 * ShowDialog then creates a fresh TutorialDialogDataContext, binds it to the NGUI root view, and
 * starts a coroutine that sets the starting page state. The context reads this object's arrows,
 * list, wrapContent and tutorialType directly, and the scroller calls back through its context
 * field. Page indicators are positioned by hand for one to five pages.
 */
using EZData;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialDialogViewModel : MonoBehaviourContext
{
	public NguiRootContext View;

	public TutorialDialogDataContext context;

	public GameObject wrapContent;

	public UISprite leftArrow;

	public UISprite rightArrow;

	public GameObject uiGrid;

	public List<TutorialExplanationImageDto> list;

	public int tutorialType;

	private void Awake()
	{
	}

	private void Update()
	{
	}

	private void OnEnable()
	{
	}

	public void SetTutorialList(List<TutorialExplanationImageDto> dtos)
	{
		list = dtos;
	}

	public void SetTutorialType(int type)
	{
		tutorialType = type;
	}

	/// <summary>
	/// SetTutorialList must be called first, because Init builds the header items from list and
	/// IE_Scroll reads its count.
	/// </summary>
	public void ShowDialog(Action<int> tOnEnd)
	{
		context = new TutorialDialogDataContext();
		context.Init(this, tOnEnd);
		View.SetContext(context);
		StartCoroutine(IE_Scroll());
	}

	private void SetPositionForPageLight()
	{
		// Indicators named 1 to N are spaced 40 units apart around 0; for example, 3 pages place
		// them at -40, 0 and 40. A single page hides every indicator, and any other count leaves
		// positions unchanged.
		switch (list.Count)
		{
		case 1:
			foreach (Transform pageLight in uiGrid.transform)
			{
				pageLight.gameObject.SetActive(false);
			}
			break;
		case 2:
			foreach (Transform pageLight in uiGrid.transform)
			{
				if (pageLight.gameObject.name.Equals("1"))
				{
					pageLight.gameObject.transform.localPosition = new Vector3(-20f, 0f, 0f);
				}
				else if (pageLight.gameObject.name.Equals("2"))
				{
					pageLight.gameObject.transform.localPosition = new Vector3(20f, 0f, 0f);
				}
			}
			break;
		case 3:
			foreach (Transform pageLight in uiGrid.transform)
			{
				if (pageLight.gameObject.name.Equals("1"))
				{
					pageLight.gameObject.transform.localPosition = new Vector3(-40f, 0f, 0f);
				}
				else if (pageLight.gameObject.name.Equals("2"))
				{
					pageLight.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				}
				else if (pageLight.gameObject.name.Equals("3"))
				{
					pageLight.gameObject.transform.localPosition = new Vector3(40f, 0f, 0f);
				}
			}
			break;
		case 4:
			foreach (Transform pageLight in uiGrid.transform)
			{
				if (pageLight.gameObject.name.Equals("1"))
				{
					pageLight.gameObject.transform.localPosition = new Vector3(-60f, 0f, 0f);
				}
				else if (pageLight.gameObject.name.Equals("2"))
				{
					pageLight.gameObject.transform.localPosition = new Vector3(-20f, 0f, 0f);
				}
				else if (pageLight.gameObject.name.Equals("3"))
				{
					pageLight.gameObject.transform.localPosition = new Vector3(20f, 0f, 0f);
				}
				else if (pageLight.gameObject.name.Equals("4"))
				{
					pageLight.gameObject.transform.localPosition = new Vector3(60f, 0f, 0f);
				}
			}
			break;
		case 5:
			foreach (Transform pageLight in uiGrid.transform)
			{
				if (pageLight.gameObject.name.Equals("1"))
				{
					pageLight.gameObject.transform.localPosition = new Vector3(-80f, 0f, 0f);
				}
				else if (pageLight.gameObject.name.Equals("2"))
				{
					pageLight.gameObject.transform.localPosition = new Vector3(-40f, 0f, 0f);
				}
				else if (pageLight.gameObject.name.Equals("3"))
				{
					pageLight.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
				}
				else if (pageLight.gameObject.name.Equals("4"))
				{
					pageLight.gameObject.transform.localPosition = new Vector3(40f, 0f, 0f);
				}
				else if (pageLight.gameObject.name.Equals("5"))
				{
					pageLight.gameObject.transform.localPosition = new Vector3(80f, 0f, 0f);
				}
			}
			break;
		}
	}

	private IEnumerator IE_Scroll()
	{
		// Two frames pass before the first page is centered and its state set.
		yield return null;
		yield return null;
		// A single page starts at RIGHTEND, giving the close label with both arrows off. Otherwise
		// page 0 is centered and LEFTEND is set.
		if (list.Count == 1)
		{
			context.MoveState(TutorialDialogType.RIGHTEND);
		}
		else
		{
			wrapContent.GetComponent<TutorialDialogScroller>().ChangeCenterItem(0);
			context.MoveState(TutorialDialogType.LEFTEND);
		}
		SetPositionForPageLight();
	}
}
