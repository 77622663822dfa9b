/*
 * Fills a scrolling member list by turning each friendList entry into a GroupMemberSelectData row
 * and handing the rows to the picker. A frame later it fixes up the scroll view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class LineMemberViewModel : MemberViewModelBase
{
	[SerializeField]
	private UIPanel _panel;
	
	[SerializeField]
	private UIPanel _cyclerPanel;
	
	public UIScrollView scrollPanel;
	public GameObject scrollBar;
	
	public LineMemberViewModel ()
	{
	}
	
	public override void Initialize(Dictionary<string, object> tDict, GroupMemberDialog tParent, List<int> tHideUserIds)
	{
		base.Initialize(tDict, tParent, tHideUserIds);
		var list = tDict.GetDictionaryList("friendList");
		
		var tempDataList = new List<GroupMemberSelectData>();
		foreach(IDictionary d in list)
		{
			var unit = new GroupMemberSelectData();
			unit.Initialize(d as Dictionary<string, object> , tParent , tHideUserIds);
			tempDataList.Add(unit);
		}
		
		MemberExsited = tempDataList.Count > 0;
		
		_panel.ResetAndUpdateAnchors();
		_cyclerPanel.ResetAndUpdateAnchors();
		
		this.picker.RegisterData(tempDataList);
		this.picker.Cycler.InitializeScroll();
		this.StartCoroutine(IE_Prepare(tempDataList.Count));
		
	}
	
	/// <summary>
	/// Waits one frame before resetting the scroll position and another before checking the count.
	/// With three or fewer members, scrolling is disabled and the bar is hidden, so 3 rows stay
	/// fixed and 4 can scroll.
	/// </summary>
	private IEnumerator IE_Prepare(int tMemberCount)
	{
		yield return null;
		
		this.scrollPanel.ResetPosition();
		
		yield return null;
		
		if (tMemberCount <= 3)
		{
			this.scrollPanel.enabled = false;
			this.scrollBar.SetActive(false);
		}

	}
			
}
