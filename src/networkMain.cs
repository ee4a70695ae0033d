/*
 * Owns the four server connectors (game, rank, auth, pvp) and drives them from Unity's per-frame
 * Update. Each frame it handles connection-end, disconnect and reconnect requests for every
 * connector, sends periodic pings and drops a connector whose ping reply is 8 seconds overdue,
 * then drains each connector's receive queue into its registered packet handlers. The single
 * instance is created lazily by Instance and survives scene loads; quitting the application
 * disconnects every connected connector. The remaining public methods are callbacks for message
 * boxes and popups that react to server replies.
 */
using System;
using UnityEngine;
using nsNetwork;

[ExecuteInEditMode]
public class networkMain : MonoBehaviour
{
	/// <summary>
	/// Filled once, on the first Update that finds it empty, from Application.internetReachability.
	/// Because it is static and only written while empty, later changes in reachability are not
	/// reflected.
	/// </summary>
	public static string strNetworkReachability = string.Empty;
	public int packetNo = 0;
	private bool isBlocked = false;
	
	/// <summary>
	/// Each component instance takes its connectors from the Connector factory methods when it is
	/// constructed; all routing in this class goes through these four fields.
	/// </summary>
	public nsNetwork.Connector net = nsNetwork.Connector.GetInstance ();
	public nsNetwork.Connector rank_net = nsNetwork.Connector.GetRankInstance ();
	public nsNetwork.Connector auth_net = nsNetwork.Connector.GetAuthInstance ();
	public nsNetwork.Connector pvp_net = nsNetwork.Connector.GetPvpInstance ();
	
	public string strUserKey = "31680072";
	public string strUserKey_forGUI = "31680072";

	public string strVersion = "1.00.0";
	
	public string ip = "192.168.0.2";
	public string ip_aws = "game-server.example";
	public string ip_daeho = "192.168.0.2";
	public string ip_rion = "192.168.0.41";
	public string ip_jisu = "192.168.0.17";
	public string ip_daeho_mac = "10.211.55.3";
	public string ip_rion_mac = "10.211.55.4";
	public string ip_rion_home = "home-dev.example";
	public int port = 20004;
	public string rank_ip = "172.20.20.29";
	public int rank_port = 20002;
	public string auth_ip =  "172.20.20.29";
	public int auth_port =  20001;
	public string pvp_ip = "172.20.20.29";
	public int pvp_port = 20003;
	
	/// <summary>
	/// One-shot request flag, checked by Update; cleared there before the reconnect message box is
	/// shown, so each set produces one box.
	/// </summary>
	public bool isMultiReconnect = false;
	
	public bool isOnGUI = false;
	
	
	void Awake()
	{

	}

	/// <summary>
	/// Assigned only by the Instance getter and cleared in OnApplicationQuit.
	/// </summary>
	static networkMain _instance;
	
