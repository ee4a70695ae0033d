/*
 * Manages one TCP connection of a Connector, whose connectServer field says which server it
 * serves: connecting, reconnecting, reading framed packets and sending them. Connecting is split
 * in two steps. fnConnect starts an async connect whose callback only sets isConnectEnd, and
 * fnConnectEnd then checks the socket, starts the read loop and sends SendConnect. DoRead runs on
 * pool threads and cuts the byte stream into packets, each a 2-byte size, a 2-byte type and an
 * XOR-coded payload. It queues those whose type is enabled in isRecvProcs. Outgoing packets are
 * built by WritePacket, XOR-coded past their 4-byte header and written by DoSend, which for
 * servers other than the game server may reconnect first and keep the packet for
 * SendReConnectData, while the load*Data methods walk numbered request sequences, one step per
 * call.
 */
using UnityEngine;
using System;
using System.Text;
using System.Net.Sockets;
using System.IO;
using LitJson;
namespace nsNetwork
{
    public partial class Connector
    {
        // Game Server Load Data
        public void loadGameServerData()
        {
            // Each call advances nLoadGameServerNumber by one and sends that step's request, so
            // steps 1 to 16 go out one per call and step 17 finishes the load. A mismatched
            // connectServer is only logged, with the caller's method name; the sequence still
            // runs.
            if (ConnectServer.connect_gameServer != connectServer)
            {
                MyDebug.Log("loadGameServerData() invalid connectServer: " + new System.Diagnostics.StackFrame(1).GetMethod().Name);
            }
            // The counter rises even when isLoadGameServer is already true; in that case the
            // switch is skipped and only the block further down runs.
            nLoadGameServerNumber++;
            if (false == isLoadGameServer)
            {
                // Cleared on every step of an unfinished load and set true again only at step 17.
                isLoadGameServerForFriend = false;
                switch (nLoadGameServerNumber)
                {
                case 1:
                    SendMyInfo();
                    break;
                case 2:
                    SendUserCharacterInfo();
                    break;
                case 3:
                    SendUserNormalStorage();
                    break;
                case 4:
                    SendUserGiftStorage();
                    break;
                case 5:
                    SendStageOpenHiddenGet();
                    break;
                case 6:
                    SendStageOpenGet();
                    break;
                case 7:
                    SendCollectionGet();
                    break;
                case 8:
                    SendMyBanner();
                    break;
                case 9:
                    SendMyOptionGet();
                    break;
                case 10:
                    SendGetIAPVerifyKey();
                    break;
                case 11:
                    SendQuiesceList();
                    break;
				case 12:
					SendMyPartyInfo();
					break;
				case 13:
					SendEventBoost();
					break;
				case 14:
					SendGetDailyRewardList();
					break;
				case 15:
					SendGetWebReward ();
					break;
				case 16:
                    StartLoadFriendList(FriendInfo.CATEGORY_FRIEND_LIST.CATEGORY_FRIEND_LIST_JUST, string.Empty);
                    break;
                case 17:
                    // Step 17 marks the load as done and sets the counter back to 0, so the next
                    // load starts again from step 1.
                    isLoadGameServerForFriend = true;
                    isLoadGameServer = true;
                    nLoadGameServerNumber = 0;

                    // In the game scene during a multi or multi_ai stage, finishing this load is
                    // reported to networkMain through isMultiReconnect.
                    if (Application.loadedLevelName == "game")
                    {
                        if(ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai)
                        {
                            networkMain.Instance.isMultiReconnect = true;
                        }
                    }
                    // 솔로 일때
                    if (Application.loadedLevelName == "game" && ManageScript.MyInformation.typeStage == eStageType.normal && (true == isSendSingleEnd))
                    {
                        // At most one saved result is resent per load, checked in this order:
                        // single end, tower end, single retry, tower retry. Each is sent again
                        // with the values held in its matching SAVE_ fields.
                        SendSingleEnd(SAVE_isClear, SAVE_score, SAVE_maxCombo, SAVE_sumDouble, SAVE_curHp, SAVE_maxHp, SAVE_killMonster, SAVE_playTime);
                    }
                    else if (Application.loadedLevelName == "game" && ManageScript.MyInformation.typeStage == eStageType.tower && (true == isSendTowerEnd))
                    {
                        SendTowerEnd(SAVE_TOWER_isClear, SAVE_TOWER_score, SAVE_TOWER_maxCombo, SAVE_TOWER_sumDouble, SAVE_TOWER_curHp, SAVE_TOWER_maxHp, SAVE_TOWER_killMonster, SAVE_TOWER_fixedPuzzleIndex, SAVE_TOWER_currentFloor, SAVE_TOWER_characterSlot, SAVE_TOWER_characterExp, SAVE_TOWER_characterMaxLevel, SAVE_TOWER_characterSkillLevel, SAVE_TOWER_playTime);
                    }
                    else if (Application.loadedLevelName == "game" && ManageScript.MyInformation.typeStage == eStageType.normal && (true == isSendSingleRetry))
                    {
                        SendSingleRetry();
                    }
                    else if (Application.loadedLevelName == "game" && ManageScript.MyInformation.typeStage == eStageType.tower && (true == isSendTowerRetry))
                    {
                        SendTowerRetry(SAVE_TOWER_RETRY__type, SAVE_TOWER_RETRY_towerId, SAVE_TOWER_RETRY_statTowerFloor, SAVE_TOWER_RETRY_retryCount, SAVE_TOWER_RETRY_isUseItemSlot4,
                            SAVE_TOWER_RETRY_isUseItemSlot5, SAVE_TOWER_RETRY_isUseItemSlot6, SAVE_TOWER_RETRY_retryScore, SAVE_TOWER_RETRY_retryKillMonsterCount, SAVE_TOWER_RETRY_retryMonsterId, SAVE_TOWER_RETRY_retryMonsterHp, SAVE_TOWER_RETRY_retryPlayTime);
                    }
                    break;
                }
            }

            // Reached in the same call that ran step 17, because step 17 set isLoadGameServer to
            // true; in the shown code it is cleared right here. On the title scene this is where
            // the game moves on to home, after closing any open IAP popup.
            if (isLoadGameServer)
            {
                isLoadGameServer = false;

                if (Application.loadedLevelName == "title")
                {
                    GameObject objIap = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IAP);
                    if (null != objIap)
                    {
                        PopupIAP iap = objIap.GetComponent<PopupIAP>();
                        if (null != iap)
                        {
                            iap.Close();
                        }
                    }

                    // ManageScript.ChangeScene is used when a ManageScript instance exists;
                    // otherwise Unity loads the home scene directly.
                    if (null != ManageScript.instance)
                    {
                        ManageScript.ChangeScene("home");
                    }
                    else
                    {
                        Application.LoadLevel("home");
                    }
                }
            }
        }
        
