/*
 * Builds and parses the account-related packets that a Connector exchanges with its server. Each
 * Send method fills a new byte buffer through WritePacket or WriteReceiptPacket with a command id,
 * a format string and its values, then hands it to DoSend. Each Recv method walks the incoming
 * bytes with ReadPacket, checks the leading answer code, and reads the payload only on success.
 * Many requests choose between two command ids based on connectServer, so one method serves the
 * game, rank, auth or pvp server. Requests that call Send("Wait") are paired with a handler that
 * calls Recv(string.Empty). Successful replies update ManageScript.MyInformation and refresh the
 * UI through ManageScene, PopupManager and MsgBox.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Net.Security;
using LitJson;

namespace nsNetwork
{
public partial class Connector
{
	/// <summary>
	/// Handles the reply to an inventory extension. The answer code comes first, and only on ANS_OK
	/// does the packet go on to hold the new slot count as a short and the real and event cash as
	/// ints ('wdd'), read from the offset the first ReadPacket returned.
	/// </summary>
	public void RecvCharacterInventoryExtend(byte[] packetData)
	{
		// Called before any parsing, so it runs on every path, including both early returns.
		Recv(string.Empty);
		MyDebug.Log ("RecvCharacterInventoryExtend");
		int id = 0;
		object[] objParam = new object[] { id};
		int nOffset = 0;
		// ReadPacket fills objParam in place and returns the offset just past the code, so the
		// next read continues from there.
		nOffset = ReadPacket(packetData, nOffset, "d", ref objParam);
		
		// Insufficient cash shows localized text 9449. Any other non-OK code is only logged.
		if ((int)objParam[0] == (int)ANSWER.ANS_ERR_INSUFFICIENT_CASH) 
		{
			string _text = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9449].getString());
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_2, 9449, _text);
			return;
		} 
		else if ((int)objParam[0] != (int)ANSWER.ANS_OK) 
		{
		    Debug.LogError ("RecvCharacterInventoryExtend Error : " + ((int)objParam[0]));
		    return ;
		}
		short nExtendCount = 0;
		int nREALCASH = 0;
		int nEVENTCASH = 0;
		object[] objParam2 = new object[] { nExtendCount,nREALCASH,nEVENTCASH };
		nOffset = ReadPacket(packetData, nOffset, "wdd", ref objParam2);
		nExtendCount = (short)objParam2[0];
		nREALCASH = (int)objParam2[1];
		nEVENTCASH = (int)objParam2[2];
		
		ManageScript.MyInformation.inventoryMax = nExtendCount;
		// Total cash is stored as the sum of the two balances, and each part is also kept on its
		// own. For example, 100 real and 20 event gives a cash of 120.
		ManageScript.MyInformation.cash = (nREALCASH+nEVENTCASH);
		ManageScript.MyInformation.realCash = nREALCASH;
		ManageScript.MyInformation.eventCash = nEVENTCASH;
		// The inventory is rebuilt from index 0 so the new slot count shows, and then the resource
		// display is refreshed.
		ManageScene.m_Instance.m_MakeCharacter.resetInventory (0);
		ManageScene.m_Instance.m_MakeCharacter.updateMyResource();
		MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9477);
	}
	
	/// <summary>
	/// Requests the player's own tower ranking. The game server and the rank server use different
	/// command ids for this request. If the game connection is down, this only logs, and the packet
	/// is still built and sent.
	/// </summary>
	public void SendRankMyTowerInfoGet()
	{
		MyDebug.Log("SendRankMyTowerInfoGet");
		if (this.connectServer == ConnectServer.connect_gameServer) 
		{
			if (!this.isConnect) 
			{
				MyDebug.Log("SendRankMyTowerInfoGet() isConnect False");
			}
		}
		int nOffset = 0;
		byte[] buffer = new byte[SEND_BUFFER_SIZE];
		
		if (this.connectServer == ConnectServer.connect_gameServer) 
		{
			// The single int payload is the current value of nOffset, which is 0 at this point.
			nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_NT_RANK_TOWER_MYTOWER_INFO_GET, "d", new object[] { nOffset });
		} 
		else
		{
			nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_RANK_TOWER_MYTOWER_INFO_GET, "d", new object[] { nOffset });
		}
		// The length given to DoSend is one more than the offset WritePacket returned. Every send
		// in this file follows this pattern.
		DoSend(buffer, (short)(nOffset + 1));	
	}
	#region callback
	
	/// <summary>
	/// Requests a page of the tower ranking, sending the loaded page and then the requested page as
	/// two ints ('dd').
	/// </summary>
	public void SendRankTowerUserGet(int loadedPageNumber, int requestPageNumber)
	{
		MyDebug.Log ("SendRankTowerUserGet");
		if (this.connectServer == ConnectServer.connect_gameServer) 
		{
			if (!this.isConnect) 
			{
				MyDebug.Log("SendRankTowerUserGet() isConnect False");
			}
		}
		int nOffset = 0;
		byte[] buffer = new byte[SEND_BUFFER_SIZE];
		
		if (this.connectServer == ConnectServer.connect_gameServer) 
		{
			nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_NT_RANK_TOWER_USER_GET, "dd", new object[] { loadedPageNumber, requestPageNumber });
		} 
		else
		{
			nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_RANK_TOWER_USER_GET, "dd", new object[] { loadedPageNumber, requestPageNumber });
		}
		DoSend(buffer, (short)(nOffset + 1));
	}
	
	/// <summary>
	/// Uses the same layout and connection check as SendRankTowerUserGet, but for the
	/// occupied-tower ranking.
	/// </summary>
	public void SendRankOccupyTowerGet(int loadedPageNumber, int requestPageNumber)
	{
		MyDebug.Log ("SendRankOccupyTowerGet");
		if (this.connectServer == ConnectServer.connect_gameServer) 
		{
			if (!this.isConnect) 
			{
				MyDebug.Log("SendRankOccupyTowerGet() isConnect False");
			}
		}
		int nOffset = 0;
		byte[] buffer = new byte[SEND_BUFFER_SIZE];
		
		if (this.connectServer == ConnectServer.connect_gameServer) 
		{
			nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_NT_RANK_OCCUPY_TOWER_GET, "dd", new object[] { loadedPageNumber, requestPageNumber });
		} 
		else
		{
			nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_RANK_OCCUPY_TOWER_GET, "dd", new object[] { loadedPageNumber, requestPageNumber });
		}
		DoSend(buffer, (short)(nOffset + 1));
	}

	/// <summary>
	/// Asks for the owner of floor nFloor. Unlike the other ranking requests, it neither checks nor
	/// logs the connection state.
	/// </summary>
	public void SendRankTowerOwnerInfoGet(int nFloor)
	{
		int nOffset = 0;
		byte[] buffer = new byte[SEND_BUFFER_SIZE];
		
		if (this.connectServer == ConnectServer.connect_gameServer) 
		{
			nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_NT_RANK_TOWER_OWNER_INFO_GET, "d", new object[] { nFloor });
		} 
		else
		{
			nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_RANK_TOWER_OWNER_INFO_GET, "d", new object[] { nFloor });
		}
		DoSend(buffer, (short)(nOffset + 1));
	}

	#endregion
	
	/// <summary>
	/// Sends the handshake for whichever server this Connector is attached to, with tick as the
	/// first field. The rank and pvp handshakes are written only when a user id is set. When no
	/// branch matches, nOffset stays 0 and DoSend still receives a length of 1.
	/// </summary>
	public void SendConnect(int tick)
	{
		// GetClientIp's result is cloned into a local string before use.
		string strClientIp = ((string)(GetClientIp()).Clone());

		{
			// Resolves this host's addresses and stores the last IPv4 one in my_ip. If none is
			// IPv4, my_ip keeps its earlier value.
			IPHostEntry _iPHostEntry = Dns.GetHostEntry (Dns.GetHostName());
			foreach(IPAddress _iPAddress in _iPHostEntry.AddressList)
			{
				if(_iPAddress.AddressFamily == AddressFamily.InterNetwork)
					my_ip = _iPAddress.ToString ();
			}
		}
		
		int nOffset = 0;
		byte[] buffer = new byte[SEND_BUFFER_SIZE];
		if(this.connectServer == ConnectServer.connect_gameServer)
		{
			// When the design config STANDALONE_FLAG is "1", the game handshake leaves out the
			// user id and access token ('dss' instead of 'ddsss').
			if (ManageScript.getDesignGameConfig ("STANDALONE_FLAG").Equals ("1")) 
			{
				nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_CONNECT, "dss", new object[] { tick, my_ip, strClientIp }); 
			} 
			else
			{
				nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_CONNECT, "ddsss", new object[] { tick, ManageScript.MyInformation.myInfo._m_User.m_nUserId, my_ip, ManageScript.MyInformation.accessToken,strClientIp }); 
			}
		}
		else 
		if(this.connectServer == ConnectServer.connect_rankServer && (ManageScript.MyInformation.myInfo._m_User.m_nUserId != 0))
		{
			nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_RANK_CONNECT, "ddsss", new object[] { tick, ManageScript.MyInformation.myInfo._m_User.m_nUserId, my_ip, ManageScript.MyInformation.accessToken,strClientIp }); 
		}
		else
		if(this.connectServer == ConnectServer.connect_authServer)
		{
			nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_DATATRANSFER_CONNECT, "dss", new object[] { tick, my_ip, strClientIp }); 
		}	
		else
		if(this.connectServer == ConnectServer.connect_pvpServer && (ManageScript.MyInformation.myInfo._m_User.m_nUserId != 0))
		{
			nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_PVP_CONNECT, "ddsss", new object[] { tick, ManageScript.MyInformation.myInfo._m_User.m_nUserId, my_ip, ManageScript.MyInformation.accessToken,strClientIp }); 
		}
		
		DoSend (buffer, (ushort)(nOffset + 1));
	}
	
	/// <summary>
	/// Sends an iOS purchase receipt for validation in chunks of at most 508 characters. Each
	/// packet carries a 1-based sequence byte, a flag byte, and the chunk text. The flag is 0 on
	/// every chunk except the last.
	/// </summary>
	public void SendReceiptValidationForIOS(string strReceipt) 
	{
		var nOffset = 0;
		byte btCheck = 0x01; //check
		if(strReceipt.Length > 508) 
		{
			btCheck = 0x00; //not check, split
			// Example: a 1200-character receipt gives nSplit = 1200 / 508 + 1 = 3, with chunks of
			// 508, 508 and 184 characters starting at 0, 508 and 1016. At an exact multiple such
			// as 1016, the third pass takes a zero-length substring, so the last packet carries an
			// empty string with the flag set.
			var nSplit = strReceipt.Length / 508 + 1;
			var nReceiptLength = strReceipt.Length;
			var strSplitReceipt = string.Empty;
			for (var i = 0; i < nSplit; i++) 
			{
				nOffset = 0;
				// Every chunk gets its own buffer, eight times the normal send size, and nOffset
				// is reset so each packet is written from the start.
				var buffer = new byte[SEND_BUFFER_SIZE * 8];
				if(i == nSplit - 1) 
					btCheck = 0x01; //last
				if(nReceiptLength < 0)
					nReceiptLength = System.Math.Abs(nReceiptLength);
				// nReceiptLength counts the characters not yet sent. Substring takes the smaller
				// of it and 508, and the count then drops by 508.
				strSplitReceipt =  strReceipt.Substring(i * 508, nReceiptLength < 508 ? nReceiptLength : 508);
				nReceiptLength = nReceiptLength - 508;
				nOffset = WriteReceiptPacket(buffer, nOffset, (int)TOPCOMMAND.CS_WELSALOR_RECEIPT_VALIDATION, "bbs", new object[] { (object)(byte)(i + 1), (object)btCheck, (object)strSplitReceipt});
				DoSend (buffer, (ushort)(nOffset + 1));
			}
		} 
		else 
		{
			// A receipt of 508 characters or fewer goes out as one packet, with sequence 1 and the
			// last flag set.
			var buffer = new byte[SEND_BUFFER_SIZE * 8];
			nOffset = WriteReceiptPacket(buffer, nOffset, (int)TOPCOMMAND.CS_WELSALOR_RECEIPT_VALIDATION, "bbs", new object[] { (object)(byte)0x01, (object)btCheck, (object)strReceipt});
			DoSend (buffer, (ushort)(nOffset + 1));
		}
		
		// The full receipt is kept in strSaveReceipt, and isCashBuyLock is set only after every
		// packet has been handed to DoSend.
		strSaveReceipt = strReceipt;
		ManageScript.MyInformation.isCashBuyLock = true;
	}
	/// <summary>
	/// Parses strReceipt as JSON and sends only its purchaseData field. Input that is not JSON
	/// makes JsonMapper.ToObject throw before anything is sent.
	/// </summary>
	public void SendReceiptValidationForAndroid (string strReceipt)
	{
		JsonData jData =JsonMapper.ToObject (strReceipt);
		string purchaseData = jData ["purchaseData"].ToString();
		strReceipt = purchaseData;

		var nOffset = 0;
		byte btCheck = 0x01;
		if (strReceipt.Length > 506) 
		{
			btCheck = 0x00;
			// Splitting works as in the iOS method but at 506 characters and under the Android
			// validation command. For example, 1100 characters gives 1100 / 506 + 1 = 3 chunks of
			// 506, 506 and 88.
			var nSplit = strReceipt.Length / 506 + 1;
			var nReceiptLength = strReceipt.Length;
			var strSplitReceipt = string.Empty;
			for (var i = 0; i < nSplit; i++) 
			{
				nOffset = 0;
				var buffer = new byte[SEND_BUFFER_SIZE * 8];
				if (i == nSplit - 1) 
					btCheck = 0x01;
				strSplitReceipt = strReceipt.Substring(i * 506, nReceiptLength < 506 ? nReceiptLength : 506);
				nReceiptLength = nReceiptLength - 506;
				nOffset = WriteReceiptPacket(buffer, nOffset, (int)TOPCOMMAND.CS_WELSALOR_AR_RECEIPT_VALIDATION, "bbs", new object[] { (object)(byte)(i + 1), (object)btCheck, (object)strSplitReceipt});
				DoSend (buffer, (ushort)(nOffset + 1));
			}
		} 
		else 
		{
			var buffer = new byte[SEND_BUFFER_SIZE * 8];
			nOffset = WriteReceiptPacket(buffer, nOffset, (int)TOPCOMMAND.CS_WELSALOR_AR_RECEIPT_VALIDATION, "bbs", new object[] { (object)(byte)0x01, (object)btCheck, (object)strReceipt});
			DoSend (buffer, (ushort)(nOffset + 1));
		}

		// Unlike the iOS method, strSaveReceipt receives the extracted purchaseData rather than
		// the JSON that was passed in.
		strSaveReceipt = strReceipt;
		ManageScript.MyInformation.isCashBuyLock = true;
	}
	/// <summary>
	/// Sends the login request only when attached to the game server; for any other server type it
	/// logs and returns. A missing connection is only logged.
	/// </summary>
	public void SendLogin(string strUserKey) 
	{
		if (this.isConnect == false) 
		{
			MyDebug.Log("SendLogin() isConnect False");
		}
		if (this.connectServer != ConnectServer.connect_gameServer) 
		{
			MyDebug.Log("SendLogin() abnormal state - " + this.connectServer);
			return ;
		}
		// On the title scene, an IAP popup is shown and a PopupIAP component is added to it before
		// the login packet is built.
		if (ManageScript.MyInformation.typeScene == eSceneType.title) 
		{
			GameObject _goPopup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IAP, Define.POPUPANIMATION.Popup_None);
			if(null!=_goPopup)
			{
				_goPopup.AddComponent<PopupIAP>();
			}
		}

		int nOffset = 0;
		var buffer = new byte[SEND_BUFFER_SIZE * 8];
		short nAction = 0; //Sign Up
		string strUTFDeviceId = string.Empty;
		// The version string needs at least three dot-separated numeric parts; "1.4.2" gives major
		// 1, minor 4 and patch 2. Fewer parts throw IndexOutOfRangeException, and a non-numeric
		// part makes Convert.ToInt32 throw FormatException.
		string[] splitVersion = networkMain.Instance.strVersion.Split(new char[]{'.'});
		int versionNumberMajor = System.Convert.ToInt32(splitVersion[0]);
		int versionNumberMinor = System.Convert.ToInt32(splitVersion[1]);
		int versionNumberPatch = System.Convert.ToInt32(splitVersion[2]);
		// nAction is fixed at 0, so this branch always runs. The packet carries the action as a
		// short, the user key, an empty device id, and the three version ints.
		if(nAction == 0) 
		{
			nOffset = WriteReceiptPacket(buffer, nOffset, (int)TOPCOMMAND.CS_LOGIN, "wssddd", new object[] { nAction, strUserKey, strUTFDeviceId, versionNumberMajor, versionNumberMinor, versionNumberPatch});
		}
		DoSend(buffer, (short)(nOffset + 1));
		// A client log packet naming the action is sent right after the login packet.
		SendClientLog(string.Format("SendLogin() - " + nAction, new object[0]));
	}
	
	/// <summary>
	/// Sends free text to the server as one string field, using the larger buffer and
	/// WriteReceiptPacket.
	/// </summary>
	public void SendClientLog(string strLog)
	{
		MyDebug.Log(">>> SendClientLog : " + strLog);
		var nOffset = 0;
		var buffer = new byte[SEND_BUFFER_SIZE * 8];
		nOffset = WriteReceiptPacket(buffer, nOffset, (int)TOPCOMMAND.CS_CLIENT_LOG, "s", new object[] { (object)strLog});
		DoSend(buffer, (short)(nOffset + 1));
		
	}
	
	/// <summary>
	/// Sends strUserKey as a token update, and only while attached to the game server. Send("Wait")
	/// comes after the server check, so a call rejected there leaves no pending wait.
	/// </summary>
	public void SendIntegrationkakao(string strUserKey) 
	{
		MyDebug.Log(">>> SendIntegrationkakao");

		if (this.isConnect == false) 
		{
			MyDebug.Log("SendIntegrationkakao() isConnect False");
		}
		if (this.connectServer != ConnectServer.connect_gameServer) 
		{
			MyDebug.Log("SendIntegrationkakao() abnormal state - " + this.connectServer);
			return ;
		}
		Send("Wait");
		int nOffset = 0;
		byte[] buffer = new byte[SEND_BUFFER_SIZE];
		nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_UPDATE_KAKAO_TOKEN, "s", new object[] { strUserKey });
		DoSend(buffer, (short)(nOffset + 1));
	}

	#region data transfer
	/// <summary>
	/// Registers a data-transfer password as a single string. The reply is handled by
	/// RecvRegisterDataTransfer.
	/// </summary>
	public void SendRegisterDataTransfer(string _password)
	{
		MyDebug.Log("SendRegisterDataTransfer");
		Send("Wait");
		int nOffset = 0;
		var buffer = new byte[SEND_BUFFER_SIZE * 8];
		
		nOffset = WriteReceiptPacket(buffer, nOffset, (int)TOPCOMMAND.CS_IS_SET_TRANSFER_DATA, "s", new object[] { (object)_password});
		DoSend(buffer, (short)(nOffset + 1));
		
	}
	/// <summary>
	/// On success, shows message 9470 and closes the DataTransferInput popup. A non-OK code is only
	/// logged, and the popup stays open.
	/// </summary>
	public void RecvRegisterDataTransfer(byte[] packetData)
	{
		Recv(string.Empty);
		
		MyDebug.Log ("RecvRegisterDataTransfer");
		int id = 0;
		object[] objParam = new object[] { id};
		int nOffset = 0;
		nOffset = ReadPacket(packetData, nOffset, "d", ref objParam);
		
		if ((int)objParam[0] != (int)ANSWER.ANS_OK) 
		{
			Debug.LogError ("RecvRegisterDataTransfer Error : " + ((int)objParam[0]));
			return ;
		}
		
		MyDebug.Log("completed register dataTransfer");
		MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9470);
		PopupManager.Instance.Close(PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.DataTransferInput));
	}
	
	/// <summary>
	/// The id is always sent in upper case. The auth server and the game server use different
	/// command ids for the same three strings.
	/// </summary>
	public void SendRequestDataTransfer(string _id, string _password, string _userKey)
	{
		_id = _id.ToUpper();
		
		MyDebug.Log("SendRequestDataTransfer");
		Send("Wait");
		int nOffset = 0;
		var buffer = new byte[SEND_BUFFER_SIZE * 8];
		
		if(this.connectServer == ConnectServer.connect_authServer)
		{
			nOffset = WriteReceiptPacket(buffer, nOffset, (int)TOPCOMMAND.CS_DATATRANSFER_IS_USE, "sss", new object[] { (object)_id, (object)_password, (object)_userKey});
		}
		else
		{
			nOffset = WriteReceiptPacket(buffer, nOffset, (int)TOPCOMMAND.CS_IS_USE_TRANSFER_DATA, "sss", new object[] { (object)_id, (object)_password, (object)_userKey});
		}
		DoSend(buffer, (short)(nOffset + 1));
	}
	/// <summary>
	/// Handles the result of a transfer request. The two known failures show their own messages:
	/// 9471 when there is no data and 9472 for a wrong password. Other errors are only logged. On
	/// success, every connector is disconnected and ManageScript is flagged to disconnect with
	/// ANS_ERR_MY_REQUEST_DATA_TRANSFER as the reason.
	/// </summary>
	public void RecvRequestDataTransfer(byte[] packetData)
 	{
		Recv(string.Empty);
		
		MyDebug.Log ("RecvRequestDataTransfer");
		int id = 0;
		object[] objParam = new object[] { id};
		int nOffset = 0;
		nOffset = ReadPacket(packetData, nOffset, "d", ref objParam);
		
		if ((int)objParam[0] == (int)ANSWER.ANS_ERR_MY_REQUEST_DATA_TRANSFER_NOT_IN_DATA) 
		{
			MyDebug.Log("ANS_ERR_MY_REQUEST_DATA_TRANSFER_NOT_IN_DATA");
			MyDebug.Log("RecvRequestDataTransfer Error : " + ((int)objParam[0]));
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9471);
				return ;
		}
		else if((int)objParam[0] == (int)ANSWER.ANS_ERR_MY_REQUEST_DATA_TRANSFER_INVALID_PASSWORD)
		{
			MyDebug.Log("ANS_ERR_MY_REQUEST_DATA_TRANSFER_INVALID_PASSWORD");
			MyDebug.Log("RecvRequestDataTransfer Error : " + ((int)objParam[0]));
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9472);
			return ;
		}
		else if((int)objParam[0] != (int)ANSWER.ANS_OK) 
		{
			Debug.Log("RecvRequestDataTransfer Error : " + ((int)objParam[0]));
				return ;
			}

			networkMain.Instance.auth_net.onlyConnect = false;
			networkMain.Instance.net.onlyConnect = false;
		
		PopupManager.Instance.Close (PopupManager.Instance.GetPopup (PopupManager.POPUPTYPE.DataTransferInput));


		// The same two steps, clearing isReconnect and then calling fnDisconnect(true), are
		// applied to each of the four connectors, skipping any that are null.
		if (networkMain.Instance.auth_net != null) 
		{
			
			networkMain.Instance.auth_net.isReconnect = false;
			networkMain.Instance.auth_net.fnDisconnect (true);
		}
		if (networkMain.Instance.net != null) 
		{
			networkMain.Instance.net.isReconnect = false;
			networkMain.Instance.net.fnDisconnect(true);
		}
		if (networkMain.Instance.pvp_net != null) 
		{
			networkMain.Instance.pvp_net.isReconnect = false;
			networkMain.Instance.pvp_net.fnDisconnect(true);
		}
		if (networkMain.Instance.rank_net != null) 
		{
			networkMain.Instance.rank_net.isReconnect = false;
			networkMain.Instance.rank_net.fnDisconnect(true);
		}

		if (null != ManageScript.instance) {
			ManageScript.instance.disconnectReason = ANSWER.ANS_ERR_MY_REQUEST_DATA_TRANSFER;
		}
		ManageScript.instance.isDisconnect = true;
	}

 	#endregion
	/// <summary>
	/// Checks ranges before sending: year 1800–2100, month 1–12 and day 1–32, all inclusive. A
	/// failed check shows message 9421 and calls Recv(string.Empty) to pair with the Send("Wait")
	/// above. For example, 2001, 13, 5 fails on the month, while 2001, 2, 31 passes because only
	/// ranges are checked.
	/// </summary>
	public void SendMyBirthDate(int _y, int _m, int _d)//yyyymmdd
	{
		MyDebug.Log(string.Format("SendMyBirthDate - {0},{1},{2}", _y, _m, _d));
		Send("Wait");
		if(1800 > _y || _y > 2100)
		{
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9421);
			Recv(string.Empty);
			return;
		}
		if(1 > _m || _m > 12)
		{
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9421);
			Recv(string.Empty);
			return;
		}
		if(1 > _d || _d > 32)
		{
			MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9421);
			Recv(string.Empty);
			return;
		}
		
		int nOffset = 0;
		byte[] buffer = new byte[SEND_BUFFER_SIZE];
		// Sent as three ints in year, month, day order.
		nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_BIRTHDATE, "ddd", new object[] { _y, _m, _d });
		
		DoSend(buffer, (short)(nOffset + 1));
	}
	
	/// <summary>
	/// On ANS_OK, reads the stored birth date and lets an open BirthDate popup react through
	/// OnRecv. On any other code, it resumes the retry pending in the game scene. A single-play
	/// retry reopens the resurrection popup, or deletes the single-play data if a top popup already
	/// exists or the puzzle is cleared. A tower retry deletes that data and calls towerRetry.
	/// </summary>
	public void RecvMyBirthDate(byte[] packetData)
	{
		Recv(string.Empty);
		
		MyDebug.Log ("RecvMyBirthDate");
		int nANS = 0;
		object[] objParam = new object[] { nANS};
		int nOffset = 0;
		nOffset = ReadPacket(packetData, nOffset, "d", ref objParam);
		
		if ((int)objParam[0] != (int)ANSWER.ANS_OK) 
		{
			Debug.LogError ("RecvMyBirthDate Error : " + ((int)objParam[0]));
			if(null != ManageScene.m_Instance.m_MakeGame)
			{
				if(ManageScene.m_Instance.m_MakeGame.isRetryPopUp == true)
				{
					// The flag is cleared before acting, so this pending retry is handled only
					// once.
					ManageScene.m_Instance.m_MakeGame.isRetryPopUp = false;
					if(null != MakePuzzle.instance)
					{
						MakePuzzle.instance.isCrashEnd = true;	//로그레벨이 1일때만 사신, 경고창 출력을 위한 변수
					}
					// The retry popup is built only when no other top popup is showing and the
					// puzzle is not cleared. Its buttons call OnOKSingleRetry, OnCancleSingleRetry
					// and OnHintSingleRetry on the MakeGame script.
					if( ManageScript.instance.TopPopUpObject == null && (MakePuzzle.instance.isClear() == false) )
					{
						if(null != ManageScene.m_Instance.m_MakeGame )
						{
							ManageScene.m_Instance.m_MakeGame.appearResource();
						}
						ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
						TopPopUpSingleRetry make_top_pop_up = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSingleRetry>();
						make_top_pop_up.popupType = MakeTopPopUp.ePopUpType.popup_ok_cancle_view_item;
						make_top_pop_up.scriptToInvoke = ManageScene.m_Instance.m_MakeGame;
						make_top_pop_up.itemSpriteName = "Resurrection_icon";
						make_top_pop_up.OKmethodToInvoke = "OnOKSingleRetry";
						make_top_pop_up.OK2methodToInvoke = "OnCancleSingleRetry";
						make_top_pop_up.OK3methodToInvoke = "OnHintSingleRetry";
						make_top_pop_up.step = TopPopUpSingleRetry.stepType.step1_try;
						make_top_pop_up.showTopPopUp();
						// The timer is stopped and the arrow and trail curve are hidden while the
						// popup is open.
						ManageScene.m_Instance.m_MakeGame.isTimerStart = false;
						ManageScene.m_Instance.m_MakeGame.showArrow(false);
						ManageScene.m_Instance.m_MakeGame.showTrailCurve(false);
					}
					else
					{
						ManageScript.MyInformation.DeleteSingleData();
					}
				}
				else if(ManageScene.m_Instance.m_MakeGame.isTowerRetry == true)
				{
					ManageScript.MyInformation.DeleteSingleData();
					ManageScene.m_Instance.m_MakeGame.isTowerRetry = false;
					ManageScene.m_Instance.m_MakeGame.towerRetry();
				}
			}
			return ;
		}
	
		long _birthDate = 0;
		
		object[] objParam2 = new object[] { _birthDate};
		// The date follows the answer code as a single 'I' field and is cast to long.
		nOffset = ReadPacket(packetData, nOffset, "I", ref objParam2);
		_birthDate = (long)objParam2[0];
		
		ManageScript.MyInformation.BirthDate = _birthDate;
		MyDebug.Log(string.Format("RecvMyBirthDate - {0}", ManageScript.MyInformation.BirthDate));
		GameObject popup = PopupManager.Instance.GetPopup (PopupManager.POPUPTYPE.BirthDate);
		if (null != popup) 
		{
			PopupBirthDate pbt = popup.GetComponent<PopupBirthDate>();
			pbt.OnRecv();
		}
	}
	
	#region Reward
	/// <summary>
	/// Requests pending web rewards. The empty format string and argument array produce a packet
	/// with only the command.
	/// </summary>
	public void SendGetWebReward()
	{
		MyDebug.Log(string.Format("SendGetWebReward", new object[0]));
		int nOffset = 0;
		var buffer = new byte[SEND_BUFFER_SIZE];
		nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_GET_WEB_REWARD, string.Empty, new object[0]);
		DoSend(buffer, (short)(nOffset + 1));
	}
	
	/// <summary>
	/// Reads a byte count followed by that many 'IdwwdI' records: index, user id, type, item id,
	/// item count and event time. Records with an idx of 0 or less are read past but not stored.
	/// This handler never calls Recv, and it ends with loadGameServerData.
	/// </summary>
	public void RecvGetWebReward(byte[] packetData)
	{
		MyDebug.Log ("RecvGetWebReward");
		int id = 0;
		object[] objParam = new object[] { id};
		int nOffset = 0;
		nOffset = ReadPacket(packetData, nOffset, "d", ref objParam);
		
		if ((int)objParam[0] != (int)ANSWER.ANS_OK) 
		{
			Debug.LogError ("RecvGetWebReward Error : " + ((int)objParam[0]));
			return ;
		}
		byte count = 0;
		object[] objParam2 = new object[] { count };
		nOffset = ReadPacket(packetData, nOffset, "b", ref objParam2);
		count = (byte)objParam2[0];
		for (byte i = 0; i < count; i++) 
		{
			long idx = 0;
			int userId = 0;
			short type = 0;
			short itemId = 0;
			int itemCount = 0;
			long eventTime = 0;
			object[] objParam3 = new object[] { idx, userId, type, itemId, itemCount, eventTime };
			nOffset = ReadPacket(packetData, nOffset, "IdwwdI", ref objParam3);
			idx = (long)objParam3[0];
			userId = (int)objParam3[1];
			type = (short)objParam3[2];
			itemId = (short)objParam3[3];
			itemCount = (int)objParam3[4];
			eventTime = (long)objParam3[5];
			if (0 < idx) 
			{
				MyStorage.stGiftStorage _data;
				_data = new MyStorage.stGiftStorage();

				_data.idx = idx;
				_data.userId = userId;
				_data.type = type;
				_data.itemId = itemId;
				_data.itemCount = itemCount;
				_data.eventTime = eventTime;
				// Dictionary.Add throws ArgumentException if idx is already in m_dicGiftStorage.
				ManageScript.MyInformation.m_dicGiftStorage.Add(_data.idx, _data);
				// The gift view receives the new entry with index Count - 1, for example 2 when
				// this entry makes three stored gifts.
				ManageScript.instance.scriptMakePopUpStorage.AddInGiftView(_data, (ManageScript.MyInformation.m_dicGiftStorage.Count - 1));
				ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount(-1);
			}
		}
		loadGameServerData();
	}
	#endregion
	
	#region Chraracter
	/// <summary>
	/// Sells the character identified by idx, sent as a single long.
	/// </summary>
	public void SendCharacterSell(long idx)
	{
		MyDebug.Log ("SendCharacterSell");
		Send("Wait");
		int nOffset = 0;
		var buffer = new byte[SEND_BUFFER_SIZE];
		
		nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_CHARACTER_SELL, "I", new object[] { (object)idx});
		
		DoSend(buffer, (short)(nOffset + 1));
	}
	/// <summary>
	/// On success, reads idx, a second int and the new money total ('Idd'). It then removes the
	/// character, refreshes the inventory and resources, and fades out the CharacterInfo popup.
	/// </summary>
	public void RecvCharacterSell(byte[] packetData)
	{
		Recv(string.Empty);
		
		MyDebug.Log ("RecvCharacterSell");
		int id = 0;
		object[] objParam = new object[] { id};
		int nOffset = 0;
		nOffset = ReadPacket(packetData, nOffset, "d", ref objParam);
		
		if ((int)objParam[0] != (int)ANSWER.ANS_OK) 
		{
			Debug.LogError ("RecvCharacterSell Error : " + ((int)objParam[0]));
			return ;
		}
		
		long idx = 0;
		int age = 0;
		int _money = 0;
		object[] objParam3 = new object[] { idx, age, _money};
		nOffset = ReadPacket(packetData, nOffset, "Idd", ref objParam3);
		idx = (long)objParam3[0];
		age = (int)objParam3[1];
		_money = (int)objParam3[2];
		
		ManageScript.MyInformation.money = _money;
		// Removal uses the idx from the reply, not the one that was sent. Dictionary.Remove does
		// nothing if the key is absent.
		ManageScript.MyInformation.m_dicCharacter.Remove(idx);
		ManageScene.m_Instance.m_MakeCharacter.resetInventory(0);
		ManageScene.m_Instance.m_MakeCharacter.updateMyResource();
		PopupManager.Instance.CloseFade(PopupManager.Instance.GetPopup (PopupManager.POPUPTYPE.CharacterInfo), null);
		MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9475);
	}
	
	/// <summary>
	/// Asks the server to make partyId the active party.
	/// </summary>
	public void SendCharacterActiveParty(byte partyId)
	{
		MyDebug.Log ("SendCharacterActiveParty");
		Send("Wait");
		int nOffset = 0;
		var buffer = new byte[SEND_BUFFER_SIZE];
		
		nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_CHARACTER_ACTIVE_PARTY, "b", new object[] { (object)partyId});
		
		DoSend(buffer, (short)(nOffset + 1));
	}
	/// <summary>
	/// Stores the confirmed party id and switches the current player to it. If the party was
	/// flagged invalid, invalidPartyCount is reset only when validateStartAtParty accepts the new
	/// party. The flag is then cleared either way, and the home scene is loaded.
	/// </summary>
	public void RecvCharacterActiveParty(byte[] packetData)
	{
		Recv(string.Empty);
		
		MyDebug.Log ("RecvCharacterActiveParty");
		int id = 0;
		object[] objParam = new object[] { id};
		int nOffset = 0;
		nOffset = ReadPacket(packetData, nOffset, "d", ref objParam);
		
		if ((int)objParam[0] != (int)ANSWER.ANS_OK) 
		{
			Debug.LogError ("RecvCharacterActiveParty Error : " + ((int)objParam[0]));
			return ;
		}
		byte _partyId = 0;
		object[] objParam3 = new object[] { _partyId};
		nOffset = ReadPacket(packetData, nOffset, "b", ref objParam3);
		_partyId = (byte)objParam3[0];
		ManageScript.MyInformation.partyID = _partyId;
		ManageScript.MyInformation.setCurrentPlayer(_partyId);
		
		if(ManageScript.MyInformation.isInvalidParty == true)
		{
			if(ManageScript.MyInformation.validateStartAtParty(_partyId) == true)
			{
				ManageScript.MyInformation.invalidPartyCount = 0;
			}
			ManageScript.MyInformation.isInvalidParty = false;
			ManageScript.ChangeScene("home");
		}
	}

	#endregion
	#region new system
	/// <summary>
	/// Requests the event boost state with no payload. The reply is handled by RecvEventBoost.
	/// </summary>
	public void SendEventBoost()
	{
		MyDebug.Log ("SendEventBoost");
		var nOffset = 0;
		var buffer = new byte[SEND_BUFFER_SIZE];
		
		nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_EVENT_BOOST, string.Empty, new object[0]);
		DoSend(buffer, (short)(nOffset + 1));
	}
	/// <summary>
	/// After the answer code, reads two longs (start and stop), three ints for the available time,
	/// three for the incoming timer, and four rates for exp, gold, ticket and skill. These go in
	/// that order to the boost's init, with true as the first argument. Error codes are only logged
	/// and leave the boost untouched.
	/// </summary>
	public void RecvEventBoost(byte[] packetData)
	{
		int nOffset = 0;
		int _ans = 0;
		object[] objParam = new object[] { _ans };
		nOffset = ReadPacket(packetData, nOffset, "d", ref objParam);
		_ans = (int)objParam[0];
		// The int is cast to ANSWER and compared with Equals, which works the same as the int
		// comparisons used elsewhere.
		if (!ANSWER.ANS_OK.Equals((ANSWER)_ans)) 
		{
			MyDebug.Log("RecvEventBoost Error : " + _ans);
			return ;
		}

		long timerStart = 0;
		long timerStop = 0;
		int availableHour = 0;
		int availableMinute = 0;
		int availableSecond = 0;
		int incomnigTimerHour = 0;
		int incomnigTimerMinute = 0;
		int incomnigTimerSecond = 0;
		int expRate = 0;
		int goldRate = 0;
		int ticketRate = 0;
		int skillRate = 0;
	
		object[] objParam2 = new object[] { timerStart,timerStop,availableHour,availableMinute,availableSecond,incomnigTimerHour,incomnigTimerMinute,incomnigTimerSecond,expRate,goldRate,ticketRate,skillRate };
		nOffset = ReadPacket(packetData, nOffset, "IIdddddddddd", ref objParam2);
		timerStart = (long)objParam2[0];
		timerStop = (long)objParam2[1];
		availableHour = (int)objParam2[2];
		availableMinute = (int)objParam2[3];
		availableSecond = (int)objParam2[4];
		incomnigTimerHour = (int)objParam2[5];
		incomnigTimerMinute = (int)objParam2[6];
		incomnigTimerSecond = (int)objParam2[7];
		expRate = (int)objParam2[8];
		goldRate = (int)objParam2[9];
		ticketRate = (int)objParam2[10];
		skillRate = (int)objParam2[11];

		ManageScript.MyInformation._eventManager._eventBoost.init(true, timerStart, timerStop, availableHour, availableMinute, availableSecond, incomnigTimerHour, incomnigTimerMinute, incomnigTimerSecond, expRate, goldRate, ticketRate, skillRate);

		loadGameServerData();
	}
	
	public void SendMyPartyInfo()
	{
		MyDebug.Log ("SendMyPartyInfo");
		int nOffset = 0;
		byte[] buffer = new byte[SEND_BUFFER_SIZE];
		
		nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_MYPARTY_INFO, string.Empty, new object[0]);
		DoSend(buffer, (short)(nOffset + 1));
	}
	/// <summary>
	/// Ensures all five party slots exist before reading, so slots the packet does not mention are
	/// still non-null afterwards. Each record then overwrites the slot at partyId - 1, so ids are
	/// 1-based: id 1 fills m_Party[0] and id 5 fills m_Party[4]. An id of 0 indexes -1 and throws.
	/// </summary>
	public void RecvMyPartyInfo(byte[] packetData)
	{
		int nOffset = 0;
		int _ans = 0;
		object[] objParam = new object[] { _ans };
		nOffset = ReadPacket(packetData, nOffset, "d", ref objParam);
		_ans = (int)objParam[0];
		if (!ANSWER.ANS_OK.Equals((ANSWER)_ans)) 
		{
			MyDebug.Log("RecvMyPartyInfo Error : " + _ans);
			return ;
		}

		for(int i=1; i<=5;i++){
			stUserParty _party = ManageScript.MyInformation.m_Party [i - 1];
			if (null == _party) 
			{
				_party = new stUserParty();
			}
			ManageScript.MyInformation.m_Party[i-1] = _party;
		}

		byte count = 0;	//2.건수
		object[] objParam2 = new object[] { count };
		nOffset = ReadPacket(packetData, nOffset, "b", ref objParam2);
		count = (byte)objParam2[0];
		byte _partyId = 0;	// 3.다음 1건은 파티 원정대 정보
		long _slot1 = 0;
		long _slot2 = 0;
		long _slot3 = 0;
		// objParam3 is created once and refilled by ReadPacket on every pass.
		object[] objParam3 = new object[] { _partyId, _slot1, _slot2, _slot3 };
		for (int i = 0; i < count; i++) 
		{
			nOffset = ReadPacket(packetData, nOffset, "bIII", ref objParam3);
			_partyId = (byte)objParam3[0];
			_slot1 = (long)objParam3[1];
			_slot2 = (long)objParam3[2];
			_slot3 = (long)objParam3[3];
			stUserParty _party = ManageScript.MyInformation.m_Party [_partyId - 1];
			if (null == _party) 
			{
				_party = new stUserParty();
			}
			_party.m_partyId = _partyId;
			_party.slot1 = _slot1;
			_party.slot2 = _slot2;
			_party.slot3 = _slot3;
			ManageScript.MyInformation.m_Party[_partyId - 1] = _party;
		}
		
		// After the slots change, the current player is set again from the stored partyID so it
		// reflects the new slot contents.
		ManageScript.MyInformation.setCurrentPlayer(ManageScript.MyInformation.partyID);
		loadGameServerData();
	}
	
	
	/// <summary>
	/// Requests a party extension with no payload.
	/// </summary>
	public void SendCharacterPartyExtend()
	{
		MyDebug.Log ("SendCharacterPartyExtend");
		Send("Wait");
		int nOffset = 0;
		var buffer = new byte[SEND_BUFFER_SIZE];
		
		nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_CHARACTER_PARTY_EXTEND, string.Empty, new object[0]);
		
		DoSend(buffer, (short)(nOffset + 1));
	}
	/// <summary>
	/// On success, reads the new party maximum as a byte and both cash balances ('bdd'); cash is
	/// again the sum of real and event cash. The character screen then refreshes resources,
	/// rebuilds the party list, and calls changePartySlot with partyMax and false.
	/// </summary>
	public void RecvCharacterPartyExtend(byte[] packetData)
	{
		Recv(string.Empty);
		
		MyDebug.Log ("RecvCharacterPartyExtend");
		int id = 0;
		object[] objParam = new object[] { id};
		int nOffset = 0;
		nOffset = ReadPacket(packetData, nOffset, "d", ref objParam);
		
		if ((int)objParam[0] != (int)ANSWER.ANS_OK) 
		{
			Debug.LogError ("RecvCharacterPartyExtend Error : " + ((int)objParam[0]));
			return ;
		}
		byte nExtendPartyCount = 0;
		int REALCASH = 0;
		int EVENTCASH = 0;
		object[] objParam2 = new object[] { nExtendPartyCount,REALCASH,EVENTCASH };
		nOffset = ReadPacket(packetData, nOffset, "bdd", ref objParam2);
		nExtendPartyCount = (byte)objParam2[0];
		REALCASH = (int)objParam2[1];
		EVENTCASH = (int)objParam2[2];

		ManageScript.MyInformation.partyMax = nExtendPartyCount;
		ManageScript.MyInformation.cash = (REALCASH+EVENTCASH);
		ManageScript.MyInformation.realCash = REALCASH;
		ManageScript.MyInformation.eventCash = EVENTCASH;
		ManageScene.m_Instance.m_MakeCharacter.m_partyMax = (byte)nExtendPartyCount;
		ManageScene.m_Instance.m_MakeCharacter.updateMyResource();
		ManageScene.m_Instance.m_MakeCharacter.initPartyList();
		ManageScene.m_Instance.m_MakeCharacter.changePartySlot((byte)ManageScript.MyInformation.partyMax, false);
		MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9476);
	}
	#endregion
	#region MemberLeave
	///<summary>
	/// 회원탈퇴를 취소할 수 있도록 응답하는 함수.
	/// actionType: 0(회원탈퇴 취소 요청 서버 이동)
	///</summary>
	public void SendLoginMemberLeaveCancel(string strUserKey) 
	{
		MyDebug.Log("SendLoginMemberLeaveCancel() - " + (eTokenType)ManageScript.MyInformation.tokenRefreshType);
		if (this.isConnect == false) 
		{
			MyDebug.Log("SendLoginMemberLeaveCancel() isConnect False");
		}
		// Allowed on the game server or the auth server, each with its own command id for the same
		// 'ws' payload of action and user key. Any other server type logs and returns.
		if (this.connectServer != ConnectServer.connect_gameServer && this.connectServer != ConnectServer.connect_authServer) 
		{
			MyDebug.Log("SendLoginMemberLeaveCancel() abnormal state - " + this.connectServer);
			return ;
		}

		int nOffset = 0;
		var buffer = new byte[SEND_BUFFER_SIZE * 8];
		// nAction is fixed at 0, so the packet is always written.
		short nAction = 0;
		if(nAction == 0) 
		{
			if (this.connectServer == ConnectServer.connect_gameServer)
			{
				nOffset = WriteReceiptPacket(buffer, nOffset, (int)TOPCOMMAND.CS_MEMBERLEAVE_CANCEL, "ws", new object[] { nAction, strUserKey });
			}
			else
			{
				nOffset = WriteReceiptPacket(buffer, nOffset, (int)TOPCOMMAND.CS_CHANGE_CONNECT_MEMBERLEAVE_CANCEL, "ws", new object[] { nAction, strUserKey });
			}
		}
		DoSend(buffer, (short)(nOffset + 1));
	}

	/// <summary>
	/// Sends the membership-leave request with no payload, choosing the command id by game or auth
	/// server. Any other server type logs and returns.
	/// </summary>
	public void SendLoginMemberLeave() 
	{
		MyDebug.Log("SendLoginMemberLeave()");
		if (this.isConnect == false) 
		{
			MyDebug.Log("SendLoginMemberLeave() isConnect False");
		}
		if (this.connectServer != ConnectServer.connect_gameServer && this.connectServer != ConnectServer.connect_authServer) 
		{
			MyDebug.Log("SendLoginMemberLeave() abnormal state - " + this.connectServer);
			return ;
		}
		
		int nOffset = 0;
		byte[] buffer = new byte[SEND_BUFFER_SIZE];
		if (this.connectServer == ConnectServer.connect_gameServer)
		{
			nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_MEMBERLEAVE, string.Empty, new object[0]);
		}
		else
		{
			nOffset = WritePacket(buffer, nOffset, (int)TOPCOMMAND.CS_CHANGE_CONNECT_MEMBERLEAVE, string.Empty, new object[0]);
		}
		DoSend(buffer, (short)(nOffset + 1));
	}
	
	/// <summary>
	/// The game connector is disconnected with fnDisconnect(false) whatever the answer. The
	/// recorded reason is the server's code on failure and ANS_ERR_END on success.
	/// </summary>
	public void RecvLoginMemberLeave(byte[] packetData) 
	{
		int nOffset = 0;
		int _ans = 0;
		object[] objParam = new object[] { _ans };
		nOffset = ReadPacket(packetData, nOffset, "d", ref objParam);
		_ans = (int)objParam[0];
		if (!ANSWER.ANS_OK.Equals((ANSWER)_ans)) 
		{
			if (null != ManageScript.instance) 
			{
				ManageScript.instance.disconnectReason = (ANSWER)_ans;
			}
			networkMain.Instance.net.fnDisconnect (false);
			MyDebug.Log("RecvLoginMemberLeave Error : " + _ans);
			return ;
		}
		if (null != ManageScript.instance) 
		{
			ManageScript.instance.disconnectReason = ANSWER.ANS_ERR_END;
		}
		networkMain.Instance.net.fnDisconnect (false);
	}
	#endregion
}
}
