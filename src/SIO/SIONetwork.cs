/*
 * Maintains a Socket.IO connection (via BestHTTP) to a room server and turns its events into typed
 * C# callbacks about a multiplayer room. Connect registers listeners and opens the socket.
 * Incoming binary events are decrypted and MessagePack-decoded into a Message, then routed to
 * private on* handlers that update state and raise the public Action fields. room_info messages
 * drive UpdateRoomInfo, which builds or diffs the Room and its Player list and fires joined, left,
 * host and state events. room_info and room_error messages that arrive while the scene cannot
 * handle them are stacked until RunStackMessage is called. Outgoing messages go through Emit,
 * which packs, encrypts and sends them only when connected and, apart from ROOM_JOIN, only after a
 * room is joined.
 */
using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Events;
using MiniMessagePack;
using Salt;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static SIONetwork.Room;

/// <summary>
/// SocketIO客户端类
/// </summary>
public class SIONetwork
{
    /// <summary> 连接超时时间 </summary>
    private const int CONNECT_TIMEOUT = 15000;

    /// <summary>
    /// Created in Connect and nulled in Close; _socket is not nulled there, so Emit relies on the
    /// connection state rather than on _socket being null.
    /// </summary>
    private SocketManager _manager;
    private Socket _socket;
    private CONNECTION _connection;
    private bool _isRoomjoined;
    private bool _isRoomMoving;
    /// <summary>
    /// Taken from the join parameters in JoinRoom and used as the Id of the Room created by the
    /// first room_info, because the room_info handling never reads an id from the message.
    /// </summary>
    private int _roomId;
    /// <summary>
    /// Set by JoinRoom; it is the default key for encrypting emits and for decrypting every
    /// incoming binary event except room_error.
    /// </summary>
    private string _roomKey;

    /// <summary>
    /// Read fresh on each access: the key bytes of the "application" key set are turned into a
    /// string with the app's configured encoding, and EncodeBinary/DecodeToBinary later turn that
    /// string back into UTF-8 bytes.
    /// </summary>
    private string AesKey
    {
        get {
        	  var aesKey = ModuleManager.GetSystem<TonicCryptSystem>().GetKeyIvSet(
                "application").GetKey();
            return ModuleManager.Setting.Encoding.GetString(aesKey);
        }
    }
    /// <summary>
    /// Subscriber hooks raised by the private on* handlers; each handler checks for null first, so
    /// an unsubscribed event is silently dropped.
    /// </summary>
    public Action<Message> OnConnected;
    public Action<Message> OnPublish;
    public Action<Message> OnRoomMove;
    public Action<Message> OnRoomError;
    public Action<Room> OnRoomJoined;
    public Action<Room> OnRoomInfo;
    public Action<Player> OnPlayerJoined;
    public Action<Player> OnPlayerLeaved;
    public Action<Player> OnRoomHostChanged;
    public Action<STATUS> OnRoomStateChanged;
    public Action OnDisconnect;
    public Action<Error> OnError;

    /// <summary>
    /// Indexed by the integer value of EMIT, so the entries must stay in the same order as the EMIT
    /// members before MAX.
    /// </summary>
    private readonly string[] EMIT_NAME = new string[]
    {
        "room_join",
        "remove_member_condition",
        "battle_matching",
        "party_battle_report",
        "multi_quest_execute",
        "multi_quest_continue",
        "multi_quest_report",
        "publish"
    };
    
    /// <summary>
    /// 参加したルームの情報
    /// nullの場合、まだ何のルームにも参加していない
    /// </summary>
    private Room _currentRoom;

    /// <summary>
    /// ローカルプレイヤーの情報
    /// </summary>
    private Player _localPlayer;

	/// <summary>
	/// シーン遷移中にroom_info等が届いた場合は、下記スタックにinvoke前のmessageを格納し、
	/// シーン遷移終了後にスタックから取り出し、内容を詠む
	/// </summary>
	private Stack<Message> _roomMsgStack = new Stack<Message>();
	/// <summary>
	/// Filled by onRoomError under the same scene condition as _roomMsgStack; RunStackMessage gives
	/// it priority over room messages.
	/// </summary>
	private Stack<Message> _roomErrorMsgStack = new Stack<Message>();

    /// <summary> 连接状态 </summary>
    public enum CONNECTION
    {
        /// <summary>
        /// Moves to CONNECTING in Connect, to CONNECTED when the "connect" event arrives, and back
        /// to NONE on disconnect or through ConnectionStateNone.
        /// </summary>
        NONE = 0,
        CONNECTING,
        CONNECTED
    }