        // Game Server PvP Data
        public void loadPvpData()
        {
            // Same stepwise pattern as loadGameServerData: calls 1 to 3 send the rank requests,
            // and call 4 sets isLoadPvpData and points AutoFade at the multiplay scene with
            // m_WaitForFadeInPakcet false. Once isLoadPvpData is true every later call returns at
            // once, and nLoadPvpDataNumber is not reset here.
            MyDebug.Log("loadPvpData : " + nLoadPvpDataNumber.ToString());

            if (isLoadPvpData)
            {
                return;
            }

            nLoadPvpDataNumber++;

            switch (nLoadPvpDataNumber)
            {
                case 1:
                    SendRankMyPvpInfoGet();
                    break;
                case 2:
                    SendRankEveryOnePvpInfoGet(0, 1);
                    break;
                case 3:
                    SendRankEveryOnePvpAccumInfoGet(0, 1);
                    break;
                case 4:
                    isLoadPvpData = true;
                    AutoFade.Instance.m_WaitForFadeInPakcet = false;
                    AutoFade.Instance.m_LevelName = "multiplay";
                    break;
            }
        }
        
        // PvP Server Load Data
        public void loadPvpServerData()
        {
            // Two steps: call 1 asks for the PvP user info, and call 2 marks init as done and
            // sends any friend or nickname match requested before init finished. fnConnectEnd
            // resets isLoadServerInitFlag and nLoadInitDataNumber on each successful connect, so
            // the sequence restarts per connection.
            if (ConnectServer.connect_pvpServer != connectServer)
            {
                MyDebug.Log("loadPvpServerData() invalid connectServer: " + new System.Diagnostics.StackFrame(1).GetMethod().Name);
            }

            if (isLoadServerInitFlag)
            {
                return;
            }

            nLoadInitDataNumber++;

            switch (nLoadInitDataNumber)
            {
                case 1:
                    SendPvpMyInfoGet();
                    break;
                case 2:
                    isLoadServerInitFlag = true;

                    // Each pending-match flag is cleared before its send, so the match goes out
                    // once; both can be sent in the same call if both flags are set.
                    if (isPvpMatchFriendTry)
                    {
                        isPvpMatchFriendTry = false;
                        SendPvpMatchFriend(pvpMatchFriendTryUID, pvpMatchFriendTryPartyId);
                    }

                    if (isPvpMatchNicknameTry)
                    {
                        isPvpMatchNicknameTry = false;
                        SendPvpMatchNickname(pvpMatchNicknameTryPartyId, pvpMatchNicknameTryNickname);
                    }
                    break;
            }
        }
        
        // Game Server Tower Data
        public void loadTowerData()
        {
            // Same pattern as loadPvpData with the tower rank requests; call 4 sets
            // isLoadTowerData and points AutoFade at the tower scene.
            MyDebug.Log("loadTowerData : " + nLoadTowerDataNumber.ToString());

            if (isLoadTowerData)
            {
                return;
            }

            nLoadTowerDataNumber++;

            switch (nLoadTowerDataNumber)
            {
                case 1:
                    SendRankMyTowerInfoGet();
                    break;
                case 2:
                    SendRankOccupyTowerGet(0, 1);
                    break;
                case 3:
                    SendRankTowerUserGet(0, 1);
                    break;
                case 4:
                    isLoadTowerData = true;
                    AutoFade.Instance.m_WaitForFadeInPakcet = false;
                    AutoFade.Instance.m_LevelName = "tower";
                    break;
            }
        }

        public void RecvTest(byte[] packetData)
        {
            // Parses a test packet with format 'bwsdI'. The args array gives ReadPacket one boxed
            // slot per format character, and the values are read back by index as byte, ushort,
            // string, int and long. They stay in locals only.
            byte cType = 0;
            ushort wType = 0;
            string sTest = "";
            int nTest = 0;
            long llTest = 0;

            object[] args= new object[] {cType, wType, sTest, nTest, llTest};
            int offset = 0;
            int nextOffset = 0;

            nextOffset = ReadPacket(packetData, offset, "bwsdI", ref args);
            cType = (byte)args[0];
            wType = (ushort)args[1];
            sTest = (string)args[2];
            nTest = (int)args[3];
            llTest = (long)args[4];
        }

