/*
 * Builds and sends the client's tower, PvP, stage-gate, scroll, coupon, invitation and collection
 * requests, and parses the server replies for rewards, disconnects, ping, skill checks and tower
 * ranking. Each send method fills a fresh byte buffer through WritePacket or WriteReceiptPacket.
 * It passes a message id and a format string whose letters set the field types, then hands the
 * filled length to DoSend. Most PvP messages have two ids, and the choice depends on whether
 * connectServer is ConnectServer.Static. Each receive method walks its packet with ReadPacket and
 * advances one running index, so fields must be read in the exact order they were written. Several
 * replies that open with a non-OK answer record it in disconnectReason and drop the connection;
 * parsed data goes into ManageScript.MyInformation and refreshes the storage, top-info and
 * tower-rank views.
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;

namespace nsNetwork
{
    public partial class Connector
    {
        // ============================================
        /// <summary>
        /// Sends the tower end minion.
        /// </summary>
        /// <param name="isClear">Is clear.</param>
        /// <param name="score">Score.</param>
        /// <param name="maxCombo">Max combo.</param>
        /// <param name="sumDouble">Sum double.</param>
        /// <param name="curHp">Current hp.</param>
        /// <param name="maxHp">Max hp.</param>
        /// <param name="killMonster">Kill monster.</param>
        /// <param name="fixedPuzzleIndex">Fixed puzzle index.</param>
        /// <param name="currentFloor">Current floor.</param>
        /// <param name="characterSlot">Character slot.</param>
        /// <param name="characterExp">Character exp.</param>
        /// <param name="characterMaxLevel">Character max level.</param>
        /// <param name="characterSkillLevel">Character skill level.</param>
        /// <param name="playTime">Play time.</param>
        public void SendTowerEnd(byte isClear, int score, int maxCombo, int sumDouble, int curHp, int maxHp, int killMonster, short fixedPuzzleIndex, int currentFloor, short[] characterSlot, int[] characterExp, short[] characterMaxLevel, short[] characterSkillLevel, long playTime)
        {
            // Hides the running game's touch label before the result goes out. Both the game
            // object and its label are null-checked, so outside a game this step does nothing.
            if (null != ManageScene.m_Instance.m_MakeGame && null != ManageScene.m_Instance.m_MakeGame.TouchLabelObject)
            {
                ManageScene.m_Instance.m_MakeGame.TouchLabelObject.gameObject.SetActive(false);
            }

            MyDebug.Log("SendTowerEnd");
            
			// Copies all fourteen arguments into the SAVE_TOWER_* fields of this Connector. The
			// four arrays are stored by reference, so later changes the caller makes to those
			// arrays also show up in these fields.
			SAVE_TOWER_isClear				= isClear;
			SAVE_TOWER_score				= score;
			SAVE_TOWER_maxCombo				= maxCombo;
			SAVE_TOWER_sumDouble			= sumDouble;
			SAVE_TOWER_curHp				= curHp;
			SAVE_TOWER_maxHp				= maxHp;
			SAVE_TOWER_killMonster			= killMonster;
			SAVE_TOWER_fixedPuzzleIndex		= fixedPuzzleIndex;
			SAVE_TOWER_currentFloor			= currentFloor;
			SAVE_TOWER_characterSlot 		= characterSlot;
			SAVE_TOWER_characterExp 		= characterExp;
			SAVE_TOWER_characterMaxLevel	= characterMaxLevel;
			SAVE_TOWER_characterSkillLevel	= characterSkillLevel;
			SAVE_TOWER_playTime				= playTime;
            
			// Marks a tower result as sent. This happens only after every SAVE_TOWER_* field has
			// been filled, so the flag and the saved values agree.
			isSendTowerEnd					= true;
			
			GameObject obj;
			// Shows a waiting popup only if no IAP popup is open yet. A popup that is already open
			// is left as it is. If Show returns null, no PopupIAP component is added.
			obj = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IAP);
			if (null == obj)
			{
				obj	= PopupManager.Instance.Show(PopupManager.POPUPTYPE.IAP, Define.POPUPANIMATION.Popup_None);
				if (null != obj)
				{
					// The new popup gets its own PopupIAP component, which is initialised in
					// Waiting mode straight away.
					PopupIAP	popup_iap		= obj.AddComponent<PopupIAP>();
					popup_iap.InitPopup(PopupIAP.TYPE.Waiting);
				}
			}

			// A false isConnect is only logged here; the packet is still built and passed to
			// DoSend.
			if (false == isConnect) {
				MyDebug.Log ("SendTowerEnd() isConnect False");
			}
            
            MyDebug.Log("" + playTime);
            
            string	sendStringTemp		= string.Empty;
            
            int		nIndex				= 0;
            byte[] 	sendBuffer 			= new byte[1024];
            
            nIndex			= WriteReceiptPacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_ACT_TOWER_END, "bddddddwdwwwdddwwwwwwIbs", 
                                                 isClear, score, maxCombo, sumDouble, curHp, maxHp, killMonster, fixedPuzzleIndex, currentFloor, 
                                                 characterSlot[0],characterSlot[1],characterSlot[2],characterExp[0],characterExp[1],characterExp[2],characterMaxLevel[0],characterMaxLevel[1],characterMaxLevel[2],characterSkillLevel[0],characterSkillLevel[1],characterSkillLevel[2], playTime,
                                                 (byte)0, sendStringTemp);
            // Like every send in this file, DoSend gets one more than the write position the
            // writer returned, cast to short.
            DoSend(sendBuffer, (short) (nIndex + 1));
        }
        
        // ============================================
        /// <summary>
        /// Sends the pvp end A.
        /// </summary>
        /// <param name="isWin">Is win.</param>
        public void SendPvpEndAI(byte isWin)
        {
            MyDebug.Log("SendPvpEndAI");
            
            // Unlike most sends here, a false isConnect is not even logged; the request is built
            // regardless.
            if (false == isConnect) {
            }
            
            // Receipt-style packets in this file use a fixed 1024-byte buffer rather than
            // SEND_BUFFER_SIZE.
            int		nIndex				= 0;
            byte[] 	sendBuffer 			= new byte[1024];
            string	sendStringTemp		= string.Empty;
            
            // The config flag picks the message type: "1" sends the standalone AI result, any
            // other value the CALTANO variant. Both use the same "bbs" body.
            if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1"))
            {
                // isWin is the first byte, followed by a zero byte and an empty string. The result
                // is sent whatever connectServer holds, because only the config flag picks the id.
                nIndex	= WriteReceiptPacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_REQ_RESULT_PVP_AI, "bbs", 
                                            isWin, (byte)0, sendStringTemp);
            }
            else
            {
                nIndex	= WriteReceiptPacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_REQ_RESULT_PVP_AI_CALTANO, "bbs", 
                                            isWin, (byte)0, sendStringTemp);
            }
            DoSend(sendBuffer, (short) (nIndex + 1));
        }
        
		// ============================================
		/// <summary>
		/// Sends the pvp leave.
		/// </summary>
		public void SendPvpLeave()
		{
			MyDebug.Log("SendPvpLeave");
			
			if (false == isConnect) {
			}

			// Nothing is sent unless the scene is game and the stage type is multi or multi_ai. In
			// any other state the call only logs its name.
			if (ManageScript.MyInformation.typeScene == eSceneType.game)
			{
				if (ManageScript.MyInformation.typeStage == eStageType.multi || ManageScript.MyInformation.typeStage == eStageType.multi_ai)
				{
					int		nIndex				= 0;
					byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
					// ConnectServer.Static selects TYPE_ACT_PVP_LEAVE; any other connectServer
					// value selects TYPE_ACT_PVP_LEAVE_CALTANO. The message has no body.
					if (ConnectServer.Static == connectServer)
					{
						nIndex			= WritePacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_ACT_PVP_LEAVE, string.Empty);
					}
					else
					{
						nIndex			= WritePacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_ACT_PVP_LEAVE_CALTANO, string.Empty);
					}
					DoSend(sendBuffer, (short) (nIndex + 1));
				}
			}
		}
		
        // ============================================
        /// <summary>
        /// Sends the pvp match.
        /// </summary>
        public void SendPvpMatch()
        {
            MyDebug.Log("SendPvpMatch");
            
            if (false == isConnect) {
                MyDebug.Log ("SendPvpMatch() isConnect False");
            }
            
            int		nIndex				= 0;
            byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
            
			// The match request has no body; only the message id, chosen by connectServer, differs
			// between the branches.
			if (ConnectServer.Static == connectServer)
			{
	            nIndex			= WritePacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_ACT_PVP_MATCH, 
	                                          string.Empty);
			}
			else
			{
				nIndex			= WritePacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_ACT_PVP_MATCH_CALTANO, 
				                              string.Empty);
			}
            DoSend(sendBuffer, (short) (nIndex + 1));
        }
        
        // ============================================
        /// <summary>
        /// Sends the pvp ready.
        /// </summary>
        public void SendPvpReady()
        {
            MyDebug.Log("SendPvpReady");
            
            if (false == isConnect) {
                MyDebug.Log ("SendPvpReady() isConnect False");
            }
            
            int		nIndex				= 0;
            byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
            
			// Ready follows the same empty-body pattern as match, with its own pair of ids.
			if (ConnectServer.Static == connectServer)
			{
	            nIndex			= WritePacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_ACT_PVP_READY, 
	                                          string.Empty);
			}
			else
			{
				nIndex			= WritePacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_ACT_PVP_READY_CALTANO, 
				                              string.Empty);
			}
            DoSend(sendBuffer, (short) (nIndex + 1));
        }
        
        // ============================================
        /// <summary>
        /// Sends the pvp set.
        /// </summary>
        public void SendPvpSet()
        {
            MyDebug.Log("SendPvpSet");
            
            if (false == isConnect) {
                MyDebug.Log ("SendPvpSet() isConnect False");
            }
            
            int		nIndex				= 0;
            byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
            
			// Set is another empty-body message whose id follows connectServer.
			if (ConnectServer.Static == connectServer)
			{
	            nIndex			= WritePacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_ACT_PVP_SET, string.Empty);
			}
			else
			{
				nIndex			= WritePacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_ACT_PVP_SET_CALTANO, string.Empty);
			}
            DoSend(sendBuffer, (short) (nIndex + 1));
        }
        
        // ============================================
        /// <summary>
        /// Sends the pvp go.
        /// </summary>
        public void SendPvpGo()
        {
            MyDebug.Log("SendPvpGo");
            
            if (false == isConnect) {
                MyDebug.Log ("SendPvpGo() isConnect False");
            }
            
            int		nIndex				= 0;
            byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
            
			// The go request uses the TYPE_ACT_PVP_START id pair, not an id named after go.
			if (ConnectServer.Static == connectServer)
			{
	            nIndex			= WritePacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_ACT_PVP_START, string.Empty);
			}
			else
			{
				nIndex			= WritePacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_ACT_PVP_START_CALTANO, string.Empty);
			}
            DoSend(sendBuffer, (short) (nIndex + 1));
        }


        public void SendPvpGame(short tTotalCrashCount, bool isDoubleTab, short tCombo)
        {
            // While ManageScript.isLoadScene is set, reports are dropped before any logging or
            // buffer work.
            if (ManageScript.isLoadScene)
            {
                return;
            }

            MyDebug.Log("SendPvpGame " + tTotalCrashCount);
            
            if (false == isConnect) {
                MyDebug.Log ("SendPvpGame() isConnect False");
            }
            
            int		nIndex				= 0;
            short	compressGoal		= tTotalCrashCount;
            byte	compressIsDoubleTab	= (byte) (isDoubleTab ? 1 : 0);	// compress bool to byte
            byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
            
			if (ConnectServer.Static == connectServer)
			{
				// The body is a leading int 0, the crash count (w), the double-tap flag as 0 or 1
				// (b) and the combo (w). SendPvpGameSkill and SendPvpGameFailCrash reuse the same
				// report id pair with 3 and 4 in that leading slot.
				nIndex		= WritePacket(sendBuffer, nIndex, (short) SEND_TYPE.TYPE_ACT_PVP_REPORT, 
                                             "dwbw", 
				                             0, compressGoal, compressIsDoubleTab, tCombo);
			}
			else
			{
				nIndex		= WritePacket(sendBuffer, nIndex, (short) SEND_TYPE.TYPE_ACT_PVP_REPORT_CALTANO, 
				                             "dwbw", 
				                             0, compressGoal, compressIsDoubleTab, tCombo);
			}
            // No length check applies here; the fields total a few bytes, well inside
            // SEND_BUFFER_SIZE as used elsewhere.
            DoSend(sendBuffer, (short) (nIndex + 1));
        }
        
        // ============================================
        /// <summary>
        /// Sends the pvp game fail crash.
        /// </summary>
        public void SendPvpGameFailCrash()
        {
            MyDebug.Log("SendPvpGameFailCrash");
            
            if (false == isConnect) {
                MyDebug.Log ("SendPvpGameFailCrash() isConnect False");
            }
            
            int		nIndex				= 0;
            short	compressGoal		= 0;
            byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
            
			if (ConnectServer.Static == connectServer)
			{
            	// Uses the same report id pair as SendPvpGame, but with 4 in the leading int and a
            	// zero count. The flag and combo fields are left out entirely.
            	nIndex	= WritePacket(sendBuffer, nIndex, (short) SEND_TYPE.TYPE_ACT_PVP_REPORT, 
                                      "dw", 
                                      4, compressGoal);
			}
			else
			{
				nIndex	= WritePacket(sendBuffer, nIndex, (short) SEND_TYPE.TYPE_ACT_PVP_REPORT_CALTANO, 
				                      "dw", 
				                      4, compressGoal);
			}
            
            DoSend(sendBuffer, (short) (nIndex + 1));
        }
        
        // ============================================
        /// <summary>
        /// Sends the pvp game skill.
        /// </summary>
        public void SendPvpGameSkill()
        {
            MyDebug.Log("SendPvpGameSkill");
            
            if (false == isConnect) {
                MyDebug.Log ("SendPvpGameSkill() isConnect False");
            }
            
            int		nIndex				= 0;
            short	compressGoal		= 0;
            byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
            
			if (ConnectServer.Static == connectServer)
			{
            	// The leading value is 3, followed by a zero count. The body has the same
            	// two-field "dw" shape as the fail-crash report.
            	nIndex	= WritePacket(sendBuffer, nIndex, (short) SEND_TYPE.TYPE_ACT_PVP_REPORT, 
                                      "dw", 
                                      3, compressGoal);
			}
			else
			{
				nIndex	= WritePacket(sendBuffer, nIndex, (short) SEND_TYPE.TYPE_ACT_PVP_REPORT_CALTANO, 
				                      "dw", 
				                      3, compressGoal);
			}
            DoSend(sendBuffer, (short) (nIndex + 1));
        }
        
        // ============================================
        /// <summary>
        /// Sends the pvp end.
        /// </summary>
        public void SendPvpEnd()
        {
            MyDebug.Log("SendPvpEnd");
            
            if (false == isConnect) {
                MyDebug.Log ("SendPvpEnd() isConnect False");
            }

            int		nIndex				= 0;
            byte[] 	sendBuffer 			= new byte[1024];
            string	sendStringTemp		= string.Empty;
            
			if (ConnectServer.Static == connectServer)
			{
	            // The result request carries only a zero byte and an empty string. Unlike
	            // SendPvpEndAI, the id here follows connectServer rather than the STANDALONE_FLAG
	            // config.
	            nIndex	= WriteReceiptPacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_REQ_RESULT_PVP, "bs", 
	                                        (byte)0, sendStringTemp);
			}
			else
			{
				nIndex	= WriteReceiptPacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_REQ_RESULT_PVP_CALTANO, "bs", 
				                            (byte)0, sendStringTemp);
			}
            DoSend(sendBuffer, (short) (nIndex + 1));
        }
        
        // ============================================
        /// <summary>
        /// Sends the stage open hidden.
        /// </summary>
        public void SendStageOpenHidden(short index)
        {
            MyDebug.Log("SendStageOpenHidden");
            
            if (false == isConnect) {
                MyDebug.Log ("SendStageOpenHidden() isConnect False");
            }
            
            int		nIndex				= 0;
            byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
            
            // The hidden stage index is the only field, written as a short.
            nIndex		= WritePacket(sendBuffer, nIndex, (short) SEND_TYPE.TYPE_ACT_STAGE_OPEN_HIDDEN, 
                                      "w", 
                                      index);
            DoSend(sendBuffer, (short) (nIndex + 1));
        }
        
        // ============================================
        /// <summary>
		/// Sends the stage open hidden get.
        /// </summary>
        public void SendStageOpenHiddenGet() 
        {
            // Unlike SendStageOpenHidden, this request logs nothing on entry and carries no body.
            if (false == isConnect) {
                MyDebug.Log ("SendStageOpenHiddenGet() isConnect False");
            }
            
            int		nIndex				= 0;
            byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
            
            nIndex		= WritePacket(sendBuffer, nIndex, (short) SEND_TYPE.TYPE_ACT_STAGE_OPEN_HIDDEN_GET, string.Empty);
            DoSend(sendBuffer, (short) (nIndex + 1));
        }
        
        // ============================================
        /// <summary>
        /// Sends the stage open gate.
        /// </summary>
        public void SendStageOpenGate(short index)
        {
			MyDebug.Log ("SendStageOpenGate - " + index);
            
            if (false == isConnect) {
                MyDebug.Log ("SendStageOpenGate() isConnect False");
            }
            
            int		nIndex				= 0;
            byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
            
            // Sends the gate index as a single short; the request differs from
            // SendStageOpenGateCash only in its message id.
            nIndex		= WritePacket(sendBuffer, nIndex, (short) SEND_TYPE.TYPE_ACT_STAGE_OPEN_GATE, 
                                      "w", 
                                      index);
            DoSend(sendBuffer, (short) (nIndex + 1));
        }
        
        // ============================================
        /// <summary>
        /// Sends the stage open gate get.
        /// </summary>
        public void SendStageOpenGet()
        {
            if (false == isConnect) {
                MyDebug.Log ("SendStageOpenGet() isConnect False");
            }
            
            int		nIndex				= 0;
            byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
            
            // Asks for the gate state with an empty body; no index is passed.
            nIndex		= WritePacket(sendBuffer, nIndex, (short) SEND_TYPE.TYPE_ACT_STAGE_OPEN_GET, string.Empty);
            DoSend(sendBuffer, (short) (nIndex + 1));
        }
        
        // ============================================
        /// <summary>
        /// Sends the stage open gate cash.
        /// </summary>
        public void SendStageOpenGateCash(short index)
        {
			MyDebug.Log ("SendStageOpenGateCash - " + index);
            
            if (false == isConnect) {
                MyDebug.Log ("SendStageOpenGateCash() isConnect False");
            }
            
            int		nIndex				= 0;
            byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
            
            // Uses the same single-short body as SendStageOpenGate; only the message id differs.
            nIndex		= WritePacket(sendBuffer, nIndex, (short) SEND_TYPE.TYPE_ACT_STAGE_OPEN_GATE_CASH, 
                                      "w", 
                                      index);
            DoSend(sendBuffer, (short) (nIndex + 1));
        }

        // ============================================
        /// <summary>
        /// Sends the sell scroll.
        /// </summary>
        public void SendSellScroll(long StorageIdx)
        {
            MyDebug.Log("SendSellScroll");

            if (false == isConnect)
            {
                MyDebug.Log("SendSellScroll() isConnect False");
            }

            int nIndex = 0;
            byte[] sendBuffer = new byte[SEND_BUFFER_SIZE];

			nIndex = WritePacket(sendBuffer, nIndex, (short)SEND_TYPE.TYPE_ACT_SELL_SCROLL, "I", StorageIdx);
            DoSend(sendBuffer, (short)(nIndex + 1));
        }
        
        // ============================================
        /// <summary>
        /// Sends the reward coupon.
        /// </summary>
        public void SendRewardCoupon(string strCoupon)
        {
            MyDebug.Log ("SendRewardCoupon - " + strCoupon);
            
            if (false == isConnect) {
                MyDebug.Log ("SendRewardCoupon() isConnect False");
            }
            
            // An empty coupon returns without sending, but only after the connection log. A null
            // string throws NullReferenceException here, because Length is read.
            if (1 > strCoupon.Length) {
                return;
            }
            
            int		nIndex				= 0;
            byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
            
            // The coupon text is the only field and is written with the s letter.
            nIndex		= WritePacket(sendBuffer, nIndex, (short) SEND_TYPE.TYPE_ACT_REWARD_COUPON, 
                                      "s", 
                                      strCoupon);
            DoSend(sendBuffer, (short) (nIndex + 1));
        }
        
        // ============================================
        /// <summary>
        /// Recvs the reward coupon.
        /// </summary>
        public void RecvRewardCoupon(byte[] packetData)
        {
			Recv (string.Empty);

            int 			nIndex			= 0;
            int				answer			= 0;
            object[]		getData			= new object[]{answer};
            
            // The reply opens with an int answer. The reward data after it is read only when that
            // answer is ANS_OK.
            nIndex			= ReadPacket(packetData, nIndex, "d", ref getData);
            answer			= (int) getData[0];
            
            if (ANSWER.ANS_OK.Equals((ANSWER) answer))
            {
				byte			reward_length	= 0;
				getData							= new object[]{reward_length};
				nIndex							= ReadPacket(packetData, nIndex, "b", ref getData);
				reward_length					= (byte) getData[0];
				// At most five rewards are read. A count of 7 becomes 5, and the bytes of the last
				// two records are left unread.
				if (5 < reward_length) {
					reward_length				= 5;
				}

				long	idx			= 0;
				int		userId		= 0;
				short	type		= 0;
				short	itemId		= 0;
				int		itemCount	= 0;
				long	eventTime	= 0;
				while (0 < reward_length)
				{
					reward_length--;
					// Each record is long idx, int userId, short type, short itemId, int itemCount
					// and long eventTime. getData is rebuilt on every pass before the read.
					getData							= new object[]{idx, userId, type, itemId, itemCount, eventTime};
					nIndex							= ReadPacket(packetData, nIndex, "IdwwdI", ref getData);
					idx								= (long) getData[0];
					userId							= (int) getData[1];
					type							= (short) getData[2];
					itemId							= (short) getData[3];
					itemCount						= (int) getData[4];
					eventTime						= (long) getData[5];

					MyStorage.stGiftStorage stemp			= new MyStorage.stGiftStorage();
					stemp.idx								= idx;
					stemp.userId							= userId;
					stemp.type								= type;
					stemp.itemId							= itemId;
					stemp.itemCount							= itemCount;
					stemp.eventTime							= eventTime;
					// Each gift is keyed by idx in m_dicGiftStorage. AddInGiftView then receives
					// Count - 1, which is 0 for the first gift when storage was empty. The storage
					// count is refreshed after every record, not once at the end.
					ManageScript.MyInformation.m_dicGiftStorage.Add(stemp.idx, stemp);
					ManageScript.instance.scriptMakePopUpStorage.AddInGiftView(stemp, ManageScript.MyInformation.m_dicGiftStorage.Count - 1);
					ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount();
				}

				// The success popup appears only when a stage view exists and no top popup is
				// open. Its OK buttons invoke OnEmpty on ManageScript.instance. The gifts above
				// are stored even if no popup is shown.
				if (null != ManageScene.m_Instance.m_MakeStage &&
				    null == ManageScript.instance.TopPopUpObject) {
					ManageScript.instance.TopPopUpObject		= new GameObject("TopPopUp");
					TopPopUpSimple scriptTopPop					= ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
					scriptTopPop.popupType						= MakeTopPopUp.ePopUpType.popup_ok_rewarditem_view;
					scriptTopPop.scriptToInvoke					= ManageScript.instance;
					string str1 = string.Empty, str2 = string.Empty, strclickitem = "gift_icon";
					scriptTopPop.popup_parameter				= new object[]{ strclickitem, str1, str2 };
					scriptTopPop.OKmethodToInvoke				= "OnEmpty";
					scriptTopPop.OK2methodToInvoke				= "OnEmpty";
					scriptTopPop.setMainString 					(6280);
					scriptTopPop.setDescriptionString 			(9726);
					scriptTopPop.setOkString					(6001);
					scriptTopPop.showTopPopUp					();
				}

            }
            else
            {
				// On failure, a popup appears only when the home view exists and no top popup is
				// open. The description id changes only for ANS_ERR_REWARD_ALREADY_COUPON. OK
				// calls OnCouponFail on m_MakeStage, which is a different view from the one
				// checked.
				if (null != ManageScene.m_Instance.m_MakeHome &&
				    null == ManageScript.instance.TopPopUpObject) {
					ManageScript.instance.TopPopUpObject		= new GameObject("TopPopUp");
					TopPopUpSimple scriptTopPop					= ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
					scriptTopPop.setMainString 					(6101);
					int	nDesciptionId = 6102;
					if (ANSWER.ANS_ERR_REWARD_ALREADY_COUPON.Equals((ANSWER) answer)) {
						nDesciptionId = 9911;
					}
					scriptTopPop.setDescriptionString 			(nDesciptionId);
					scriptTopPop.popupType						= MakeTopPopUp.ePopUpType.popup_ok_renewal;
					scriptTopPop.scriptToInvoke					= ManageScene.m_Instance.m_MakeStage;
					scriptTopPop.OKmethodToInvoke				= "OnCouponFail";
					scriptTopPop.showTopPopUp					();
				}
            }
        }
        
        // ============================================
        /// <summary>
        /// Recvs the reward system.
        /// </summary>
        public void RecvRewardSystem(byte[] packetData)
        {
            int 			nIndex			= 0;
            int				answer			= 0;
            object[]		getData			= new object[]{answer};
            
            // Reads the leading answer first. On success the body uses the same gift-record layout
            // as RecvRewardCoupon.
            nIndex			= ReadPacket(packetData, nIndex, "d", ref getData);
            answer			= (int) getData[0];
            
            if (ANSWER.ANS_OK.Equals((ANSWER) answer))
            {
				byte			reward_length	= 0;
				getData							= new object[]{reward_length};
				nIndex							= ReadPacket(packetData, nIndex, "b", ref getData);
				reward_length					= (byte) getData[0];
				// Up to ten records are read here, twice the coupon limit. No popup follows.
				if (10 < reward_length) {
					reward_length				= 10;
				}
				
				long	idx			= 0;
				int		userId		= 0;
				short	type		= 0;
				short	itemId		= 0;
				int		itemCount	= 0;
				long	eventTime	= 0;
				while (0 < reward_length)
				{
					reward_length--;
					getData							= new object[]{idx, userId, type, itemId, itemCount, eventTime};
					nIndex							= ReadPacket(packetData, nIndex, "IdwwdI", ref getData);
					idx								= (long) getData[0];
					userId							= (int) getData[1];
					type							= (short) getData[2];
					itemId							= (short) getData[3];
					itemCount						= (int) getData[4];
					eventTime						= (long) getData[5];

					// Each record becomes a gift storage entry and is added to the gift view at
					// position Count - 1. The count is refreshed after every record.
					MyStorage.stGiftStorage stemp			= new MyStorage.stGiftStorage();
					stemp.idx								= idx;
					stemp.userId							= userId;
					stemp.type								= type;
					stemp.itemId							= itemId;
					stemp.itemCount							= itemCount;
					stemp.eventTime							= eventTime;
					ManageScript.MyInformation.m_dicGiftStorage.Add(stemp.idx, stemp);
					ManageScript.instance.scriptMakePopUpStorage.AddInGiftView(stemp, ManageScript.MyInformation.m_dicGiftStorage.Count - 1);
					ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount();
				}
            }
            else
            {
                // A non-OK answer is stored in disconnectReason when ManageScript.instance exists,
                // and then the connection is closed with fnDisconnect(false).
                if (null != ManageScript.instance) {
                    ManageScript.instance.disconnectReason = (ANSWER) answer;
                }
            
                networkMain.Instance.net.fnDisconnect(false);
                MyDebug.Log("RecvRewardSystem Error : " + (int)getData[0]);
            }
        }

		// ============================================
		/// <summary>
		/// 보상 - 초대장 전송 - 카카오톡
		/// </summary>
		public void SendRewardInvitationKakao() {
			MyDebug.Log("SendRewardInvitationKakao()");
			
			if (false == isConnect) {
				MyDebug.Log ("SendRewardInvitationKakao() isConnect False");
			}
			
			int		nIndex				= 0;
			byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
			
			// The invitation reward request has no body.
			nIndex			= WritePacket(sendBuffer, nIndex, (short) SEND_TYPE.TYPE_ACT_REWARD_INVITATIONKAKAO, string.Empty);
			
			DoSend(sendBuffer, (short) (nIndex + 1));
		}

		// ============================================
		/// <summary>
		/// 카카오톡 초대장 보상 받기 결과
		/// </summary>
		/// <param name="packetData">Packet data.</param>
		public void RecvRewardInvitationKakao(byte[] packetData) {
			int 	nIndex		= 0;
			
			int				answer			= 0;
			object[]		getData			= new object[]{answer};
			nIndex			= ReadPacket(packetData, nIndex, "d", ref getData);
			answer			= (int) getData[0];
			// Any non-OK answer records the reason, disconnects and returns. nCountTotal is
			// incremented only when the answer is OK.
			if (false == ANSWER.ANS_OK.Equals((ANSWER) answer)) {
				if (null != ManageScript.instance) {
					ManageScript.instance.disconnectReason = (ANSWER) answer;
				}
				
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvRewardInvitationKakao Error : " + (int)getData[0]);
				return;
			}
			
			ManageScript.MyInformation.nCountTotal++;
			
			byte 			reward_length		= 0;
			getData								= new object[]{reward_length};
			nIndex								= ReadPacket(packetData, nIndex, "b", ref getData);
			reward_length						= (byte) getData[0];
			// At most two reward records are read.
			if (2 < reward_length) {
				reward_length					= 2;
			}

            // Reset before the loop, so the value stays 0 unless a second record arrives.
            ManageScript.MyInformation.nkakaoInviteReward = 0;
			
			short	type		= 0;
			int		itemId		= 0;
			long	idx			= 0;
			long	eventTime	= 0;
            // rewarditem
			for (int i = 0; i < reward_length; i++) {
				getData							= new object[]{type, itemId, idx, eventTime};
				// Each record is short type, int itemId, long idx and long eventTime. itemId is
				// read so that later fields line up.
				nIndex							= ReadPacket(packetData, nIndex, "wdII", ref getData);
				type							= (short) getData[0];
				itemId							= (int) getData[1];
                idx                             = (long)getData[2];
                eventTime                       = (long)getData[3];

                // Types up to eItemType.point call updateItem with idx, except types 3 to 5, which
                // skip that call. Every type in this range still refreshes the top info.
                if (type <= (short) eItemType.point)
                {
                    if( type >= 3 && type <= 5){
                    }
                    else{
                        ManageScript.MyInformation.updateItem((eItemType)type, idx);
					}

					FixedRoot.Instance.UpdateTopInfo();
				} else if (type <= 208) {
                    MyStorage.stGiftStorage stemp			= new MyStorage.stGiftStorage();
					stemp.idx								= idx;
					stemp.userId							= 0;
					stemp.type								= (short) eItemType.price_card;
					stemp.itemId							= (short) type;
					stemp.itemCount							= 1;
					stemp.eventTime							= eventTime;
					ManageScript.MyInformation.m_dicGiftStorage.Add(stemp.idx, stemp);
					ManageScript.instance.scriptMakePopUpStorage.AddInGiftView(stemp, ManageScript.MyInformation.m_dicGiftStorage.Count - 1);
					ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount();
                }

                // Only the second record sets nkakaoInviteReward. With records of types 2 then 150
                // it ends as 150; with a single record it stays 0 from the reset.
                if (i > 0) {
                    ManageScript.MyInformation.nkakaoInviteReward = (short)type;
                }
            }

			// The confirmation popup is shown only if no top popup is open. Its OK calls
			// OnKakaoInviteRewardOk on networkMain.Instance.
			if (null == ManageScript.instance.TopPopUpObject) {
				ManageScript.instance.TopPopUpObject		= new GameObject("TopPopUp");
				TopPopUpSimple scriptTopPop					= ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
				scriptTopPop.setMainString 					(6280);
				scriptTopPop.setDescriptionString 			(9811);
				scriptTopPop.popupType						= MakeTopPopUp.ePopUpType.popup_ok_renewal;
				scriptTopPop.scriptToInvoke					= networkMain.Instance;
				scriptTopPop.OKmethodToInvoke				= "OnKakaoInviteRewardOk";
				scriptTopPop.showTopPopUp					();
			}
		}

        // ============================================
        /// <summary>
        /// Closes the message box and quits the game.
        /// </summary>
        public void OnDisconnectDuplicateLogin(UnityEngine.GameObject obj, UIButton btn)
        {
            // Runs as the button callback of the duplicate-login message box in RecvDisconnect. It
            // closes that box and then quits.
            MsgBox.Instance.Close(obj);
            ManageScript.GameQuit();
        }

        /// <summary>
        /// Recvs the disconnect.
        /// </summary>
        public void RecvDisconnect(byte[] packetData)
        {
            MyDebug.Log(">>> [RecvDisconnect]");
            int 			nIndex		= 0;
            int				nReason		= 0;
            object[]		sendData	= new object[]{nReason};
            
            // The packet holds one int reason.
            nIndex				= ReadPacket(packetData, nIndex, "d", ref sendData);
            nReason				= (int) sendData[0];
            MyDebug.Log("Disconnect Reason: " + nReason);


            // Only REASON_DISCONNECT_DUPLICATE_LOGIN gets a message box, whose button runs
            // OnDisconnectDuplicateLogin. Every other reason is only logged.
            switch ((REASON) nReason)
            {
            // 중복로그인
            case REASON.REASON_DISCONNECT_DUPLICATE_LOGIN:
                MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9451, OnDisconnectDuplicateLogin);
                break;
            }
            
            // fnDisconnect(true) runs for every reason, after any message box has been shown.
            fnDisconnect (true);
        }
        
        // ============================================
        /// <summary>
		/// Recvs the rank test.
        /// </summary>
        public void RecvRankTest(byte[] packetData)
        {
            MyDebug.Log("RecvRankTest()");
            int 			nIndex			= 0;
            
			byte			test1			= 0;
			ushort			test2			= 0;
			string			test3			= string.Empty;
			int				test4			= 0;
			long			test5			= 0;
			object[]		getData			= new object[]{test1, test2, test3, test4, test5};
			// Parses five fields in the order byte, w, string, int, long into locals; nothing is
			// stored outside this method.
			nIndex							= ReadPacket(packetData, nIndex, "bwsdI", ref getData);
			test1							= (byte) getData[0];
			test2							= (ushort) getData[1];
			test3							= (string) getData[2];
			test4							= (int) getData[3];
			test5							= (long) getData[4];
        }
        
        /// <summary>
        /// Recvs the rank ping.
        /// </summary>
        public void RecvRankPing(byte[] packetData)
        {
            int				nArrayIndex	= 0;
            int 			nIndex		= 0;
            long			pingIdx		= 0;
            long			pingTime	= 0;
            object[]		getData		= new object[]{pingIdx, pingTime};
            
            // Two longs are read, and isSendPing is cleared once they are parsed, whatever their
            // values.
            nIndex			= ReadPacket(packetData, nIndex, "II", ref getData);
            pingIdx			= (long) getData[nArrayIndex++];
            pingTime		= (long) getData[nArrayIndex++];
            isSendPing		= false;
        }

        public void RecvRankMyTowerInfoGet(byte[] packetData)
        {
            MyDebug.Log("RecvRankMyTowerInfoGet()");
            int 			nIndex			= 0;

            int				answer			= 0;
            object[]		getData			= new object[]{answer};
            nIndex			= ReadPacket(packetData, nIndex, "d", ref getData);
            answer			= (int) getData[0];
            // A non-OK answer records the reason, disconnects and returns before loadTowerData
            // runs.
            if (false == ANSWER.ANS_OK.Equals((ANSWER) answer)) {
                if (null != ManageScript.instance) {
                    ManageScript.instance.disconnectReason = (ANSWER) answer;
                }

                networkMain.Instance.net.fnDisconnect(false);
                MyDebug.Log("RecvRankMyTowerInfoGet Error : " + (int)getData[0]);
                return;
            }

            short			bOwnerInfoIncluded				= 0;
            getData											= new object[]{bOwnerInfoIncluded};
            // A short flag; any nonzero value means the player's own ranking block follows.
            nIndex											= ReadPacket(packetData, nIndex, "w", ref getData);
            bOwnerInfoIncluded								= (short) getData[0];

            int				_userCount						= 0;
            int				_MyTowerRank					= 0;
            int				_MyMaximumFloor					= 0;
            int				_MyMaximumFloorScore			= 0;
            if (System.Convert.ToBoolean(bOwnerInfoIncluded)) {
                long			_lastFloorPlayedTime			= 0;
                long			_towerPlayedTotalTime			= 0;
                int             nOwnerCount                     = 0;

                getData											= new object[]{_userCount, _MyTowerRank, _MyMaximumFloor, _MyMaximumFloorScore, _lastFloorPlayedTime, _towerPlayedTotalTime, nOwnerCount};
                // The own block is four ints (user count, rank, maximum floor, floor score), two
                // longs (last floor time, total time) and the owned-floor count.
                nIndex											= ReadPacket(packetData, nIndex, "ddddIId", ref getData);
                _userCount										= (int) getData[0];
                _MyTowerRank									= (int) getData[1];
                _MyMaximumFloor									= (int) getData[2];
                _MyMaximumFloorScore							= (int) getData[3];
                _lastFloorPlayedTime							= (long) getData[4];
                _towerPlayedTotalTime							= (long) getData[5];
                nOwnerCount                                     = (int) getData[6];

                ManageScript.MyInformation.MyTowerRank			= _MyTowerRank;
                // A user count below 1 is raised to 1 before dividing. Rank 25 of 200 gives 25 /
                // 200 * 100 = 12.5.
                if (1 > _userCount) {
                    _userCount									= 1;
                }
                ManageScript.MyInformation.MyTowerRankPercent 	= System.Convert.ToSingle(_MyTowerRank) / System.Convert.ToSingle(_userCount) * 100f;
                MyDebug.Log("userCount" + _userCount);
                MyDebug.Log("MyRank" + _MyTowerRank);
                MyDebug.Log("MyMaximumFloor" + _MyMaximumFloor);
                MyDebug.Log("MyMaximumFloorScore" + _MyMaximumFloorScore);
                MyDebug.Log("MyOnwerCount" + nOwnerCount);
                MyDebug.Log("" + System.Convert.ToSingle(_MyTowerRank));
                MyDebug.Log("" + System.Convert.ToSingle(_userCount));
                MyDebug.Log("RankPercent:" + ManageScript.MyInformation.MyTowerRankPercent);

                ManageScript.MyInformation._lastFloor			= _MyMaximumFloor;
                ManageScript.MyInformation._lastFloorScore		= _MyMaximumFloorScore;
                ManageScript.MyInformation._lastFloorPlayedTime	= _lastFloorPlayedTime;
                ManageScript.MyInformation._towerPlayedTotalTime= _towerPlayedTotalTime;

                // 오너층 정보
                if (nOwnerCount > 0 && nOwnerCount > 0) {
                    if (0 != ManageScript.MyInformation.m_listMyFloor.Count){
                        ManageScript.MyInformation.m_listMyFloor.Clear();
                    }

                    int floor = 0;
                    object[] flooreGetData = new object[] { floor };
                    for (int i = 0; i < nOwnerCount; i++){
                        nIndex = ReadPacket(packetData, nIndex, "d", ref flooreGetData);
                        floor = (int)flooreGetData[0];

                        ManageScript.MyInformation.m_listMyFloor.Add(floor);
                    }
                }

                // 오너정보
                object[] ownerData = new object[] { _userCount, _MyTowerRank, _MyMaximumFloor };
                // The owner block is read as maximum floor, rank, then user count, which differs
                // from the order of the seed array. All three are ints, so the casts still match.
                nIndex = ReadPacket(packetData, nIndex, "ddd", ref ownerData);
                _MyMaximumFloor = (int)ownerData[0];
                _MyTowerRank = (int)ownerData[1];
                _userCount = (int)ownerData[2];

                ManageScript.MyInformation.MyTowerRank_Owner = _MyTowerRank;
                if (1 > _userCount)
                {
                    _userCount = 1;
                }

                // An owner rank of 0 or below gives a percentage of 100. Otherwise the value is
                // rank / count * 100, so 4 of 50 gives 8.
                if (0 >= _MyTowerRank)
                {
                    ManageScript.MyInformation.MyTowerRankPercent_Owner = 100;
                }
                else
                {
                    ManageScript.MyInformation.MyTowerRankPercent_Owner = System.Convert.ToSingle(_MyTowerRank) / System.Convert.ToSingle(_userCount) * 100f;
                }
            } else {
                // 오너정보
                object[] ownerData = new object[] { _userCount, _MyTowerRank, _MyMaximumFloor };
                // Without own info, only the three-int owner block follows the flag, with the same
                // clamping and percentage rules.
                nIndex = ReadPacket(packetData, nIndex, "ddd", ref ownerData);
                _MyMaximumFloor = (int)ownerData[0];
                _MyTowerRank = (int)ownerData[1];
                _userCount = (int)ownerData[2];

                ManageScript.MyInformation.MyTowerRank_Owner = _MyTowerRank;
                if (1 > _userCount){
                    _userCount = 1;
                }

                if (0 >= _MyTowerRank) {
                    ManageScript.MyInformation.MyTowerRankPercent_Owner = 100;
                } else {
                    ManageScript.MyInformation.MyTowerRankPercent_Owner = System.Convert.ToSingle(_MyTowerRank) / System.Convert.ToSingle(_userCount) * 100f;
                }

                // The player's own rank falls back to 0 with 100 percent, and the score and both
                // times are zeroed.
                ManageScript.MyInformation.MyTowerRank				= 0;
                ManageScript.MyInformation.MyTowerRankPercent 		= 100;
                ManageScript.MyInformation._lastFloorScore			= 0;
                ManageScript.MyInformation._lastFloorPlayedTime		= 0;
                ManageScript.MyInformation._towerPlayedTotalTime	= 0;
            }

            // loadTowerData runs on both success paths, after all fields are stored.
            loadTowerData();
        }
        
        public void RecvRankOccupyTowerGet(byte[] packetData)
        {
			MyDebug.Log ("RecvRankOccupyTowerGet()");
			int				nIndex					= 0;
			
			int				answer					= 0;
			object[]		getData					= new object[]{answer};
			nIndex									= ReadPacket(packetData, nIndex, "d", ref getData);
			answer									= (int) getData[0];
			if (false == ANSWER.ANS_OK.Equals((ANSWER) answer)) {
				if (null != ManageScript.instance) {
					ManageScript.instance.disconnectReason = (ANSWER) answer;
				}

				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvRankOccupyTowerGet Error : " + (int)getData[0]);
				return;
			}

			int 			LoadedPage				= 0;
			int             nRankCount              = 0;
			byte			bNeedUpdateClientView	= 0;
			getData									= new object[]{LoadedPage, nRankCount, bNeedUpdateClientView};
			// The header is the loaded page (int), the record count (int) and a byte flag that
			// decides whether the view is refreshed.
			nIndex									= ReadPacket(packetData, nIndex, "ddb", ref getData);
			LoadedPage								= (int) getData[0];
			nRankCount								= (int) getData[1];
			bNeedUpdateClientView					= (byte) getData[2];

			MyDebug.Log("nRankCount" + nRankCount);
            // A record count of zero or below skips parsing entirely.
            if (nRankCount > 0)
			{
				stOccupyRank stemp							= new stOccupyRank();
				int rankScroll								= 594; // 클라이언트에서 다루는 파일 594 size
				object[]	rankGetData						= new object[]{stemp, rankScroll};
				stOccupyRank recvRank						= new stOccupyRank();
				for(int i=0;i<nRankCount;i++)
				{
					// The "m" read returns one fixed-size block as a byte array in rankGetData[0].
					// stemp is reused for every record.
					nIndex									= ReadPacket(packetData, nIndex, "m", ref rankGetData);
					byte[] ownerRankInfo					= (byte[]) rankGetData[0];
					
					// Each 594-byte block is int32 userId (4), 66 bytes of UTF-16 name, int32
					// floor count (4), int16 char1 (2), int32 char1Exp (4) and 514 bytes of UTF-16
					// profile URL: 4+66+4+2+4+514 = 594. Null characters padding both strings are
					// removed.
					using(System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(ownerRankInfo, false))) 
					{
						stemp.userId						= br.ReadInt32();
						stemp.userName						= System.Text.Encoding.Unicode.GetString(br.ReadBytes(66)).Replace("\0", string.Empty);
						stemp.nFloorCount					= br.ReadInt32();
						stemp.char1							= br.ReadInt16();
						stemp.char1Exp						= br.ReadInt32();
						stemp.profileURL					= System.Text.Encoding.Unicode.GetString(br.ReadBytes(514)).Replace("\0", string.Empty);
					}
                    

					// For a known userId, the stored entry's fields are overwritten. A new userId
					// gets a fresh stOccupyRank added under that key.
					if(ManageScript.MyInformation.m_dicRankOccupyTower.ContainsKey(stemp.userId)) 
					{
						if(ManageScript.MyInformation.m_dicRankOccupyTower.TryGetValue(stemp.userId, out recvRank)) {
							recvRank										= ManageScript.MyInformation.m_dicRankOccupyTower[stemp.userId];
							recvRank.userId									= stemp.userId;
							recvRank.userName								= stemp.userName;
							recvRank.nFloorCount							= stemp.nFloorCount;
							recvRank.char1									= stemp.char1;
							recvRank.char1Exp								= stemp.char1Exp;
							recvRank.profileURL								= stemp.profileURL;

							MyDebug.Log("exists");
							MyDebug.Log("rankTower" + recvRank.userId);
							MyDebug.Log("rankTower" + recvRank.userName);
							MyDebug.Log("rankTower" + recvRank.nFloorCount);
						}
					} 
					else 
					{
						recvRank										= new stOccupyRank();
						recvRank.userId									= stemp.userId;
						recvRank.userName								= stemp.userName;
						recvRank.nFloorCount							= stemp.nFloorCount;
						recvRank.char1									= stemp.char1;
						recvRank.char1Exp								= stemp.char1Exp;
						recvRank.profileURL								= stemp.profileURL;

						ManageScript.MyInformation.m_dicRankOccupyTower.Add(recvRank.userId, recvRank);

                        MyDebug.Log("not exists");
                        MyDebug.Log("rankTower" + recvRank.userId);
                        MyDebug.Log("rankTower" + recvRank.userName);
                        MyDebug.Log("rankTower" + recvRank.nFloorCount);
					}
				}
			}
	
			// Only a nonzero flag stores the loaded page, reloads tower data and, if the rank
			// scroll view exists, appends the occupy list. Otherwise the records are merged
			// without touching the view.
			if (System.Convert.ToBoolean(bNeedUpdateClientView)) {
				ManageScript.MyInformation.loadedPageOccupyRank	= LoadedPage;
				loadTowerData();
                if (null != MakePopUpTowerRank.scrollviewRank1)
                {
                    ManageScript.instance.scriptMakeTowerRank.AddOccupyList();
                }
			}
        }


        // ============================================
        /// <summary>
        /// Recvs the skill validation.
        /// </summary>
        public void RecvSkillValidation(byte[] packetData)
        {
            MyDebug.Log(">>> [RecvSkillValidation]");
            int 			nIndex		= 0;
            int				nReason		= 0;
            object[]		sendData	= new object[]{nReason};
            
            nIndex				= ReadPacket(packetData, nIndex, "d", ref sendData);
            nReason				= (int) sendData[0];
            
            // Any nonzero reason disconnects with fnDisconnect(false). A reason of zero leaves the
            // connection untouched.
            if (0 != nReason) {
                fnDisconnect (false);
                return;
            }
        }
		
		// ============================================
		/// <summary>
		/// Sends the collection get.
		/// </summary>
		public void SendCollectionGet()
		{		
			if (false == isConnect) {
				MyDebug.Log ("SendCollectionGet() isConnect False");
			}
			
			int		nIndex				= 0;
			byte[] 	sendBuffer 			= new byte[SEND_BUFFER_SIZE];
			
			nIndex		= WritePacket(sendBuffer, nIndex, (short) SEND_TYPE.TYPE_CNT_PLAYER_COLLECTION_GET, string.Empty);
			// The local collection map is cleared after the packet is written and before it is
			// sent, even when isConnect is false.
			ManageScript.MyInformation.m_dicCollectionInfo.Clear();
			DoSend(sendBuffer, (short) (nIndex + 1));
		}
    }
}
