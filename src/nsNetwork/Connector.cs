/*
 * Keeps four shared connectors, one each for the game, rank, auth and PvP servers, and for each
 * one builds a table that maps an incoming packet type to its handler. Each static getter tags its
 * connector with a server kind and target byte, then rebuilds that table, so the handlers that can
 * run depend on which getter was called last. Handlers read an answer code with ReadPacket and, on
 * failure, record the reason and disconnect the game connector held by networkMain. Login runs in
 * a chain: an auth connect answer triggers SendAuthLogin, and a successful auth login answer opens
 * the game-server connection. Senders build a packet with WritePacket and pass one byte more than
 * the returned index to DoSend.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;


namespace nsNetwork
{
	public partial class Connector{
		public const byte GC_PROTOCOL_VERSION = 0x01;  

		/// <summary>
		/// These four statics are created at type load and reused, so every getter call returns the
		/// same object for its server.
		/// </summary>
		private static Connector single = new Connector();
		private static Connector RankConnector = new Connector();
		private static Connector AuthConnector = new Connector();
        private static Connector PvpConnector = new Connector();

        const int READ_BUFFER_SIZE = 1024;
		const int SEND_BUFFER_SIZE = 128;
		const int SEND_RECEIPT_BUFFER_SIZE = 1024;
		/// <summary>
		/// This is 128 * 480 = 61440 bytes.
		/// </summary>
		const int SEND_HUGE_BUFFER_SIZE = (SEND_BUFFER_SIZE*480);
		const int FORCE_DISCONNECT_SECOND = 40;
		
		private TcpClient client;

		/// <summary>
		/// Starts at the Unix epoch, so the first comparison against it sees an old send time.
		/// </summary>
		private DateTime latestSendTime = new DateTime(1970,1,1,0,0,0,0);

		/// <summary>
		/// This buffer and offset are fixed at SEND_BUFFER_SIZE (128 bytes), separate from the
		/// per-call buffers the senders allocate.
		/// </summary>
		private byte[] ReConnectSendBuffer = new byte[SEND_BUFFER_SIZE];
		private short ReConnectOffset = 0;

		private int readSize = 0;
		private byte[] readBuffer = new byte[READ_BUFFER_SIZE];

		private long pingTime = 0;
		public string res = "";
		public string strPing = "";
		private string strDeBugLog = "";

		private string strSaveReceipt = "";
		
		public string my_ip = "";

		public byte btTargetServer = 0;
		
		//flag
		public bool isConnect = false;	
		private bool isReconnect = false;
		private bool isDisconnect = false;
		/// <summary>
		/// The default connect_size matches none of the branches in SetRecvProc. Until a getter
		/// sets a real server kind, only the ping handlers (1, 10, 11) get registered.
		/// </summary>
		public ConnectServer connectServer = ConnectServer.connect_size;

		//packets
		private Queue qRecvPaket = new Queue(1024);
		/// <summary>
		/// Indexed directly by packet type, with 0xffff = 65535 slots (0 to 65534). isRecvProcs is
		/// the parallel flag array that marks which slots are registered.
		/// </summary>
		public ProcessCommand[] RecvProcs = new ProcessCommand[0xffff];
		public bool[] isRecvProcs = new bool[0xffff];

		public int gameSvrPingInterval = 5000;
		public int etcSvrPingInterval = 2000;
		
		public bool isApplicateionQuit = false;
		public bool isFirstLogin = true;

		public bool isUIButtonConnect = false;
		
		public bool onlyConnect = false;

		public bool isPingPause = false;
		public bool isSendPing = false;
		public bool isSendSingleRetry = false;

		public bool isDirectSendGiftStorage = false;
		public int giftAllRecvCount = 0;
		public bool isGiftAllRecv = false;

		public bool isSendSingleEnd = false;
		/// <summary>
		/// These values are stored on the instance next to isSendSingleEnd, one field per result
		/// value, so they stay available after the call that filled them.
		/// </summary>
		private byte SAVE_isClear = 0;
		private int SAVE_score = 0;
		private int SAVE_maxCombo = 0;
		private int SAVE_sumDouble = 0;
		private int SAVE_curHp = 0;
		private int SAVE_maxHp = 0;
		private int SAVE_killMonster = 0;
		private int SAVE_playTime = 0;
	
		public bool isSendTowerRetry = false;
		private short SAVE_TOWER_RETRY_towerId = 0;
		private int SAVE_TOWER_RETRY_statTowerFloor = 0;
		private short SAVE_TOWER_RETRY_retryCount = 0;
		private bool SAVE_TOWER_RETRY_isUseItemSlot4 = false;
		private bool SAVE_TOWER_RETRY_isUseItemSlot5 = false;
		private bool SAVE_TOWER_RETRY_isUseItemSlot6 = false;
		private int SAVE_TOWER_RETRY_retryScore = 0;
		private int SAVE_TOWER_RETRY_retryKillMonsterCount = 0;
		private short SAVE_TOWER_RETRY_retryMonsterId = 0;
		private int SAVE_TOWER_RETRY_retryMonsterHp = 0;
		private long SAVE_TOWER_RETRY_retryPlayTime = 0;
		/// <summary>
		/// Starts at tower_size, the same kind of out-of-range default that connectServer uses.
		/// </summary>
		private MakeTower.towerType SAVE_TOWER_RETRY__type = MakeTower.towerType.tower_size;

		public bool isSendTowerEnd = false;
		private byte SAVE_TOWER_isClear = 0;
		private int SAVE_TOWER_score = 0;
		private int SAVE_TOWER_maxCombo = 0;
		private int SAVE_TOWER_sumDouble = 0;
		private int SAVE_TOWER_curHp = 0;
		private int SAVE_TOWER_maxHp = 0;
		private int SAVE_TOWER_killMonster = 0;
		private short SAVE_TOWER_fixedPuzzleIndex = 0;
		private int SAVE_TOWER_currentFloor = 0;
		private long SAVE_TOWER_playTime = 0;
		/// <summary>
		/// Each of these four arrays holds three entries, one per character slot.
		/// </summary>
		private short[] SAVE_TOWER_characterSlot = new short[3];
		private int[] SAVE_TOWER_characterExp = new int[3];
		private short[] SAVE_TOWER_characterMaxLevel = new short[3];
		private short[] SAVE_TOWER_characterSkillLevel = new short[3];

		private byte _friendLoadPage = 0;
		private string _friendSearchNickName = "";
		
		private FriendInfo.CATEGORY_FRIEND_LIST _lastFriendListRequest = FriendInfo.CATEGORY_FRIEND_LIST.CATEGORY_FRIEND_MAX;


		
		private int pvpMatchFriendTryUID = 0;
		private byte pvpMatchFriendTryPartyId = 0;
		private bool isPvpMatchFriendTry = false;
		
		private string pvpMatchNicknameTryNickname = "";
		private byte pvpMatchNicknameTryPartyId = 0;
		private bool isPvpMatchNicknameTry = false;
		
		public bool isReConnectData = false;

		public bool isLoadServerInitFlag = false;
		public int nLoadInitDataNumber = 0;
		
		/// <summary>
		/// These flags and counters are static, so all four connectors share one copy. The fields
		/// above are separate for each connector.
		/// </summary>
		public static bool isLoadGameServer = false;
		public static int nLoadGameServerNumber = 0;
		public static bool isLoadGameServerForFriend = false;
		public static bool isLoadTowerData = false;
		public static int nLoadTowerDataNumber = 0;
		public static bool isLoadPvpData = false;
		public static int nLoadPvpDataNumber = 0;
		private System.Timers.Timer fpsTimer = null;
		public bool initPing = false;
		public bool isTimeout = false;
		public bool isAlreadyLogin = false;
		
		private bool isConnectEnd = false;
		
		// communication
		private int nPort;
		private string strIp = "";
		private int reconnectCount;	
		
		public bool isPing = true;
		/// <summary>
		/// The queue is created empty by its field initializer, so clearing it here leaves it
		/// empty.
		/// </summary>
		public Connector(){
			qRecvPaket.Clear();
		}
		
		public void SetClient(TcpClient _client){
			client = _client;
		}
		
		public TcpClient GetClient(){
			return client;
		}
		
		public string GetClientIp(){
			// Returns the local end of the socket, not the server address. It needs a connected
			// client; if SetClient was never called, client is null and the call throws.
			return ((IPEndPoint)client.Client.LocalEndPoint).Address.ToString();
		}
		
		public void SetPingTime(long _time){
			pingTime = _time;
		}
		
		public long GetPingTime(){
			return pingTime;
		}
		
		public void SetDebugLog(string _strDebugLog){
			strDeBugLog = _strDebugLog;
		}
		
		public string GetDebugLog(){
			return strDeBugLog;
		}
		
		public void SetIsReconnect(bool _isReconnect){
			isReconnect=_isReconnect;
		}
		
		public bool GetIsReconnect(){
			return isReconnect;
		}
		
		public void SetIsDisconnect(bool _isDisconnect){
			isDisconnect=_isDisconnect;
		}
		
		public bool GetIsDisconnect(){
			return isDisconnect;
		}
		
		/// <summary>
		/// Each call sets the server kind before rebuilding the handler table, because SetRecvProc
		/// picks its branch from connectServer. Calling this repeatedly clears and re-registers the
		/// same set every time.
		/// </summary>
		public static Connector GetInstance(){
			single.connectServer = ConnectServer.connect_gameServer;
			single.btTargetServer = 1;
			
			single.SetRecvProc();
			
			return single;
		}

		/// <summary>
		/// The same pattern applies here, with target byte 2 and the rank-server handler set.
		/// </summary>
		public static Connector GetRankInstance(){
			RankConnector.connectServer = ConnectServer.connect_rankServer;
			RankConnector.btTargetServer = 2;
			
			RankConnector.SetRecvProc();
			
			return RankConnector;
		}

		public static Connector GetAuthInstance(){
			AuthConnector.connectServer = ConnectServer.connect_authServer;
			AuthConnector.btTargetServer = 3;
			
			AuthConnector.SetRecvProc();
			
			return AuthConnector;
		}
		
		public static Connector GetPvpInstance(){
			PvpConnector.connectServer = ConnectServer.connect_pvpServer;
			PvpConnector.btTargetServer = 4;
			
			PvpConnector.SetRecvProc();
			
			return PvpConnector;
		}


		public Queue GetRecvPacket(){
			return qRecvPaket;
		}

		
		/// <summary>
		/// Overwrites any handler already in that slot and marks the slot as registered. A packet
		/// type of 65535 is past the end of both arrays.
		/// </summary>
		public void SetRecvProc(ushort packetType, ProcessCommand proc)
		{
			RecvProcs[packetType] = proc;
			isRecvProcs[packetType] = true;
		}
		
		/// <summary>
		/// Only the flags are cleared, not the delegates. A handler left over from an earlier
		/// registration stays in RecvProcs but is marked unregistered until it is set again.
		/// </summary>
		public void SetRecvProc()
		{
			for(int i = 0; i < 0xffff; i++){
				isRecvProcs[i] = false;
			}

			// Ping, pause and resume (1, 10, 11) are registered for every server kind before the
			// per-server branch.
			SetRecvProc(10, RecvPingPause);
			SetRecvProc(11, RecvPingResume);
			SetRecvProc(1, RecvPing);

			if(connectServer == ConnectServer.connect_gameServer){
				
				//Common Data
				SetRecvProc(3,RecvNotify);
				SetRecvProc(408,RecvNotifyRenewal);
				
				//user
				SetRecvProc(4,RecvConnect);
				SetRecvProc(5,RecvLogin);
				SetRecvProc(6,RecvDisconnect);
				SetRecvProc(7,RecvIntegrationkakaoSuccess);
				
				//form Auth server
				SetRecvProc(8,RecvLogin);
				SetRecvProc(9,RecvLoginMemberLeave);
				
				// Load Recv
				SetRecvProc(102,RecvMyInfo);
				SetRecvProc(103,RecvUserNormalStorage);
				SetRecvProc(104,RecvUserGiftStorage);
				SetRecvProc(105,RecvUserCharacterInfo);
				SetRecvProc(106,RecvMultiApGet);
				SetRecvProc(107,RecvMyTutorial);
				SetRecvProc(108,RecvMyCheatKey);
				SetRecvProc(109,RecvMyUserName);
				SetRecvProc(110,RecvMyBanner);
				SetRecvProc(111,RecvMyOptionGet);
				SetRecvProc(112,RecvMyOptionChange);
				SetRecvProc(113,RecvMyInvitationKakao);
				SetRecvProc(115,RecvMoneyGet);
				SetRecvProc(114,RecvMyPartyInfo);
				SetRecvProc(116,RecvRegisterDataTransfer);
				SetRecvProc(117,RecvRequestDataTransfer);
				SetRecvProc(118,RecvMyBirthDate);
				SetRecvProc(120,RecvGetWebReward);
				
				//single
				SetRecvProc(123,RecvSingleStart);
				SetRecvProc(124,RecvSingleEnd);
				SetRecvProc(125,RecvSingleRetry);
				
				//PVP
				SetRecvProc(144,RecvPvpMatch);
				SetRecvProc(145,RecvPvpReady);
				SetRecvProc(146,RecvPvpSet);
				SetRecvProc(147,RecvPvpGo);
				SetRecvProc(148,RecvPvpGame);
				SetRecvProc(149,RecvPvpEnd);
				SetRecvProc(150,RecvPvpPrevEnd);
				SetRecvProc(151,RecvPvpMatchAI);			
				SetRecvProc(152,RecvPvpLeave);
				
				//pvp friend
				SetRecvProc(153,RecvPvpMatchFriendResp);
				SetRecvProc(154,RecvPvpMatchFriend);
				SetRecvProc(155,RecvPvpMatchFriendAccept);
				SetRecvProc(156,RecvPvpMatchFriendRejectResp);
				SetRecvProc(157,RecvPvpMatchFriendReject);
				
				SetRecvProc(158,RecvPvpMatchNicknameResp);
				SetRecvProc(159,RecvPvpMatchNickname);
				SetRecvProc(160,RecvPvpMatchNicknameAccept);
				SetRecvProc(161,RecvPvpMatchNicknameRejectResp);
				SetRecvProc(162,RecvPvpMatchNicknameReject);
				
				//friend
				SetRecvProc(166,RecvFriendRequest);
				SetRecvProc(167,RecvFriendAccept);
				SetRecvProc(168,RecvFriendBlock);
				SetRecvProc(169,RecvFriendUnblock);
				SetRecvProc(170,RecvFriendInfo);
				SetRecvProc(171,RecvFriendList);
				
				//AP
				SetRecvProc(187,RecvSingleAPSend);
				SetRecvProc(188,RecvSingleAPRequest);
				SetRecvProc(190,RecvReplySingleAPSend);
				SetRecvProc(191,RecvSingleAPRecv);
				
				//gift
				SetRecvProc(192,RecvGift);
				SetRecvProc(193,RecvSellScroll);
				
				//character
				SetRecvProc(207,RecvChangeParty);
				SetRecvProc(211,RecvEnchantCharacter);
				SetRecvProc(213,RecvCharacterActiveParty);
				SetRecvProc(212,RecvCharacterPartyExtend);
				SetRecvProc(210,RecvCharacterSell);
				SetRecvProc(214,RecvCharacterInventoryExtend);
				
				//lobby
				SetRecvProc(228,RecvStageOpenHidden);
				SetRecvProc(229,RecvStageOpenHiddenGet);
				SetRecvProc(230,RecvStageOpenGate);
				SetRecvProc(231,RecvStageOpenGet);
				SetRecvProc(232,RecvStageOpenGateCash);
				
				//reward
				SetRecvProc(248,RecvReward);
				SetRecvProc(249,RecvRewardCoupon);
				SetRecvProc(250,RecvRewardSystem);
				SetRecvProc(251,RecvRewardInvitationKakao);
				
				//buy
				SetRecvProc(270,RecvUseItem);
				SetRecvProc(271,RecvBuyItem);
				SetRecvProc(272,RecvBuyMedalShop);

				//IAP ReceiptValidation 
				SetRecvProc(291, RecvIOSBillingReceiptValidation);
				SetRecvProc(302, RecvAndroidBillingReceiptValidation);
				SetRecvProc(303, RecvGetIAPVerifyKey);

				//gacha
				SetRecvProc(313,RecvGachaCharacter);
				SetRecvProc(314,RecvNGachaCharacter);
				SetRecvProc(315,RecvGetGachaList);

				SetRecvProc(119,RecvGetDailyRewardList);
				
				SetRecvProc(334,RecvTowerStart);
				SetRecvProc(335,RecvTowerEnd);
				SetRecvProc(355,RecvSkillValidation);
				
				// The rank queries are also accepted on the game connection under 366–372, using
				// the same handlers that the rank server registers under 603–609.
				SetRecvProc(366,RecvRankMyTowerInfoGet);
				SetRecvProc(369,RecvRankTowerOwnerInfoGet);
				SetRecvProc(367,RecvRankTowerUserGet);
				SetRecvProc(368,RecvRankOccupyTowerGet);
				SetRecvProc(370,RecvRankMyPvpInfoGet);
				SetRecvProc(371,RecvRankEveryOnePvpInfoGet);
				SetRecvProc(372,RecvRankEveryOnePvpAccumInfoGet);
				
				//collection
				SetRecvProc(387,RecvCollectionGet);
				SetRecvProc(388,RecvCollectionReward);
				
				//Smart Invitation
				SetRecvProc(398,RecvLobbyPvpEnter);
				SetRecvProc(399,RecvLobbyTowerEnter);
				
				// quiesce
				SetRecvProc(410,RecvQuiesceAdd);
				SetRecvProc(411,RecvQuiesceDelete);
				SetRecvProc(412,RecvQuiesceList);
				
				SetRecvProc(421,RecvEventBoost);
				
			}else if(connectServer == ConnectServer.connect_rankServer){
				SetRecvProc(503,RecvRankConnect);
				
				SetRecvProc(603,RecvRankMyTowerInfoGet);
				SetRecvProc(606,RecvRankTowerOwnerInfoGet);
				SetRecvProc(604,RecvRankTowerUserGet);
				SetRecvProc(605,RecvRankOccupyTowerGet);
				SetRecvProc(607,RecvRankMyPvpInfoGet);
				SetRecvProc(608,RecvRankEveryOnePvpInfoGet);
				SetRecvProc(609,RecvRankEveryOnePvpAccumInfoGet);
			}else if(connectServer == ConnectServer.connect_authServer){
				SetRecvProc(804,RecvAuthConnect);
				SetRecvProc(805,RecvAuthLogin);
				SetRecvProc(807,RecvAuthIntegrationkakaoSuccess);
				//form Auth server
				SetRecvProc(808,RecvAuthLogin);
				SetRecvProc(809,RecvLoginMemberLeave);
				SetRecvProc(810,RecvRequestDataTransfer);
			}else if(connectServer == ConnectServer.connect_pvpServer){
				SetRecvProc(1005,RecvPvpConnect);

				// PlayerInfo
				SetRecvProc(1104, RecvPvpMyInfoGet);
				// On the PvP connection, type 106 keeps the same number it uses on the game
				// server, unlike the other PvP packets, which are moved into the 1100 range.
				SetRecvProc(106, RecvMultiApGet);
				
				SetRecvProc(1105,RecvPvpMatch);
				SetRecvProc(1106,RecvPvpReady);
				SetRecvProc(1107,RecvPvpSet);
				SetRecvProc(1108,RecvPvpGo);
				SetRecvProc(1109,RecvPvpGame);
				SetRecvProc(1110,RecvPvpEnd);
				SetRecvProc(1111,RecvPvpPrevEnd);
				SetRecvProc(1112,RecvPvpMatchAI);			
				SetRecvProc(1113,RecvPvpLeave);
				
				SetRecvProc(1114,RecvPvpMatchFriendResp);
				SetRecvProc(1115,RecvPvpMatchFriend);
				SetRecvProc(1116,RecvPvpMatchFriendAccept);
				SetRecvProc(1117,RecvPvpMatchFriendRejectResp);
				SetRecvProc(1118,RecvPvpMatchFriendReject);
				
				SetRecvProc(1119,RecvPvpMatchNicknameResp);
				SetRecvProc(1120,RecvPvpMatchNickname);
				SetRecvProc(1121,RecvPvpMatchNicknameAccept);
				SetRecvProc(1122,RecvPvpMatchNicknameRejectResp);
				SetRecvProc(1123,RecvPvpMatchNicknameReject);

			}
		}
		
		/// <summary>
		/// Shows the waiting screen under the given name. Paired with Recv, which hides it.
		/// </summary>
		private void Send(string name){
			WaitingScreen.LoadData(name);
		}
		
		/// <summary>
		/// Always passes an empty string, whatever name is given, so any Recv call hides the
		/// waiting screen.
		/// </summary>
		private void Recv(string name){
			WaitingScreen.LoadData("");
		}

		/// <summary>
		/// Handles the PvP server's connect answer. The only payload is one int answer code.
		/// </summary>
		public void RecvPvpConnect(byte[] packetData)
		{
			MyDebug.Log(">>> [RecvPvpConnect]");
			int nReadSize = 0;
			int nWriteIndex = 0;

			int _nAnswer = 0;
			// The slot is pre-filled with an int so ReadPacket fills it with the decoded value for
			// the "d" field.
			object[]sendObjects = new object[]{_nAnswer};
			
			nReadSize = ReadPacket(packetData, nReadSize, "d", ref sendObjects);
			
			if((int)sendObjects[0] != (int)ANSWER.ANS_OK)
			{
				Debug.LogError("RecvPvpConnect Error : " + (int)sendObjects[0]);
				if(null != ManageScript.instance){
					ManageScript.instance.disconnectReason = (ANSWER)(int)sendObjects[0];
				}
				// The disconnect goes to networkMain's net (game) connector, not to this PvP
				// connector.
				networkMain.Instance.net.fnDisconnect(false);
				return;
			}
			
			// On ANS_OK, the PvP data load starts.
			loadPvpServerData();
		}
		
		public void SendPvpMyInfoGet()
		{
			int nWriteIndex = 0;
			byte[] pWriteBuffer = new byte[SEND_BUFFER_SIZE];
			
			// An empty format string writes only the header for packet type 1104. No connection
			// check is made before sending.
			nWriteIndex = WritePacket(pWriteBuffer, nWriteIndex, 1104, "");
			
			// The length passed is one more than the index WritePacket returns. For example, a
			// returned index of 5 sends 6 bytes.
			DoSend(pWriteBuffer, (ushort)(nWriteIndex+1));			
		}

		/// <summary>
		/// If the connector is not connected, the method returns without sending or showing
		/// anything. The answer is handled by RecvNotifyRenewal, which is also registered as 408.
		/// </summary>
		public void SendRequestNotice(int nIndex)
		{
			if(!isConnect)
			{
				MyDebug.Log("SendRequestNotice() isConnect False");
				return;
			}
			int nWriteIndex = 0;

			byte[] pWriteBuffer = new byte[SEND_BUFFER_SIZE];
			nWriteIndex = WritePacket(pWriteBuffer, nWriteIndex, 408, "d", nIndex);

			DoSend(pWriteBuffer, (ushort)(nWriteIndex+1));
		}
		
		/// <summary>
		/// This uses the same answer check and failure path as RecvPvpConnect. On success it also
		/// calls loadPvpServerData.
		/// </summary>
		public void RecvPvpMyInfoGet(byte[] packetData)
		{
			MyDebug.Log("RecvPvpMyInfoGet");
			int nReadSize = 0;
			int nWriteIndex = 0;
			
			int _nAnswer = 0;
			object[]sendObjects = new object[]{_nAnswer};
			
			nReadSize = ReadPacket(packetData, nReadSize, "d", ref sendObjects);
			
			if((int)sendObjects[0] != (int)ANSWER.ANS_OK)
			{
				Debug.LogError("RecvPvpMyInfoGet Error : " + (int)sendObjects[0]);
				if(null != ManageScript.instance){
					ManageScript.instance.disconnectReason = (ANSWER)(int)sendObjects[0];
				}
				networkMain.Instance.net.fnDisconnect(false);
				return;
			}

			loadPvpServerData();
		}
		
		/// <summary>
		/// Handles the auth server's connect answer and decides whether to follow it with a login
		/// request.
		/// </summary>
		public void RecvAuthConnect(byte[] packetData)
		{
			MyDebug.Log(">>> [RecvAuthConnect]");
			int nReadSize = 0;
			int nWriteIndex = 0;
			
			int _nAnswer = 0;
			object[]sendObjects = new object[]{_nAnswer};

			nReadSize = ReadPacket(packetData, nReadSize, "d", ref sendObjects);
			
			if((int)sendObjects[0] != (int)ANSWER.ANS_OK)
			{
				Debug.LogError("RecvAuthConnect Error : " + (int)sendObjects[0]);
				if(null != ManageScript.instance){
					ManageScript.instance.disconnectReason = (ANSWER)(int)sendObjects[0];
				}
				networkMain.Instance.net.fnDisconnect(false);
				return;
			}
			
			// A connect-only request clears onlyConnect on both the auth and game connectors, then
			// stops without logging in.
			if(onlyConnect){
				networkMain.Instance.auth_net.onlyConnect = false;
				networkMain.Instance.net.onlyConnect = false;
				return;
			}
			
			// A login is sent after a reconnect, when the game connector has already logged in
			// once, or on a first login that the UI button started. If neither is true, nothing is
			// sent.
			if(!networkMain.Instance.net.isFirstLogin){
				networkMain.Instance.auth_net.SendAuthLogin(networkMain.Instance.strUserKey);
			}else if(networkMain.Instance.net.isUIButtonConnect){
			//first login
				networkMain.Instance.net.isUIButtonConnect = false;
				networkMain.Instance.auth_net.SendAuthLogin(networkMain.Instance.strUserKey);
			}
		}

		/// <summary>
		/// Builds the auth login request, packet 805. When the connector is not connected it only
		/// logs and still continues; it returns early only when the connector is not the auth one.
		/// </summary>
		public void SendAuthLogin(string strUserKey)
		{
			MyDebug.Log(">>> Send Auth login");
			if(!isConnect)
			{
				MyDebug.Log("SendAuthLogin() isConnect False");
			}
			
			if(connectServer != ConnectServer.connect_authServer){
				MyDebug.Log("SendAuthLogin() abnormal state - " + connectServer);
				return;
			}
			
			// In the title scene, an IAP popup is shown and given a PopupIAP component before the
			// request is sent.
			if(ManageScript.MyInformation.typeScene == eSceneType.title){
				GameObject gOb = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IAP, Define.POPUPANIMATION.Popup_None);

				if( null != gOb )
				{
					gOb.AddComponent<PopupIAP>();
				}
			}
			
			int nWriteIndex = 0;
			
			// Uses the larger 1024-byte buffer instead of the 128-byte default.
			byte[] pWriteBuffer = new byte[SEND_RECEIPT_BUFFER_SIZE];
			
			short MacAddress = 0;
			string UDID = "";
			
			char[] delimiter = new char[]{'.'};
			// strVersion must have at least three dot-separated numeric parts. For example,
			// "1.2.3" gives 1, 2 and 3. With fewer parts the indexing throws, and non-numeric
			// parts make Convert.ToInt32 throw.
			string[] _strVersion = networkMain.Instance.strVersion.Split(delimiter);
			
			int _conVersion = System.Convert.ToInt32(_strVersion[0]);
			int _subVersion = System.Convert.ToInt32(_strVersion[1]);
			int _revVersion = System.Convert.ToInt32(_strVersion[2]);
			
			// MacAddress is fixed at 0, so this branch is always taken.
			if (MacAddress == 0)
			{
				// The "wssddd" fields line up with the arguments: the short MacAddress, the user
				// key, UDID, then the three version ints.
				nWriteIndex += WriteReceiptPacket(pWriteBuffer, nWriteIndex, 805, "wssddd", MacAddress, strUserKey, UDID, _conVersion, _subVersion, _revVersion );
			}

			DoSend(pWriteBuffer, (short)(nWriteIndex + 1));
		}
		
		/// <summary>
		/// The fields must be read in the same order the server writes them, because each
		/// ReadPacket call continues from the offset the previous call returned.
		/// </summary>
		public void RecvAuthLogin(byte[] packetData)
		{
			int nWriteIndex = 0;
			
			int _nAnswer = 0;
			object[] sendObjects = new object[]{_nAnswer};
			
			//recv answer
			nWriteIndex = ReadPacket(packetData, nWriteIndex, "d", ref sendObjects);
			_nAnswer = (int)sendObjects[0];
			
			// A member-leave answer opens a confirmation popup instead of disconnecting. Its
			// buttons call the networkMain methods named here by string.
			if(ANSWER.ANS_ERR_MEMBER_LEAVE.Equals((ANSWER)_nAnswer))
			{
				if(null != ManageScript.instance.TopPopUpObject ){
					GameObject.Destroy(ManageScript.instance.TopPopUpObject);
				}
				
				ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
				TopPopUpSimple _topPopUpSimple = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
				_topPopUpSimple.setMainString(6280);
				_topPopUpSimple.setDescriptionString(9828);
				_topPopUpSimple.setOkString(6139);
				_topPopUpSimple.setCancelString(6140);
				
				_topPopUpSimple.popupType = MakeTopPopUp.ePopUpType.popup_ok_cancel;
				_topPopUpSimple.scriptToInvoke = networkMain.Instance;
				_topPopUpSimple.OKmethodToInvoke = "OnRecvLoginMemberLeaveCancel";
				// The method names are resolved by string on scriptToInvoke, so renaming those
				// networkMain methods breaks these buttons.
				_topPopUpSimple.CancelmethodToInvoke = "OnRecvLoginMemberLeaveOk";
				
				_topPopUpSimple.showTopPopUp();
				
				return;
			}

			// Any answer that is neither ANS_OK nor member-leave records the reason and
			// disconnects the game connector.
			if(!ANSWER.ANS_OK.Equals((ANSWER)_nAnswer))
			{
				Debug.LogError("RecvAuthLogin Error : " + (int)sendObjects[0]);
				if(null != ManageScript.instance){
					ManageScript.instance.disconnectReason = (ANSWER)(int)sendObjects[0];
				}
				networkMain.Instance.net.fnDisconnect(false);
				return;
			}
			
			// This is set on the game connector. After this, RecvAuthConnect sends the login
			// automatically on later auth connects.
			networkMain.Instance.net.isFirstLogin = false;

			//first login success
			//recv mydata
			int m_nUserID = 0;
			string m_strUserKey = "";
			int _nAccountLevel = 0;
			
			object[] _sendObjects = new object[]{m_nUserID, m_strUserKey, _nAccountLevel};
			
			// After the answer code, the payload holds the numeric user id, the user key and the
			// account level, which is cast to eAccountLevel.
			nWriteIndex = ReadPacket(packetData, nWriteIndex, "dsd", ref _sendObjects);
			int sendCount = 0;
			
			m_nUserID = (int)_sendObjects[sendCount++];
			m_strUserKey = (string)_sendObjects[sendCount++];
			_nAccountLevel = (int)_sendObjects[sendCount++];
			
			ManageScript.MyInformation.myInfo._m_User.m_nUserId = m_nUserID;
			ManageScript.MyInformation.myInfo._m_User.m_strUserKey = m_strUserKey;
			ManageScript.MyInformation.accountLevel = (eAccountLevel)_nAccountLevel;
			
			string _strAccessToken = "";
			object[] _sendObjectsString = new object[]{_strAccessToken};
			
			// The access token comes next as its own string field.
			nWriteIndex = ReadPacket(packetData, nWriteIndex, "s", ref _sendObjectsString);
			sendCount = 0;
			_strAccessToken = (string)_sendObjectsString[sendCount++];
			
			ManageScript.MyInformation.accessToken = _strAccessToken;

			MyDebug.Log("RecvLogin() - AccessToken received");
			
			string _strUserId = "";
			object[] _strSendObjects = new object[]{_strUserId};
			
			// The string user id follows the token. It is stored apart from the numeric id read
			// above.
			nWriteIndex = ReadPacket(packetData, nWriteIndex, "s", ref _strSendObjects);
			
			_strUserId = (string)_strSendObjects[0];
			
			ManageScript.MyInformation.strUserId = _strUserId;
			
			MyDebug.Log("UserID Login Success" + ManageScript.MyInformation.myInfo._m_User.m_nUserId);

			MyDebug.Log("UserID Login Success");

			//login to real game server
			networkMain.Instance.net.fnConnect(networkMain.Instance.ip, networkMain.Instance.port);
		}

		/// <summary>
		/// Sends packet 807 on the auth connector and shows the waiting screen until the answer
		/// arrives. When the connector is not connected it only logs; it returns early only on a
		/// connector that is not the auth one.
		/// </summary>
		public void SendAuthIntegrationkakao(string strUserKey)
		{
			MyDebug.Log(">>> SendAuthIntegrationkakao");

			if(!isConnect)
			{
				MyDebug.Log("SendAuthIntegrationkakao() isConnect False");
			}
			
			if(connectServer != ConnectServer.connect_authServer){
				MyDebug.Log("SendAuthIntegrationkakao() abnormal state - " + connectServer);
				return;
			}
			

			Send("Wait");
			
			int nWriteIndex = 0;
			
			byte[] pWriteBuffer = new byte[SEND_BUFFER_SIZE];
			
			// The packet type is 807 from the auth range, as it goes out over the auth connection;
			// the answer comes back as 807.
			nWriteIndex = WritePacket(pWriteBuffer, nWriteIndex, 807, "s", strUserKey );
		
			DoSend(pWriteBuffer, (short)(nWriteIndex + 1));
		}
		
		/// <summary>
		/// The answer to the 807 request arrives on the auth connector as packet 807.
		/// </summary>
		public void RecvAuthIntegrationkakaoSuccess(byte[] packetData)
		{
			int nWriteIndex = 0;
			
			int _nAnswer = 0;
			object[] sendObjects = new object[]{_nAnswer};
			
			//recv answer
			nWriteIndex = ReadPacket(packetData, nWriteIndex, "d", ref sendObjects);
			_nAnswer = (int)sendObjects[0];
			
			// On failure the error is logged and the waiting screen set by the request is hidden.
			if(!ANSWER.ANS_OK.Equals((ANSWER)_nAnswer))
			{
				Debug.LogError("RecvAuthIntegrationkakaoSuccess Error : " + _nAnswer);
				Recv("Wait");
				return;
			}
			
			// On success the scene changes to "openning" directly. The waiting screen is hidden
			// only on the failure path above.
			ManageScript.ChangeScene("openning");

		}		
		
		/// <summary>
		/// Sends packet 214 with no payload and shows the waiting screen. The answer is registered
		/// on the game connector as RecvCharacterInventoryExtend. No connection check is made
		/// before sending.
		/// </summary>
		public void SendCharacterInventoryExtend()
		{
			MyDebug.Log("SendCharacterInventoryExtend");
			Send("Wait");
			
			int nWriteIndex = 0;
			
			byte[] pWriteBuffer = new byte[SEND_BUFFER_SIZE];
			
			nWriteIndex = WritePacket(pWriteBuffer, nWriteIndex, 214, "");
			
			DoSend(pWriteBuffer, (short)(nWriteIndex + 1));
		}
	}
}
