/*
 * A scene-attached member row with the same invite, limit and last-login rules as
 * GroupMemberSelectData. It also builds a leader card thumbnail under thumbRoot and keeps the user
 * id in the plain userId field. Initialize reads the server dictionary and the owning dialog.
 * OnClicked toggles registration with that dialog, or in LineDirect mode hands off to
 * GroupMemberSelectData's static greeting confirmation. Thumbnail clicks pass userId to
 * ChatViewModel.OnThumbClicked.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class GroupMemberSelectViewModel : MonoBehaviourContext
{
	public GameObject thumbRoot;
	
	/// <summary>
	/// Not serialized, so it only holds what Initialize writes at run time; OnClicked and the
	/// thumbnail closure read it.
	/// </summary>
	[NonSerialized]
	public int userId;
	
	private GroupMemberDialog mDialog;
	private Property<int> _privateTotalLevelProperty = new Property<int>();
	private Property<string> _privateButtonSpriteNameProperty = new Property<string>();
	private Property<bool> _privateIsSelectedProperty = new Property<bool>(false);
	private Property<string> _privateUserNameProperty = new Property<string>();
	private Property<string> _privateLastTimeProperty = new Property<string>();
	private Property<int> _privateSelectCountProperty = new Property<int>();
	private Property<bool> _privateLimitOverProperty = new Property<bool>(false);
	private Property<string> _privateAvatarIconProperty = new Property<string>();
	private Property<bool> _privateAlreadyInvitedProperty = new Property<bool>(false);
	private Property<bool> _privateMaxThreadUserProperty = new Property<bool>(false);
	/// <summary>
	/// Starts true here, unlike the data row, until Initialize computes it.
	/// </summary>
	private Property<bool> _privateDenyInviteProperty = new Property<bool>(true);
	private Property<bool> _privateCanInviteProperty = new Property<bool>(false);
	public GroupMemberSelectViewModel ()
	{
	}
	#region Properties
	
	public bool LimitOver
	{
		get { return this.LimitOverProperty.GetValue(); }
		set { this.LimitOverProperty.SetValue(value); }
	}
	
	public int TotalLevel
	{
		get { return this.TotalLevelProperty.GetValue(); }
		set { this.TotalLevelProperty.SetValue(value);}
	}
	
	public int SelectCount
	{
		get { return this.SelectCountProperty.GetValue(); }
		set { this.SelectCountProperty.SetValue(value); }
	}
	
	public string ButtonSpriteName
	{
		get { return this.ButtonSpriteNameProperty.GetValue(); }
		set { this.ButtonSpriteNameProperty.SetValue(value); }
	}
	
	public bool IsSelected
	{
		get { return this.IsSelectedProperty.GetValue(); }
		set 
		{
			this.ButtonSpriteName = value ? "chat_checkbox_on" : "chat_checkbox_off";
			this.IsSelectedProperty.SetValue(value);
		}
	}
	
	public string UserName
	{
		get { return this.UserNameProperty.GetValue(); }
		set { this.UserNameProperty.SetValue(value); }
	}

	public string AvatarIcon
	{
		get { return this.AvatarIconProperty.GetValue(); }
		set { this.AvatarIconProperty.SetValue(value); }
	}
	
	public bool MaxThreadUser
	{
		get { return this.MaxThreadUserProperty.GetValue(); }
		set { this.MaxThreadUserProperty.SetValue(value); }
	}
	
	public bool AlreadyInvited
	{
		get { return this.AlreadyInvitedProperty.GetValue(); }
		set { this.AlreadyInvitedProperty.SetValue(value); }
	}
	
	public string LastTime
	{
		get { return this.LastTimeProperty.GetValue(); }
		set { this.LastTimeProperty.SetValue(value); }
	}
	
	public Property<int> TotalLevelProperty
	{
		get { return this._privateTotalLevelProperty; }
	}
	
	public Property<string> ButtonSpriteNameProperty
	{
		get { return this._privateButtonSpriteNameProperty; }
	}
	
	public Property<bool> IsSelectedProperty
	{
		get { return this._privateIsSelectedProperty; }
	}
	
	public Property<string> UserNameProperty
	{
		get { return this._privateUserNameProperty; }
	}
	
	public Property<string> LastTimeProperty
	{
		get { return this._privateLastTimeProperty; }
	}
	
	public Property<int> SelectCountProperty
	{
		get { return this._privateSelectCountProperty; }
	}
	
	public Property<bool> LimitOverProperty
	{
		get { return this._privateLimitOverProperty; }
	}
	
	public Property<string> AvatarIconProperty
	{
		get { return this._privateAvatarIconProperty; }
	}
	
	public Property<bool> AlreadyInvitedProperty
	{
		get { return this._privateAlreadyInvitedProperty; }
	}
	
	public Property<bool> MaxThreadUserProperty
	{
		get { return this._privateMaxThreadUserProperty; }
	}
	
	public bool DenyInvite
	{
		get { return this.DenyInviteProperty.GetValue(); }
		set { this.DenyInviteProperty.SetValue(value); }
	}
	
	public Property<bool> DenyInviteProperty
	{
		get { return this._privateDenyInviteProperty; }
	}
	
	public bool CanInvite
	{
		get { return this.CanInviteProperty.GetValue(); }
		set { this.CanInviteProperty.SetValue(value); }
	}
	
	public Property<bool> CanInviteProperty
	{
		get { return this._privateCanInviteProperty; }
	}

	#endregion
	
	/// <summary>
	/// thumbRoot must be assigned before this runs, because the leader card thumbnail is parented
	/// under its transform; mDialog is kept for OnClicked.
	/// </summary>
	public void Initialize(Dictionary<string, object> tDict, GroupMemberDialog tDialog, List<int> tHideUserIds)
	{
		mDialog = tDialog;
		int id = tDict.GetInt("jobAvatarId");
		id = id / 100;
		AvatarIcon = "xs_icon_" + id.ToString();
		IsSelected = false;
		ButtonSpriteName = ButtonSpriteName;
		UserName = tDict.GetString("name");
		TotalLevel = tDict.GetInt("totalLevel");
		userId = tDict.GetInt("userId");
		AlreadyInvited = false;
		foreach(int tId in tHideUserIds)
		{
			if (userId == tId) { AlreadyInvited = true; }
		}
		
		var dtDiff = MenuHeaderUi.Instance.GetCurrentTime() - UnixTime.FromUnixTime(tDict.GetLong("lastLoginDatetime"));
		// Same rounding as the data row: the largest unit reaching one is rounded up, e.g. 1.25
		// days shows 2.
		if (dtDiff.TotalDays >= 1)
		{
			LastTime = ((int)Mathf.Ceil((float)dtDiff.TotalDays)).ToString() + Consts.GetInstance().STRING_DAYA_AGO;
		}
		else if (dtDiff.TotalHours >= 1)
		{
			LastTime = ((int)Mathf.Ceil((float)dtDiff.TotalHours)).ToString() + Consts.GetInstance().STRING_HOUR_AGO;
		}
		else 
		{
			LastTime = ((int)Mathf.Ceil((float)dtDiff.TotalMinutes)).ToString() + Consts.GetInstance().STRING_MINUTE_AGO;
		}
		
		// The card id and level come straight from the dictionary. The click closure reads userId
		// when clicked, not when it is created.
		var leaderCard = SingletonMonoBehaviour<CardManager>.Instance.AddCardThumbnail(tDict.GetInt("leaderCardId"), true, thumbRoot.transform);
		leaderCard.UpdateBottomTextLevel(tDict.GetInt("leaderCardLevel"));
		leaderCard.SetClick(()=>{
			ChatViewModel.Instance.OnThumbClicked(userId);
		});
		
		foreach(var selected in tDialog.selectedList)
		{
			if (selected.userId == userId)
			{
				IsSelected = true;
				SelectCount = selected.SelectCount;
			}
		}
		
		// The three server flags decide first; already invited users and LineDirect mode are then
		// forced to true.
		CanInvite = tDict.GetBool("enableInviteFlag") 
					&& tDict.GetBool("isChatRelease")
					&& !tDict.GetBool("isMaxJoinedGuild");
		
		
		if (AlreadyInvited)
		{
			CanInvite = true;
		}
		
		
		if (mDialog.DialogMode == (int)GroupMemberDialog.eDialogMode.LineDirect)
		{
			CanInvite = true;
		}

		// Only an invitable, uninvited, unselected row asks the dialog whether the limit is
		// reached.
		if (AlreadyInvited || !CanInvite)
		{
			LimitOver = false;
		}
		else
		{
			if (IsSelected)
			{	LimitOver = false;
			}
			else
			{
				
				LimitOver = tDialog.IsSelectedLimitOver();
			}
		}
		
		// Given the overrides above, this is true only in LineDirect mode for an uninvited user
		// whose enableInviteFlag is off and who is not LimitOver.
		DenyInvite = !tDict.GetBool("enableInviteFlag") && CanInvite && !LimitOver && !AlreadyInvited;
				
	}
	
	public void OnClicked()
	{
		// Each call overwrites the static target user held by GroupMemberSelectData.
		if (mDialog.DialogMode == (int)GroupMemberDialog.eDialogMode.LineDirect)
		{
			GroupMemberSelectData.ShowGreetingCreateCheckDialog(userId, UserName);
			return;
		}
		
		// The row flips before the limit check. At the limit it is not registered with the dialog
		// and flips back.
		IsSelected = !IsSelected;
		if (IsSelected)
		{
			if (!mDialog.IsSelectedLimitOver())
			{mDialog.Register(this);}
			else
			{IsSelected = false;}
		}
		else
		{
			mDialog.UnRegister(this);
		}

	}
	
	public void OnThumbClicked(CardThumbnail tUi)
	{
		ChatViewModel.Instance.OnThumbClicked(userId);
	}
	
	private void bud()
	{
		ChatViewModel.Instance.OnThumbClicked(userId);
	}
}