    /// <summary>
    /// 送信メソッドの種類
    /// </summary>
    public enum EMIT
    {
        ROOM_JOIN,
        REMOVE_MEMBER_CONDITION,
        PVP_MATCHING,
        PVP_REPORT,
        MULTI_EXECUTE,
        MULTI_CONTINUE,
        MULTI_REPORT,
        PUBLISH,
        /// <summary>
        /// Sentinel, not a real event: GetEmitName returns null for it, and Emit then logs an error
        /// and sends nothing.
        /// </summary>
        MAX
    }

    /// <summary>
    /// ルームの情報
    /// </summary>
    public class Room
    {
        /// <summary>
        /// Values are cast straight from the server's roomStateTypeId, and UpdateRoomInfo compares
        /// them numerically, so the order of the numbers matters.
        /// </summary>
        public enum STATUS
        {
            NONE = 1,

            /// <summary> 募集中</summary>
            WAITING = 2,

            /// <summary> マッチング中</summary>
            MATCHING = 3,

            /// <summary> マッチング完了</summary>
            MATCHIED = 4,

            /// <summary> クエスト実行後</summary>
            FINISHED = 5,

            /// <summary> キャンセル</summary>
            DISSOLUTION = 6
        }


        private int _id;
        private int _hostId;
        /// <summary>
        /// Starts as NONE; UpdateRoomInfo overwrites it with the server state right after creating
        /// the room.
        /// </summary>
        private STATUS _state = STATUS.NONE;
        private int _offerType;
        private string _comment;
        private string _password;
        private bool _chat; //マルチアライアンスでのチャット機能
        private IDictionary _multiQuestContinueUserMap;
        private List<IDictionary> _battleResult;
        /// <summary>
        /// Stays null until a player whose Id equals _hostId is added or ChangeHostPlayer finds
        /// one.
        /// </summary>
        private Player _hostPlayer;
        private List<Player> _playerList = new List<Player>();

        /// <summary>
        /// Only id and host id are known at creation; players, state and the other details are
        /// filled in afterwards by UpdateRoomInfo.
        /// </summary>
        public Room(int id, int hostId)
        {
            _id = id;
            _hostId = hostId;
        }

        public int Id
        {
            get { return _id; }
        }

        public int HostId
        {
            get { return _hostId; }
        }

        public STATUS State
        {
            get { return _state; }
            set { _state = value; }
        }

        public int OfferType
        {
            get { return _offerType; }
            set { _offerType = value; }
        }

        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public bool Chat
        {
            get { return _chat; }
            set { _chat = value; }
        }

        public IDictionary MultiQuestContinueUserMap
        {
            get { return _multiQuestContinueUserMap; }
            set { _multiQuestContinueUserMap = value; }
        }

        public List<IDictionary> BattleResult
        {
            get { return _battleResult; }
            set { _battleResult = value; }
        }

        public Player HostPlayer
        {
            get { return _hostPlayer; }
        }

        public List<Player> PlayerList
        {
            get { return _playerList; }
        }

        private void SetHostPlayer(Player hostPlayer)
        {
            if (hostPlayer == null)
            {
                Debug.LogError("HostPlayer null!!");
                return;
            }

            _hostPlayer = hostPlayer;
        }

        /// <summary>
        /// The host id is updated even when no listed player has that id; in that case
        /// SetHostPlayer logs an error and HostPlayer keeps its previous value.
        /// </summary>
        public void ChangeHostPlayer(int hostId)
        {
            _hostId = hostId;
            SetHostPlayer(_playerList.Find(p => p.Id == hostId));
        }

        /// <summary>
        /// Duplicates are not checked here; callers add a player only after looking it up by Id.
        /// </summary>
        public void AddPlayer(Player player)
        {
            _playerList.Add(player);

            if (player.Id == this._hostId)
            {
                SetHostPlayer(player);
            }
        }

        /// <summary>
        /// List.Remove uses Player.Equals, so any Player object with the same Id removes the stored
        /// entry.
        /// </summary>
        public void RemovePlayer(Player player)
        {
            _playerList.Remove(player);
        }
    }

    /// <summary>
    /// A room member built either from the local user id and name or from one entry of the server's
    /// playerList; its host, self and party checks read back through the owning SIONetwork.
    /// </summary>
    public class Player
    {
        private SIONetwork _parent;
        private int _id;
        private string _name;
        private int _jobType;
        private int _party;
		private int _rating;
        private string _socketId;
        private IDictionary _displayUserPlayer;
        private string _guildName;
        private int _uniqueId;
        /// <summary>
        /// Marks the player as usable; Emit refuses to send while the local player's flag is false,
        /// and Reset sets it back to true on each Connect.
        /// </summary>
        private bool _isAlive = true;