	public void SetIsBlocked(bool _isBlocked)
	{
		isBlocked = _isBlocked;
	}

	
	public bool GetIsBlocked()
	{
		return isBlocked;
	}

	
	/// <summary>
	/// Lazily creates a GameObject named "networkMain" with this component on first access and
	/// marks it DontDestroyOnLoad, so the same connectors persist across scene changes.
	/// </summary>
	public static networkMain Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("networkMain");
				_instance = go.AddComponent<networkMain>();
				DontDestroyOnLoad(_instance);
			}
			return _instance;
		}
	}
	
	
	void Start()
	{

	}
	
	public void Empty() 
	{ 
	}
	
	/// <summary>
	/// Returns early if Instance was never created. For each connector that is still connected,
	/// isApplicateionQuit is set before fnDisconnect(true), so the connector can tell a quit from
	/// an ordinary drop.
	/// </summary>
	void OnApplicationQuit()
	{
		if (null == _instance)
		{
			return;
		}
		
		if (_instance.auth_net.isConnect)
		{
			_instance.auth_net.isApplicateionQuit = true;
			_instance.auth_net.fnDisconnect(true);
		}
		
		if (_instance.net.isConnect)
		{
			_instance.net.isApplicateionQuit = true;
			_instance.net.fnDisconnect(true);
		}
		
		if (_instance.pvp_net.isConnect)
		{
			_instance.pvp_net.isApplicateionQuit = true;
			_instance.pvp_net.fnDisconnect(true);
		}
		
		if (_instance.rank_net.isConnect)
		{
			_instance.rank_net.isApplicateionQuit = true;
			_instance.rank_net.fnDisconnect(true);
		}
		
		_instance = null;
	}

	/// <summary>
	/// Each server has two retry handlers: this parameterless form, and an overload with
	/// (GameObject, UIButton) that first closes the message box that raised it. Both retry through
	/// fnConnect(true) on the Instance connector.
	/// </summary>
	public void OnReconnectFailed_connect_gameServer()
	{
		MyDebug.Log ("OnReconnectFailed_connect_gameServer() 1");
		Instance.net.fnConnect(true);
	}

	public void OnReconnectFailed_connect_gameServer(GameObject obj, UIButton btn)
	{
		if (null != obj)
			MsgBox.Instance.Close(obj);
		
		MyDebug.Log ("OnReconnectFailed_connect_gameServer() 2");
		Instance.net.fnConnect(true);
	}

	public void OnReconnectFailed_connect_rankServer()
	{
		MyDebug.Log ("OnReconnectFailed_connect_rankServer() 1");
		Instance.rank_net.fnConnect(true);
	}
	
	public void OnReconnectFailed_connect_rankServer(GameObject obj, UIButton btn)
	{
		if (null != obj)
			MsgBox.Instance.Close(obj);
			
		MyDebug.Log ("OnReconnectFailed_connect_rankServer() 2");
		Instance.rank_net.fnConnect(true);
	}

	public void OnReconnectFailed_connect_authServer()
	{
		MyDebug.Log ("OnReconnectFailed_connect_authServer() 1");
		Instance.auth_net.fnConnect(true);
	}
	
	public void OnReconnectFailed_connect_authServer(GameObject obj, UIButton btn)
	{
		if (null != obj)
			MsgBox.Instance.Close(obj);
			
		MyDebug.Log ("OnReconnectFailed_connect_authServer() 2");
		Instance.auth_net.fnConnect(true);
	}

	public void OnReconnectFailed_connect_pvpServer()
	{
		MyDebug.Log ("OnReconnectFailed_connect_pvpServer() 1");
		Instance.pvp_net.fnConnect(true);
	}
	
	public void OnReconnectFailed_connect_pvpServer(GameObject obj, UIButton btn)
	{
		if (null != obj)
			MsgBox.Instance.Close(obj);
			
		MyDebug.Log ("OnReconnectFailed_connect_pvpServer() 2");
		Instance.pvp_net.fnConnect(true);
	}
	
	/// <summary>
	/// Dequeues the received messages of a connected connector and calls the handler stored at the
	/// message's packetType index. A null or disconnected connector is left untouched, including
	/// its queue.
	/// </summary>
	private void popQueue(ref nsNetwork.Connector _net)
	{
		if (_net != null)
		{
			if (_net.isConnect)
			{
				if (0 < _net.GetRecvPacket().Count)
				{
					for (int i = 0; i<_net.GetRecvPacket().Count; ++i)
					{
						nsNetwork.NetMessage msg = (nsNetwork.NetMessage)_net.GetRecvPacket().Dequeue();

						int packetIndex = (int)msg.packetType;

						// Dispatch needs the index to lie inside both isRecvProcs and RecvProcs
						// and the handler to be enabled; a message that fails any test has already
						// been dequeued and is dropped.
						if (packetIndex >= 0 && packetIndex < _net.isRecvProcs.Length && packetIndex < _net.RecvProcs.Length
							&& _net.isRecvProcs[packetIndex])
						{
							_net.RecvProcs[packetIndex](msg.packetData);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Time of the last ping-send check for each connector, in the units of
	/// ManageScript.gettimeof64bit. Zero means no check has run yet, which makes the first Update
	/// send at once.
	/// </summary>
	long llPingCheckTimeforAuth = 0;
	long llPingCheckTimeforGame = 0;
	long llPingCheckTimeforPvp = 0;
	long llPingCheckTimeforRank = 0;
	
	/// <summary>
	/// Start of the period after which Update calls autoClose on the auth, rank and pvp connectors.
	/// </summary>
	private DateTime updateCheckTime = System.DateTime.Now;
	
	/// <summary>
	/// Per frame: the multi-reconnect prompt, then connection-end, disconnect and reconnect
	/// handling for all four connectors, then ping send and timeout for each, reachability, and
	/// finally queue draining. Reconnects come after disconnect handling, so one frame can tear
	/// down and restart a connector.
	/// </summary>
	void Update()
	{
		// Cleared before the box is shown; otherwise the box would open again on every frame.
		if (isMultiReconnect)
		{
			isMultiReconnect = false;
			
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9422, new MsgBox.MsgBoxMessage(Instance.OnMultiReconnect));
		}
			
		// 서버연결 종료
		if (null != net && net.GetIsConnectEnd())
		{
			net.fnConnectEnd();
		}
		
		if (null != rank_net && rank_net.GetIsConnectEnd())
		{
			rank_net.fnConnectEnd();
		}
		
		if (null != auth_net && auth_net.GetIsConnectEnd())
		{
			auth_net.fnConnectEnd();
		}
		
		if (null != pvp_net && pvp_net.GetIsConnectEnd())
		{
			pvp_net.fnConnectEnd();
		}
		
		
		// 서버연결 끊김 처리
		if (null != net && net.GetIsDisconnect())
		{
			// The per-server disconnect reason is stored before fnDisconnect(false) runs.
			ManageScript.instance.disconnectReason = ANSWER.ANS_ERR_FRIEND_LAST;
			net.fnDisconnect(false);
			// Resets the timeout marker once the disconnect has been handled.
			if (net.isTimeout)
			{
				net.isTimeout = false;
			}
		}

		if (null != rank_net && rank_net.GetIsDisconnect())
		{
			ManageScript.instance.disconnectReason = ANSWER.ANS_ERR_RANK_LAST;
			rank_net.fnDisconnect(false);
			if (rank_net.isTimeout)
			{
				rank_net.isTimeout = false;
			}
		}

		if (null != auth_net && auth_net.GetIsDisconnect())
		{
			ManageScript.instance.disconnectReason = ANSWER.ANS_ERR_AUTH_LAST;
			auth_net.fnDisconnect(false);
			if (auth_net.isTimeout)
			{
				auth_net.isTimeout = false;
			}
		}
		
		if (null != pvp_net && pvp_net.GetIsDisconnect())
		{
			ManageScript.instance.disconnectReason = ANSWER.ANS_ERR_PVP_LAST;
			pvp_net.fnDisconnect(false);
			if (pvp_net.isTimeout)
			{
				pvp_net.isTimeout = false;
			}
		}

		// 재연결 
		if ( null != net && net.GetIsReconnect() )
		{
			net.fnConnect(true);
		}
		
		if ( null != rank_net && rank_net.GetIsReconnect() )
		{
			rank_net.fnConnect(true);
		}

		if ( null != auth_net && auth_net.GetIsReconnect() )
		{
			auth_net.fnConnect(true);
		}
		if ( null != pvp_net && pvp_net.GetIsReconnect() )
		{
			pvp_net.fnConnect(true);

		}
		
		// A single timestamp is used for every ping decision in this frame. The 8000 and 5 * 1000
		// thresholds below are compared against differences of it, in the milliseconds the
		// existing comments describe.
		long llTime = ManageScript.gettimeof64bit();
		
		// auth
		// 일정시간마다 핑 송신
		if (0 == llPingCheckTimeforAuth || llTime - llPingCheckTimeforAuth >= auth_net.etcSvrPingInterval)
		{
			// The check time advances even when the connector is not connected, so sending waits a
			// full interval after a reconnect.
			llPingCheckTimeforAuth = llTime;
			
			if (null != auth_net && auth_net.isConnect && !auth_net.GetIsDisconnect())
			{
				// On the first ping after initPing is set, the flags are reset and the ping time
				// is stamped before sending, so the timeout clock starts from this send. With a
				// stamp of 10000, a reply still missing at llTime 18500 gives 8500 >= 8000 and a
				// disconnect; at 15500 only the log below fires.
				if (auth_net.initPing)
				{
					auth_net.isSendPing = false;
					auth_net.isPingPause = false;
					auth_net.SetPingTime(llTime);
					auth_net.initPing = false;
				}
				if (!auth_net.isSendPing && !auth_net.isPingPause)
				{
					auth_net.SendPing();
				}
			}
		}
		
		// 핑 체크, 8초 이내에 응답이 없으면 서버연결 종료처리
		if (null != auth_net && auth_net.isConnect && !auth_net.GetIsDisconnect() && 0 != auth_net.GetPingTime() && !auth_net.initPing && !auth_net.isPingPause && llTime - auth_net.GetPingTime() >= 8000)
		{
			// Applies only while a ping time is set, initialisation has finished and pinging is
			// not paused; a paused connector never times out here.
			auth_net.fnDisconnect(false);
		}
		
		// 핑 체크, 5초 이내에 응답이 없으면 로그 출력
		if (null != auth_net && auth_net.isConnect && !auth_net.GetIsDisconnect() && 0 != auth_net.GetPingTime() && !auth_net.initPing && !auth_net.isPingPause && llTime - auth_net.GetPingTime() >= 5 * 1000)
		{
            // Logs a reply more than 5 seconds late without acting on it.
            MyDebug.Log("ManageScript.Update() - auth ping abnormal " + (llTime - auth_net.GetPingTime()).ToString());

		}

		// game
		// 일정시간마다 핑 송신
		if (0 == llPingCheckTimeforGame || llTime - llPingCheckTimeforGame >= net.gameSvrPingInterval)
		{
			// Same send and timeout sequence as auth, but paced by the game connector's
			// gameSvrPingInterval instead of etcSvrPingInterval.
			llPingCheckTimeforGame = llTime;
			
			if (null != net && net.isConnect && !net.GetIsDisconnect())
			{
				if (net.initPing)
				{
					net.isSendPing = false;
					net.isPingPause = false;
					net.SetPingTime(llTime);
					net.initPing = false;
				}
				if (!net.isSendPing && !net.isPingPause)
				{
					net.SendPing();
				}
			}
		}
		
		// 핑 체크, 8초 이내에 응답이 없으면 서버연결 종료처리
		if (null != net && net.isConnect && !net.GetIsDisconnect() && 0 != net.GetPingTime() && !net.initPing && !net.isPingPause && llTime - net.GetPingTime() >= 8000)
		{
			net.fnDisconnect(false);
		}
		
		// 핑 체크, 5초 이내에 응답이 없으면 로그 출력
		if (null != net && net.isConnect && !net.GetIsDisconnect() && 0 != net.GetPingTime() && !net.initPing && !net.isPingPause && llTime - net.GetPingTime() >= 5 * 1000)
		{
			MyDebug.Log("ManageScript.Update() - game ping abnormal " + (llTime - net.GetPingTime ()).ToString ());

		}

		// pvp
		// 일정시간마다 핑 송신
		if (0 == llPingCheckTimeforPvp || llTime - llPingCheckTimeforPvp >= pvp_net.etcSvrPingInterval)
		{
			llPingCheckTimeforPvp = llTime;
			
			if (null != pvp_net && pvp_net.isConnect && !pvp_net.GetIsDisconnect())
			{
				if (pvp_net.initPing)
				{
					pvp_net.isSendPing = false;
					pvp_net.isPingPause = false;
					pvp_net.SetPingTime(llTime);
					pvp_net.initPing = false;
				}
				if (!pvp_net.isSendPing && !pvp_net.isPingPause)
				{
					pvp_net.SendPing();
				}
			}
		}
		
		// 핑 체크, 8초 이내에 응답이 없으면 서버연결 종료처리
		if (null != pvp_net && pvp_net.isConnect && !pvp_net.GetIsDisconnect() && 0 != pvp_net.GetPingTime() && !pvp_net.initPing && !pvp_net.isPingPause && llTime - pvp_net.GetPingTime() >= 8000)
		{
			pvp_net.fnDisconnect(false);
		}
		
		// 핑 체크, 5초 이내에 응답이 없으면 로그 출력
		if (null != pvp_net && pvp_net.isConnect && !pvp_net.GetIsDisconnect() && 0 != pvp_net.GetPingTime() && !pvp_net.initPing && !pvp_net.isPingPause && llTime - pvp_net.GetPingTime() >= 5 * 1000)
		{
			MyDebug.Log("ManageScript.Update() - pvp ping abnormal " + (llTime - pvp_net.GetPingTime ()).ToString ());

		}

		
		// rank
		// 일정시간마다 핑 송신
		if (0 == llPingCheckTimeforRank || llTime - llPingCheckTimeforRank >= rank_net.etcSvrPingInterval)
		{
			llPingCheckTimeforRank = llTime;
			
			if (null != rank_net && rank_net.isConnect && !rank_net.GetIsDisconnect())
			{
				if (rank_net.initPing)
				{
					rank_net.isSendPing = false;
					rank_net.isPingPause = false;
					rank_net.SetPingTime(llTime);
					rank_net.initPing = false;
				}
				if (!rank_net.isSendPing && !rank_net.isPingPause)
				{
					rank_net.SendPing();
				}
			}
			
			// The rank ping interval also paces the resending of reconnect data. Data is resent
			// only while connected, reconnect data is pending and isLoadServerInitFlag is not set.
			if (null != auth_net && auth_net.isConnect && !auth_net.isLoadServerInitFlag && auth_net.isReConnectData)
				auth_net.SendReConnectData();

			if (null != rank_net && rank_net.isConnect && !rank_net.isLoadServerInitFlag && rank_net.isReConnectData)
				rank_net.SendReConnectData();
			
			// Runs only after the design data reports initialisation. When PVP_ALWAYS_FLAG is "1",
			// both the pvp reconnect-data resend and the pvp autoClose are skipped.
			if (null != ManageScript.MyInformation && ManageScript.MyInformation.design.bInitializeState)
			{
				if (ManageScript.getDesignGameConfig("PVP_ALWAYS_FLAG").Equals("1"))
				{
					
				} 
				else
				{
					if (null != pvp_net && pvp_net.isConnect && !pvp_net.isLoadServerInitFlag && pvp_net.isReConnectData)
						pvp_net.SendReConnectData();
				}
				
			
				// TimeSpan.Seconds is the seconds component of the elapsed time. The test is made
				// only on frames when the rank interval has elapsed, so autoClose runs at most
				// once per rank interval.
				TimeSpan timeSpan = System.DateTime.Now - updateCheckTime;
				if (timeSpan.Seconds > 2)
				{
					if (null != auth_net)
					{
						auth_net.autoClose();
					}
					if (null != rank_net)
					{
						rank_net.autoClose();
					}
					if (ManageScript.getDesignGameConfig("PVP_ALWAYS_FLAG").Equals("1"))
					{
						
					}
					else
					{
						if (null != pvp_net)
						{
							pvp_net.autoClose();
						}
					}
					updateCheckTime = System.DateTime.Now;
				}
			}
		}
	
		// Rank timeout and log checks sit outside the interval block, so they run every frame like
		// the other connectors'.
		if (null != rank_net && rank_net.isConnect && !rank_net.GetIsDisconnect() && 0 != rank_net.GetPingTime() && !rank_net.initPing && !rank_net.isPingPause && llTime - rank_net.GetPingTime() >= 8000)
		{
			rank_net.fnDisconnect(false);
		}
		
		// 핑 체크, 5초 이내에 응답이 없으면 로그 출력
		if (null != rank_net && rank_net.isConnect && !rank_net.GetIsDisconnect() && 0 != rank_net.GetPingTime() && !rank_net.initPing && !rank_net.isPingPause && llTime - rank_net.GetPingTime() >= 5 * 1000)
		{
			MyDebug.Log("ManageScript.Update() - rank ping abnormal " + (llTime - rank_net.GetPingTime ()).ToString ());
		}

		// Maps Unity's reachability enum to a label once: WiFi for local area, Cellular for
		// carrier data, Disconnect for unreachable, Abnormal for anything else.
		if (strNetworkReachability.Length == 0)
		{
			switch (Application.internetReachability)
			{
				case NetworkReachability.ReachableViaLocalAreaNetwork:
					strNetworkReachability = "WiFi";
					break;
					
				case NetworkReachability.ReachableViaCarrierDataNetwork:
					strNetworkReachability = "Cellular";
					break;
					
				case NetworkReachability.NotReachable:
					strNetworkReachability = "Disconnect";
					break;
					
				default:
					strNetworkReachability = "Abnormal";
					break;
			}
		}
		
		// Queues are drained last, after this frame's disconnects, so a connector disconnected
		// above skips draining until it is connected again.
		popQueue(ref net);
		popQueue(ref rank_net);
		popQueue(ref auth_net);
		popQueue(ref pvp_net);
	}

	/// <summary>
	/// Forwards to every connected connector; bForceRecv is passed through unchanged.
	/// </summary>
	public void pingPause(bool bForceRecv = false)
	{
		MyDebug.Log ("pingPause()");

		if (null != net && net.isConnect)
		{
			net.SendPingPause(bForceRecv);
		}
		
		if (null != auth_net && auth_net.isConnect)
		{
			auth_net.SendPingPause(bForceRecv);
		}
		
		if (null != rank_net && rank_net.isConnect)
		{
			rank_net.SendPingPause(bForceRecv);
		}
		
		if (null != pvp_net && pvp_net.isConnect)
		{
			pvp_net.SendPingPause(bForceRecv);
		}
	}
	
	/// <summary>
	/// Counterpart of pingPause, sent only to connectors that are currently connected.
	/// </summary>
	public void pingResume()
	{
		MyDebug.Log ("pingResume()");
		
		if (null != net && net.isConnect)
		{
			net.SendPingResume();
		}
		
		if (null != auth_net && auth_net.isConnect)
		{
			auth_net.SendPingResume();
		}

		if (null != rank_net && rank_net.isConnect)
		{
			rank_net.SendPingResume();
		}
		
		if (null != pvp_net && pvp_net.isConnect)
		{
			pvp_net.SendPingResume();
		}
	}
	
	// MsgBox관련
	public void OnRecvLoginMemberLeaveCancel()
	{
		// In standalone mode the cancel goes through the game connector; otherwise it goes through
		// the auth connector. Both send strUserKey.
		if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
		{
			Instance.net.SendLoginMemberLeaveCancel(Instance.strUserKey);
		}
		else
		{
			Instance.auth_net.SendLoginMemberLeaveCancel(Instance.strUserKey);
		}
	}
	
	/// <summary>
	/// Records ANS_ERR_END as the reason, if ManageScript.instance exists, before disconnecting the
	/// game connector.
	/// </summary>
	public void OnRecvLoginMemberLeaveOk()
	{
		if (null != ManageScript.instance)
		{
			ManageScript.instance.disconnectReason = ANSWER.ANS_ERR_END;
		}
		Instance.net.fnDisconnect(false);
	}

	/// <summary>
	/// Acts only while the title screen instance exists. It replaces any existing top popup with
	/// one whose OK button calls OnUserName on MakeTitle.instance, sets isDontDestroyTopPopUp,
	/// hides the quit button and closes the Policy popup.
	/// </summary>
	public void OnRecvMyUserNameFail()
	{
		if (null != MakeTitle.instance)
		{
			if (null != ManageScript.instance.TopPopUpObject)
			{
				Destroy (ManageScript.instance.TopPopUpObject);
			}
			ManageScript.instance.isDontDestroyTopPopUp = true;
			ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
			TopPopUpSimple popUpScript = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
			popUpScript.setMainString(9401);
			popUpScript.setDescriptionString(9412);
			
			popUpScript.setQuitButton(false);

			popUpScript.popupType = MakeTopPopUp.ePopUpType.popup_ok_input_username;
			popUpScript.scriptToInvoke = MakeTitle.instance;
			popUpScript.OKmethodToInvoke = "OnUserName";
			popUpScript.showTopPopUp();
			
			PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.Policy);
		}
	}
	
	/// <summary>
	/// Shows the IAP popup and attaches PopupIAP to it when it opens, then loads game server data.
	/// </summary>
	public void OnRecvMyUserNameOk()
	{
		GameObject go = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IAP, Define.POPUPANIMATION.Popup_None);
		if (null != go)
		{
			PopupIAP pIAP = go.AddComponent<PopupIAP>();
		}
		
		net.loadGameServerData();
		
		// 온라인 서버 세팅
		if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
		{
			
		} 
		else
		{
			// The rank server is connected only on the first successful login outside standalone
			// mode; isFirstLogin is cleared first, so later calls do not reconnect.
			if (Instance.rank_net.isFirstLogin)
			{
				Instance.rank_net.isFirstLogin = false;
				
				if (!Instance.rank_net.isConnect)
				{
					Instance.rank_net.fnConnect(Instance.rank_ip, Instance.rank_port);
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the rank reward popup only when no top popup is open. Its parameters are the stored
	/// rank, the total and 3, and every button invokes OnEmpty.
	/// </summary>
	public void OnRankTowerOwnerOk()
	{
		if (null == ManageScript.instance.TopPopUpObject)
		{
			ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
			TopPopUpSimple popUpScript = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
			popUpScript.popupType = MakeTopPopUp.ePopUpType.popup_ok_rewarditem_view_rank;
			popUpScript.scriptToInvoke = ManageScript.instance;
			popUpScript.OKmethodToInvoke = "OnEmpty";
			popUpScript.OK2methodToInvoke = "OnEmpty";
			popUpScript.CancelmethodToInvoke = "OnEmpty";
			object[] parms = new object[3]{ManageScript.MyInformation.nRankTowerHigher_rank, ManageScript.MyInformation.nRankTowerHigher_total, 3};
			popUpScript.popup_parameter = parms;
			popUpScript.setMainString(6280);
			popUpScript.setDescriptionString(9723);
			popUpScript.setOkString(6001);
			popUpScript.showTopPopUp();
		}
		// Reset even when the popup was not shown, so a skipped notice is not repeated.
		ManageScript.MyInformation.nRankTowerHigher_rank = 0;
		ManageScript.MyInformation.nRankTowerHigher_total = 0;
	}
	
	/// <summary>
	/// Does nothing unless a reward item is pending. The item id is cast to short for the sprite
	/// folder, atlas and name lookups, which become the popup parameters.
	/// </summary>
	public void OnKakaoInviteRewardOk()
	{
		if(0 < ManageScript.MyInformation.nkakaoInviteReward)
		{
			if(null == ManageScript.instance.TopPopUpObject)
			{
				ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
				TopPopUpSimple popUpScript = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
				
				popUpScript.popupType = MakeTopPopUp.ePopUpType.popup_ok_rewarditem_view;
				
				string folder = ManageScript.getItemSpriteAtlasFolder((short)ManageScript.MyInformation.nkakaoInviteReward);
				string atlas  = ManageScript.getItemSpriteAtlas((short)ManageScript.MyInformation.nkakaoInviteReward);
				string sprite = ManageScript.getItemSpriteName((short) ManageScript.MyInformation.nkakaoInviteReward);
				object[] parms = new object[]{sprite,  folder,  atlas};
				popUpScript.popup_parameter = parms;
				popUpScript.setMainString(6280);
				popUpScript.setDescriptionString(9822);
				// The second setDescriptionString call passes language entry 9822 formatted with
				// nCountTotal.
				popUpScript.setDescriptionString(string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9822].getString(), ManageScript.MyInformation.nCountTotal));
				popUpScript.setOkString(6001);
				
				popUpScript.showTopPopUp();
			}
			
			// Cleared whether or not a popup could be shown.
			ManageScript.MyInformation.nkakaoInviteReward = 0;
		}
	}
	
	/// <summary>
	/// State for RecvGiftOk: _storageIdx is the storage key to remove (0 means none) and
	/// _isAbnormalRecvGift selects a full refresh instead.
	/// </summary>
	public long _storageIdx = 0;
	public bool _isAbnormalRecvGift = false;
	
	/// <summary>
	/// In the abnormal case the whole gift storage list is requested again directly. Otherwise the
	/// received gift is removed locally, the count is lowered by one and the new-item icon is
	/// refreshed.
	/// </summary>
	public void RecvGiftOk()
	{
		if( true == _isAbnormalRecvGift )
		{
			this._isAbnormalRecvGift = false;
			net.isDirectSendGiftStorage = true;
			net.SendUserGiftStorage();
		}
		else
		{
			if( 0 < this._storageIdx )
			{
				ManageScript.MyInformation.m_dicGiftStorage.Remove ( this._storageIdx);
				ManageScript.instance.scriptMakePopUpStorage.DelInGiftList (this._storageIdx);
			}
			
			this._storageIdx = 0;

			if( null != ManageScript.instance.scriptMakePopUpStorage )
			{
				ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount( -1);
			}
			
			// 선물상자 new 아이콘 출력 여부 갱신 
			FixedRoot.Instance.UpdateStorageNewIcon();

			// In receive-all mode, each completion bumps giftAllRecvCount and lets the storage
			// popup receive the next gift. Otherwise, if the local list is empty but the popup
			// still reports gifts, the list is requested again.
			if( true == net.isGiftAllRecv )
			{
				Instance.net.giftAllRecvCount++;
				
				ManageScript.instance.scriptMakePopUpStorage.OnGiftRecvNext();

			}
			else if( 0 == ManageScript.MyInformation.m_dicGiftStorage.Count && 0 < ManageScript.instance.scriptMakePopUpStorage.realCount)
			{
				Instance.net.isDirectSendGiftStorage = true;
				Instance.net.SendUserGiftStorage();
			}
		}
	}
	/// <summary>
	/// Message box callback form: closes the box, then runs the same handling as the parameterless
	/// overload.
	/// </summary>
	public void RecvGiftOk(GameObject obj, UIButton btn)
	{
		if (null != obj)
			MsgBox.Instance.Close(obj);
		
		RecvGiftOk ();
	}

	/// <summary>
	/// Target of the box Update shows for isMultiReconnect. An AI match is finalised first, then
	/// the stage is reset and the "multiplay" scene is loaded.
	/// </summary>
	public void OnMultiReconnect(GameObject obj, UIButton btn)
	{
		if (null != obj)
		{
			MsgBox.Instance.Close(obj);
		}
		
		if (ManageScript.MyInformation.typeStage == eStageType.multi_ai)
		{
			if (null != AiPvp.m_instance)
			{
				AiPvp.m_instance.finalizeAI();
			}
		}
		ManageScript.MyInformation.resetStage(false);
		
		ManageScript.ChangeScene("multiplay");
	}
}