        public void RecvPing(byte[] packetData)
        {
            // The reply carries two 64-bit values read with 'II'; its only effect is clearing
            // isSendPing, which SendPing set when the ping went out.
            long cliTime = 0;		// ClientTime
            long svrTime = 0;		// ServerTime

            object[] args= new object[] {cliTime, svrTime};
            int offset = 0;
            int nextOffset = 0;

            nextOffset = ReadPacket(packetData, offset, "II", ref args);
            cliTime = (long)args[0];
            svrTime = (long)args[1];

            isSendPing = false;
        }

        public void RecvPingPause(byte[] packetData)
        {
            // Reads one 32-bit result code. On anything but ANS_OK the code is kept as
            // ManageScript's disconnect reason and the connection held by networkMain.Instance.net
            // is closed. Only on ANS_OK is isPingPause set, which makes later SendPingPause calls
            // do nothing until SendPingResume clears it.
            int nOffset = 0;
            int iResult = 0;

            object[] args= new object[] {iResult};

            nOffset = ReadPacket(packetData, nOffset, "d", ref args);
            iResult = (int)args[0];

            if (false == ANSWER.ANS_OK.Equals((ANSWER)iResult))
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)iResult;
                }

                networkMain.Instance.net.fnDisconnect();
                MyDebug.Log("RecvPingPause Error : " + (int)args[0]);
                return;
            }

            isPingPause = true;
        }

        public void RecvPingResume(byte[] packetData)
        {
            // Same result check as RecvPingPause; success changes nothing here because
            // SendPingResume already reset the local ping state before sending.
            int nOffset = 0;
            int iResult = 0;

            object[] args= new object[] {iResult};

            nOffset = ReadPacket(packetData, nOffset, "d", ref args);
            iResult = (int)args[0];

            if (false == ANSWER.ANS_OK.Equals((ANSWER)iResult))
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)iResult;
                }

                networkMain.Instance.net.fnDisconnect();
                MyDebug.Log("RecvPingResume Error : " + (int)args[0]);
                return;
            }
        }

        /// <summary>
        /// strIp and nPort are the address the reconnect paths, fnConnect(bool) and
        /// fnConnect(byte[], Int16), connect to again.
        /// </summary>
        public	void SetIp(string _strIp)	{	strIp = _strIp;	}
        public string GetIp()	{	return strIp;	}

        public	void SetPort(int _nPort)	{	nPort = _nPort;	}

		public void fnConnect(byte[] packet, System.Int16 count)
		{
			// Keeps an unsent packet so SendReConnectData can send it once the new connection is
			// up. The array is stored by reference, not copied, and count is its byte length as
			// DoSend received it. Without both an address and a positive port, nothing is kept and
			// ReConnectOffset stays 0.
			ReConnectSendBuffer = new byte[SEND_BUFFER_SIZE];
			ReConnectOffset = 0;

			if (0 < strIp.Length && 0 < nPort)
			{
				isReConnectData = true;

				ReConnectSendBuffer = packet;
				ReConnectOffset = count;

				fnConnect(strIp, nPort);
			}
			else
				MyDebug.Log("Connector.fnConnect() Fail. - not enough information.");
		}

        public void fnConnect(bool useReconnect = true)
        {
            // Clears any pending reconnect request first, so a failed attempt below does not leave
            // it set. Every failure path below stops the repeating OnReconnectFailed_ invoke and
            // shows message 6061 unless it is already on screen; that box's button calls
            // OnReconnectFailed.
            isReconnect = false;

            // Fails only when the address is empty and the port is below 1 together; one missing
            // value alone passes this check.
            if (strIp.Length < 1 && nPort < 1)
            {
                MyDebug.Log("Connector.fnConnect() Fail. - not enough information.");
                networkMain.Instance.CancelInvoke("OnReconnectFailed_" + connectServer.ToString());
                isAlreadyLogin = false;

                if (false == MsgBox.Instance.isExistMsg(6061))
                {
                    MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6061, OnReconnectFailed);
                }

                return;
            }

            // A reconnect is only allowed after a login on this connection; isAlreadyLogin is set
            // by fnConnectEnd on success.
            if (useReconnect && false == isAlreadyLogin)
            {
                MyDebug.Log("Connector.fnConnect() Fail. - useReconnect == true && isAlreadyLogin == false.");
                networkMain.Instance.CancelInvoke("OnReconnectFailed_" + connectServer.ToString());

                if (false == MsgBox.Instance.isExistMsg(6061))
                {
                    MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6061, OnReconnectFailed);
                }

                return;
            }

            if (useReconnect)
            {
                // Only reconnect attempts are counted; OnReconnectFailed sets the count back to 0.
                reconnectCount++;
            }

            // For the game server the second counted attempt already gives up. The first call
            // makes reconnectCount 1 and connects, and the next makes it 2 and fails here. With an
            // IAP popup open no box is shown and OnReconnectFailed runs directly.
            if (ConnectServer.connect_gameServer == connectServer && 2 <= reconnectCount)
            {
                MyDebug.Log(string.Format("Connector.fnConnect() Fail. - abnormal connect. - connectServer == ConnectServer.connect_gameServer && 30 <= reconnectCount({0})", reconnectCount));
                networkMain.Instance.CancelInvoke("OnReconnectFailed_" + connectServer.ToString());

                GameObject objIap = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IAP);
                if (null == objIap)
                {
                    if (false == MsgBox.Instance.isExistMsg(6061))
                    {
                        MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6061, OnReconnectFailed);
                    }
                }
                else
                {
                    OnReconnectFailed(null, null);
                }

                return;
            }

            fnConnect(strIp, nPort);
        }

        public void fnConnect(string sNetIp, int iPORT_NUM)
        {
            // Does nothing once the application is quitting.
            if (true == isApplicateionQuit)
            {
                return;
            }

            // Passive close of any old socket: with isPassive true, fnDisconnect neither requests
            // a reconnect nor shows message 9423.
            fnDisconnect(true);

            strIp = sNetIp;
            nPort = iPORT_NUM;

            MyDebug.Log("Connect to " + strIp + ":" + nPort + " - " + connectServer.ToString());

            try
            {
                // NoDelay turns off Nagle's algorithm so small packets go out at once.
                // BeginConnect returns immediately; fnConnectCallback only flags the end, and
                // fnConnectEnd does the rest.
                client = new TcpClient();
                client.NoDelay = true;
                client.BeginConnect(sNetIp, iPORT_NUM, new AsyncCallback(fnConnectCallback), this);
            }
            catch
            {
                // Reached when creating the client or starting the connect throws; the failure
                // handling matches the failed branch of fnConnectEnd.
                Recv("");
				MyDebug.Log("["+connectServer.ToString()+"][666] Not Connected.    ");
                networkMain.Instance.CancelInvoke("OnReconnectFailed_" + connectServer.ToString());

                GameObject objIap = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IAP);
                if (null == objIap)
                {
                    if (false == MsgBox.Instance.isExistMsg(6061))
                    {
                        MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6061, OnReconnectFailed);
                    }
                }
                else
                {
                    OnReconnectFailed(null, null);
                }
            }
        }


        public void OnReconnectFailed(GameObject obj, UIButton btn)
        {
            // Button handler for message 6061, also called directly with nulls when an IAP popup
            // is open, in which case there is no box to close.
            if (null != obj)
            {
                MsgBox.Instance.Close(obj);
            }

            reconnectCount = 0;

            // After a login, this schedules the networkMain method named OnReconnectFailed_ plus
            // the server name every 5 seconds, starting in 5 seconds. Cancelling first keeps only
            // one such repeat. Without a login the game returns to the openning scene.
            if (true == isAlreadyLogin)
            {
                networkMain.Instance.CancelInvoke("OnReconnectFailed_" + connectServer.ToString());
                networkMain.Instance.InvokeRepeating("OnReconnectFailed_" + connectServer.ToString(), 5.0f, 5.0f);
            }
            else
            {
                ManageScript.ChangeScene("openning");
                return;
            }
        }

        public void SetIsConnectEnd(bool _isConnectEnd)
        {
            // Set to true by fnConnectCallback on a pool thread and cleared by fnConnectEnd when
            // it takes up the connect result.
            isConnectEnd = _isConnectEnd;
        }

        public bool GetIsConnectEnd()
        {
            return isConnectEnd;
        }

        public void fnConnectEnd()
        {
            // Finishes a connect started by fnConnect(string, int) once the callback has set
            // isConnectEnd; returns if there is no client.
            if (client == null)
                return;

            isConnectEnd = false;
            Boolean bConnect = false;
            bConnect = client.Connected;

            // Failure: the socket is closed and dropped, then the same 6061 box or direct
            // OnReconnectFailed call is used as on the other failure paths.
            if (!bConnect)		// Connect Fail
            {
                Debug.LogError("network connection failed! - " + connectServer.ToString());

                client.Close();
                client = null;

                networkMain.Instance.CancelInvoke("OnReconnectFailed_" + connectServer.ToString());

                GameObject objIap = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IAP);
                if (null == objIap)
                {
                    if (false == MsgBox.Instance.isExistMsg(6061))
                    {
                        MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 6061, OnReconnectFailed);
                    }
                }
                else
                {
                    OnReconnectFailed(null, null);
                }
            }
            else			// Connect Success
            {
                // While networkMain reports blocked, none of the steps below run: isConnect is not
                // set, no read loop starts and SendConnect is not sent.
                if (networkMain.Instance.GetIsBlocked() == true)
                {
                    return;
                }

                // The 1970 date means nothing has been sent yet, and autoClose skips it;
                // ReConnectCheck stores a real time on the next DoSend.
                latestSendTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);

                // 게임서버 초기 데이터 로딩 초기화
                isLoadServerInitFlag = false;
                nLoadInitDataNumber = 0;

                // 핑
                initPing = true;

                // 상태
                isConnect = true;
                res = "Connected";
                isAlreadyLogin = true;

                try
                {
                    // Starts the read loop at readSize, the count of bytes still buffered; DoRead
                    // re-arms itself after each read.
                    client.GetStream().BeginRead(readBuffer, readSize, 1024, new AsyncCallback(DoRead), this);
                }
                catch
                {
                    MyDebug.Log("First BeginRead Fail.    ");
                }

                networkMain.Instance.CancelInvoke("OnReconnectFailed_" + connectServer.ToString());

				// && binds tighter than ||, so the analytics session starts on the game server
				// when STANDALONE_FLAG is "1" and on the auth server when it is "0".
				if ("1".Equals(ManageScript.getDesignGameConfig("STANDALONE_FLAG")) && ConnectServer.connect_gameServer == connectServer ||
				    "0".Equals(ManageScript.getDesignGameConfig("STANDALONE_FLAG")) && ConnectServer.connect_authServer == connectServer) 
				{
					AnalyticsIntegration.Instance.StartSession();
				}

                // Environment.TickCount turns negative after about 24.9 days of uptime; masking
                // with Int32.MaxValue clears the sign bit, so SendConnect always gets a
                // non-negative value.
                int time = System.Environment.TickCount & Int32.MaxValue;
                SendConnect(time);

                // Turns the party popup buttons back on if that popup is open.
                GameObject p = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Party);
                if (null != p)
                {
                    PopupParty party = p.GetComponent<PopupParty>();
                    party.EnableButton(true);
                }
            }
        }

        public void fnConnectCallback(IAsyncResult ar)
        {
            // Only sets a flag and ends the connect; all Unity work is left to fnConnectEnd.
            Connector context = (Connector)ar.AsyncState;

            context.SetIsConnectEnd(true);
            // EndConnect throws when the connection fails; isConnectEnd is set first so the poller
            // still runs and sees Connected == false. (Unity's runtime dropped that exception on the pool
            // thread; .NET would end the process, so it is dropped here.)
            try { context.GetClient().EndConnect(ar); } catch (System.Net.Sockets.SocketException) { }
        }

        public void fnDisconnect(bool isPassive = false)
        {
            // isPassive true marks a close the code asked for itself, as fnConnect and autoClose
            // pass. With false, the game connection and an always-on PvP connection ask for a
            // reconnect outside the title scene, or show message 9423 on the title scene.
            MyDebug.Log("fnDisconnect() - " + connectServer.ToString());

            // isDisconnect, set after read errors in DoRead, is cleared first, even when the
            // method returns early below.
            isDisconnect = false;

            if (client == null)
            {
                MyDebug.Log("fnDisconnect() - client is NULL - " + connectServer.ToString());
                return;
            }

            // If the connection was never marked connected, the client is not closed here and
            // stays assigned.
            if (!isConnect)
            {
                MyDebug.Log("fnDisconnect() - socket is NULL - " + connectServer.ToString());
                return;
            }

            client.GetStream().Close();
            client.Close();
            // With client null, a later DoRead callback stops at its first check without re-arming
            // the read.
            client = null;

            latestSendTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);

            // 상태
            isConnect = false;
            isUIButtonConnect = false;

            res = "Disconnected";

            // Only the game server, and the PvP server when PVP_ALWAYS_FLAG is "1", reset their
            // load state and clear qRecvPaket; the auth server gets no extra handling.
            switch (connectServer)
            {
                case ConnectServer.connect_gameServer:
                    AnalyticsIntegration.Instance.StopSession();

                    isLoadGameServer = false;
                    // Resetting the counter makes the next loadGameServerData call start again at
                    // step 1.
                    nLoadGameServerNumber = 0;

                    qRecvPaket.Clear();

                    if (false == isPassive && ManageScript.MyInformation.typeScene != eSceneType.title)
                    {
                        isReconnect = true;
                    }
                    else if (false == isPassive && ManageScript.MyInformation.typeScene == eSceneType.title)
                    {
                        MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9423, OnWaitingFailed);
                    }
                    break;

                case ConnectServer.connect_pvpServer:
                    if ("1".Equals(ManageScript.getDesignGameConfig("PVP_ALWAYS_FLAG")))
                    {
                        isLoadServerInitFlag = false;
                        nLoadInitDataNumber = 0;

                        qRecvPaket.Clear();

                        if (false == isPassive && ManageScript.MyInformation.typeScene != eSceneType.title)
                        {
                            isReconnect = true;
                        }
                        else if (false == isPassive && ManageScript.MyInformation.typeScene == eSceneType.title)
                        {
                            MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9423, OnWaitingFailed);
                        }
                    }
                    break;
            }
        }

        private void DoRead(IAsyncResult ar)
        {
            // Async read callback on a pool thread. readBuffer holds readSize unparsed bytes from
            // its start. Each frame is a little-endian 2-byte total size with the header included,
            // a 2-byte type, and size - 4 payload bytes.
            Connector context = (Connector)ar.AsyncState;
            if (null == context.GetClient())
            {
                MyDebug.Log("DoRead() - client is NULL");
                return;
            }

            int recvByte = 0;

            try
            {
                recvByte = context.GetClient().GetStream().EndRead(ar);
                if (recvByte < 1)
                {
                    // EndRead returning 0 means the peer closed the stream; nReason gets 10 added,
                    // and the connection is only flagged through SetIsDisconnect, not closed here.
                    ManageScript.instance.nReason += 10;
                    context.SetIsDisconnect(true);
                    return;
                }

                readSize += recvByte;

                MemoryStream stream = new MemoryStream(readBuffer);
                BinaryReader reader = new BinaryReader(stream);

                UInt16 packetSize = 0;
                UInt16 type = 0;
                byte[] packetData;
                // Keeps the byte count from before parsing so the consumed part can be located
                // afterwards.
                int readSizeTemp = readSize;

                while (true)
                {
                    // Fewer than 4 bytes cannot hold a header, so the loop waits for the next
                    // read.
                    if (readSize < 4) break;

                    packetSize = reader.ReadUInt16();
                    // A frame longer than the bytes on hand waits for more data, unless it is over
                    // 1024 bytes. The read window is 1024 bytes, so such a frame could never
                    // complete, and the connection is closed with nReason + 20.
                    if (readSize < packetSize)
                    {
                        if (1024 < packetSize)
                        {
                            ManageScript.instance.nReason += 20;
                            fnDisconnect();
                            return;
                        }
                        break;
                    }

                    // A size below 4 is smaller than the header itself; the connection is closed
                    // with nReason + 30.
                    if (packetSize < 4)
                    {
                        ManageScript.instance.nReason += 30;
                        fnDisconnect();
                        return;
                    }

                    type = reader.ReadUInt16();
                    packetData = reader.ReadBytes(packetSize - 4);
                    // Decoding starts at payload index 0 because the header was already split off;
                    // on the send side, coding starts at index 4 to skip the header.
                    Crypto.XOR.Encrypt(packetData, 0);

                    // Types not enabled in isRecvProcs are read and dropped; enabled ones go to
                    // the receive queue as NetMessage objects for handling elsewhere.
                    if (true == isRecvProcs[type])
                    {
                        NetMessage tempMessage = new NetMessage(false);
                        tempMessage.packetType = type;
                        tempMessage.packetData = packetData;

                        context.GetRecvPacket().Enqueue(tempMessage);
                    }

                    // Example: 10 bytes buffered and a 6-byte first frame leave readSize at 4. If
                    // the next header then says 8, the loop breaks and those 4 bytes are kept.
                    readSize -= packetSize;
                }

                // Moves the leftover bytes, which start at readSizeTemp - readSize, to the front
                // of readBuffer through the stream that wraps it; in the example, bytes 6 to 9
                // become bytes 0 to 3.
                stream.Seek(0, 0);
                stream.Write(readBuffer, readSizeTemp - readSize, readSize);
                reader.Close();
                stream.Close();

                // Re-arms the read right after the kept bytes, asking only for the room left in
                // the 1024-byte window.
                context.GetClient().GetStream().BeginRead(readBuffer, readSize, 1024 - readSize, new AsyncCallback(DoRead), context);
            }
            catch (IOException ex)
            {
                // Every failure only flags the disconnect, and the read loop ends because no new
                // BeginRead is issued; the tags 1 to 5 in the logs tell the catch blocks apart.
                strDeBugLog = "["+ex.GetType().Name+"] Not Connected.    " + ex.ToString();
                MyDebug.Log("[" + ex.GetType().Name + "] Not Connected.    " + ex.ToString());
                context.SetIsDisconnect(true);
            }
            catch (ObjectDisposedException ex)
            {
                strDeBugLog = "[1] Not Connected.    " + ex.Message;
				MyDebug.Log("["+connectServer.ToString()+"][1] Not Connected.    " + ex.Message);
                context.SetIsDisconnect(true);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                strDeBugLog = "[2] Not Connected.    " + ex.Message;
				MyDebug.Log("["+connectServer.ToString()+"][2] Not Connected.    " + ex.Message);
                context.SetIsDisconnect(true);
            }
            catch (ArgumentNullException ex)
            {
                strDeBugLog = "[3] Not Connected.    " + ex.Message;
				MyDebug.Log("["+connectServer.ToString()+"][3] Not Connected.    " + ex.Message);
                context.SetIsDisconnect(true);
            }
            catch (ArgumentException ex)
            {
                strDeBugLog = "[4] Not Connected.    " + ex.Message;
				MyDebug.Log("["+connectServer.ToString()+"][4] Not Connected.    " + ex.Message);
                context.SetIsDisconnect(true);
            }
            catch
            {
                strDeBugLog = "[5] Not Connected.    ";
				MyDebug.Log("["+connectServer.ToString()+"][5] Not Connected.    ");
                context.SetIsDisconnect(true);
            }
        }

        public void DoSendCallback(IAsyncResult ar)
        {
            // Completes a BeginWrite started by DoSend or DoSendNotReconnect; a failed write is
            // only logged and nothing is resent.
            Connector context = (Connector)ar.AsyncState;

            try
            {
                context.GetClient().GetStream().EndWrite(ar);
            }
            catch
            {
                MyDebug.Log("DoSendCallback Fail.    ");
            }
        }

        public void DoSend(byte[] packet, Int32 count)
        {
            // For servers other than the game server, ReConnectCheck runs on every send; it also
            // stores the send time that autoClose measures. If the socket is down, the packet is
            // handed to fnConnect for replay after the reconnect. For the game server && skips
            // ReConnectCheck, so latestSendTime is not updated here.
            if (ConnectServer.connect_gameServer != connectServer && true == ReConnectCheck())
            {
				fnConnect(packet, (Int16)count);
			}

            // When not connected, the packet is dropped here; after a reconnect attempt it
            // survives only in ReConnectSendBuffer.
            if (false == isConnect)
            {
                return;
            }

            // XOR-codes the bytes from index 4 on in place, leaving the size and type header
            // readable; the caller's array holds the coded bytes afterwards.
            Crypto.XOR.Encrypt(packet, 4);

            try
            {
                client.GetStream().BeginWrite(packet, 0, count, new AsyncCallback(DoSendCallback), this);
            }
            catch
            {
                MyDebug.Log("DoSend Fail.    ");
            }
        }

        public void DoSendNotReconnect(byte[] packet, Int32 count)
        {
            // Same as DoSend without the reconnect check, so latestSendTime is not touched; when
            // not connected it logs the calling method's name and drops the packet.
            if (false == isConnect)
            {
                MyDebug.Log("DoSendNotReconnect() isConnect is false : " + new System.Diagnostics.StackFrame(1).GetMethod().Name);
                return;
            }

            Crypto.XOR.Encrypt(packet, 4);

            try
            {
                client.GetStream().BeginWrite(packet, 0, count, new AsyncCallback(DoSendCallback), this);
            }
            catch
            {
                MyDebug.Log("DoSendNotReconnect() Fail.    ");
            }
        }

        public void autoClose()
        {
            // Idle close, skipped while AutoFade is fading and while latestSendTime still holds
            // the 1970 value set at connect and disconnect. The auth server connection stays open
            // while the Option popup is up.
            if (!AutoFade.Fading)
            {
                if (latestSendTime != new DateTime(1970, 1, 1, 0, 0, 0, 0))
                {
                    if ((DateTime.Now - latestSendTime).Seconds > FORCE_DISCONNECT_SECOND)
                    {
                        MyDebug.Log("autoClose() : " + connectServer);

                        if (ConnectServer.connect_authServer == connectServer)
                        {
                            GameObject objOption = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Option);
                            if (null != objOption)
                            {
                                return;
                            }
                        }

                        // The close is passive with isReconnect cleared, so neither a reconnect
                        // nor message 9423 follows.
                        isReconnect = false;
                        fnDisconnect(true);
                    }
                }
            }
        }

        public void SendReConnectData()
        {
            // Sends the packet kept by fnConnect(byte[], Int16) once, with isReConnectData cleared
            // first. More than 1 kept byte is needed, so the 0 left by a failed fnConnect sends
            // nothing.
            MyDebug.Log("SendReConnectData()");
            isReConnectData = false;

            if (1 < ReConnectOffset)
            {
                DoSend(ReConnectSendBuffer, ReConnectOffset);
                MyDebug.Log("SendReConnectData() action");
            }
        }

        public bool ReConnectCheck()
        {
            // As a side effect it stamps latestSendTime with the current time, which restarts
            // autoClose's idle timer. Returns true when there is no client, the socket reports not
            // connected, isConnect is false, or DoRead flagged a disconnect.
            latestSendTime = System.DateTime.Now;
            bool isReconn = false;

            if (client == null)
            {
                isReconn = true;
            }
            else
            {
                if (!client.Connected)
                    isReconn = true;
                if (!isConnect)
                    isReconn = true;
                if (isDisconnect)
                    isReconn = true;
            }
            return isReconn;
        }

        public void SendPing()
        {
			// Does nothing while pinging is off.
			if (false == isPing)
				return;

            int offset = 0;

            // isSendPing stays true until RecvPing clears it; pingTime is the send time also
            // written into the packet.
            isSendPing = true;
            pingTime = ManageScript.gettimeof64bit();

            byte[] packet = new byte[SEND_BUFFER_SIZE];

            // WritePacket returns the index of the last byte, so offset + 1 is the packet length:
            // 4 header bytes plus 8 for 'I' give 12, returned as 11.
            offset = WritePacket(packet, offset, (ushort)METHOD_TYPE.TYPE_PING, "I", pingTime);

			// DoSendNotReconnect()로 바꾼 이유는 Send하려고 할 때 Socket객체가 disconnect여서 Send하지 않는 경우가 발생하고,
			// 그에 따라 SendPing()이 무시되어 pingTime이 순간적으로 크게 올라가는 오류 발생.
			// 이를 방지하며, Reconnect시 순간적으로 많은 데이터를 보내는 상황을 방지.
			DoSendNotReconnect(packet, (UInt16)(offset + 1));
        }

        public void SendPingPause(bool bForceRecv = false)
        {
            // bForceRecv sets the paused state locally without sending anything, because the check
            // below then returns.
            if (true == bForceRecv)
            {
                isPingPause = true;
            }

            // Sends nothing if pinging is off or already paused; RecvPingPause confirms the pause
            // on ANS_OK.
            if (false == isPing || true == isPingPause)
                return;

            int offset = 0;

            byte[] packet = new byte[SEND_BUFFER_SIZE];

            // An empty format gives a header-only packet: length 4, returned as 3, sent as 4
            // bytes.
            offset = WritePacket(packet, offset, (ushort)METHOD_TYPE.TYPE_PING_PAUSE, "");

            DoSend(packet, (UInt16)(offset + 1));
        }

        public void SendPingResume()
        {
            // The local ping state is reset before the isPing check, so the pause is lifted and
            // the ping time restarted even when no packet is sent.
            long time = ManageScript.gettimeof64bit();

            isSendPing = false;
            isPingPause = false;
            SetPingTime(time);
            initPing = false;

            if (false == isPing)
                return;

            int offset = 0;

            byte[] packet = new byte[SEND_BUFFER_SIZE];

            offset = WritePacket(packet, offset, (ushort)METHOD_TYPE.TYPE_PING_RESUME, "");

            DoSend(packet, (UInt16)(offset + 1));
        }

        public int WritePacket(byte[] packet, int offset, System.UInt16 type, string format, params System.Object[] args)
        {
            // Builds or extends a packet. Bytes 0-1 hold the total length, bytes 2-3 the type, and
            // the fields listed in format follow. Offset 0 starts a new packet; otherwise offset
            // must be a value this method returned, and writing goes on after it. Returns length -
            // 1, the index of the last byte, or 0 on an unknown format character.
            MemoryStream stream = new MemoryStream(packet);
            // A MemoryStream over a given array cannot grow, so fields running past the end of
            // packet throw NotSupportedException.
            BinaryWriter writer = new BinaryWriter(stream);

            System.UInt16 length = 0;
            if (0 == offset)	// New
            {
                length = 4;

                writer.Seek(2, 0);
                writer.Write(type);
            }
            else			// Not New
            {
                // When continuing, offset + 1 is the current length. Example: a first call writing
                // 'I' returns 11, so a second call with offset 11 writes from byte 12 and counts
                // on from 12.
                length = (System.UInt16)(offset + 1);

                writer.Seek(offset + 1, 0);
            }

            byte[] cmdStrByte = new byte[SEND_BUFFER_SIZE];
            string cmdStr = "";
            int argsCount = 0;

            foreach (char c in format)
            {
                // Each code unboxes the next argument, which must be boxed as exactly that type;
                // an int passed for 'b' or 'w' throws InvalidCastException.
                if (true == c.Equals('b') || true == c.Equals('B'))		// Byte (1byte)
                {
                    writer.Write((Byte)args[argsCount++]);
                    length += 1;
                }
                else if (true == c.Equals('w') || true == c.Equals('W'))	// Word (2byte)
                {
                    writer.Write((Int16)args[argsCount++]);
                    length += 2;
                }
                // DoubleWord (4byte)
                else if (true == c.Equals('D') || true == c.Equals('d'))
                {
                    writer.Write((Int32)args[argsCount++]);
                    length += 4;
                }
                else if (true == c.Equals('I'))
                {
                    // Only uppercase 'I' means a 64-bit value; lowercase 'i' falls into the error
                    // branch.
                    writer.Write((Int64)args[argsCount++]);
                    length += 8;
                }
                // 특수 - ex) 가변변수 문자열
                else if (true == c.Equals('s') || true == c.Equals('S'))
                {
                    // Strings are UTF-16 little-endian followed by two zero bytes, so "ab" takes 6
                    // bytes. The scratch buffer is SEND_BUFFER_SIZE long, which limits a string to
                    // (SEND_BUFFER_SIZE - 2) / 2 characters.
                    cmdStr = (String)args[argsCount++];
                    Encoding.Unicode.GetBytes(cmdStr, 0, cmdStr.Length, cmdStrByte, 0);
                    cmdStrByte[cmdStr.Length * 2] = 0;
                    cmdStrByte[cmdStr.Length * 2 + 1] = 0;
                    writer.Write(cmdStrByte, 0, (cmdStr.Length * 2) + 2);
                    length += (System.UInt16)((cmdStr.Length * 2) + 2);
                }
                else if (true == c.Equals('m') || true == c.Equals('M'))
                {
                    // Raw bytes are copied with no length prefix, so the reader must know their
                    // size.
                    byte[] cmdBytes = (byte[])args[argsCount++];
                    writer.Write(cmdBytes);
                    length += (System.UInt16)cmdBytes.Length;
                }
                // Space Skip
                else if (true == c.Equals(' '))
                {
                }
                // Terminate
                else if (true == c.Equals('\0'))
                {
                    // '\0' ends parsing early; any later format characters and arguments are
                    // ignored.
                    break;
                }
                else
                {
                    // An unknown code returns 0 with the fields so far written, but the length
                    // field is not updated for this call.
                    MyDebug.Log(string.Format("Error.WritePacket: Abnormal Type({0})", c));
                    writer.Close();
                    stream.Close();
                    return 0;
                }
            }

            writer.Seek(0, 0);
            // The length goes in last, once all fields are counted, and covers the header too.
            writer.Write(length);
            writer.Close();
            stream.Close();

            return length - 1;
        }

		public int WriteReceiptPacket(byte[] packet, int offset, System.UInt16 type, string format, params System.Object[] args)
		{
			// Same layout and format codes as WritePacket, but strings go through a 1024-byte
			// scratch buffer, which limits them to 511 characters.
			MemoryStream stream = new MemoryStream(packet);
			BinaryWriter writer = new BinaryWriter(stream);

			System.UInt16 length = 0;
			
			if (0 == offset)	// New
			{
				length = 4;
				
				writer.Seek(2, 0);
				writer.Write(type);
			}
			else			// Not New
			{
				length = (System.UInt16)(offset + 1);
				
				writer.Seek(offset, 0);
			}
			
			byte[] cmdStrByte = new byte[1024];
			string cmdStr = "";
			int argsCount = 0;
			
			foreach (char c in format)
			{
				if (true == c.Equals('b') || true == c.Equals('B'))		// Byte (1byte)
				{
					writer.Write((Byte)args[argsCount++]);
					length += 1;
				}
				else if (true == c.Equals('w') || true == c.Equals('W'))	// Word (2byte)
				{
					writer.Write((Int16)args[argsCount++]);
					length += 2;
				}
				// DoubleWord (4byte)
				else if (true == c.Equals('D') || true == c.Equals('d'))
				{
					writer.Write((Int32)args[argsCount++]);
					length += 4;
				}
				else if (true == c.Equals('I'))
				{
					writer.Write((Int64)args[argsCount++]);
					length += 8;
				}
				// 특수 - ex) 가변변수 문자열
				else if (true == c.Equals('s') || true == c.Equals('S'))
				{
					cmdStr = (String)args[argsCount++];
					Encoding.Unicode.GetBytes(cmdStr, 0, cmdStr.Length, cmdStrByte, 0);
					cmdStrByte[cmdStr.Length * 2] = 0;
					cmdStrByte[cmdStr.Length * 2 + 1] = 0;
					writer.Write(cmdStrByte, 0, (cmdStr.Length * 2) + 2);
					length += (System.UInt16)((cmdStr.Length * 2) + 2);
				}
				else if (true == c.Equals('m') || true == c.Equals('M'))
				{
					byte[] cmdBytes = (byte[])args[argsCount++];
					writer.Write(cmdBytes);
					length += (System.UInt16)cmdBytes.Length;
				}
				// Space Skip
				else if (true == c.Equals(' '))
				{
				}
				// Terminate
				else if (true == c.Equals('\0'))
				{
					break;
				}
				else
				{
					MyDebug.Log(string.Format("Error.WritePacket: Abnormal Type({0})", c));
					writer.Close();
					stream.Close();
					return 0;
				}
			}
			
			writer.Seek(0, 0);
			writer.Write(length);
			writer.Close();
			stream.Close();
			
			return length - 1;
		}

    }
}