        public Player(SIONetwork parent, int id, string name)
        {
            _parent = parent;
            _id = id;
            _name = name;
        }

        /// <summary>
        /// Reads the server's member keys; a missing key gives whatever the GetInt/GetString
        /// extensions return for it.
        /// </summary>
        public Player(SIONetwork parent, IDictionary dic)
        {
            _parent = parent;
            _id = dic.GetInt("userId");
            _name = dic.GetString("name");
            _jobType = dic.GetInt("jobTypeId");
            _party = dic.GetInt("partyId");
            _socketId = dic.GetString("socketId");
            _displayUserPlayer = dic.GetDictionary("displayUserPlayer");
            _guildName = dic.GetString("guildName");
            _rating = dic.GetInt("rating");
            // Built by joining the decimal digits of party and job type and parsing them back,
            // e.g. party 2 and job type 13 give "213" and so 213.
            _uniqueId = int.Parse(_party.ToString() + _jobType.ToString());
        }

        public int Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public int JobType
        {
            get { return _jobType; }
        }

        public int Party
        {
            get { return _party; }
        }

        public int Rating
        {
			get { return _rating; }
        }

        public string SocketId
        {
            get { return _socketId; }
            set { _socketId = value; }
        }

		/// <summary>
		/// 翻訳済みの各機能情報データ
		/// </summary>
        public IDictionary DisplayUserPlayer
        {
            get { return _displayUserPlayer; }
        }

        public string GuildName
        {
            get { return _guildName;  }
        }

        public bool IsAlive
        {
            get { return _isAlive; }
            set { _isAlive = value;  }
        }

        public int UniqueId
        {
            get { return _uniqueId;  }
        }

        /// <summary>
        /// Compares against the current room's HostId rather than HostPlayer, so it is false
        /// whenever no room is joined.
        /// </summary>
        public bool IsHost
        {
            get { return _parent.CurrentRoom != null && _id == _parent.CurrentRoom.HostId; }
        }

        public bool IsMyself
        {
            // The == operator is not overloaded, so this compares references; UpdateRoomInfo swaps
            // _localPlayer for the room's own instance on joining so that this holds for that
            // entry.
            get { return _parent.LocalPlayer == this; }
        }

        public bool IsMyParty
        {
            get { return _parent.LocalPlayer != null && _party == _parent.LocalPlayer.Party;  }
        }

        public void Reset()
        {
            _isAlive = true;
        }

        /// <summary>
        /// Two players are equal when they have the same exact runtime type and the same Id;
        /// List.Remove relies on this.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            Player other = obj as Player;
            return this._id == other._id;
        }

