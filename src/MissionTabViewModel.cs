/*
 * Loads the limited-time and group-chat mission lists from the server, keeps countdown text and
 * expiry state current each frame, and serves as the shared access point through Instance.
 * Entering the prepare state shows a loading indicator and chains two requests. The limit-mission
 * result is built up over several frames, then the group-chat request is sent, and only after that
 * list is built does the loading indicator close and the base prepare step run. The receive and
 * remove paths change the lists in place, then recount the cleared entries and tell the current
 * list page how to refresh through ResetListMissionData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MissionTabViewModel : MenuTabViewModelBase
{
	/// <summary>
	/// Number of entries built before the building coroutine gives up control for one frame.
	/// </summary>
	private const int MAX_INSTANTIATE = 5;

	/// <summary>
	/// Page indices passed to ChangePage.
	/// </summary>
	public enum PAGE
	{
		MISSION_LIMIT = 0,
		MISSION_GROUPCHAT_CATEGORY,
		MISSION_GROUPCHAT_NOTCLEARED
	}

	/// <summary>
	/// Refresh reasons passed to the list page. The first PAGE reset after a prepare is turned into
	/// INIT.
	/// </summary>
	public enum RESET
	{
		INIT = 0,
		PAGE,
		TAB,
		RECIEVE,
		RECIEVE_ALL,
	}

	/// <summary>
	/// Fully transparent white for new entries and fully opaque white as the target for the expired
	/// overlay.
	/// </summary>
	public readonly Color COLOR_DISABLE_START = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	public readonly Color COLOR_DISABLE_END = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	public const string TEXT_MESSAGE_RIGHT = "クリア済みのミッションがありません";
	public const string TEXT_MESSAGE_LEFT = "開催中のミッションがありません";
	public const string TEXT_PRESENT = "報酬をギフトへ送りました";
	public const string TEXT_MISSION_TIMEOUT = "ミッションの期限が切れています";
	private readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	private List<MissionListData> _listMissionLimitData = new List<MissionListData>();
	private List<MissionListData> _listMissionGroupChatData = new List<MissionListData>();
	private List<MissionCategory> _listMissionCategory = new List<MissionCategory>();
	private List<MissionBanner> _listMissionBanner = new List<MissionBanner>();

	// サーバー時間とクライアントの差分時間
	private TimeSpan _serverTimeSpan = new TimeSpan();
	// 未受け取りのミッションの数
	private int _notReceiveLimitCount = 0;
	// 未受け取りのミッションの数
	private int _notReceiveGroupChatCount = 0;
	/// <summary>
	/// Category that the category, banner and not-cleared page lookups currently match against.
	/// </summary>
	private int _currentCategoryId = 0;
	// ミッション上限の更新状態
	private bool _isMissionLimitDataUpdate = false;
	// ミッショングループチャットの更新状態
	private bool _isMissionGroupChatDataUpdate = false;

	/// <summary>
	/// Cleared each time the prepare state is entered, so the next PAGE reset is treated as INIT
	/// once.
	/// </summary>
	private bool _isResetInitialize = false;

	public TimeSpan ServerTimeSpan { get { return _serverTimeSpan; } set { _serverTimeSpan = value; } }
	public int NotReceiveLimitCount { get { return _notReceiveLimitCount;	} }
	public int NotReceiveGroupChatCount { get { return _notReceiveGroupChatCount; } }
	public int CurrentCategoryId { get { return _currentCategoryId; } }
	public List<MissionListData> ListMissionLimitData { get { return _listMissionLimitData; } }
	public List<MissionListData> ListMissionGroupChatData { get { return _listMissionGroupChatData; } }
	public List<MissionCategory> ListMissionCategory { get { return _listMissionCategory; } }
	public List<MissionBanner> ListMissionBanner { get { return _listMissionBanner; } }

	public bool IsMissionLimitDataUpdate { get { return _isMissionLimitDataUpdate; } }
	public bool IsMissionGroupChatDataUpdate { get { return _isMissionGroupChatDataUpdate; } }

	private static MissionTabViewModel _instance;
	public static MissionTabViewModel Instance
	{
		get
		{
			if (_instance == null)
			{
				// Creates an instance when none exists yet. Awake later replaces the stored
				// instance with the scene object.
				_instance = new MissionTabViewModel();
			}
			return _instance;
		}
	}

	public MissionTabViewModel()
		: base()
	{

	}

	public override void Awake()
	{
		base.Awake();
		_instance = this;
	}

	public void Update()
	{
		// The flags are cleared at the start of each frame, so they only report changes made in
		// this frame.
		_isMissionLimitDataUpdate = false;

		for (int i=0; i<_listMissionLimitData.Count; ++i)
		{
			MissionListData data = _listMissionLimitData[i];
			// An EndTime of 0 or less means there is no deadline, so the entry needs no countdown.
			if (data.EndTime <= 0)
			{
				continue;
			}

			long time = data.EndTime;
			string last = data.Time;
			Color last_color = data.BlackColor;
			data.Time = GetTimeText(time);

			if (!IsTimeActive(time))
			{
				data.IsEnable = false;
				// This runs again on every frame after expiry, so the alpha steps 0 → 0.5 → 0.75 →
				// 0.875 and gets closer to opaque each frame.
				data.BlackColor = Color.Lerp(data.BlackColor, COLOR_DISABLE_END, 0.5f);
			}

			// Compares against the values taken before this frame's update, so the flag is raised
			// only when the shown text or the overlay colour actually changed.
			if (data.Time != last || data.BlackColor != last_color)
			{
				_isMissionLimitDataUpdate = true;
			}
		}

		_isMissionGroupChatDataUpdate = false;

		for (int i = 0; i < _listMissionGroupChatData.Count; ++i)
		{
			MissionListData data = _listMissionGroupChatData[i];
			if (data.EndTime <= 0)
			{
				continue;
			}

			long time = data.EndTime;
			string last = data.Time;
			Color last_color = data.BlackColor;
			data.Time = GetTimeText(time);

			if (!IsTimeActive(time))
			{
				data.IsEnable = false;
				data.BlackColor = Color.Lerp(data.BlackColor, COLOR_DISABLE_END, 0.5f);
			}

			if (data.Time != last || data.BlackColor != last_color)
			{
				_isMissionGroupChatDataUpdate = true;
			}
		}

		// Categories get the same countdown and fade, but no change flag is set for them.
		for (int i = 0; i < _listMissionCategory.Count; ++i)
		{
			MissionCategory data = _listMissionCategory[i];
			if (data.EndTime <= 0)
			{
				continue;
			}

			long time = data.EndTime;
			data.Time = GetTimeText(time);

			if (!IsTimeActive(time))
			{
				data.IsEnable = false;
				data.BlackColor = Color.Lerp(data.BlackColor, COLOR_DISABLE_END, 0.5f);
			}
		}
	}

	protected override void OnPrepareStateEntered()
	{
		_isResetInitialize = false;

		// The loading indicator stays up until OnGroupChatMissionResult has finished building its
		// list.
		SingletonMonoBehaviour<DialogViewModel>.Instance.ActivateLoadingS(true);

		MissionLimitMissionRequest req = new MissionLimitMissionRequest();
		req.OnResult = OnLimitMissionResult;
		req.Send();
	}

	public void OnLimitMissionResult(Dictionary<string, object> res)
	{
		// The group-chat request is sent only after the limit list is fully built, which keeps the
		// two requests in order.
		StartCoroutine(SetLimitMissionList(res, delegate() {

			// 次のリクエスト
			MissionGroupChatMissionRequest req = new MissionGroupChatMissionRequest();
			req.OnResult = OnGroupChatMissionResult;
			req.Send();
		}));
	}

	public void OnGroupChatMissionResult(Dictionary<string, object> res)
	{
		StartCoroutine(SetGroupChatMissionList(res, delegate() {

			// 一覧が出来上がったので表示
			SingletonMonoBehaviour<DialogViewModel>.Instance.ActivateLoadingS(false);
			// The base prepare step runs last, so the page opens only after both lists exist.
			base.OnPrepareStateEntered();
		}));
	}

	private IEnumerator SetLimitMissionList(Dictionary<string, object> res, Action callback)
	{
		int instantiateCount = 0;

		_listMissionLimitData.Clear();

		// Dictionary indexers throw when a key is missing, so the response must contain all three
		// keys.
		List<object> notClearedMissionList = res["notClearedMissionList"] as List<object>;
		List<object> notReceivedMissionList = res["notReceivedMissionList"] as List<object>;
		Dictionary<string, object> common = res["common"] as Dictionary<string, object>;
		long serverTime = common.GetLong("currentDatetime");
		DateTime serverDateTime = UnixTime.FromUnixTime(serverTime);
		DateTime currentTime = DateTime.Now;

		// The offset is server time minus local time. For example, a server time of 10:00:05
		// against a local time of 10:00:00 gives +5s, which GetCurrentTime adds back.
		ServerTimeSpan = serverDateTime - currentTime;

		int clearCount = 0;

		// Entries that are not yet received are added first, so they appear ahead of the
		// not-cleared missions.
		for (int i=0; i<notReceivedMissionList.Count; ++i)
		{
			_listMissionLimitData.Add(GetNotReceivedMissionList(notReceivedMissionList[i] as Dictionary<string, object>, 0));
			++clearCount;

			instantiateCount++;
			// The counter is shared by both loops. With 3 not-received and 4 not-cleared entries,
			// the first yield comes after the 2nd not-cleared entry.
			if (instantiateCount >= MAX_INSTANTIATE)
			{
				instantiateCount = 0;
				yield return null;
			}
		}

		for (int i=0; i<notClearedMissionList.Count; ++i)
		{
			_listMissionLimitData.Add(GetNotClearedMissionList(notClearedMissionList[i] as Dictionary<string, object>, 0));

			instantiateCount++;
			if (instantiateCount >= MAX_INSTANTIATE)
			{
				instantiateCount = 0;
				yield return null;
			}
		}

		// The not-received count is published only after the whole list is built.
		_notReceiveLimitCount = clearCount;

		if (callback != null)
		{
			callback();
		}
	}

	private MissionListData GetNotReceivedMissionList(Dictionary<string, object> mission, int categoryId)
	{
		MissionListData data = new MissionListData();

		data.Id = mission.GetInt("id");
		data.CategoryId = categoryId;
		data.UserClearMissionId = mission.GetInt("userClearMissionId");
		data.Title = mission.GetString("title");
		
		data.IsChallenge = false;

		data.ClearCount = string.Empty;
		data.Count = 0;
		data.MaxCount = 0;

		// For a received-pending mission, the deadline is the receive limit.
		data.EndTime = mission.GetLong("receiveLimitDatetime");
		data.Time = GetTimeText(data.EndTime);

		data.Explanation = mission.GetString("explanation");
		data.IsClear = true;
		
		data.IsEnable = true;
		data.BlackColor = COLOR_DISABLE_START;

		List<object> rewardList = mission["missionRewardList"] as List<object>;
		// Only the first reward fills the goods fields. With an empty list they keep their
		// defaults, and IsEtc is true only when there are two or more rewards.
		for (int i = 0; i < rewardList.Count; ++i)
		{
			Dictionary<string, object> reward = rewardList[i] as Dictionary<string, object>;

			data.GoodsTypeId = reward.GetInt("goodsTypeId");
			data.GoodsId = reward.GetInt("goodsId");
			data.Amount = reward.GetInt("amount");

			break;
		}
		data.IsEtc = 1 < rewardList.Count;
		data.SetRewardData(rewardList);

		return data;
	}

	private MissionListData GetNotClearedMissionList(Dictionary<string, object> mission, int categoryId)
	{
		MissionListData data = new MissionListData();

		data.Id = mission.GetInt("id");
		data.CategoryId = categoryId;
		data.UserClearMissionId = mission.GetInt("userClearMissionId");
		data.Title = mission.GetString("title");

		data.IsChallenge = mission.GetBool("showTransitionButton");

		data.Count = mission.GetInt("clearCount");
		data.MaxCount = mission.GetInt("count");
		// A target count of 0 or less shows "-". Otherwise the text is count/target, for example
		// "3/10".
		if (data.MaxCount <= 0)
		{
			data.ClearCount = "-";
		}
		else
		{
			data.ClearCount = string.Format("{0}/{1}", data.Count, data.MaxCount);
		}
		
		// Missions without the transition button get an EndTime of 0, so GetTimeText returns empty
		// and Update skips them.
		data.EndTime = (data.IsChallenge) ? mission.GetLong("endDatetime") : 0;
		data.Time = GetTimeText(data.EndTime);

		data.Explanation = mission.GetString("explanation");
		data.IsClear = false;
		
		data.IsEnable = true;
		data.BlackColor = COLOR_DISABLE_START;

		List<object> rewardList = mission["missionRewardList"] as List<object>;
		for (int i = 0; i < rewardList.Count; ++i)
		{
			Dictionary<string, object> reward = rewardList[i] as Dictionary<string, object>;

			data.GoodsTypeId = reward.GetInt("goodsTypeId");
			data.GoodsId = reward.GetInt("goodsId");
			data.Amount = reward.GetInt("amount");

			break;
		}
		data.IsEtc = 1 < rewardList.Count;
		data.SetRewardData(rewardList);

		return data;
	}

	private MissionCategory GetCategory(Dictionary<string, object> category)
	{
		MissionCategory data = new MissionCategory();

		data.Id = category.GetInt("id");
		data.TypeId = (MissionCategory.TYPE)category.GetInt("missionCategoryTypeId");
		data.Title = category.GetString("title");
		data.HeaderTitle = category.GetString("headerTitle");
		data.EndTime = category.GetLong("endDatetime");
		data.Time = GetTimeText(data.EndTime);
		data.FileName = category.GetString("imageFileName");

		data.IsEnable = true;
		data.BlackColor = COLOR_DISABLE_START;

		data.LoadCategoryImage(data.FileName);

		return data;
	}

	private MissionBanner GetBanner(Dictionary<string, object> banner, int categoryId)
	{
		MissionBanner data = new MissionBanner();

		// Id holds the category id, so GetBanner and GetCurrentBanner look banners up by category.
		// The banner's own id goes to BannerId.
		data.Id = categoryId;
		data.BannerId = banner.GetInt("id");
		data.FileName = banner.GetString("imageFileName");
		data.LoadBannerImage(data.FileName);
		data.EndDateTime = banner.GetDateTime("endDatetime");

		return data;
	}

	protected override void OnHideStateEntered()
	{
		// Resets the header badge to 0 before the base hide step runs.
		MenuViewModel.Instance.headerTitle.ChangeBadgeCount(0);

		base.OnHideStateEntered();
	}

	public void ChangePagePresent()
	{
		// The page index is stored before the tab switch, so it is already set when the Home tab
		// change runs.
		SystemManager.Instance.appData.firstMenuPageIndex = 1;
		MenuViewModel.Instance.ChangeTab(eMenuTabType.Home);
	}

	public void ReceiveAll()
	{
		MissionReceiveAllRequest request = new MissionReceiveAllRequest();
		request.OnResult = OnReceiveAllResult;
		// Both the success and error callbacks remove the cleared entries locally. Only the
		// success path shows the reward-sent label.
		request.OnErrorResult = OnReceiveAllResultError;
		MenuRequestFacade.Instance.SendAnimatedBlockClickingRequest(request);
	}

	public void OnReceiveAllResult(Dictionary<string, object> tDic)
	{
		LabelViewModel.CreateLabel(TEXT_PRESENT, TEXT_COLOR.WHITE, true);
		ReceiveAllResult();
	}

	public void OnReceiveAllResultError()
	{
		ReceiveAllResult();
	}

	private void ReceiveAllResult()
	{
		// Removes every cleared entry from both lists, not only the entries that are enabled.
		_listMissionLimitData.RemoveAll(r => r.IsClear == true);
		_listMissionGroupChatData.RemoveAll(r => r.IsClear == true);

		ResetListMissionData(RESET.RECIEVE_ALL);
	}

	public bool IsReceiveAll()
	{
		// Returns true as soon as either list holds a cleared entry that has not expired.
		for (int i=0; i<_listMissionLimitData.Count; ++i)
		{
			if (_listMissionLimitData[i].IsClear && _listMissionLimitData[i].IsEnable)
			{
				return true;
			}
		}

		for (int i = 0; i < _listMissionGroupChatData.Count; ++i)
		{
			if (_listMissionGroupChatData[i].IsClear && _listMissionGroupChatData[i].IsEnable)
			{
				return true;
			}
		}

		return false;
	}

	public void RemoveMissionData(int userClearMissionId, RESET reset)
	{
		// When the current page is not a mission list, the method returns without removing
		// anything.
		MissionListViewModelBase listView = CurrentPage as MissionListViewModelBase;
		if (listView == null)
		{
			return;
		}

		// Only cleared entries with a matching id are removed, so a not-cleared entry that shares
		// the id stays.
		_listMissionLimitData.RemoveAll(r => r.UserClearMissionId == userClearMissionId && r.IsClear == true);
		_listMissionGroupChatData.RemoveAll(r => r.UserClearMissionId == userClearMissionId && r.IsClear == true);

		ResetListMissionData(reset);
	}

	public void ResetListMissionData(RESET reset)
	{
		MissionListViewModelBase listView = CurrentPage as MissionListViewModelBase;
		// The counts below are only recalculated while a mission list page is current.
		if (listView == null)
		{
			return;
		}

		int clearCount = 0;
		// The not-received counts are rebuilt from the lists, because an entry with IsClear set is
		// one that is cleared but not yet received.
		for (int i=0; i<_listMissionLimitData.Count; ++i)
		{
			if (_listMissionLimitData[i].IsClear)
			{
				++clearCount;
			}
		}

		_notReceiveLimitCount = clearCount;

		clearCount = 0;
		for (int i = 0; i < _listMissionGroupChatData.Count; ++i)
		{
			if (_listMissionGroupChatData[i].IsClear)
			{
				++clearCount;
			}
		}

		_notReceiveGroupChatCount = clearCount;

		// The first PAGE reset after a prepare becomes INIT, and later PAGE resets pass through
		// unchanged.
		if( !_isResetInitialize && reset == RESET.PAGE )
		{
			// 初回初期化
			reset = RESET.INIT;
			_isResetInitialize = true;
		}
		listView.OnResetListMissionData(reset);
	}

	public void ChangeCategoryPage(int categoryId)
	{
		// The id is stored before the page switch, so lookups made while the not-cleared page
		// opens already use the new category.
		_currentCategoryId = categoryId;
		ChangePage((int)PAGE.MISSION_GROUPCHAT_NOTCLEARED);
	}

	public MissionCategory GetCurrentCategory()
	{
		// Returns null when no category has the current id.
		return _listMissionCategory.Find(c => c.Id == _currentCategoryId);
	}

	public Texture2D GetBannerTexture(int id)
	{
		MissionBanner data = GetBanner(id);
		// Returns null when no banner is stored for this category id.
		if (data == null)
		{
			return null;
		}
			
		return data.Image;
	}

	public MissionBanner GetBanner(int id)
	{
		return _listMissionBanner.Find(b => b.Id == id);
	}

	public MissionBanner GetCurrentBanner()
	{
		return _listMissionBanner.Find(b => b.Id == _currentCategoryId);
	}

	public long GetUnixTime(DateTime time)
	{
		// Milliseconds since the UTC epoch. For example, 1970-01-01 00:00:01 UTC gives 1000.
		time = time.ToUniversalTime();
		return (long)(time - UNIX_EPOCH).TotalMilliseconds;
	}

	public DateTime GetCurrentTime()
	{
		DateTime current = DateTime.Now;
		// Local time shifted by the stored offset, which gives an estimate of the server clock.
		current = current.Add(_serverTimeSpan);

		return current;
	}

	public string GetTimeText(long unixTime)
	{
		// A value of 0 means there is no deadline, so the text is empty.
		if (unixTime == 0)
		{
			return string.Empty;
		}

		DateTime current = GetCurrentTime();
		long currentTime = GetUnixTime(current);
		// The remaining milliseconds are divided into whole seconds, truncating toward zero, so
		// 999 ms left gives 0 and shows as expired.
		long diff = (unixTime - currentTime) / 1000;

		if (diff <= 0)
		{
			return "期限切れ";
		}
		else if (diff < 60)
		{
			// Each unit is rounded down. For example, 3599 s shows 59 minutes, and 90000 s shows 1
			// day.
			return "あと" + diff + "秒";
		}
		else if (diff < 60 * 60)
		{
			return "あと" + (diff / 60) + "分";
		}
		else if (diff < 60 * 60 * 24)
		{
			return "あと" + (diff / (60 * 60)) + "時間";
		}
		return "あと" + (diff / (60 * 60 * 24)) + "日";
	}

	public bool IsTimeActive(long unixTime)
	{
		if (unixTime == 0)
		{
			// A value of 0 means there is no deadline, so the entry always counts as active.
			return true;
		}

		DateTime current = GetCurrentTime();
		long currentTime = GetUnixTime(current);
		long diff = (unixTime - currentTime) / 1000;

		// Uses the same whole-second truncation as GetTimeText, so less than one second left
		// counts as inactive, and the text and the active state stay consistent.
		return 0 < diff;
	}

}
