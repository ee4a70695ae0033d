#define USE_LITJSON
#define DEBUG_PACKET_SEND_ERROR_MSG		// 패킷 헤더 전송 오류 팝업 생성

using System;
using System.Net.Sockets;
using UnityEngine;
using System.IO;											// For StreamReader & StreamWriter & File
using System.Runtime.InteropServices;						// For Marshal
using System.Security.Cryptography;						// For SHA256
using System.Xml;											// For XmlDocument, XmlNode

using nsNetwork;

#if USE_LITJSON
using LitJson;
#endif
using System.Collections.Generic;

namespace nsNetwork {
	public partial class Connector {
		public void RecvFriendAccept(byte[] packetData) {
			Recv("");
			
			MyDebug.Log("RecvFriendAccept()");

			int result = 0;
			int resultLen = 0;
			object[] resultData = new object[] { result };
			int readLen = 0;

			// PROTOCOL 체크 작업
			readLen = ReadPacket(packetData, readLen, "d", ref resultData);
		
			if(ANSWER.ANS_ERR_FRIEND_FULL_SELF.Equals((ANSWER)(int)resultData[0])) {
				MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9438);
			} 
			else if(ANSWER.ANS_ERR_FRIEND_FULL.Equals((ANSWER)(int)resultData[0])) {
				MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9442);
			}
			else if (!ANSWER.ANS_OK.Equals((ANSWER)(int)resultData[0]))
			{
				if(null != ManageScript.instance)
					ManageScript.instance.disconnectReason = (ANSWER)(int)resultData[0];
				
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvFriendAccept Error : " + (int)resultData[0]);
			} 
			else {
				int userId = 0;
				object[] arrUserID = new object[] { userId };
				readLen = ReadPacket(packetData, readLen, "d", ref arrUserID);
				userId = (int)arrUserID[0];

				FriendInfo info = null;
				if( ManageScript.MyInformation.m_dicFriendRequestInfo.TryGetValue(userId, out info) ) {
					FriendInfo frinfo = new FriendInfo();
					frinfo._id 			= info._id;
					frinfo._level 		= info._level;
					frinfo._state 		= info._state;
					frinfo._characterID = info._characterID;
					frinfo._logoutTime 	= info._logoutTime;
					frinfo._userName 	= info._userName;
					
					ManageScript.MyInformation.m_dicFriendInfo.Add(frinfo._id, frinfo);
					ManageScript.MyInformation.m_dicFriendRequestInfo.Remove(userId);

					if(Application.loadedLevelName == "friend") {
						string FriendMessage = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9437].getString(), frinfo._userName);
						MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9437, FriendMessage);
						ManageScene.m_Instance.m_MakeFriend.ChangeTab(MakeFriend.FriendTab.FriendRequest);
					}
				}
			}
		}

		public void SendFriendBlock(int id) {
			MyDebug.Log("SendFriendBlock");
			if( isConnect == false ) {
				MyDebug.Log("SendFriendBlock() isConnect False");
			}

			Send("Wait");

			int wSendLen = 0;
			byte[] sendData = new byte[SEND_BUFFER_SIZE];
			wSendLen = WritePacket(sendData, wSendLen, (byte)PROTOCOL.gameProtocol.ACCEPT_FRIEND_BLOCK_USER, "d", id);
			DoSend(sendData, (short)(wSendLen + 1));
		}
		
		public void RecvFriendBlock(byte[] packetData) {
			Recv("");
			
			MyDebug.Log("RecvFriendBlock()");

			int result = 0;
			int resultLen = 0;
			object[] resultData = new object[] { result };
			int readLen = 0;

			// PROTOCOL 체크 작업
			readLen = ReadPacket(packetData, readLen, "d", ref resultData);
		
			if (!ANSWER.ANS_OK.Equals((ANSWER)(int)resultData[0]))
			{
				if(null != ManageScript.instance)
					ManageScript.instance.disconnectReason = (ANSWER)(int)resultData[0];
				
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvFriendBlock Error : " + (int)resultData[0]);
			} else {
				int userId = 0;
				object[] arrUserID = new object[] { userId };
				readLen = ReadPacket(packetData, readLen, "d", ref arrUserID);
				userId = (int)arrUserID[0];

				FriendInfo info = null;
				if( ManageScript.MyInformation.m_dicFriendRequestInfo.TryGetValue(userId, out info) ) {
					ManageScript.MyInformation.m_dicFriendRequestInfo.Remove(userId);
					if(Application.loadedLevelName == "friend") {
						ManageScene.m_Instance.m_MakeFriend.ChangeTab(MakeFriend.FriendTab.FriendRequest);
					}
				}
				else if(ManageScript.MyInformation.m_dicFriendInfo.TryGetValue(userId, out info)) {
					ManageScript.MyInformation.m_dicFriendInfo.Remove(userId);
					if(Application.loadedLevelName == "friend") {
						ManageScene.m_Instance.m_MakeFriend.ChangeTab(MakeFriend.FriendTab.FriendList);
					}
				}
			}
			
		}

		public void SendFriendUnblock(int id) {
			MyDebug.Log("SendFriendUnblock");
			if( isConnect == false ) {
				MyDebug.Log("SendFriendUnblock() isConnect False");
			}

			Send("Wait");

			int wSendLen = 0;
			byte[] sendData = new byte[SEND_BUFFER_SIZE];
			wSendLen = WritePacket(sendData, wSendLen, (byte)PROTOCOL.gameProtocol.SEND_FRIEND_UNBLOCK_USER, "d", id);
			DoSend(sendData, (short)(wSendLen + 1));
		}
		
		public void RecvFriendUnblock(byte[] packetData) {
			Recv("");
			
			MyDebug.Log("RecvFriendUnblock()");

			int result = 0;
			int resultLen = 0;
			object[] resultData = new object[] { result };
			int readLen = 0;

			// PROTOCOL 체크 작업
			readLen = ReadPacket(packetData, readLen, "d", ref resultData);
		
			if (!ANSWER.ANS_OK.Equals((ANSWER)(int)resultData[0]))
			{
				if(null != ManageScript.instance)
					ManageScript.instance.disconnectReason = (ANSWER)(int)resultData[0];
				
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvFriendUnblock Error : " + (int)resultData[0]);
			}
		}
		
		public void SendFriendRequestInfo(long checkTime) {
			MyDebug.Log("SendFriendInfo");
			if( isConnect == false ) {
				MyDebug.Log("SendFriendInfo() isConnect False");
			}

			Send("Wait");

			int wSendLen = 0;
			byte[] sendData = new byte[SEND_BUFFER_SIZE];
			wSendLen = WritePacket(sendData, wSendLen, (byte)PROTOCOL.gameProtocol.SEND_FRIEND_INFO, "bI", (byte)1, checkTime);
			DoSend(sendData, (short)(wSendLen + 1));
		}
		
		public void SendFriendInfo(int id) {
			MyDebug.Log("SendFriendInfo");
			if( isConnect == false ) {
				MyDebug.Log("SendFriendInfo() isConnect False");
			}

			Send("Wait");

			int wSendLen = 0;
			byte[] sendData = new byte[SEND_BUFFER_SIZE];
			wSendLen = WritePacket(sendData, wSendLen, (byte)PROTOCOL.gameProtocol.SEND_FRIEND_INFO, "bd", (byte)2, id);
			DoSend(sendData, (short)(wSendLen + 1));
		}

		public void RecvFriendInfo(byte[] packetData) {
			Recv("");
			
			MyDebug.Log("RecvFriendInfo()");

			int result = 0;
			int resultLen = 0;
			object[] resultData = new object[] { result };
			int readLen = 0;

			// PROTOCOL 체크 작업
			readLen = ReadPacket(packetData, readLen, "d", ref resultData);
		
			if (!ANSWER.ANS_OK.Equals((ANSWER)(int)resultData[0]))
			{
				if(null != ManageScript.instance)
					ManageScript.instance.disconnectReason = (ANSWER)(int)resultData[0];
				
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvFriendInfo Error : " + (int)resultData[0]);
			} else {
				byte type = 0;
				object[] arrType = new object[] { type };
				readLen = ReadPacket(packetData, readLen, "b", ref arrType);
				type = (byte)arrType[0];

				if(type == 1) {
					int reqSendTime = 0;
					object[] ar_req_time = new object[] { reqSendTime };
					readLen = ReadPacket(packetData, readLen, "d", ref ar_req_time);
					reqSendTime = (int)ar_req_time[0];

					ManageScript.MyInformation._isFriendRequest = (reqSendTime > 0) ? true : false;
					if(Application.loadedLevelName == "home") {
						ManageScene.m_Instance.m_MakeHome.UpdateFriendRequestInfo();
					}
				}
				else if(type == 2) {
					int userId = 0;
					short level = 0;
					byte state = 0;
					short characterID = 0;
					long logoutTime = 0;
					byte _pvpGrade = 0;
					string userName = String.Empty;
					
					object[] arrFriend		= new object[] { userId, level, state, characterID, logoutTime, _pvpGrade };
					object[] arrUserName 	= new object[] { userName };

					readLen = ReadBigPacket(packetData, readLen, "dwbwIb", ref arrFriend);
					FriendInfo info = new FriendInfo();

					info._id 			= (int)arrFriend[0];
					info._level 		= (short)arrFriend[1];
					info._state 		= (byte)arrFriend[2];
					info._characterID 	= (short)arrFriend[3];
					info._logoutTime 	= (long)arrFriend[4];
					info._pvpGrade 	= (byte)arrFriend[5];

					readLen = ReadPacket(packetData, readLen, "s", ref arrUserName);
					info._userName 		= (string)arrUserName[0];

					// The answer replaces that friend's record in the friend list.
					if( ManageScript.MyInformation.m_dicFriendInfo.ContainsKey(info._id) ) {
						ManageScript.MyInformation.m_dicFriendInfo[info._id] = info;
					}
				}
			}
		}

		public void StartLoadFriendList(FriendInfo.CATEGORY_FRIEND_LIST category, string search = "") {
			if(_lastFriendListRequest == category) {
				return;
			}

			_friendLoadPage 		= 0;
			_friendSearchNickName 	= search;
			_lastFriendListRequest 	= category;

			if(category == FriendInfo.CATEGORY_FRIEND_LIST.CATEGORY_FRIEND_LIST_JUST) {
				ManageScript.MyInformation.m_dicFriendInfo.Clear();
			} else if(category == FriendInfo.CATEGORY_FRIEND_LIST.CATEGORY_FRIEND_LIST_REQUEST_TOME) {
				ManageScript.MyInformation.m_dicFriendRequestInfo.Clear();
			} else if(category == FriendInfo.CATEGORY_FRIEND_LIST.CATEGORY_FRIEND_LIST_RECOMMEND) {
				ManageScript.MyInformation.m_dicFriendRecommendInfo.Clear();
			} else if(category == FriendInfo.CATEGORY_FRIEND_LIST.CATEGORY_FRIEND_LIST_SEARCH) {
				ManageScript.MyInformation.m_dicFriendSearchInfo.Clear();
			}

			SendFriendList(category, _friendSearchNickName);
		}

		void SendFriendList(FriendInfo.CATEGORY_FRIEND_LIST category, string search = "") {
			MyDebug.Log("SendFriendList");
			if( isConnect == false ) {
				MyDebug.Log("SendFriendList() isConnect False");
			}

			_friendLoadPage++;

			byte pageCount = 10;
			if(category == FriendInfo.CATEGORY_FRIEND_LIST.CATEGORY_FRIEND_LIST_RECOMMEND) {
				pageCount = 5;
			}

			int wSendLen = 0;
			byte[] sendData = new byte[SEND_BUFFER_SIZE];
			if(category == FriendInfo.CATEGORY_FRIEND_LIST.CATEGORY_FRIEND_LIST_SEARCH) {
				wSendLen = WritePacket(sendData, wSendLen, (byte)PROTOCOL.gameProtocol.SEND_FRIEND_LIST, "bbbs", (byte)(int)category, pageCount, _friendLoadPage, search);
			} else {
				wSendLen = WritePacket(sendData, wSendLen, (byte)PROTOCOL.gameProtocol.SEND_FRIEND_LIST, "bbb", (byte)(int)category, pageCount, _friendLoadPage);
			}
			DoSend(sendData, (short)(wSendLen + 1));
		}

		public void RecvFriendList(byte[] packetData) {
			MyDebug.Log("RecvFriendList()");

			int result = 0;
			int resultLen = 0;
			object[] resultData = new object[] { result };
			int readLen = 0;

			// PROTOCOL 체크 작업
			readLen = ReadPacket(packetData, readLen, "d", ref resultData);
		
			if (!ANSWER.ANS_OK.Equals((ANSWER)(int)resultData[0]))
			{
				if(null != ManageScript.instance)
					ManageScript.instance.disconnectReason = (ANSWER)(int)resultData[0];
				
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvFriendList Error : " + (int)resultData[0]);
			} else {
				byte type = 0;
				byte pageCount = 0;
				byte page = 0;
				byte count = 0;
			
				object[] arrList 	= new object[] { type, pageCount, page, count };

				readLen = ReadPacket(packetData, readLen, "bbbb", ref arrList);
				type 		= (byte)arrList[0];
				pageCount 	= (byte)arrList[1];
				page 		= (byte)arrList[2];
				count 		= (byte)arrList[3];

				if(count > 0) {
					int userId = 0;
					short level = 0;
					byte state = 0;
					short characterID = 0;
					long logoutTime = 0;
					byte _pvpGrade = 0;
					string userName = String.Empty;

					object[] arrFriend		= new object[] { userId, level, state, characterID, logoutTime, _pvpGrade };
					object[] arrUserName 	= new object[] { userName };

					FriendInfo info = null;

					for(int i=0; i<count; i++) {
						readLen = ReadBigPacket(packetData, readLen, "dwbwIb", ref arrFriend);
						readLen = ReadPacket(packetData, readLen, "s", ref arrUserName);
						readLen += (64 - ((string)arrUserName[0]).Length * 2);

						if(ManageScript.MyInformation.myInfo._m_User.m_nUserId == (int)arrFriend[0]) { continue; }

						info = new FriendInfo();
						info._id			= (int)arrFriend[0];
						info._level 		= (short)arrFriend[1];
						info._state 		= (byte)arrFriend[2];
						info._characterID 	= (short)arrFriend[3];
						info._logoutTime 	= (long)arrFriend[4];
						info._pvpGrade		= (byte)arrFriend[5];

						info._userName = (string)arrUserName[0];

						if(type == 1) {
							// 우정
							if( !ManageScript.MyInformation.m_dicFriendInfo.ContainsKey(info._id) ) {
								ManageScript.MyInformation.m_dicFriendInfo.Add(info._id, info);
							}
						} else if(type == 6) {
							// 우정요청
							if( !ManageScript.MyInformation.m_dicFriendRequestInfo.ContainsKey(info._id) ) {
								ManageScript.MyInformation.m_dicFriendRequestInfo.Add(info._id, info);
							}
						} else if(type == 2) {
							// 대원추천
							if( !ManageScript.MyInformation.m_dicFriendRecommendInfo.ContainsKey(info._id) ) {
								ManageScript.MyInformation.m_dicFriendRecommendInfo.Add(info._id, info);
							}
						} else if(type == 7) {
							// 검색
							if( !ManageScript.MyInformation.m_dicFriendSearchInfo.ContainsKey(info._id) ) {
								ManageScript.MyInformation.m_dicFriendSearchInfo.Add(info._id, info);
							}
						}
					}
				}

				if(count == 10 && type != 2) {
					SendFriendList((FriendInfo.CATEGORY_FRIEND_LIST)type, _friendSearchNickName);
				} else {
					_lastFriendListRequest = FriendInfo.CATEGORY_FRIEND_LIST.CATEGORY_FRIEND_MAX;
					if(Application.loadedLevelName == "title") {
						loadGameServerData();
					} else if (!isLoadGameServerForFriend) {
						loadGameServerData();
					} else if(Application.loadedLevelName == "home") {
						if(type == 1) {
							// 우정은 홈에서 로딩한다.
							ManageScript.ChangeScene("friend");
						}
					} else if(Application.loadedLevelName == "friend") {
						if(type == 6) {
							ManageScript.MyInformation._lastFriendRequestSendTime = ManageScript.gettimeof64bit();
							if(ManageScene.m_Instance.m_MakeFriend.CheckTab(MakeFriend.FriendTab.FriendRequest)) {
								ManageScene.m_Instance.m_MakeFriend.UpdateList();
							}
						} else if(type == 2) {
							if(ManageScene.m_Instance.m_MakeFriend.CheckTab(MakeFriend.FriendTab.FriendRecommend)) {
								ManageScene.m_Instance.m_MakeFriend.UpdateList();
							}
						}
						else if(type == 7) {
							if(ManageScene.m_Instance.m_MakeFriend.CheckTab(MakeFriend.FriendTab.FriendSearch)) {
								ManageScene.m_Instance.m_MakeFriend.UpdateList();

								if(ManageScript.MyInformation.m_dicFriendSearchInfo.Count == 0) {
									ManageScene.m_Instance.m_MakeFriend.EmptySearch();
								}
							}
						}
					} else if(Application.loadedLevelName == "multiplay" && type == 1) {
							GameObject popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.FriendMatch);
							PopupFriendMatch match = popup.AddComponent<PopupFriendMatch>();
							match.InitPopup();
					}

					if(type == 1) {
						AnalyticsIntegration.Instance.LogUserFriendCount(ManageScript.MyInformation.m_dicFriendInfo.Count);
					}
				}
			}
		}

		public void RecvSingleStart(byte[] packetData) {
			int		result = 0;
			short	apSingle = 0;
			long	apSingleUpdate = 0;
			short	coin = 0;
			short	reserved = 0;
			short	itemSlot1 = 0, itemSlot2 = 0, itemSlot3 = 0, itemSlot4 = 0, itemSlot5 = 0, itemSlot6 = 0;
			
			int readLen = 0;
			object[] arrResult			= new object[] { result };
			
			readLen = ReadPacket(packetData, readLen, "d", ref arrResult);
			if ((int)arrResult[0] != 0)
			{
				if(null != ManageScript.instance)
					ManageScript.instance.disconnectReason = (ANSWER)(int)arrResult[0];

				networkMain.Instance.net.fnDisconnect(false);
				UnityEngine.Debug.LogError("RecvSingleStart Error : " + (int)arrResult[0]);

				GameObject partyPopupobj = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Party);
				if(partyPopupobj != null)
				{
					PopupParty party = partyPopupobj.GetComponent<PopupParty>();
					party.EnableButton(true);
				}

				
				return;
			}
			object[] arrStart = new object[] { apSingle, apSingleUpdate, coin, reserved, itemSlot1, itemSlot2, itemSlot3, itemSlot4, itemSlot5, itemSlot6 };
			readLen = ReadPacket(packetData, readLen, "wIwwwwwwww", ref arrStart);
			
			ManageScript.MyInformation.DeleteSingleData ();
			ManageScript.MyInformation.apSingle = (short)arrStart[0];
			ManageScript.MyInformation.apSingleUpdate = (long)arrStart[1];
			
			ManageScript.MyInformation.apSingleLastUpdate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			ManageScript.MyInformation.apSingleLastUpdate = ManageScript.MyInformation.apSingleLastUpdate.AddMilliseconds(ManageScript.MyInformation.apSingleUpdate);
			ManageScript.MyInformation.addItem1			= (short)((short)arrStart[4] - ManageScript.MyInformation.itemSlot1);
			ManageScript.MyInformation.addItem2			= (short)((short)arrStart[5] - ManageScript.MyInformation.itemSlot2);
			ManageScript.MyInformation.addItem3			= (short)((short)arrStart[6] - ManageScript.MyInformation.itemSlot3);
			ManageScript.MyInformation.delItem4			= (short)(ManageScript.MyInformation.itemSlot4 - (short)arrStart[7]);
			ManageScript.MyInformation.delItem5			= (short)(ManageScript.MyInformation.itemSlot5 - (short)arrStart[8]);
			ManageScript.MyInformation.delItem6			= (short)(ManageScript.MyInformation.itemSlot6 - (short)arrStart[9]);
			ManageScript.MyInformation.itemSlot4			= (short)arrStart[7];
			ManageScript.MyInformation.itemSlot5			= (short)arrStart[8];
			ManageScript.MyInformation.itemSlot6			= (short)arrStart[9];

			MyDebug.Log ("RecvSingleStart Ok : " + ManageScript.MyInformation.apSingle);

			ManageScript.MyInformation.typeStage 			= eStageType.normal;
			if(Application.loadedLevelName == "worldMap") {
				// 스테이지 시작시 게임 씬으로 넘어갑니다.
				GameObject partyPopupobj = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Party);
				if(partyPopupobj != null)
				{
					PopupParty party = partyPopupobj.GetComponent<PopupParty>();
					party.AddGameStartEffect();
				}
				else
					ManageScript.GameStart();

				StatisticsManager.SendEvent("playQuest", 1);
			}
		}

		public void RecvTowerStart(byte[] packetData) {
			int		result = 0;
			short	apSingle = 0;
			long	apSingleUpdate = 0;
			int		currentFloor = 0;
			short	itemSlot4 = 0, itemSlot5 = 0, itemSlot6 = 0;
			
			int readLen = 0;
			object[] arrResult			= new object[] { result };
			
			readLen = ReadPacket(packetData, readLen, "d", ref arrResult);
			if ((int)arrResult[0] != 0)
			{
				if(null != ManageScript.instance)
					ManageScript.instance.disconnectReason = (ANSWER)(int)arrResult[0];
				
				networkMain.Instance.net.fnDisconnect(false);
				UnityEngine.Debug.LogError("RecvTowerStart Error : " + (int)arrResult[0]);

				 GameObject partyPopupobj = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Party);
				 if(partyPopupobj != null)
				 {
					PopupParty party = partyPopupobj.GetComponent<PopupParty>();
					party.EnableButton(true);
				 }

				return;
			}

			isSendTowerRetry = false;
			
			SAVE_TOWER_RETRY__type = MakeTower.towerType.tower_size;
			SAVE_TOWER_RETRY_towerId = 0;
			SAVE_TOWER_RETRY_statTowerFloor = 0;
			SAVE_TOWER_RETRY_retryCount = 0;
			SAVE_TOWER_RETRY_isUseItemSlot4 = false;
			SAVE_TOWER_RETRY_isUseItemSlot5 = false;
			SAVE_TOWER_RETRY_isUseItemSlot6 = false;
			SAVE_TOWER_RETRY_retryScore = 0;
			SAVE_TOWER_RETRY_retryKillMonsterCount = 0;
			SAVE_TOWER_RETRY_retryMonsterId = 0;
			SAVE_TOWER_RETRY_retryMonsterHp = 0;
			SAVE_TOWER_RETRY_retryPlayTime = 0;
			PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.IAP, true);							// 도전횟수 충전 팝업 창 닫기
			MsgBox.Instance.Close(9424);			// 웹 페이지에서 도전횟수 구매중 메시지 창 닫기
			
			object[] arrStart = new object[] { apSingle, apSingleUpdate, currentFloor, itemSlot4, itemSlot5, itemSlot6 };
			readLen = ReadPacket(packetData, readLen, "wIdwww", ref arrStart);
			
			ManageScript.MyInformation.apSingle = (short)arrStart[0];
			ManageScript.MyInformation.apSingleUpdate = (long)arrStart[1];
			
			ManageScript.MyInformation.apSingleLastUpdate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			ManageScript.MyInformation.apSingleLastUpdate = ManageScript.MyInformation.apSingleLastUpdate.AddMilliseconds(ManageScript.MyInformation.apSingleUpdate);
			ManageScript.MyInformation.currentFloor 		= (int)arrStart[2];
			ManageScript.MyInformation.delItem4			= (short)(ManageScript.MyInformation.itemSlot4 - (short)arrStart[3]);
			ManageScript.MyInformation.delItem5			= (short)(ManageScript.MyInformation.itemSlot5 - (short)arrStart[4]);
			ManageScript.MyInformation.delItem6			= (short)(ManageScript.MyInformation.itemSlot6 - (short)arrStart[5]);
			ManageScript.MyInformation.itemSlot4			= (short)arrStart[3];
			ManageScript.MyInformation.itemSlot5			= (short)arrStart[4];
			ManageScript.MyInformation.itemSlot6			= (short)arrStart[5];
			
			if(ManageScript.MyInformation.currentFloor < 1)
			{
				MyDebug.Log ("invalid start Floor : " + ManageScript.MyInformation.currentFloor);
				return;
			}

			MyDebug.Log ("RecvTowerStart Ok : " + ManageScript.MyInformation.apSingle);

			ManageScript.MyInformation.typeStage 			= eStageType.tower;
			if(Application.loadedLevelName == "tower" || Application.loadedLevelName == "game") {
			   	// 스테이지 시작시 게임 씬으로 넘어갑니다.
				GameObject partyPopupobj = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Party);
				if(partyPopupobj != null)
				{
					PopupParty party = partyPopupobj.GetComponent<PopupParty>();
					party.AddGameStartEffect();
				}
				else
					ManageScript.GameStart();

				if(Application.loadedLevelName == "tower") {
					StatisticsManager.SendEvent("playTower", 1);
				}
			}
		}
	}
}