        /// <summary>
        /// Consistent with Equals, which also compares only the Id.
        /// </summary>
        public override int GetHashCode()
        {
            return _id;
        }
    }

    /// <summary>
    /// Pairs a Socket.IO event name with its decoded payload; Param can be null when nothing could
    /// be decoded.
    /// </summary>
    public class Message
    {
        private string _eventName;
        private IDictionary _param;

        public Message(string eventName, IDictionary param)
        {
            this._eventName = eventName;
            this._param = param;
        }

        public string EventName
        {
            get { return _eventName;  }
        }

        public IDictionary Param
        {
            get { return _param; }
        }
    }

    /// <summary>
    /// メッセージパッカー
    /// </summary>
    public MiniMessagePacker MsgPacker = new MiniMessagePacker();
    //ルーム参加時に受信したメッセージ
    private List<Player> _tempJoinPlayerList = new List<Player>();
    /// <summary>
    /// Scratch lists reused by every UpdateRoomInfo call and cleared at its start, so they only
    /// hold the players found by the current message.
    /// </summary>
    private List<Player> _tempLeavePlayerList = new List<Player>();

    /// <summary>
    /// コンストラクタ
    /// 操作対象のプレイヤー情報を生成しておく
   /// </summary>
    public SIONetwork(int userId, string userName)
    {
        // This placeholder has only id and name; once a room is joined, UpdateRoomInfo replaces it
        // with the room's Player built from server data.
        _localPlayer = new Player(this, userId, userName);
    }

    /// <summary>
    /// スタック内のコールバック情報の呼び出し
    /// </summary>
    public void RunStackMessage()
    {
        // Only the newest message of one stack is replayed, with errors taking priority; e.g. with
        // two room_info messages and one room_error stacked, only the error reaches OnRoomError
        // and all three are discarded.
        if (_roomErrorMsgStack.Count > 0)
        {
            Message msg = _roomErrorMsgStack.Pop();
            if (this.OnRoomError != null)
            {
                this.OnRoomError(msg);
            }
        }
        else if (_roomMsgStack.Count > 0)
        {
            Message msg = _roomMsgStack.Pop();
            UpdateRoomInfo(msg);
        }

        // Cleared before the stacks, so that later messages are handled at once as long as the
        // scene allows it.
        SystemManager.Instance.appData.RunStackObservationEnable = false;
        _roomErrorMsgStack.Clear();
        _roomMsgStack.Clear();
    }

    /// <summary>
    /// 現在シーンがイベントが通知辺りを受け取ることができる状態かどうかを返す
    /// </summary>
    /// <returns>通知が受け取れるとtrue</returns>
    private bool IsSceneReceivedMsg()
    {
        // Outside a room nothing is deferred; inside one, messages are held in MenuScene, in
        // LoadingScene and while RunStackObservationEnable is set.
        if (_currentRoom == null)
        {
            //ルーム未参加の際は常に受け取れる
            return true;
        }

        string activeSceneName = SceneManager.GetActiveScene().name;
        return activeSceneName != "MenuScene" && activeSceneName != "LoadingScene" && SystemManager.Instance.appData.RunStackObservationEnable == false;
    }
    
    /// <summary>
    /// 接続
    /// </summary>
    public void Connect(string url, string endPoint)
    {
        // Resets the room state left from any earlier session before a new manager and socket are
        // built.
        _connection = CONNECTION.CONNECTING;
        _isRoomjoined = false;
        _currentRoom = null;
        _localPlayer.Reset();
        var uri = new Uri(url);
        // A global BestHTTP setting, so it affects every connection the library opens, not only
        // this socket.
        BestHTTP.HTTPManager.MaxConnectionPerServer = 100;
        var options = new SocketOptions();
        // The socket is opened explicitly by _manager.Open once all listeners are registered, and
        // with reconnection off a dropped link ends in onDisconnect instead of a retry.
        options.AutoConnect = false;
        options.Reconnection = false;
        options.Timeout = TimeSpan.FromMilliseconds(CONNECT_TIMEOUT);
        options.ConnectWith = BestHTTP.SocketIO.Transports.TransportTypes.WebSocket;
        _manager = new SocketManager(uri, options);
        _socket = _manager.GetSocket(endPoint);
        // All event listeners are attached before Open so that the first "connect" event is not
        // missed.
        this.AddOnEmitListener(_socket, "connect", this.onConnected);
        this.AddOnEmitListener(_socket, "room_info", this.onRoomInfo);
        this.AddOnEmitListener(_socket, "room_move", this.onRoomMove);
        this.AddOnEmitListener(_socket, "room_error", this.onRoomError);
        this.AddOnEmitListener(_socket, "publish", this.onPublish);
        this.AddOnEmitListener(_socket, "error", this.onSocketError);
        this.AddOnDisconnectListener(_socket, this.onDisconnect);
        this.AddOnErrorListener(_socket, this.onError);
        // Returns at once; the result arrives later as onConnected, onDisconnect or onError.
        _manager.Open();
    }

    /// <summary>
    /// 入室送信
    /// </summary>
    public void JoinRoom(IDictionary joinParams)
    {
        // The room key is stored before the emit because the room_info replies are decrypted with
        // it.
        _roomKey = joinParams.GetString("roomKey");
        _roomId = joinParams.GetInt("roomId");
        // Writes into the caller's dictionary, while only partyId, roomId and deckId are copied
        // into the payload that is sent.
        joinParams["userId"] = LocalPlayer.Id;
        joinParams["name"] = LocalPlayer.Name;
        var param = new Dictionary<string, object>();
       	param["partyId"] = joinParams["partyId"];
        param["roomId"] = joinParams["roomId"];
        param["deckId"] = joinParams["deckId"];
        // The join request is encrypted with GetEncKey rather than the room key; Emit lets
        // ROOM_JOIN through before a room is joined.
        Emit(EMIT.ROOM_JOIN, GetEncKey(), param);
    }

    /// <summary>
    /// ルームの情報を更新
    /// </summary>
    /// <param name="msg">受信したメッセージ内容</param>
    private void UpdateRoomInfo(Message msg)
    {
        // An empty or missing payload is ignored without logging, unlike the invalid-data case
        // below.
        if ((msg.Param == null || msg.Param.Count <= 0))
            return;
	    
        bool isJoined = false;
        bool isHostChanged = false;
        bool isStateChanged = false;
        int roomHostId = msg.Param.GetInt("roomHostUserId");
        STATUS roomState = (STATUS) msg.Param.GetInt("roomStateTypeId");
        List<IDictionary> playerDicList = msg.Param.GetDictionaryList("playerList");
        _tempJoinPlayerList.Clear();
        _tempLeavePlayerList.Clear();
        // Rejects a message with host id 0 or no players, leaving the current room and state
        // untouched.
        if (roomHostId == 0 || playerDicList == null || playerDicList.Count == 0)
        {
            Debug.LogError("invalid data [room_info]:" + msg.Param.ToJsonString());
            return;
        }
        // The first valid room_info after joining creates the room and marks the join, so later
        // messages are handled as differences against it.
        if (_currentRoom == null)
        {
            isJoined = true;
            // The room's own list now holds every member from the message, so the count comparison
            // below finds no extra joins on this first pass.
            _currentRoom = new Room(_roomId, roomHostId);
            isStateChanged = true;
            _currentRoom.State = roomState;
            for (int i = 0; i < playerDicList.Count; i++)
            {
                var memberDic = playerDicList[i];
                var player = new Player(this, memberDic);
                _currentRoom.AddPlayer(player);
            }
        }
        else
        {
            // For an existing room a state event fires only when the value actually differs.
            isStateChanged = _currentRoom.State != roomState;
            _currentRoom.State = roomState;
        }

        if (msg.Param.Contains("multiQuestContinueMap"))
        {
            _currentRoom.MultiQuestContinueUserMap = msg.Param.GetDictionary("multiQuestContinueMap");
        }
        // NONE, WAITING and MATCHING (1 to 3) carry comment and offer type; FINISHED (5) carries
        // the battle result list instead.
        if (roomState <= STATUS.MATCHING)
        {
            _currentRoom.Comment = msg.Param.GetString("comment");
            _currentRoom.OfferType = msg.Param.GetInt("offerTypeId");
        }
        else if (roomState == STATUS.FINISHED)
        {
            _currentRoom.BattleResult = msg.Param.GetDictionaryList("partyBattleResultTypeList");
        }
        _currentRoom.Password = msg.Param.GetString("password");
        // The offer type 3 check uses OfferType as last stored, so in later states it reflects the
        // value from the most recent message that carried one.
        _currentRoom.Chat = _currentRoom.OfferType == 3;  //alliance && challenge(party)だけ
        // Subscriber code runs here, and a disconnect it leads to sets _currentRoom to null, hence
        // the null check after it.
        onRoomInfo(_currentRoom);
        if (_currentRoom == null)
        {
            //入室直後のconnect frame落ちで戻る
            return;
        }
        List<Player> joinedPlayerList = _currentRoom.PlayerList;

        // Players are compared only when the counts differ: more entries mean new members are
        // added and noted, fewer mean missing ones are noted for removal.
        if (playerDicList.Count > joinedPlayerList.Count)
        {
	        //ルーム参加中のmessageListよりも対応するplayer数が多い
            for (int i = 0; i < playerDicList.Count; i++)
            {
                var memberDic = playerDicList[i];
                int memberId = memberDic.GetInt("userId");
                if (joinedPlayerList.Find(p => p.Id == memberId) == null)
                {
                    Player player = new Player(this, memberDic);
                    _currentRoom.AddPlayer(player);
                    _tempJoinPlayerList.Add(player);
                }
            }
        }
        else if (playerDicList.Count < joinedPlayerList.Count)
        {
        	//ルーム参加中のmessageListよりも対応するplayer数が少ない
            for (int i = 0; i < joinedPlayerList.Count; i++)
            {
                var player = joinedPlayerList[i];
                int playerId = player.Id;
                // Matches by userId, so an existing player whose id is absent from the message is
                // treated as having left.
                var memberDic = playerDicList.Find(p => p.GetInt("userId") == playerId);
                if (memberDic == null)
                {
                    //一致するplayer dataがない
                    _tempLeavePlayerList.Add(player);
                }
            }
        }

        // The host change is applied only after joins are added so that the new host can be found
        // among them.
        if (_currentRoom.PlayerList.Count > 0 && roomHostId != _currentRoom.HostId)
        {
            // If the new host id is in no listed player, HostPlayer keeps its old value and the
            // event below still fires with it.
            _currentRoom.ChangeHostPlayer(roomHostId);
            isHostChanged = true;
        }

        // The three branches are exclusive: the first message of a room reports joins, while later
        // ones report either new arrivals or departures.
        if (isJoined)
        {
        	//ルームに入る
            for (int i = 0; i < _currentRoom.PlayerList.Count; i++)
            {
                var joinedPlayer = _currentRoom.PlayerList[i];
                if (joinedPlayer.Id == LocalPlayer.Id)
                {
                    // Makes LocalPlayer the same instance as the room's entry, so IsMyself and
                    // reference checks on list members work.
                    _localPlayer = joinedPlayer;
                }
            }
            onRoomJoined(_currentRoom);
            if (_currentRoom == null)
            {
                //入室直後のconnect frame落ちで戻る
                return;
            }
            // Runs after OnRoomJoined so subscribers already have the room when told about members
            // who were there before the local player.
            for (int i = 0; i < _currentRoom.PlayerList.Count; i++)
            {
	            //入室送信前に居たメンバーの情報にOnPlayerJoinedを送る
	            var joinedPlayer = _currentRoom.PlayerList[i];
	            if (joinedPlayer.Id != LocalPlayer.Id)
                {
                    onPlayerJoined(joinedPlayer);
                }
            }
        }
        else if (_tempJoinPlayerList.Count > 0)
        {
	        //ルームにplayerが誰か一致した場合
            for (int i = 0; i < _tempJoinPlayerList.Count; i++)
            {
                onPlayerJoined(_tempJoinPlayerList[i]);
            }
        }
        else if (_tempLeavePlayerList.Count > 0)
        {
	        //ルームから誰か一致しない場合
            for (int i = 0; i < _tempLeavePlayerList.Count; i++)
            {
                Player player = _tempLeavePlayerList[i];
                _currentRoom.RemovePlayer(player);
                onPlayerLeaved(player);
            }
        }

        // A player listed with a different socketId is reported as leaving then joining, and its
        // stored socketId is updated so the pair fires only once per change.
        for (int i = 0; i < _currentRoom.PlayerList.Count; i++)
        {
            Player joinedPlayer = _currentRoom.PlayerList[i];
            IDictionary roomMemberDic = playerDicList.Find(x => x.GetInt("userId") == joinedPlayer.Id);
            if (roomMemberDic != null && roomMemberDic.GetString("socketId") != joinedPlayer.SocketId)
            {
                onPlayerLeaved(joinedPlayer);
                Debug.LogWarning("UnsameSocketId!");
                joinedPlayer.SocketId = roomMemberDic.GetString("socketId");
                onPlayerJoined(joinedPlayer);
            }
        }

        // Host and state events fire last, after all membership events of the same message.
        if (isHostChanged && _currentRoom.HostPlayer != null)
        {
            onRoomHostChanged(_currentRoom.HostPlayer);
        }

        if (isStateChanged)
        {
            onRoomStateChanged(roomState);
        }
    }

    private void onConnected(Message msg)
    {
        // Clears a room move left from before, so later disconnects are reported again.
        _connection = CONNECTION.CONNECTED;
        _isRoomMoving = false;
        if (this.OnConnected != null)
        {
            this.OnConnected(msg);
        }
    }

    private void onRoomInfo(Message msg)
    {
        if (msg.Param == null)
            return;
        
        // Room messages are deferred while the scene cannot take them; RunStackMessage replays
        // only the newest.
        if (!IsSceneReceivedMsg())
        {
            _roomMsgStack.Push(msg);
            return;
        }
        
        // A message handled directly makes any older deferred room_info obsolete.
        _roomMsgStack.Clear();
        this.UpdateRoomInfo(msg);
    }

    private void onRoomJoined(Room room)
    {
        this._isRoomjoined = true;
        if (this.OnRoomJoined != null)
        {
            this.OnRoomJoined(room);
        }
    }

    private void onRoomInfo(Room room)
    {
        if (this.OnRoomInfo != null)
        {
            this.OnRoomInfo(room);
        }
    }

    private void onPlayerJoined(Player player)
    {
        if (this.OnPlayerJoined != null)
        {
            this.OnPlayerJoined(player);
        }
    }

    private void onPlayerLeaved(Player player)
    {
        if (this.OnPlayerLeaved != null)
        {
            this.OnPlayerLeaved(player);
        }
    }

    private void onRoomHostChanged(Player host)
    {
        if (this.OnRoomHostChanged != null)
        {
            this.OnRoomHostChanged(host);
        }
    }

    private void onRoomStateChanged(STATUS status)
    {
        if (this.OnRoomStateChanged != null)
        {
            this.OnRoomStateChanged(status);
        }
    }

    private void onPublish(Message msg)
    {
        if (this.OnPublish != null)
        {
            this.OnPublish(msg);
        }
    }

    private void onRoomMove(Message msg)
    {
        // Suppresses the OnDisconnect callback for the disconnect expected to follow a room move.
        _isRoomMoving = true;
        if (this.OnRoomMove != null)
        {
            this.OnRoomMove(msg);
        }
    }

    private void onRoomError(Message msg)
    {
        // Uses the same deferral rule as onRoomInfo, but pushes onto the error stack.
        if (!IsSceneReceivedMsg())
        {
            _roomErrorMsgStack.Push(msg);
            return;
        }
        
        if (this.OnRoomError != null)
        {
            this.OnRoomError(msg);
        }
    }

    private void onDisconnect(Socket socket, Packet packet, params object[] args)
    {
        // The disconnect is not reported while a room move is under way, since onRoomMove set the
        // flag. It is always reported to a subscriber while still connecting.
        if (this.OnDisconnect != null && ((this._connection == CONNECTION.CONNECTED && !_isRoomMoving) || this._connection == CONNECTION.CONNECTING))
        {
            this.OnDisconnect();
        }

        // Subscribers are dropped after one disconnect, so a caller must subscribe again before
        // the next Connect to be notified.
        this.OnDisconnect = null;
        this._isRoomjoined = false;
        this._currentRoom = null;
        this._connection = CONNECTION.NONE;
        // Tears down the socket and manager, so a new Connect is needed to talk to the server
        // again.
        this.Close();
    }

    private void onError(Socket socket, Packet packet, params object[] args)
    {
        if (this.OnError != null)
        {
            if (args != null && args.Length > 0)
            {
                // Only the first argument is passed on, cast to the library's Error type; with no
                // arguments nothing is reported.
                this.OnError((Error) args[0]);
            }
        }
    }

    private void onSocketError(Message msg)
    {
    }

    public bool IsConnected()
    {
        return this._connection == CONNECTION.CONNECTED;
    }

    public CONNECTION GetConnectionState()
    {
        return this._connection;
    }

    /// <summary>
    /// Changes only the state flag; the socket and manager remain open.
    /// </summary>
    public void ConnectionStateNone()
    {
        this._connection = CONNECTION.NONE;
    }

    /// <summary>
    /// Safe to call repeatedly: the socket is disconnected each time, but the manager is closed
    /// only while it is still set.
    /// </summary>
    public void Close()
    {
        if (this._socket != null)
        {
            this._socket.Disconnect();
        }

        if (this._manager != null)
        {
            // Nulling the manager makes later calls skip this block; the next Connect creates a
            // new one.
            this._manager.Close();
            this._manager = null;
        }
    }

    public void Emit(EMIT emit, string encKey = null, IDictionary message = null)
    {
        string emitName = this.GetEmitName(emit);
        if (emitName == null)
        {
            Debug.LogError("NotEmitName:" + emit);
            return;
        }

        // Sending stops silently when there is no live local player or the ErrorManager reports
        // the network as unavailable.
        if (LocalPlayer == null || !LocalPlayer.IsAlive || Singleton<ErrorManager>.instance.IsNetwork() == false)
            return;

        if (_socket != null && IsConnected())
        {
            // Before a room is joined only ROOM_JOIN is sent; other events are dropped without a
            // log.
            if (_isRoomjoined || emit == EMIT.ROOM_JOIN)
            {
	            //メッセージのバイナリパック
                byte[] binary = MsgPacker.Pack(message);
	            //送信前のデータ暗号化
                if (encKey == null)
                {
                    // Without an explicit key the room key from JoinRoom is used, so room emits
                    // depend on JoinRoom having run.
                    encKey = _roomKey;
                }
                binary = SIONetwork.EncodeBinary(encKey, binary);
                _socket.Emit(emitName, binary);
            }
        }
    }

    private string GetEmitName(EMIT emit)
    {
        // Values at or past MAX have no event name; the order of the enum must match EMIT_NAME.
        if(emit < EMIT.MAX)
        {
            return EMIT_NAME[(int)emit];
        }
        return null;
    }

    public void Publish(IDictionary param)
    {
        // Every stored BestHTTP cookie is joined into one header-style string, e.g. cookies a and
        // b give "a; b", and each one's LastAccess is set to now.
        List<BestHTTP.Cookies.Cookie> cookieList = BestHTTP.Cookies.CookieJar.GetAll();
        if (cookieList != null && cookieList.Count > 0)
        {
            bool isFirst = true;
            string cookieParam = string.Empty;
            for (int i = 0; i < cookieList.Count; ++i)
            {
                BestHTTP.Cookies.Cookie cookie = cookieList[i];

                if (!isFirst)
                {
                    cookieParam += "; ";
                }
                else
                {
                    isFirst = false;
                }
                cookieParam += cookie.ToString();
                cookie.LastAccess = DateTime.UtcNow;
            }
            // IDictionary.Add throws if the caller's dictionary already has a "Cookie" key.
            param.Add("Cookie", cookieParam);
        }
        
        // Sent with the default room key, so it is delivered only after a room is joined.
        this.Emit(EMIT.PUBLISH, message:param);
    }
    
    public Room CurrentRoom
    {
        get { return _currentRoom; }
    }

    /// <summary>
    /// 操作者情報自体
    /// </summary>
    public Player LocalPlayer
    {
        get { return _localPlayer; }
    }

    /// <summary>
    /// WebServerへの送信バイナリの暗号化
    /// </summary>
    public static byte[] EncodeBinary(string aesKey, byte[] data)
    {
        // The key string is encoded as UTF-8 whatever encoding AesKey used to build it.
        byte[] key = System.Text.Encoding.UTF8.GetBytes(aesKey);
        byte[] encryptedData = ServerCryptFacade.Encrypt(data, key);
        return encryptedData;
    }

    /// <summary>
    /// WebServerからの返送バイナリのデコード
    /// </summary>
    public static byte[] DecodeToBinary(string decKey, byte[] data)
    {
        // Counterpart of EncodeBinary, used on the first attachment of incoming binary events.
        byte[] key = System.Text.Encoding.UTF8.GetBytes(decKey);
        byte[] decryptedData = ServerCryptFacade.Decrypt(data, key);
        return decryptedData;
    }

    /// <summary>
    /// Virtual so subclasses can supply a different key for the join request; by default it is the
    /// application key.
    /// </summary>
    protected virtual string GetEncKey()
    {
        return AesKey;
    }

    protected virtual string GetDecKey()
    {
        return AesKey;
    }

    private void AddOnEmitListener(Socket socket, string eventName, Action<Message> act)
    {
        socket.On(eventName, delegate(Socket _socket, Packet packet, object[] args)
        {
            IDictionary param = null;
            // Binary events are decrypted and unpacked from their first attachment; other events
            // take their first argument as a dictionary.
            if (packet.SocketIOEvent == SocketIOEventTypes.BinaryEvent)
            {
                if (packet.AttachmentCount > 0)
                {
                    byte[] binary = packet.Attachments[0];
                    // Room events are decrypted with the room key, while room_error uses
                    // GetDecKey, so error messages decode even without a stored room key.
                    string decKey = _roomKey;
                    if (eventName == "room_error")
                    {
                        decKey = GetDecKey();
                    }
                    binary = DecodeToBinary(decKey, binary);
                    // A payload that is not a dictionary after unpacking becomes a null Param
                    // rather than an exception.
                    param = MsgPacker.Unpack(binary) as IDictionary;
                }
            }
            else if (args != null && args.Length > 0)
            {
                // A non-dictionary argument also yields a null Param.
                param = args[0] as IDictionary;
            }
            // The handler is called even with a null Param, so each handler decides whether to
            // ignore empty messages.
            act(new Message(eventName, param));
        });
    }

    private void AddOnDisconnectListener(Socket socket, SocketIOCallback onDisconnect)
    {
        // Registered by event type rather than by name, with the library's raw callback signature.
        socket.On(BestHTTP.SocketIO.SocketIOEventTypes.Disconnect, onDisconnect);
    }

    private void AddOnErrorListener(Socket socket, SocketIOCallback onError)
    {
        socket.On(BestHTTP.SocketIO.SocketIOEventTypes.Error, onError);
    }
}

namespace SIO
{
    /// <summary>
    /// Marks a method with an optional byte id or name; the attribute only stores the value given
    /// to its constructor, and at most one may be applied per method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class RFC : Attribute
    {
        public byte id;
        public string name;

        public RFC()
        {
        }

        public RFC(byte rid)
        {
            this.id = rid;
        }

        public RFC(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Marks a method with a byte id; like RFC it only holds the value and allows one instance per
    /// method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class RCC : Attribute
    {
        public byte id;

        public RCC(byte rid)
        {
            this.id = rid;
        }
    }
}
