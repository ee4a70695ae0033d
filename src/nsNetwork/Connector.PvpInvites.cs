using UnityEngine;
using SolsaVan;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;

namespace nsNetwork {
	public partial class Connector {

		// 전투 종료
		public void RecvPvpPrevEnd( byte[] packetData )
		{
			MyDebug.Log("G2C_PVP_END");

			// 터치 방지용 오브젝트가 있을 경우 Deactivate.
			if( null != MakeGame.TouchObject )
				MakeGame.TouchObject.SetActive( false );

			int result = 0;
			byte resultId         = 0;

			// The array holds boxed copies of the locals, so ReadPacket's results reach result and
			// resultId only through the casts that follow; the initial values only fix the slot
			// count and types.
			object[] objReadPaket = { result, resultId };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "db", ref objReadPaket );

			int i=0;
			result         = (int)objReadPaket[ i++ ];		// 에러 코드
			resultId	   = (byte)objReadPaket[ i++ ];		// 승패 구분자

			// The result id is stored in the slot at the current play count, and then the count
			// advances: with pvpPlayCount 0, slot 0 is written and the count becomes 1.
			ManageScript.MyInformation.pvpResult[ ManageScript.MyInformation.pvpPlayCount++ ] = resultId;

			// MakeGame에서 돌아왔을 때 SendPvpEnd를 호출한다.
			if( ManageScript.MyInformation.typeScene == eSceneType.game && MakeGame.instance != null)
			{
				SendPvpEnd();
			}
			else
			{ // 아직 경기 중일 경우 돌아왔을 때 SendPvpEnd를 호출할 수 있게 플래그를 설정해 놓는다.
				MakeGame.isAbnormalPvpState = true;
			}
		}


		/// <summary>
		/// Handles the server's answer to leaving a PvP match. A nonzero result ends the
		/// connection, and a zero result returns the player from a multi or multi_ai game stage to
		/// the multiplay scene.
		/// </summary>
		public void RecvPvpLeave( byte[] packetData )
		{
			int result = 0;

			object[] objReadPaket = { result };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "d", ref objReadPaket );
			result = (int)objReadPaket[ 0 ];
			// A failure stores the code as disconnectReason when a ManageScript exists, then
			// disconnects through networkMain and stops.
			if( 0 != result )
			{
				if( null != ManageScript.instance )
				{
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}

				networkMain.Instance.net.fnDisconnect();
				Debug.LogError("RecvPvpLeave Error : " + result);
				return;
			}

