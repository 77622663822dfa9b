/*
 * Holds one selectable member row for the group member dialog as a plain data context whose values
 * live in EZData properties for binding. Initialize fills the row from a server dictionary and
 * works out its invite and limit flags against the owning dialog's selectedList and selection
 * limit. When the dictionary carries a lastLoginTime key, Initialize also adds the line-mode
 * fields. OnClicked toggles the row and registers or unregisters it with the dialog. In LineDirect
 * mode OnClicked instead opens a confirmation that leads, through the static selectUserId, to a
 * create-chat request and OnCreateFinished.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

public class GroupMemberSelectData: Context
{
	public GameObject thumbRoot;
	public GroupMemberDialog dialog;
	/// <summary>
	/// Each public value below reads and writes through one of these objects, and the matching
	/// XxxProperty getter hands out the object itself so it can be bound directly.
	/// </summary>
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
	private Property<int> _privateLeaderCardIdProperty = new Property<int>();
	private Property<int> _privateLeaderCardLevelProperty = new Property<int>();
	private Property<int> _privateLeaderCardLuckProperty = new Property<int>();
	private Property<int> _privateUserIdProperty = new Property<int>();
	private Property<bool> _privateCanInviteProperty = new Property<bool>(false);
	private Property<bool> _privateDenyInviteProperty = new Property<bool>(false);
	private Property<string> _privateNameProperty = new Property<string>();
	private Property<string> _privateLastLoginTimeStrProperty = new Property<string>();
	private Property<string> _privateUserKeyProperty = new Property<string>();
	private Property<string> _privatePictureUrlProperty = new Property<string>();
	private Property<string> _privateProviderIdProperty = new Property<string>();
	private Property<string> _privateProviderKeyProperty = new Property<string>();
	public GroupMemberSelectData ()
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
			// The sprite is set before the flag, so any write to IsSelected also overwrites
			// ButtonSpriteName: true gives chat_checkbox_on and false gives chat_checkbox_off.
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
	
	public int LeaderCardId
	{
		get { return this.LeaderCardIdProperty.GetValue(); }
		set { this.LeaderCardIdProperty.SetValue(value); }
	}
	
	public Property<int> LeaderCardIdProperty
	{
		get { return this._privateLeaderCardIdProperty; }
	}
	
	public int LeaderCardLevel
	{
		get { return this.LeaderCardLevelProperty.GetValue(); }
		set { this.LeaderCardLevelProperty.SetValue(value); }
	}
	
	public Property<int> LeaderCardLevelProperty
	{
		get { return this._privateLeaderCardLevelProperty; }
	}
	
	public int LeaderCardLuck
	{
		get { return this.LeaderCardLuckProperty.GetValue(); }
		set { this.LeaderCardLuckProperty.SetValue(value); }
	}
	
	public Property<int> LeaderCardLuckProperty
	{
		get { return this._privateLeaderCardLuckProperty; }
	}
	
	public int UserId
	{
		get { return this.UserIdProperty.GetValue(); }
		set { this.UserIdProperty.SetValue(value); }
	}
	
	public Property<int> UserIdProperty
	{
		get { return this._privateUserIdProperty; }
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
	
	public bool DenyInvite
	{
		get { return this.DenyInviteProperty.GetValue(); }
		set { this.DenyInviteProperty.SetValue(value); }
	}
	
	public Property<bool> DenyInviteProperty
	{
		get { return this._privateDenyInviteProperty; }
	}
	
	public string Name
	{
		get { return this.NameProperty.GetValue(); }
		set { this.NameProperty.SetValue(value); }
	}
	
	public Property<string> NameProperty
	{
		get { return this._privateNameProperty; }
	}
	
	public string LastLoginTimeStr
	{
		get { return this.LastLoginTimeStrProperty.GetValue(); }
		set { this.LastLoginTimeStrProperty.SetValue(value); }
	}
	
	public Property<string> LastLoginTimeStrProperty
	{
		get { return this._privateLastLoginTimeStrProperty; }
	}
	
	public string UserKey
	{
		get { return this.UserKeyProperty.GetValue(); }
		set { this.UserKeyProperty.SetValue(value); }
	}
	
	public Property<string> UserKeyProperty
	{
		get { return this._privateUserKeyProperty; }
	}
	
	public string PictureUrl
	{
		get { return this.PictureUrlProperty.GetValue(); }
		set { this.PictureUrlProperty.SetValue(value); }
	}
	
	public Property<string> PictureUrlProperty
	{
		get { return this._privatePictureUrlProperty; }
	}
	
	public string ProviderId
	{
		get { return this.ProviderIdProperty.GetValue(); }
		set { this.ProviderIdProperty.SetValue(value); }
	}
	
	public Property<string> ProviderIdProperty
	{
		get { return this._privateProviderIdProperty; }
	}
	
	public string ProviderKey
	{
		get { return this.ProviderKeyProperty.GetValue(); }
		set { this.ProviderKeyProperty.SetValue(value); }
	}
	
	public Property<string> ProviderKeyProperty
	{
		get { return this._privateProviderKeyProperty; }
	}
	
	#endregion
	
	/// <summary>
	/// Stores tDialog for OnClicked and the limit check. tHideUserIds marks already invited users,
	/// and tDialog.selectedList restores the selection and SelectCount of users picked earlier.
	/// </summary>
	public virtual void Initialize(Dictionary<string, object> tDict, GroupMemberDialog tDialog, List<int> tHideUserIds)
	{
		dialog = tDialog;
		int id = tDict.GetInt("jobAvatarId");
		// Integer division drops the last two digits, e.g. jobAvatarId 1203 gives 12 and the icon
		// name xs_icon_12.
		id = id / 100;
		AvatarIcon = "xs_icon_" + id.ToString();
		IsSelected = false;
		ButtonSpriteName = ButtonSpriteName;
		UserName = tDict.GetString("name");
		TotalLevel = tDict.GetInt("totalLevel");
		UserId = tDict.GetInt("userId");
		AlreadyInvited = false;
		foreach(int tId in tHideUserIds)
		{
			if (UserId == tId) {AlreadyInvited = true;}
		}
		
		var dtDiff = MenuHeaderUi.Instance.GetCurrentTime() - UnixTime.FromUnixTime(tDict.GetLong("lastLoginDatetime"));
		// The largest unit reaching one is rounded up: 30 hours is 1.25 days and shows 2 with the
		// day suffix, and 90 minutes shows 2 with the hour suffix. Anything under an hour,
		// including zero or a negative difference, falls to the minutes branch.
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

		LeaderCardId = tDict.GetInt("leaderCardId");
		Debug.Log(LeaderCardId.ToString()+"******************");
		LeaderCardLevel = tDict.GetInt("leaderCardLevel");
		
		// If several selectedList entries share this userId, the last one's SelectCount stays.
		foreach(var selected in tDialog.selectedList)
		{
			if (selected.userId == UserId) 
			{
				IsSelected = true; 
				SelectCount = selected.SelectCount;
			}
		
		}
		
		// Needs all three server flags. The two overrides below then force CanInvite true for
		// already invited users and for LineDirect mode, whatever those flags say.
		CanInvite = tDict.GetBool("enableInviteFlag") && tDict.GetBool("isChatRelease") && !tDict.GetBool("isMaxJoinedGuild");
		if (AlreadyInvited)
		{
			CanInvite = true;
		}
		
		if (tDialog.DialogMode == (int)GroupMemberDialog.eDialogMode.LineDirect)
		{
			CanInvite = true;
		}
		
		// Only a row that can be invited, is not yet invited and is not already selected asks the
		// dialog; every other row gets false.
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
		
		// CanInvite from the flags needs enableInviteFlag, so with that flag off it can only
		// become true through the overrides. Since AlreadyInvited is excluded, this is true only
		// in LineDirect mode, for an uninvited user whose invite flag is off and who is not
		// LimitOver.
		DenyInvite =  !tDict.GetBool("enableInviteFlag") && CanInvite && !LimitOver && !AlreadyInvited;

		// Runs last, so line-mode fields are added on top of the common ones; without the key they
		// keep their earlier values.
		if (IsLineMode(tDict))
		{
			InitializeByLine(tDict);
		}
				
	}
	
	private bool IsLineMode(Dictionary<string, object> tDic)
	{
		return tDic.ContainsKey("lastLoginTime");
	}
	
	/// <summary>
	/// A missing displayName becomes an empty string; the other strings are stored as GetString
	/// returns them.
	/// </summary>
	private void InitializeByLine(Dictionary<string, object> tDic)
	{
		string displayName = tDic.GetString("displayName");
		if (displayName == null)
		{
			displayName = string.Empty;
		}
		Name = displayName;
		UserKey = tDic.GetString("userKey");
		LastLoginTimeStr = tDic.GetString("lastLoginTime");
		ProviderId = tDic.GetString("providerId");
		ProviderKey = tDic.GetString("providerKey");
		
		string pictureUrl = tDic.GetString("pictureUrl");
		// A null or empty pictureUrl is replaced by the NO_USER_PICTURE_URL marker; otherwise
		// /small is appended, so base becomes base/small.
		if (string.IsNullOrEmpty(pictureUrl))
		{
			pictureUrl = "NO_USER_PICTURE_URL";
		}
		else
		{
			pictureUrl += "/small";
		}
		PictureUrl = pictureUrl;
	}
	
	#region CreateGreetingUnit
	/// <summary>
	/// Shared by all rows: ShowGreetingCreateCheckDialog writes it and OnGreetingCreateClicked
	/// reads it later, so the most recent call's user is the one sent.
	/// </summary>
	public static int selectUserId;
	
	/// <summary>
	/// The lists are parallel by index: two brown text lines, then two closing buttons. The first
	/// button runs the common handler and the second starts chat creation.
	/// </summary>
	public static void ShowGreetingCreateCheckDialog(int tUserId, String tUserName)
	{
		selectUserId = tUserId;
		List<string> textList = new List<string>();
		List<TEXT_COLOR> textColorList = new List<TEXT_COLOR>();
		List<string> buttonTextList = new List<string>();
		List<BUTTON_COLOR> buttonColorList = new List<BUTTON_COLOR>();
		List<bool> closeFlagList = new List<bool>();
		List<Action<DialogButtonUi>> buttonAction = new List<Action<DialogButtonUi>>();
		
		textList.Add(tUserName + "と");
		textList.Add("個別チャットを開始しますか？");
		textColorList.Add(TEXT_COLOR.BROWN);
		textColorList.Add(TEXT_COLOR.BROWN);
		closeFlagList.Add(true);
		closeFlagList.Add(true);
		
		buttonTextList.Add("いいえ");
		buttonTextList.Add("はい");
		buttonColorList.Add(BUTTON_COLOR.RED);
		buttonColorList.Add(BUTTON_COLOR.GREEN);
		buttonAction.Add(MenuUtility.OnCommonButtonTapped);
		buttonAction.Add(OnGreetingCreateClicked);
		
		
		DialogViewModel.CreateNormalDialog("確認", textList, textColorList, buttonTextList, buttonColorList, closeFlagList, buttonAction, new DialogAdditionalInfo());
	}
	
	/// <summary>
	/// Requests a chat for the single stored user with the Alone guild type and routes the result
	/// to OnCreateFinished.
	/// </summary>
	public static void OnGreetingCreateClicked(DialogButtonUi tUi)
	{
		int[] users = new int[]{ selectUserId };
		var request = new CreateGroupChatRequest("test",users, AppConfig.eGuildTypeId.Alone);
		request.OnResult = OnCreateFinished;
		MenuRequestFacade.Instance.SendAnimatedBlockClickingRequest(request);
	}
	
	/// <summary>
	/// Opens chat on the Greeting record tab if it is closed. It then saves the new chat's name and
	/// guildId to local storage, navigates to it and closes the dialogs of all three managers.
	/// </summary>
	public static void OnCreateFinished(Dictionary<string, object> tDic)
	{

		var user  = tDic.GetDictionary("user") as Dictionary<string, object>;

		if (!ChatViewModel.Instance.IsChatOpened())
		{
				ChatViewModel.Instance.SetRecordTabIndex(ChatViewModel.eChatTabType.Greeting);
				MenuViewModel.Instance.OnChatButtonClicked();
		}

		int createBattleGroupId = 0;
		createBattleGroupId = user.GetInt("guildId");
		SafetyLocalStorage.SetString("GREETING_TITLE_HISTORY", user.GetString("name"));
		SafetyLocalStorage.SetInt("GREETING_ID_HISTORY", createBattleGroupId);
		
		// A current greeting page navigates directly. Otherwise the page at index 2 is told it is
		// not the top page and to prepare on focus before the greeting tab is clicked.
		if (ChatViewModel.Instance.currentPage is ChatGreetingPageViewModel)
		{
			(ChatViewModel.Instance.currentPage as ChatGreetingPageViewModel).GotoChatAfterUpdatelist(createBattleGroupId, user.GetString("name"));
		}
		else
		{
			var tPage =  ChatViewModel.Instance.pages[2] as ChatGreetingPageViewModel;
			tPage.IsTopPage = false;
			tPage.ForcePrepareByFocus = true;
			ChatViewModel.Instance.OnGreetingTabClicked();
		}
		ChatViewModel.Instance.dialogManager.ForceCloseDialog();
		DialogViewModel.Instance.DeactiveAll();
		MenuDialogViewModel.Instance.DeactiveAll();
		
	}
	
	#endregion
	
	public void OnClicked()
	{
		// In LineDirect mode a click never toggles selection or touches the dialog's registered
		// rows.
		if (dialog.DialogMode == (int)GroupMemberDialog.eDialogMode.LineDirect)
		{
			ShowGreetingCreateCheckDialog(UserId, UserName);
			return;
		}
		
		// IsSelected flips before the limit check. When the limit is already reached, the row is
		// not registered with the dialog and flips back.
		IsSelected = !IsSelected;
		if (IsSelected)
		{
			if (!dialog.IsSelectedLimitOver())
			{dialog.Register(this);}
			else
			{IsSelected = false;}
		}
		else
		{
			dialog.UnRegister(this);
		}
	}
	
	public void OnThumbClicked(CardThumbnail tUi)
	{
		// 他者プロフィールの表示処理
		ChatViewModel.Instance.OnThumbClicked(UserId);
	}
	
	/// <summary>
	/// Copies values through the target's setters, so its own Property objects are updated; the
	/// dialog reference is shared.
	/// </summary>
	public virtual void GetDeepCopy(GroupMemberSelectData target)
	{
		target.AvatarIcon = AvatarIcon;
		target.AlreadyInvited = AlreadyInvited;
		target.ButtonSpriteName = ButtonSpriteName;
		// IsSelected comes after ButtonSpriteName, and its setter rewrites the sprite from the
		// copied selection.
		target.IsSelected = IsSelected;
		target.LastTime = LastTime;
		target.LimitOver = LimitOver;
		target.MaxThreadUser = MaxThreadUser;
		target.SelectCount = SelectCount;
		target.TotalLevel = TotalLevel;
		target.UserId = UserId;
		target.UserName = UserName;
		target.dialog = dialog;
		target.LeaderCardLevel = LeaderCardLevel;
		target.LeaderCardId = LeaderCardId;
		target.CanInvite  = CanInvite;
		target.DenyInvite = DenyInvite;

		GetDeepCopyByLine(target);
	}
	
	private void GetDeepCopyByLine(GroupMemberSelectData target)
	{
		target.Name = Name;
		target.LastLoginTimeStr = LastLoginTimeStr;
		target.UserKey = UserKey;
		target.PictureUrl = PictureUrl;
		target.ProviderId = ProviderId;
		target.ProviderKey = ProviderKey;
	}

}
