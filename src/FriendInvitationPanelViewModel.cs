/*
 * Backs one row of a friend invitation panel with bindable properties. Initialize works out the
 * flags (own deck, NPC, invitable, new face, member) and the rank sprite name from the player data
 * it is given, and passes name, card, level and job on to jobModel. Clicking the row sends a
 * friend application for userId, and OnApplyFinished turns the response into a confirmation or
 * failure label. Initialize must run before any click, because it sets mParent and userId. Rows
 * flagged as new faces add a marker prefab after a short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
public class FriendInvitationPanelViewModel : EZData.MonoBehaviourContext
{
	/// <summary>
	/// Must be assigned before Initialize runs, since Initialize calls its Initialize without a
	/// null check.
	/// </summary>
	public QuestResultFriendJobModel jobModel;
	
	public FriendInvitationWindow mParent;
	public int userId;
	
	public GameObject newFaceRoot;
	public GameObject newFacePrefab;
	
	protected readonly EZData.Property<int>   _privateLuckPointProperty = new EZData.Property<int>();
	public EZData.Property<int>   LuckPointProperty
	{
		get { return _privateLuckPointProperty; }
	}
	public int   LuckPoint
	{
		get { return LuckPointProperty.GetValue(); }
		set { LuckPointProperty.SetValue(value); }
	}
	
	protected readonly EZData.Property<string>   _privateRANK_NAMEProperty = new EZData.Property<string>();
	public EZData.Property<string>   RANK_NAMEProperty
	{
		get { return _privateRANK_NAMEProperty; }
	}
	public string   RANK_NAME
	{
		get { return RANK_NAMEProperty.GetValue(); }
		set { RANK_NAMEProperty.SetValue(value); }
	}
	
	protected readonly EZData.Property<bool>   _privateFriendInvitationModeProperty = new EZData.Property<bool>();
	public EZData.Property<bool>   FriendInvitationModeProperty
	{
		get { return _privateFriendInvitationModeProperty; }
	}
	public bool   FriendInvitationMode
	{
		get { return FriendInvitationModeProperty.GetValue(); }
		set { FriendInvitationModeProperty.SetValue(value); }
	}
	
	protected readonly EZData.Property<bool>   _privateIsFriendProperty = new EZData.Property<bool>();
	public EZData.Property<bool>   IsFriendProperty
	{
		get { return _privateIsFriendProperty; }
	}
	public bool   IsFriend
	{
		get { return IsFriendProperty.GetValue(); }
		set { IsFriendProperty.SetValue(value); }
	}
	
	protected readonly EZData.Property<bool>   _privateIsNewFaceProperty = new EZData.Property<bool>(); 
	public EZData.Property<bool>   IsNewFaceProperty
	{
		get { return _privateIsNewFaceProperty; }
	}
	public bool   IsNewFace
	{
		get { return IsNewFaceProperty.GetValue(); }
		set { IsNewFaceProperty.SetValue(value); }
	}
	
	protected readonly EZData.Property<bool>   _privateIsMemberProperty = new EZData.Property<bool>(); 
	public EZData.Property<bool>   IsMemberProperty
	{
		get { return _privateIsMemberProperty; }
	}
	public bool   IsMember
	{
		get { return IsMemberProperty.GetValue(); }
		set { IsMemberProperty.SetValue(value); }
	}
	
	protected readonly EZData.Property<bool>   _privateIsMyDeckProperty = new EZData.Property<bool>(false);
	public EZData.Property<bool>   IsMyDeckProperty
	{
		get { return _privateIsMyDeckProperty; }
	}
	public bool   IsMyDeck
	{
		get { return IsMyDeckProperty.GetValue(); }
		set { IsMyDeckProperty.SetValue(value); }
	}
	
	protected readonly EZData.Property<bool>   _privateIsNPCProperty = new EZData.Property<bool>(false);
	public EZData.Property<bool>   IsNPCProperty
	{
		get { return _privateIsNPCProperty; }
	}
	public bool   IsNPC
	{
		get { return IsNPCProperty.GetValue(); }
		set { IsNPCProperty.SetValue(value); }
	}
	
	public void Initialize(string tName, int tCardId, int tLevel, int tDeckRank, int tLuckPoint, 
		bool tFriendInvitation, bool tIsFriend, JobConfig.JOB tJob ,int tUserId, bool tIsNewFace, int tHostUserId, bool tIsHost, bool tIsMember, 
		FriendInvitationWindow tWindow, bool tIsNPC = false)
	{
		mParent = tWindow;
		userId = tUserId;
		
		// Compared against MenuHeaderUi.Instance.UserId. It is set before the flags below because
		// FriendInvitationMode and IsMember both read IsMyDeck.
		IsMyDeck = MenuHeaderUi.Instance.UserId == tUserId;
		
		// Set before the next three flags, which all test IsNPC.
		IsNPC = tIsNPC;
		
		// The row is invitable only when invitations are enabled and the player is not already a
		// friend, is not the viewer's own deck and is not an NPC.
		FriendInvitationMode = tFriendInvitation && !tIsFriend && !IsMyDeck && !IsNPC;
		
		IsFriend = tIsFriend;
		IsNewFace = tIsNewFace && MenuHeaderUi.Instance.UserId != tUserId && !IsNPC;
		// The marker coroutine starts only for qualifying new faces, so other rows never
		// instantiate the prefab.
		if(IsNewFace){ StartCoroutine(IE_ShowNewFace()); }
		
		// Maps the 1-based rank into the sprite table and clamps it at both ends. A rank of 0 or 1
		// gives index 0, and with a 5-entry table a rank of 9 gives min(8, 4) = 4.
		var rankIndex = Mathf.Min(Mathf.Max(0, tDeckRank -1), WordConfig.DECK_RANK_SPRITE_NAMES.Length -1);
		RANK_NAME = WordConfig.DECK_RANK_SPRITE_NAMES[rankIndex];
		LuckPoint = tLuckPoint;
		
		IsMember = tIsMember && !IsNPC && !IsMyDeck;
		
		jobModel.Initialize(tName, tCardId, tLevel, tJob, 0,false, tIsFriend, null, false);
	}
	
	public void OnClicked()
	{
		// Hides every existing label before sending, so the result label is the only one shown.
		LabelViewModel.ForceAllHide();
		var request = new FriendApplyRequest( userId );
		request.OnResult = OnApplyFinished;
		MenuRequestFacade.Instance.SendAnimatedBlockClickingRequest( request );
		
	}
	public void OnApplyFinished( Dictionary<string, object> tDic )
	{
		// A true "result" shows the white confirmation. Any other response shows the red label
		// saying the other player's request count is at its limit.
		if( tDic.GetBool( "result" ) )
		{
			ShowSendPanel();
		}
		else
		{
			ShowFailSendPanel();
		}
	}	
	void ShowSendPanel(  )
	{
		LabelViewModel.CreateLabel( "フレンド申請を送りました", TEXT_COLOR.WHITE, false, false );
		
		// Turning the mode off removes the invite option from this row. The parent window is then
		// told to re-evaluate through CheckFriendInvitation.
		FriendInvitationMode = false;
		mParent.CheckFriendInvitation();
	}
	void ShowFailSendPanel(  )
	{
		LabelViewModel.CreateLabel( "相手のフレンド申請数が上限に達しています", TEXT_COLOR.RED, false, null );
	}
	
	
	IEnumerator IE_ShowNewFace()
	{
		// Waits 0.4 seconds before the marker appears.
		yield return new WaitForSeconds(0.4f);
		
		if( newFaceRoot != null )
		{
			GameObject tObj = GameObject.Instantiate(newFacePrefab) as GameObject;
			// Parents the marker under newFaceRoot, then resets its local position, scale and
			// rotation so it sits at the root's origin at unit scale.
			tObj.transform.parent        = newFaceRoot.transform;
			tObj.transform.localPosition = Vector3.zero;
			tObj.transform.localScale    = Vector3.one;
			tObj.transform.localRotation = Quaternion.identity;
		}
	}
}