			// Outside the game scene, or on any other stage type, a successful leave changes
			// nothing here.
			if( ManageScript.MyInformation.typeScene == eSceneType.game )
			{
				if( ManageScript.MyInformation.typeStage == eStageType.multi ||
					ManageScript.MyInformation.typeStage == eStageType.multi_ai )
				{
					ManageScript.MyInformation.resetStage();
					ManageScript.ChangeScene("multiplay");
				}
			}
		}
		/// <summary>
		/// Sends an invite by user id. The opcode depends on the connected server (152 on
		/// MatchServer, 1113 otherwise), and the payload is the same "db" pair either way.
		/// </summary>
		public void SendPvpMatchFriend( int uId, byte _byPartyId )
		{
			MyDebug.Log("SendPvpMatchFriend");

			int writePos = 0;
			byte[] sendPacket = new byte[SEND_BUFFER_SIZE];

			if( connectServer == ConnectServer.MatchServer )
				writePos = WritePacket( sendPacket, writePos, 152, "db", new object[] { uId, _byPartyId } );
			else
				writePos = WritePacket( sendPacket, writePos, 1113, "db", new object[] { uId, _byPartyId } );

			// The target and party are kept only until RecvPvpMatchFriendResp, which resets them
			// to 0 and 0.
			pvpMatchFriendTryUID = uId;
			pvpMatchFriendTryPartyId = _byPartyId;

			DoSend( sendPacket, (short)(writePos+1) );

			// The waiting popup opens right after the send and gets a fresh PopupIDMatchingWait
			// component that shows the invited uid.
			GameObject go = PopupManager.Instance.Show( PopupManager.POPUPTYPE.IDMatchingWait );
			PopupIDMatchingWait PID = go.AddComponent<PopupIDMatchingWait>();
			PID.InitPopup( uId );
		}

		/// <summary>
		/// Handles the server's reply to this client's own id invite. Two result codes get special
		/// handling, and any other nonzero code is only logged.
		/// </summary>
		public void RecvPvpMatchFriendResp( byte[] packetData )
		{
			Recv(string.Empty);

			int result = 0;

			object[] objReadPaket = { result };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "d", ref objReadPaket );
			result = (int)objReadPaket[ 0 ];

			// The pending try values are cleared before the result is examined, so they are
			// already zero in every branch below, the 811 branch included.
			pvpMatchFriendTryUID = 0;
			pvpMatchFriendTryPartyId = 0;

			// For 811, the extra packet fields are read only when the design config
			// PVP_ALWAYS_FLAG is exactly "1"; otherwise this result has no effect.
			if( 811 == result )
			{
				if( "1" == ManageScript.getDesignGameConfig("PVP_ALWAYS_FLAG") )
				{
					string ip = string.Empty;
					object[] objReadGameSvrInfoPaket = { ip };
					// readPos continues after the result int, so the string read here is the field
					// that follows the result code.
					readPos = ReadPacket( packetData, readPos, "s", ref objReadGameSvrInfoPaket );
					ip = (String)objReadGameSvrInfoPaket[ 0 ];
					isPvpMatchFriendTry = true;
					strIp = ip;
					// The address goes into strIp and isPvpMatchFriendTry is set before
					// fnDisconnect(false) runs, so both values are in place when the disconnect
					// starts.
					fnDisconnect(false);
				}
			}
			else if( 810 == result )
			{ //이미 IDMatch 시도중
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 9420 );
				PopupManager.Instance.ClosePopup( PopupManager.POPUPTYPE.IDMatchingWait );
			}
			else if( 0 != result )
			{
				// For other error codes, only this log happens; the IDMatchingWait popup opened by
				// SendPvpMatchFriend stays open.
				Debug.LogError("RecvPvpMatchFriendResp Error : " + result);
				return;
			}
		}

		/// <summary>
		/// Handles an invite from another player by id, reading the sender's uid and name.
		/// </summary>
		public void RecvPvpMatchFriend( byte[] packetData )
		{
			Recv(string.Empty);

			int uid = 0;
			string uname = string.Empty;

			object[] objReadPaket = { uid, uname };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "ds", ref objReadPaket );
			uid  = (int)objReadPaket[ 0 ];
			uname = (string)objReadPaket[ 1 ];

			
			// In the character, collection, tower and world-map scenes, the invite is declined at
			// once with reason 804 and no popup is shown.
			if( ManageScript.MyInformation.typeScene == eSceneType.character ||
			    ManageScript.MyInformation.typeScene == eSceneType.collection ||
			    ManageScript.MyInformation.typeScene == eSceneType.tower ||
			    ManageScript.MyInformation.typeScene == eSceneType.worldMap )
			{
				SendPvpMatchFriendReject( uid, 804 );
				return;
			}

			GameObject go = PopupManager.Instance.Show( PopupManager.POPUPTYPE.IDMatchRecive );
			PopupIDMatchRecive PID = go.AddComponent<PopupIDMatchRecive>();
			// The last argument is true on this id path; RecvPvpMatchNickname passes false.
			PID.InitPopup( uname, uid, true );
		}

		/// <summary>
		/// Accepts an id invite from uId, using opcode 153 on MatchServer and 1114 otherwise.
		/// </summary>
		public void SendPvpMatchFriendAccept( int uId )
		{
			MyDebug.Log("SendPvpMatchFriendAccept");

			int writePos = 0;
			byte[] sendPacket = new byte[SEND_BUFFER_SIZE];

			if( connectServer == ConnectServer.MatchServer )
				writePos = WritePacket( sendPacket, writePos, 153, "d", new object[] { uId } );
			else
				writePos = WritePacket( sendPacket, writePos, 1114, "d", new object[] { uId } );

			DoSend( sendPacket, (short)(writePos+1) );
		}

		public void RecvPvpMatchFriendAccept( byte[] packetData )
		{
			Recv(string.Empty);

			int result = 0;

			object[] objReadPaket = { result };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "d", ref objReadPaket );
			result = (int)objReadPaket[ 0 ];
			if( 0 != result )
			{
				Debug.LogError("RecvPvpMatchFriendAccept Error : " + result);
				return;
			}
		}

		/// <summary>
		/// Declines an id invite with a reason code, using opcode 154 on MatchServer and 1115
		/// otherwise. RecvPvpMatchFriend also calls it automatically with 804.
		/// </summary>
		public void SendPvpMatchFriendReject( int uId, int reason )
		{
			MyDebug.Log("SendPvpMatchFriendReject");

			int writePos = 0;
			byte[] sendPacket = new byte[SEND_BUFFER_SIZE];

			if( connectServer == ConnectServer.MatchServer )
				writePos = WritePacket( sendPacket, writePos, 154, "dd", new object[] { uId, reason } );
			else
				writePos = WritePacket( sendPacket, writePos, 1115, "dd", new object[] { uId, reason } );

			DoSend( sendPacket, (short)(writePos+1) );
		}

		public void RecvPvpMatchFriendRejectResp( byte[] packetData )
		{
			Recv(string.Empty);

			int result = 0;

			object[] objReadPaket = { result };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "d", ref objReadPaket );
			result = (int)objReadPaket[ 0 ];

			// Both invite popups are closed before the result is checked, so they close even when
			// an error is logged.
			PopupManager.Instance.ClosePopup( PopupManager.POPUPTYPE.IDMatchingWait );
			PopupManager.Instance.ClosePopup( PopupManager.POPUPTYPE.IDMatchRecive );

			if( 0 != result )
			{
				Debug.LogError("RecvPvpMatchFriendRejectResp Error : " + result);
				return;
			}
		}


		/// <summary>
		/// Handles notice that an id invite was declined or failed. Each known ANSWER value maps to
		/// one message box id.
		/// </summary>
		public void RecvPvpMatchFriendReject( byte[] packetData )
		{
			Recv(string.Empty);

			int result = 0;

			object[] objReadPaket = { result };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "d", ref objReadPaket );

			result = (int)objReadPaket[ 0 ];

			ANSWER answer = (ANSWER)result;
			if( ANSWER.ANS_ERR_PVP_NOT_FIND == answer )
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 6666 );
			else if( ANSWER.ANS_ERR_PVP_NOT_ABLE == answer )
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 6668 );
			else if( ANSWER.ANS_ERR_PVP_REJECT == answer )
			{
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 6669 );
			}
			else if( ANSWER.ANS_ERR_PVP_REJECT_SELF == answer )
			{// 메시지 없이 팝업만 닫는다
			}
			else if( ANSWER.ANS_ERR_PVP_REJECT_TIMEOUT == answer )
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 6670 );
			else if( ANSWER.ANS_ERR_PVP_QUIESCE == answer )
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 6667 );
			else if( 0 != answer )
			{
				Debug.LogError("RecvPvpMatchFriendReject Error : " + result);
			}

			
			// These closes run for every answer, including 0 and unlisted codes.
			PopupManager.Instance.ClosePopup( PopupManager.POPUPTYPE.IDMatchingWait );
			PopupManager.Instance.ClosePopup( PopupManager.POPUPTYPE.IDMatchRecive );
		}

		///////////// by nickname
		public void SendPvpMatchNickname( byte _byPartyId, string _strNickname )
		{
			MyDebug.Log("SendPvpMatchNickname");

			// The nickname is uppercased once, so the packet, the stored try value and the popup
			// text all use the same form, for example "abc" becomes "ABC".
			_strNickname = _strNickname.ToUpper();

			int writePos = 0;
			byte[] sendPacket = new byte[SEND_BUFFER_SIZE];

			// The opcodes are 155 on MatchServer and 1116 otherwise. The field order here is "bs",
			// party byte first and then the name, which is the reverse of the id invite's "db".
			if( connectServer == ConnectServer.MatchServer )
				writePos = WritePacket( sendPacket, writePos, 155, "bs", new object[] { _byPartyId, _strNickname } );
			else
				writePos = WritePacket( sendPacket, writePos, 1116, "bs", new object[] { _byPartyId, _strNickname } );

			// These values are reset by RecvPvpMatchNicknameResp, to 0 and an empty string.
			pvpMatchNicknameTryPartyId = _byPartyId;
			pvpMatchNicknameTryNickname = _strNickname;

			DoSend( sendPacket, (short)(writePos+1) );

			GameObject go = PopupManager.Instance.Show( PopupManager.POPUPTYPE.IDMatchingWait );
			PopupIDMatchingWait PID = go.AddComponent<PopupIDMatchingWait>();
			PID.InitPopup( _strNickname );
		}

		/// <summary>
		/// Mirrors RecvPvpMatchFriendResp, but sets isPvpMatchNicknameTry instead of
		/// isPvpMatchFriendTry on the 811 path.
		/// </summary>
		public void RecvPvpMatchNicknameResp( byte[] packetData )
		{
			Recv(string.Empty);

			int result = 0;

			object[] objReadPaket = { result };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "d", ref objReadPaket );
			result = (int)objReadPaket[ 0 ];

			pvpMatchNicknameTryPartyId = 0;
			pvpMatchNicknameTryNickname = string.Empty;

			if( 811 == result )
			{
				if( "1" == ManageScript.getDesignGameConfig("PVP_ALWAYS_FLAG") )
				{
					string ip = string.Empty;
					object[] objReadGameSvrInfoPaket = { ip };
					readPos = ReadPacket( packetData, readPos, "s", ref objReadGameSvrInfoPaket );
					ip = (String)objReadGameSvrInfoPaket[ 0 ];
					isPvpMatchNicknameTry = true;
					strIp = ip;
					fnDisconnect(false);
				}
			}
			else if( 810 == result )
			{//이미 IDMatch 시도중
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 9420 );
				PopupManager.Instance.ClosePopup( PopupManager.POPUPTYPE.IDMatchingWait );
			}
			else if( 0 != result )
			{
				Debug.LogError("RecvPvpMatchNicknameResp Error : " + result);
				return;
			}
		}

		/// <summary>
		/// Handles an invite that reached this player by nickname. It first applies the player's
		/// reject setting, then the scene check, and only then shows the popup.
		/// </summary>
		public void RecvPvpMatchNickname( byte[] packetData )
		{
			Recv(string.Empty);

			int uid = 0;
			string uname = string.Empty;

			object[] objReadPaket = { uid, uname };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "ds", ref objReadPaket );
			uid  = (int)objReadPaket[ 0 ];
			uname = (string)objReadPaket[ 1 ];

			// 거부 설정 확인
			// 닉네임에 의한 매칭이므로 FriendList와 QuiesceList를 확인해야 한다.

			if( ManageScript.instance.rejectType == 1 )
			{
				if( !ManageScript.MyInformation.m_dicFriendInfo.ContainsKey( uid ) )
				{
					SendPvpMatchNicknameReject( uid, 809 );
					return;
				}
			}
			else if( ManageScript.instance.rejectType == 2 )
			{
				SendPvpMatchNicknameReject( uid, 809 );
				return;
			}
			else
			{
				// quiesceList holds string ids, so the uid is first converted with WeldeLix.UIDToID
				// before the comparison.
				string strId = WeldeLix.UIDToID( uid );
				if( ManageScript.MyInformation.quiesceList.Exists( x => { return x.Equals( strId ); } ) )
				{
					SendPvpMatchNicknameReject( uid, 809 );
					return;
				}
			}

			// A sender who passes the reject setting can still be declined here with 804, based on
			// the current scene.
			if( ManageScript.MyInformation.typeScene == eSceneType.character ||
			    ManageScript.MyInformation.typeScene == eSceneType.collection ||
			    ManageScript.MyInformation.typeScene == eSceneType.tower ||
			    ManageScript.MyInformation.typeScene == eSceneType.worldMap )
			{
				SendPvpMatchNicknameReject( uid, 804 );
				return;
			}

			GameObject go = PopupManager.Instance.Show( PopupManager.POPUPTYPE.IDMatchRecive );
			PopupIDMatchRecive PID = go.AddComponent<PopupIDMatchRecive>();
			PID.InitPopup( uname, uid, false );
		}

		/// <summary>
		/// Accepts a nickname invite, using opcode 156 on MatchServer and 1117 otherwise.
		/// </summary>
		public void SendPvpMatchNicknameAccept( int uId )
		{
			MyDebug.Log("SendPvpMatchNicknameAccept");

			int writePos = 0;
			byte[] sendPacket = new byte[SEND_BUFFER_SIZE];

			if( connectServer == ConnectServer.MatchServer )
				writePos = WritePacket( sendPacket, writePos, 156, "d", new object[] { uId } );
			else
				writePos = WritePacket( sendPacket, writePos, 1117, "d", new object[] { uId } );

			DoSend( sendPacket, (short)(writePos+1) );
		}

		public void RecvPvpMatchNicknameAccept( byte[] packetData )
		{
			Recv(string.Empty);

			int result = 0;

			object[] objReadPaket = { result };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "d", ref objReadPaket );
			result = (int)objReadPaket[ 0 ];
			if( 0 != result )
			{
				Debug.LogError("RecvPvpMatchNicknameAccept Error : " + result);
				return;
			}
		}

		/// <summary>
		/// Declines a nickname invite, using opcode 157 on MatchServer and 1118 otherwise.
		/// RecvPvpMatchNickname calls it with 809 or 804.
		/// </summary>
		public void SendPvpMatchNicknameReject( int uId, int reason )
		{
			MyDebug.Log("SendPvpMatchNicknameReject");

			int writePos = 0;
			byte[] sendPacket = new byte[SEND_BUFFER_SIZE];

			if( connectServer == ConnectServer.MatchServer )
				writePos = WritePacket( sendPacket, writePos, 157, "dd", new object[] { uId, reason } );
			else
				writePos = WritePacket( sendPacket, writePos, 1118, "dd", new object[] { uId, reason } );

			DoSend( sendPacket, (short)(writePos+1) );
		}

		public void RecvPvpMatchNicknameRejectResp( byte[] packetData )
		{
			Recv(string.Empty);

			int result = 0;

			object[] objReadPaket = { result };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "d", ref objReadPaket );
			result = (int)objReadPaket[ 0 ];

			PopupManager.Instance.ClosePopup( PopupManager.POPUPTYPE.IDMatchingWait );
			PopupManager.Instance.ClosePopup( PopupManager.POPUPTYPE.IDMatchRecive );

			// Unlike the id-path version, this handler shows message 9420 for result 810.
			if( 810 == result )
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 9420 );//이미 IDMatch 시도중
			else if( 0 != result )
			{
				Debug.LogError("RecvPvpMatchNicknameRejectResp Error : " + result);
				return;
			}
		}


		/// <summary>
		/// Same answer-to-message mapping and popup closing as RecvPvpMatchFriendReject, for the
		/// nickname path.
		/// </summary>
		public void RecvPvpMatchNicknameReject( byte[] packetData )
		{
			Recv(string.Empty);

			int result = 0;

			object[] objReadPaket = { result };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "d", ref objReadPaket );
			
			result = (int)objReadPaket[ 0 ];

			ANSWER answer = (ANSWER)result;
			if( ANSWER.ANS_ERR_PVP_NOT_FIND == answer )
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 6666 );
			else if( ANSWER.ANS_ERR_PVP_NOT_ABLE == answer )
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 6668 );
			else if( ANSWER.ANS_ERR_PVP_REJECT == answer )
			{
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 6669 );
			}
			else if( ANSWER.ANS_ERR_PVP_REJECT_SELF == answer )
			{// 메시지 없이 팝업만 닫는다
			}
			else if( ANSWER.ANS_ERR_PVP_REJECT_TIMEOUT == answer )
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 6670 );
			else if( ANSWER.ANS_ERR_PVP_QUIESCE == answer )
				MsgBox.Instance.Show( MsgBox.MSGBOXTYPE.MsgBox_1, 6667 );
			else if( 0 != answer )
			{
				Debug.LogError("RecvPvpMatchNicknameReject Error : " + result);
			}

			
			PopupManager.Instance.ClosePopup( PopupManager.POPUPTYPE.IDMatchingWait );
			PopupManager.Instance.ClosePopup( PopupManager.POPUPTYPE.IDMatchRecive );
		}

		/// <summary>
		/// Applies a party change confirmed by the server. A nonzero result disconnects the way
		/// RecvPvpLeave does.
		/// </summary>
		public void RecvChangeParty( byte[] packetData )
		{
			MyDebug.Log("RecvChangeParty");

			int result = 0;
			
			object[] objReadPaket = { result };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "d", ref objReadPaket );
			
			result = (int)objReadPaket[ 0 ];

			if( 0 != result )
			{
				if( null != ManageScript.instance )
				{
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}

				networkMain.Instance.net.fnDisconnect();
				Debug.LogError("RecvChangeParty Error : " + result);
				return;
			}

			byte userPartyId = 0;
			long p1UId = 0;
			long p2UId = 0;
			long p3UId = 0;
			
			object[] objReadPartyPaket = { userPartyId, p1UId, p2UId, p3UId };
			// The party id and three slot uids (as longs) follow the result int in the same
			// packet.
			readPos = ReadPacket( packetData, readPos, "bIII", ref objReadPartyPaket );
			
			userPartyId  = (byte)objReadPartyPaket[ 0 ];
			p1UId        = (long)objReadPartyPaket[ 1 ];
			p2UId        = (long)objReadPartyPaket[ 2 ];
			p3UId        = (long)objReadPartyPaket[ 3 ];

			// 현재 파티 설정 갱신.
			ManageScript.MyInformation.CurrentCharacterSlot1 = p1UId;
			ManageScript.MyInformation.CurrentCharacterSlot2 = p2UId;
			ManageScript.MyInformation.CurrentCharacterSlot3 = p3UId;
			// 슬롯이 변경됨에 따라 기본 캐릭터도 설정 해준다.
			ManageScript.MyInformation.CurrentPlayCharacter = ManageScript.MyInformation.CurrentCharacterSlot1;

			// 파티 설정 변경 사항 갱신.
			stUserParty  party = new stUserParty();
			
			party.m_partyId	= userPartyId;
			party.slot1		= p1UId;
			party.slot2		= p2UId;
			party.slot3		= p3UId;

			// Party ids are treated as 1-based, so party 1 is stored in m_Party[0]. The whole
			// stUserParty entry is replaced.
			ManageScript.MyInformation.m_Party[ userPartyId-1 ] = party;
			
			// When the character screen exists, its party resources are cleared first and then
			// reloaded for the new party id.
			if( null != ManageScene.m_Instance.m_MakeCharacter )
			{
				ManageScene.m_Instance.m_MakeCharacter.setIsPartyResources(null);
				ManageScene.m_Instance.m_MakeCharacter.UpdatePartyResources(userPartyId);
			}
		}

		/// <summary>
		/// Requests a single character draw with opcode 313. The format depends on the draw type:
		/// scroll draws send the long Idx ("dwI"), and all other draws send the short gachaListId
		/// ("dww").
		/// </summary>
		public void SendGachaCharacter(MakeCharacter.character_gacha_type type, long Idx = 0, short gachaListId = 0)
		{
			// The missing connection is only logged, and the packet is still built and sent.
			if( false == isConnect )
				MyDebug.Log("SendGachaCharacter() isConnect False");
			
			Send("Wait");

			// The draw count comes from m_tGachaCount and falls back to 0 when MyInformation is
			// null.
			short gacha_count = 0;
			if (null == ManageScript.MyInformation)
			{
				gacha_count = 0;
			}
			else
				gacha_count = ManageScript.MyInformation.m_tGachaCount;
			
			int writePos = 0;
			byte[] sendPacket = new byte[SEND_BUFFER_SIZE];
			if (type == MakeCharacter.character_gacha_type.gacha_scroll)
			{
				writePos = WritePacket( sendPacket, writePos, 313, "dwI", new object[] { (int)type, gacha_count, Idx } );
			}
			else
			{
				writePos = WritePacket( sendPacket, writePos, 313, "dww", new object[] { (int)type, gacha_count, gachaListId } );
			}
			
			
			DoSend( sendPacket, (short)(writePos+1) );
		}

		/// <summary>
		/// Handles a single draw result. It reads a header and one character record, updates
		/// currency when the log type asks for it, and stores the draw either as a character or as
		/// a gift. It then triggers the draw effect on the home or gacha screen.
		/// </summary>
		public void RecvGachaCharacter( byte[] packetData )
		{
			MyDebug.Log("RecvGachaCharacter");

			int result = 0;
			
			object[] objReadPaket = { result };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "d", ref objReadPaket );
			
			result = (int)objReadPaket[ 0 ];
			
			// Results 10178, 10179 and 10180 end the handler without disconnecting and without
			// reading anything more. Every other nonzero code disconnects.
			if( 10178 == result )
				return;
			
			if( 10179 == result )
				return;

			if( 10180 == result )
				return;

			if( 0 != result )
			{
				if( null != ManageScript.instance )
				{
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}

				networkMain.Instance.net.fnDisconnect();
				Debug.LogError("RecvGachaCharacter Error : " + result);
				return;
			}

			long gachaUniqueId = 0;
			byte bySuccess = 0;
			byte gachaType = 0;
			short tLog = 0;

			object[] objReadGachaResultPaket = { gachaUniqueId, bySuccess, gachaType, tLog };
			readPos = ReadPacket( packetData, readPos, "Ibbw", ref objReadGachaResultPaket );
			
			gachaUniqueId		= (long)objReadGachaResultPaket[ 0 ];
			bySuccess			= (byte)objReadGachaResultPaket[ 1 ];
			gachaType			= (byte)objReadGachaResultPaket[ 2 ];
			tLog				= (short)objReadGachaResultPaket[ 3 ];

			// N 뽑기.
			stInstanceUserCharacter character = new stInstanceUserCharacter();

			long drawnCharacterIdx = 0;
			long gachaEventTime			  = 0;
			short characterId				= 0;
			short maxLevel				    = 0;
			byte skillLevel			    = 0;
			int exp					  = 0;
			byte isSeal					= 0;
			int money               = 0;
			int realCash						= 0;
			int tmpeventCash						= 0;

			// The slot order matches "IwwdbIddd": index, id, max level, exp, skill level, event
			// time, money, real cash, event cash.
			object[] objReadDrawnCharacterPaket = { drawnCharacterIdx, characterId, maxLevel, exp, skillLevel, gachaEventTime, money, realCash, tmpeventCash };
			readPos = ReadPacket( packetData, readPos, "IwwdbIddd", ref objReadDrawnCharacterPaket );
			
			drawnCharacterIdx 	= (long)objReadDrawnCharacterPaket[ 0 ];
			characterId				= (short)objReadDrawnCharacterPaket[ 1 ];
			maxLevel				= (short)objReadDrawnCharacterPaket[ 2 ];
			exp						= (int)objReadDrawnCharacterPaket[ 3 ];
			skillLevel				= (byte)objReadDrawnCharacterPaket[ 4 ];
			gachaEventTime			= (long)objReadDrawnCharacterPaket[ 5 ];

			// tlog
			if( tLog == 1 || tLog == 2 )
			{
				money				= (int)objReadDrawnCharacterPaket[ 6 ];
				realCash			= (int)objReadDrawnCharacterPaket[ 7 ];
				tmpeventCash		= (int)objReadDrawnCharacterPaket[ 8 ];

				ManageScript.MyInformation.money = money;
				ManageScript.MyInformation.cash = realCash+tmpeventCash;
				ManageScript.MyInformation.realCash = realCash;
				ManageScript.MyInformation.eventCash = tmpeventCash;
			}

			character.idx		 = drawnCharacterIdx;
			character.characterId				= characterId;
			character.maxLevel					= maxLevel ;
			// The stored exp is set to 1 no matter what value was read; the read exp value is used
			// only as the gift itemId and in the log below.
			character.exp					= 1;
			character.skillLevel 				= skillLevel;
			character.isSeal 					= (1==isSeal)?true:false;
			character.isNew						= true;

			// 뽑은 캐릭터 추가
			if( 0 < gachaEventTime )
			{
				MyStorage.stGiftStorage tmpGift = new MyStorage.stGiftStorage();
				tmpGift.idx = drawnCharacterIdx;
				tmpGift.userId = 0;
				tmpGift.type = 0;
				tmpGift.itemId = (short)exp;
				tmpGift.itemCount = 1;
				tmpGift.eventTime = gachaEventTime;
				ManageScript.MyInformation.m_dicGiftStorage.Add( tmpGift.idx, tmpGift );

				// AddInGiftView is called only when scriptMakePopUpStorage is set.
				if( null != ManageScript.instance.scriptMakePopUpStorage )
				{
					// Count - 1 is the position of the entry just added; for example, with 5
					// stored gifts the new one is index 4.
					ManageScript.instance.scriptMakePopUpStorage.AddInGiftView( tmpGift, ManageScript.MyInformation.m_dicGiftStorage.Count - 1 );
					ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount();
				}
			}
			else
			{	// 일반 캐릭터 정보 갱신
				ManageScript.MyInformation.m_dicCharacter.Add( character.idx, character );
			}

			MyDebug.Log("Gacha not Exist Character");
			MyDebug.Log("charId "+character.characterId);
			MyDebug.Log("exp "+exp);

			// The draw buffer is emptied and then holds exactly this one character.
			ManageScript.MyInformation.m_NGachaData.Clear();
			ManageScript.MyInformation.m_NGachaData.Add(character);
			// A positive gachaUniqueId selects the home screen path. On that path, after the
			// effect plays, the entry with that id is removed from gift storage and from the
			// storage popup's gift list.
			if(gachaUniqueId > 0)
			{
				if(null != ManageScene.m_Instance.m_MakeHome)
				{
					ManageScript.instance.PauseBackgroundSound();
					// tLog is cast to eItemType to choose the draw effect.
					ManageScene.m_Instance.m_MakeHome.SFXCharacterGacha((eItemType)tLog);
					// 가챠 뽑은 후 선물보관함 정보 제거
					ManageScript.MyInformation.m_dicGiftStorage.Remove(gachaUniqueId);
					ManageScript.instance.scriptMakePopUpStorage.DelInGiftList(gachaUniqueId);

				}
			}
			else
			{
				if( null != ManageScene.m_Instance.m_MakeGacha )
				{
					ManageScript.instance.PauseBackgroundSound();
					ManageScene.m_Instance.m_MakeGacha.SFXCharacterGacha((eItemType)tLog);
				}
			}

			if( null != ManageScript.instance.scriptMakePopUpStorage )
				ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount();

			MyDebug.Log("gold "+ManageScript.MyInformation.money);
			MyDebug.Log("cash "+ManageScript.MyInformation.cash);
		}


		/// <summary>
		/// Requests the daily reward list with opcode 117 and no payload fields.
		/// </summary>
		public void SendGetDailyRewardList()
		{
			if( false == isConnect )
				MyDebug.Log("SendGetDailyRewardList() isConnect False");
			
			int writePos = 0;
			byte[] sendPacket = new byte[SEND_BUFFER_SIZE];
			writePos = WritePacket( sendPacket, writePos, 117, "" );
			DoSend( sendPacket, (short)(writePos+1) );
		}

		public void RecvGetDailyRewardList( byte[] packetData )
		{
			MyDebug.Log("RecvGetDailyRewardList");

			int result = 0;
			
			object[] objReadPaket = { result };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "d", ref objReadPaket );
			
			result = (int)objReadPaket[ 0 ];
			
			if( 0 != result )
			{
				if( null != ManageScript.instance )
				{
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}

				networkMain.Instance.net.fnDisconnect();
				Debug.LogError("RecvGetDailyRewardList Error : " + result);
				return;
			}

			// The table is rebuilt from scratch and always gets exactly 31 entries, keyed by day 1
			// to 31. Loop index 0 becomes day 1, and each reward id is narrowed to short.
			ManageScript.MyInformation.design.m_dicDesignDayEvent.Clear();
			int rewardId = 0;
			for( int idx = 0; idx < 31; ++idx )
			{
				object[] objReadRewardIdPaket = { rewardId };
				readPos	= ReadBigPacket( packetData, readPos, "d", ref objReadRewardIdPaket );
				rewardId = (int)objReadRewardIdPaket[ 0 ];
				
				designData.stDesignDayEvent	newDesignDayEvent = new designData.stDesignDayEvent();
				newDesignDayEvent.m_tDay	= (short)(idx+1);
				newDesignDayEvent.m_tRewardId	= (short)rewardId;
				ManageScript.MyInformation.design.m_dicDesignDayEvent.Add( newDesignDayEvent.m_tDay, newDesignDayEvent );
			}
			
			// loadGameServerData runs only after all 31 entries are stored, and it is skipped when
			// the result is an error.
			loadGameServerData();
		}

		/// <summary>
		/// The local gacha list is cleared before the request goes out, because RecvGetGachaList
		/// only adds entries.
		/// </summary>
		public void SendGetGachaList()
		{
			if( false == isConnect )
				MyDebug.Log("SendGetGachaList() isConnect False");
			
			ManageScript.MyInformation.m_dicGachaList.Clear();
			
			int writePos = 0;
			byte[] sendPacket = new byte[SEND_BUFFER_SIZE];
			writePos = WritePacket(sendPacket, writePos, 315, string.Empty );
			DoSend(sendPacket, (short)(writePos + 1));
		}

		/// <summary>
		/// Handles one part of the gacha list. A nonzero result returns to the home scene without
		/// disconnecting. Entries from successive packets accumulate, and a nonzero lastList byte
		/// ends the AutoFade packet wait.
		/// </summary>
		public void RecvGetGachaList( byte[] packetData )
		{
			MyDebug.Log("RecvGetGachaList");
			
			int result = 0;
			
			object[] objReadPaket = { result };
			int readPos = 0;
			readPos = ReadPacket( packetData, readPos, "d", ref objReadPaket );
			
			result = (int)objReadPaket[ 0 ];
			
			if( 0 != result )
			{
				// 가챠 목록이 없으면 이전 창으로 돌아간다.
				ManageScript.ChangeScene("home");
				return;
			}

			// 가챠 목록
			int			gachaListCount		= 0;
			byte		lastList			= 0;
			object[] objReadGachaListInfoPaket = { gachaListCount, lastList };
			readPos = ReadPacket( packetData, readPos, "db", ref objReadGachaListInfoPaket );
			
			gachaListCount		= (int)objReadGachaListInfoPaket[ 0 ];
			lastList			= (byte)objReadGachaListInfoPaket[ 1 ];
			
			///////////// Character
			if( 0 < gachaListCount )
			{
				int listCount = 0;
				object[] objReadListCountPaket = { listCount };
				readPos = ReadPacket( packetData, readPos, "d", ref objReadListCountPaket );
				
				listCount = (int)objReadListCountPaket[ 0 ];
				
				for( int i = 0; i < listCount; ++i )
				{
					stGachaCharacter gacha = new stGachaCharacter();
					
					// Slot 0 comes back from ReadBigPacket as a byte array of the 295 bytes given
					// in slot 1. That is the sum of the fields read below: 4+8+8+4+1+4+2+4+4+256.
					object[] objReadGachaRecordPaket = { gacha, 295 };
					readPos = ReadBigPacket( packetData, readPos, "m", ref objReadGachaRecordPaket );
					
					byte[] listData = (byte[])objReadGachaRecordPaket[0];
					using( BinaryReader reader = new BinaryReader( new MemoryStream( listData, false ) ) )
					{
						gacha.m_idx				= reader.ReadInt32();
						gacha.m_tmStartTime		= reader.ReadInt64();
						gacha.m_tmEndTime		= reader.ReadInt64();
						gacha.m_nOrderNumber		= reader.ReadInt32();
						gacha.m_bySaleType		= reader.ReadByte();
						gacha.m_nPrice			= reader.ReadInt32();
						gacha.m_tGachaCount		= reader.ReadInt16();
						gacha.m_nGachaGroup		= reader.ReadInt32();
						gacha.m_nLastGachaGroup	= reader.ReadInt32();
						// The final 256 bytes are decoded as UTF-16, which gives up to 128
						// characters, and the null padding is removed.
						gacha.m_strImageUrl		= Encoding.Unicode.GetString( reader.ReadBytes( 256 ) ).Replace( "\0", string.Empty );
					}
					// A duplicate m_idx within one listing makes Dictionary.Add throw, since the
					// list is cleared only in SendGetGachaList.
					ManageScript.MyInformation.m_dicGachaList.Add( gacha.m_idx, gacha );
				}
			}
			///////////// Character

			if( System.Convert.ToBoolean( lastList ) )
			{
				// Both AutoFade wait flags are cleared only by the packet that has lastList set.
				AutoFade.Instance.m_WaitForPacket = false;
				AutoFade.Instance.m_WaitForFadeInPakcet = false;
			}
		}

		/// <summary>
		/// Requests a multi-character draw with opcode 314 and a default count of 12. Scroll draws
		/// send the long Idx; other draws send gachaListId as an int ("dwd"), where the single draw
		/// sends a short.
		/// </summary>
		public void SendNGachaCharacter(MakeCharacter.character_gacha_type type, short tGachaCount = 12, long Idx = 0, int gachaListId = 0)
		{
			if( false == isConnect )
				MyDebug.Log("SendNGachaCharacter() isConnect False");
			
			// n 뽑기 버튼 조작 유무
			if(null != ManageScene.m_Instance.m_MakeGacha)
				ManageScene.m_Instance.m_MakeGacha._gachaBuyLock = true;

			int writePos = 0;
			byte[] sendPacket = new byte[SEND_BUFFER_SIZE];
			if (type == MakeCharacter.character_gacha_type.gacha_scroll)
			{
				writePos = WritePacket( sendPacket, writePos, 314, "dwI", new object[] { (int)type, tGachaCount, Idx } );
			}
			else
			{
				writePos = WritePacket( sendPacket, writePos, 314, "dwd", new object[] { (int)type, tGachaCount, gachaListId } );
			}
			
			DoSend( sendPacket, (short)(writePos+1) );
		}
	}
}
