/*
 * Builds and sends the player-side request packets for this connector, and parses a handful of
 * replies that update the client's shared player state. Each Send method that gets past its own
 * checks allocates a fresh byte buffer. It then writes an opcode and its fields through
 * WritePacket or WriteReceiptPacket, using a format string whose letters pair with the following
 * arguments in order, and passes the written length plus one to DoSend. Each Recv method reads
 * fields back in the same order with ReadPacket or ReadBigPacket, usually starting with an ANSWER
 * code, and a non-OK code records the reason and disconnects. Several senders first raise a
 * waiting popup, set a pending flag or clear a cached collection, such as the banner dictionary
 * that RecvMyBanner refills, so those steps happen before the packet leaves.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace nsNetwork
{
    public partial class Connector
    {
        #region Send

        /// <summary>
        /// Marks a retry as pending through isSendSingleRetry and puts up the waiting IAP popup,
        /// then sends opcode 125 with no fields. The popup is only created when no IAP popup is
        /// already open, so repeated retries don't stack popups.
        /// </summary>
        public void SendSingleRetry()
        {
            MyDebug.Log("SendSingleRetry");

            {
                isSendSingleRetry = true;

                var popup = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IAP);
                if (null == popup)
                {
                    popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IAP, Define.POPUPANIMATION.Popup_None);
                    if (null != popup)
                    {
                        PopupIAP scriptPopup = popup.AddComponent<PopupIAP>();
                        scriptPopup.InitPopup(PopupIAP.TYPE.Waiting);
                    }
                }
            }


            // A missing connection is only logged; the packet is still built and handed to DoSend.
            // Every sender below behaves the same way.
            if (!isConnect)
                MyDebug.Log("SendSingleRetry() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            // An empty format writes no fields after opcode 125, so sendBytes covers only what
            // WritePacket puts in for the opcode itself.
            sendBytes = WritePacket( packetData, sendBytes, 125, string.Empty );
            DoSend( packetData, (short)(sendBytes + 1) );
        }

        public void SendSingleAP(int FriendId, long ActivityIdx)
        {
            MyDebug.Log("SendSingleAP");

            if (!isConnect)
                MyDebug.Log("SendSingleAP() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            sendBytes = WritePacket(packetData, sendBytes, 187, "dI", FriendId, ActivityIdx);

            MyDebug.Log("Send FriendID, idx " + FriendId + " " + ActivityIdx);

            DoSend(packetData, (short)(sendBytes + 1));
        }

		// 친구 AP 보상 요청
        public void SendSingleAPRequest(int FriendId, long ActivityIdx)
        {
            // Same payload layout as SendSingleAP but under opcode 188; the two differ only in the
            // opcode the server receives.
            MyDebug.Log("SendSingleAPRequest");

            if (!isConnect)
                MyDebug.Log("SendSingleAPRequest() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            sendBytes = WritePacket(packetData, sendBytes, 188, "dI", FriendId, ActivityIdx);

            MyDebug.Log("Send FriendID, idx " + FriendId + " " + ActivityIdx);

            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void SendUserNormalStorage()
        {
            if (!isConnect)
                MyDebug.Log("SendUserNormalStorage() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            // The int written is sendBytes itself, which is still 0 at that moment, so the single
            // field of opcode 103 always carries zero.
            sendBytes = WritePacket(packetData, sendBytes, 103, "d", sendBytes);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void SendUserGiftStorage()
        {
            MyDebug.Log("SendUserGiftStorage()");

            if (!isConnect)
                MyDebug.Log("SendUserGiftStorage() isConnect False");

			// In direct-send mode the waiting popup is raised and the local gift dictionary is
			// emptied before the request leaves; otherwise the current entries are kept.
			if (isDirectSendGiftStorage)
				{
				var popup = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IAP);
				if (null == popup)
					{
					popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IAP, Define.POPUPANIMATION.Popup_None);
					if (null != popup)
						{
						PopupIAP scriptPopup = popup.AddComponent<PopupIAP>();
						scriptPopup.InitPopup(PopupIAP.TYPE.Waiting);
						}
					}
                ManageScript.MyInformation.m_dicGiftStorage.Clear();	// DirectSend는 초기화
				}

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            // As in SendUserNormalStorage, the one int field is sendBytes at 0, here under opcode
            // 104.
            sendBytes = WritePacket(packetData, sendBytes, 104, "d", sendBytes);
            DoSend(packetData, (short)(sendBytes + 1));
        }


        /// <summary>
        /// Requests opcode 105 with the same zero-valued int field as the storage requests above.
        /// </summary>
        public void SendUserCharacterInfo()
        {
            if (!isConnect)
                MyDebug.Log("SendUserCharacterInfo() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            sendBytes = WritePacket(packetData, sendBytes, 105, "d", sendBytes);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void SendMyTutorial(int nStep)
        {
            MyDebug.Log("SendMyTutorial");

            if (!isConnect)
                MyDebug.Log("SendMyTutorial() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            // Opcode 106 carries the tutorial step as a single int.
            sendBytes = WritePacket(packetData, sendBytes, 106, "d", nStep);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void SendMyCheatKey(string strCheatKey)
        {
            if (!isConnect)
                MyDebug.Log("SendMyCheatKey() isConnect False");

            // An empty key returns before anything is sent; otherwise the key is lowercased so the
            // server always receives lowercase text.
            if( 1 > strCheatKey.Length )
                return;

            strCheatKey = strCheatKey.ToLower();
            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            sendBytes = WritePacket(packetData, sendBytes, 107, "s", strCheatKey );
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void SendMyUserName(string strUserName)
        {
            if (!isConnect)
                MyDebug.Log("SendMyUserName() isConnect False");

			// Each prohibited-word entry is used as a regular expression and matched anywhere in
			// the name, so a word hidden inside a longer name still rejects it. The first hit
			// shows the rejection popup and returns without sending.
			foreach (var tmp in ManageScript.MyInformation.design.m_dicDesignProhibitedWords)
			{
				if (System.Text.RegularExpressions.Regex.IsMatch(strUserName, tmp.Value.getString()))
				{
					MyDebug.Log("ANS_ERR_MY_USERNAME_PROHIBITION");

					// Any top popup already held by ManageScript is destroyed before a new one is
					// assigned, so only one exists at a time. Pressing OK then calls the method
					// named OnRecvMyUserNameFail on networkMain.Instance.
					if (null != ManageScript.instance.TopPopUpObject)
						Object.Destroy(ManageScript.instance.TopPopUpObject);

					TopPopUpSimple aTopPopUp;
					ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
					aTopPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
					aTopPopUp.setMainString(9405);
					aTopPopUp.setDescriptionString(9406);
					aTopPopUp.setOkString(9411);
					aTopPopUp.setQuitButton(false);
					aTopPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
					aTopPopUp.scriptToInvoke = networkMain.Instance;
					aTopPopUp.OKmethodToInvoke = "OnRecvMyUserNameFail";
					aTopPopUp.showTopPopUp();

					return;
				}
			}

            // Length is counted in UTF-16 code units. For example, "a" (1) and a nine-character
            // name are rejected, as is any name containing whitespace such as "ab cd".
            if (2 > strUserName.Length || 8 < strUserName.Length || Regex.IsMatch(strUserName, @"[\s]"))	// 띄어쓰기 불가능이야
            {
                    MyDebug.Log("ANS_ERR_MY_USERNAME_IMPOSSIBLE");

                    if (null != ManageScript.instance.TopPopUpObject)
                        Object.Destroy(ManageScript.instance.TopPopUpObject);

                    TopPopUpSimple aTopPopUp;
                    ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
                    aTopPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
                    aTopPopUp.setMainString(9407);
                    aTopPopUp.setDescriptionString(9408);
                    aTopPopUp.setOkString(9411);
                    aTopPopUp.setQuitButton(false);
                    aTopPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
                    aTopPopUp.scriptToInvoke = networkMain.Instance;
                    aTopPopUp.OKmethodToInvoke = "OnRecvMyUserNameFail";
                    aTopPopUp.showTopPopUp();

                    return;
            }
            else
			{
				// Every character must be an ASCII letter or digit, Hiragana, Katakana or a CJK
				// unified ideograph. For example, "abc_1" fails on the underscore while "abc1"
				// passes. An empty name cannot reach this check because the length test already
				// rejected it.
				if (!Regex.IsMatch(strUserName, @"^[a-zA-Z0-9" +
	@"\p{IsHiragana}" +
	@"\p{IsKatakana}" +
	@"\p{IsCJKUnifiedIdeographs}" +
	@"]*$"))
					{
					MyDebug.Log("ANS_ERR_MY_USERNAME_IMPOSSIBLE");

					if (null != ManageScript.instance.TopPopUpObject)
						Object.Destroy(ManageScript.instance.TopPopUpObject);

					TopPopUpSimple aTopPopUp;
					ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
					aTopPopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
					aTopPopUp.setMainString(9407);
					aTopPopUp.setDescriptionString(9408);
					aTopPopUp.setOkString(9411);
					aTopPopUp.setQuitButton(false);
					aTopPopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
					aTopPopUp.scriptToInvoke = networkMain.Instance;
					aTopPopUp.OKmethodToInvoke = "OnRecvMyUserNameFail";
					aTopPopUp.showTopPopUp();

					return;
					}
				}


            // The local user name is set before the request is sent, so it already holds the new
            // value while the reply is pending.
            ManageScript.MyInformation.myInfo._m_User.m_strUserName = strUserName;

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            sendBytes = WritePacket(packetData, sendBytes, 108, "s", strUserName);
            DoSend(packetData, (short)(sendBytes + 1));

            // Raises the IAP popup with a PopupIAP component once the request is out; this path
            // calls Show directly instead of first checking GetPopup.
            var popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IAP, Define.POPUPANIMATION.Popup_None);
            if (null != popup)
            {
                popup.AddComponent<PopupIAP>();
            }
        }

		/// <summary>
		/// 배너 관련 정보 요청
		/// </summary>
        public void SendMyBanner()
        {
            // The banner dictionary is emptied before the request so RecvMyBanner can Add fresh
            // entries keyed by index; Dictionary.Add throws on an index already present.
            ManageScript.MyInformation.dicBanner.Clear();

            if (!isConnect)
                MyDebug.Log("SendMyBanner() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            sendBytes = WritePacket(packetData, sendBytes, 109, string.Empty);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        /// <summary>
        /// Parses the banner reply: an ANSWER code, then a length and a renewal flag, then a record
        /// count followed by that many fixed-size records.
        /// </summary>
        public void RecvMyBanner(byte[] packetData)
        {
            int recvBytes = 0;

            int anSucced = 0;
            int nLength = 0;

            object[] tmp = new object[1] { anSucced };
            recvBytes = ReadPacket( packetData, recvBytes, "d", ref tmp );
            anSucced = (int)tmp[0];

            // Any code other than ANS_OK stores the reason on ManageScript when it exists,
            // disconnects through networkMain and stops parsing. The other Recv methods that read
            // an ANSWER repeat this pattern.
            if (!ANSWER.ANS_OK.Equals((ANSWER)anSucced))
            {
                if (null != ManageScript.instance)
                    ManageScript.instance.disconnectReason = (ANSWER)anSucced;

                networkMain.Instance.net.fnDisconnect(false);
                MyDebug.Log("RecvMyBanner Error : " + (int)tmp[0]);
                return;
            }
            {
                object[] _tmp = new object[2] { nLength, (byte)0 };
                recvBytes = ReadBigPacket( packetData, recvBytes, "db", ref _tmp );
                nLength = (int)_tmp[0];
                byte isRenewalBannerExistFlag = (byte)_tmp[1];

                // nLength only decides whether records follow; the loop count is the separate int
                // read next.
                if (nLength > 0)
                    {
                    int nIndex = 0;
                    object[] _tmp2 = new object[1] { nIndex };
                    recvBytes = ReadBigPacket( packetData, recvBytes, "d", ref _tmp2 );
					nIndex = (int)_tmp2[0];
                    for (int i = 0; i < nIndex; ++i)
                        {
                        ManageInformation.stBanner _banner;
                        _banner = new ManageInformation.stBanner();

                        // Each record is read as a 521-byte block: 4 bytes of index, 258 bytes of
                        // UTF-16 image text, 1 type byte and 258 bytes of UTF-16 URL text (4 + 258
                        // + 1 + 258 = 521). The reader replaces the first array slot with the raw
                        // bytes.
                        object[] _tmp3 = new object[2] { _banner, 521 };
                        recvBytes = ReadBigPacket( packetData, recvBytes, "m", ref _tmp3 );
						byte[] unPackedData = (byte[])_tmp3[0];

                        using (BinaryReader br = new BinaryReader(new MemoryStream(unPackedData, false)))
                        {
                            _banner.nIndex = br.ReadInt32();
                            // Encoding.Unicode decodes little-endian UTF-16, so 258 bytes give 129
                            // characters, and the padding NULs are stripped.
                            _banner.strImage = Encoding.Unicode.GetString(br.ReadBytes(258)).Replace("\0", string.Empty);
                            _banner.byType = br.ReadByte();
                            _banner.strURL = Encoding.Unicode.GetString(br.ReadBytes(258)).Replace("\0", string.Empty);
                        }

          				// Type 0 goes into dicBanner keyed by its index. Types 1 and 2 become
          				// renewal entries, with the image text stored as _url and the URL text as
          				// _action. Any other type is read and dropped.
          				if (_banner.byType == 0)
        					{
                            ManageInformation.stBanner _b;
                            _b = new ManageInformation.stBanner();
                            _b.nIndex = _banner.nIndex;
                            _b.byType = _banner.byType;
                            _b.strImage = _banner.strImage;
                            _b.strURL = _banner.strURL;
                            ManageScript.MyInformation.dicBanner.Add(_b.nIndex, _b);
        					}
                        else if( _banner.byType == 1 || _banner.byType == 2 )
                        {
                            designData.BannerInfo _info = new designData.BannerInfo();
                            _info._type = _banner.byType;
                            _info._url = _banner.strImage;
                            _info._action = _banner.strURL;
                            ManageScript.MyInformation.listBannerRenewal.Add(_info);
                        }
                    }
                }

                // A nonzero renewal flag triggers loadGameServerData, but only after every record
                // has been stored.
                if (System.Convert.ToBoolean(isRenewalBannerExistFlag))
                    loadGameServerData();
            }
        }

        public void SendMyOptionGet()
        {
            if (!isConnect)
                MyDebug.Log("SendMyOptionGet() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[1024];

            string deviceToken = ManageScript.MyInformation.deviceToken;
            // A null or empty device token is sent as the literal "EMPTY".
            if (ManageScript.MyInformation.deviceToken == null || (deviceToken.Equals(string.Empty)))
                deviceToken = "EMPTY";

            // Opcode 110 goes through WriteReceiptPacket into a 1024-byte buffer, carrying the
            // token refresh type as a byte followed by the token string.
            sendBytes = WriteReceiptPacket(packetData, sendBytes, 110, "bs", System.Convert.ToByte(ManageScript.MyInformation.tokenRefreshType), deviceToken);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void RecvMyOptionGet(byte[] packetData)
        {
            int recvBytes = 0;

            int anSucced = 0;

            byte isPushFlag = 0;
            byte isMessageFlag = 0;
            byte isKakaoPrivateFlg = 0;
            byte isQuiesceType = 0;

            object[] tmp = new object[1] { anSucced };
            recvBytes = ReadPacket( packetData, recvBytes, "d", ref tmp );
            anSucced = (int)tmp[0];

            if (!ANSWER.ANS_OK.Equals((ANSWER)anSucced))
            {
                if (null != ManageScript.instance)
                    ManageScript.instance.disconnectReason = (ANSWER)anSucced;

                networkMain.Instance.net.fnDisconnect(false);
                MyDebug.Log("RecvMyOptionGet Error : " + (int)tmp[0]);
                return;
            }

            {
				// All four flags are read in order so the read offset stays aligned, although only
				// the push flag is applied below.
				object[] _tmp = new object[4] { isPushFlag, isMessageFlag, isKakaoPrivateFlg, isQuiesceType };
                recvBytes = ReadPacket( packetData, recvBytes, "bbbb", ref _tmp );
				isPushFlag = (byte)_tmp[0];
				isMessageFlag = (byte)_tmp[1];
				isKakaoPrivateFlg = (byte)_tmp[2];
				isQuiesceType = (byte)_tmp[3];
            }

            // Only a value of exactly 1 turns push notification on; 0 or any other byte turns it
            // off.
            ManageScript.instance.isPushNotify = (isPushFlag == 1) ? true : false;

            // loadGameServerData runs only after a successful reply, since an error returns
            // earlier.
            loadGameServerData();
        }

        public void SendMyOptionChange(bool isPushFlag, bool isMessageFlag, bool isKakaoPrivateFlg, byte isQuiesceType = 1)
        {
            MyDebug.Log("SendMyOptionChange");

            if (!isConnect)
                MyDebug.Log("SendMyOptionChange() isConnect False");

            string deviceToken = ManageScript.MyInformation.deviceToken;
            if (ManageScript.MyInformation.deviceToken == null || (deviceToken.Equals(string.Empty)))
                deviceToken = "EMPTY";

            int sendBytes = 0;
            byte[] packetData = new byte[1024];

            // Field order on the wire differs from the parameter order: push, message, token
            // refresh type, token, then the Kakao flag and quiesce type. isQuiesceType defaults to
            // 1.
            sendBytes = WriteReceiptPacket(packetData, sendBytes, 111, "bbbsbb", System.Convert.ToByte(isPushFlag), System.Convert.ToByte(isMessageFlag), System.Convert.ToByte(ManageScript.MyInformation.tokenRefreshType), deviceToken, System.Convert.ToByte(isKakaoPrivateFlg), System.Convert.ToByte(isQuiesceType));
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void RecvMyOptionChange(byte[] packetData)
        {
            int recvBytes = 0;

            int anSucced = 0;

            object[] tmp = new object[1] { anSucced };
            recvBytes = ReadPacket( packetData, recvBytes, "d", ref tmp );
			anSucced = (int)tmp[0];

            // Only the answer code is checked; a successful reply changes no local state here.
            if (!ANSWER.ANS_OK.Equals((ANSWER)anSucced))
            {
                if (null != ManageScript.instance)
                    ManageScript.instance.disconnectReason = (ANSWER)anSucced;

                networkMain.Instance.net.fnDisconnect(false);
                MyDebug.Log("RecvMyOptionChange Error : " + (int)tmp[0]);
                return;
            }
        }

        public void SendMyInvitationKakao()
        {
            MyDebug.Log("SendMyInvitationKakao");

            if (!isConnect)
                MyDebug.Log("SendMyInvitationKakao() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            // Opcode 112 with no fields.
            sendBytes = WritePacket(packetData, sendBytes, 112, string.Empty);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void RecvMyInvitationKakao(byte[] packetData)
        {
            int recvBytes = 0;

            int anSucced = 0;
            object[] tmp = new object[1] { anSucced };
            recvBytes = ReadPacket( packetData, recvBytes, "d", ref tmp );
            anSucced = (int)tmp[0];

            if (!ANSWER.ANS_OK.Equals((ANSWER)anSucced))
            {
                if (null != ManageScript.instance)
                    ManageScript.instance.disconnectReason = (ANSWER)anSucced;

                networkMain.Instance.net.fnDisconnect(false);
                MyDebug.Log("RecvMyInvitationKakao Error : " + (int)tmp[0]);
                return;
            }

            int nCount = 0;
            byte byPerDay = 0;
            byte byLastTime = 0;
            {
                // After the answer code come a total count as an int and two bytes. These are
                // copied into MyInformation as the total, the per-day count and the last update
                // day.
                object[] _tmp2 = new object[3] { nCount, byPerDay, byLastTime };
                recvBytes = ReadPacket( packetData, recvBytes, "dbb", ref _tmp2 );

				#region packet tool
				nCount = (int)_tmp2[0];
				byPerDay = (byte)_tmp2[1];
				byLastTime = (byte)_tmp2[2];
				#endregion
            }

            ManageScript.MyInformation.nCountTotal = (int)nCount;
            ManageScript.MyInformation.byCountPerDay = byPerDay;
			ManageScript.MyInformation.byLastUpdateDay = byLastTime;
        }

        public void RecvMoneyGet(byte[] packetData)
        {
            // Calls Recv with an empty string, then reads a single int as the new money value. No
            // answer code precedes it, so the first field is the money itself.
            Recv(string.Empty);

            int recvBytes = 0;

            int money = 0;
            {
                object[] _tmp = new object[1] { money };
                recvBytes = ReadPacket( packetData, recvBytes, "d", ref _tmp );

				#region packet tool
				money = (int)_tmp[0];
				#endregion
            }

            ManageScript.MyInformation.money = money;
        }

        public void SendChangeParty(stUserParty _party)
        {
            MyDebug.Log("SendChanageParty");

            if (!isConnect)
                MyDebug.Log("SendChanageParty() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            // Opcode 207: the party id as a byte, then the three slot values as longs.
            sendBytes = WritePacket(packetData, sendBytes, 207, "bIII",
				#region packet tool
				_party.m_partyId,
				_party.slot1,
				_party.slot2,
				_party.slot3
				#endregion
				);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void SendChangeSkill(short characterId)
        {
            MyDebug.Log("SendChangeSkill");

            if (!isConnect)
                MyDebug.Log("SendChangeSkill() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            // Opcode 208 carries only the character id as a short.
            sendBytes = WritePacket(packetData, sendBytes, 208, "w", characterId);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void SendSkillValidation(short tCharacterId, designData.stDesignSkill stSkill)
        {
            MyDebug.Log("SendSkillValidation");

            if (!isConnect)
                MyDebug.Log("SendSkillValidation() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            // Opcode 355 sends the character id, then the skill's id, level, type, condition and
            // value, as short, short, byte, byte, short and int.
            sendBytes = WritePacket(packetData, sendBytes, 355, "wwbbwd",
				#region packet tool
				tCharacterId,
				stSkill.m_tId,
				stSkill.m_byLevel,
				stSkill.m_bySkillType,
				stSkill.m_tCondition,
				stSkill.m_nValue
				#endregion
				);
            MyDebug.Log(stSkill.m_tId + " " + stSkill.m_byLevel + " " + stSkill.m_bySkillType + " " + stSkill.m_tCondition + " " + stSkill.m_nValue);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void SendInitializeSkill(short characterId)
        {
            MyDebug.Log("SendInitializeSkill");

            if (!isConnect)
                MyDebug.Log("SendInitializeSkill() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            // Opcode 209, with the same single-short layout as SendChangeSkill.
            sendBytes = WritePacket(packetData, sendBytes, 209, "w", characterId);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void SendEnchantCharacter(long baseCharacterIdx, List<long> materialList)
        {
            MyDebug.Log("SendEnchantCharacter");

            if (!isConnect)
                MyDebug.Log("SendEnchantCharacter() isConnect False");

            // Materials are copied into a fixed five-slot array, so unused slots are sent as 0.
            // List.CopyTo throws ArgumentException if more than five materials are passed.
            long[] _arr = new long[5];
            materialList.CopyTo(_arr);
            
            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];
            
            // Opcode 211 always carries six longs: the base character, then the five material
            // slots.
            sendBytes = WritePacket(packetData, sendBytes, 211, "IIIIII",
				#region packet tool
				baseCharacterIdx,
				_arr[0],
				_arr[1],
				_arr[2],
				_arr[3],
				_arr[4]
				#endregion
				);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void SendBuyItem(int itemIdx)	// 재료 샵이야
        {
            MyDebug.Log("SendBuyItem");

            if (!isConnect)
                MyDebug.Log("SendBuyItem() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            // Opcode 271 with the item index as an int.
            sendBytes = WritePacket(packetData, sendBytes, 271, "d", itemIdx);
            DoSend(packetData, (short)(sendBytes + 1));
        }

		// 메달 샵이야
        public void SendBuyMedalShop(int itemIdx)
        {
            if (!isConnect)
                MyDebug.Log("SendBuyMedalShop() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];
            
            // Opcode 272, with the same single-int layout as SendBuyItem.
            sendBytes = WritePacket(packetData, sendBytes, 272, "d", itemIdx);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void SendUseItem(short itemId, short tUsedCount, short tItemCount)
        {
            if (!isConnect)
                MyDebug.Log("SendUseItem() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];
            
            // Opcode 270 with three shorts: item id, used count and item count.
            sendBytes = WritePacket(packetData, sendBytes, 270, "www", itemId, tUsedCount, tItemCount);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void SendSingleAPReplySend(long StorageIdx, int FriendId)
        {
            MyDebug.Log("SendSingleAPReplaySend");

            if (!isConnect)
                MyDebug.Log("SendSingleAPReplaySend() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            // Opcode 190: the storage index as a long, then the friend id as an int.
            sendBytes = WritePacket(packetData, sendBytes, 190, "Id", StorageIdx, FriendId);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void SendSingleAPRecv(long StorageIdx, int APCount)
        {
            MyDebug.Log("SendSingleAPRecv");

            if (!isConnect)
                MyDebug.Log("SendSingleAPRecv() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            // Opcode 191 with the same long-then-int layout, carrying an AP count instead of a
            // friend id.
            sendBytes = WritePacket(packetData, sendBytes, 191, "Id", StorageIdx, APCount);
            DoSend(packetData, (short)(sendBytes + 1));
        }

		/// <summary>
		/// 선물함에서 스태미너 받는 패킷이야
		/// </summary>
        public void SendGiftRecv(long StorageIdx)
        {
            MyDebug.Log("SendGiftRecv");

			// A gift counts as abnormal when it is missing from the local gift storage or has
			// expired, and abnormal gifts are never sent to the server.
			bool isAbnormalRecvGift = false;
            if (ManageScript.MyInformation.m_dicGiftStorage.ContainsKey(StorageIdx))
                {
                MyStorage.stGiftStorage data = new MyStorage.stGiftStorage();
				if (ManageScript.MyInformation.m_dicGiftStorage.TryGetValue(StorageIdx, out data))
					{
					long timeStamp = ManageScript.gettimeof64bit();
					long endTime = data.eventTime;
					// Expiry is eventTime plus PRESENT_EXPIRYDATE minutes converted to
					// milliseconds; for example, a setting of 1440 adds 1440 × 60 × 1000 =
					// 86,400,000. long.Parse throws if the setting is not a whole number.
					endTime = endTime + (long.Parse(ManageScript.getDesignGameConfig("PRESENT_EXPIRYDATE")) * 60 * 1000);	// 만료기간을 분단위로 받아왔기때문에 밀리초로 변경해줌.
					// The gift is abnormal only when its end time is strictly earlier than now, so
					// a gift ending exactly now is still sent.
					if (endTime < timeStamp) isAbnormalRecvGift = true;
					}
				else isAbnormalRecvGift = true;
                }
			else isAbnormalRecvGift = true;

			if (isAbnormalRecvGift)
				{
                // During receive-all, an abnormal gift is skipped by moving on to the next one.
                // For a single gift, the index and the abnormal flag are stored on networkMain and
                // a message box is shown with RecvGiftOk as its callback.
                if (isGiftAllRecv == true)
                    ManageScript.instance.scriptMakePopUpStorage.OnGiftRecvNext();
                else
                {
                    networkMain.Instance._storageIdx = StorageIdx;
                    networkMain.Instance._isAbnormalRecvGift = true;
                    MsgBox.Instance.Show(MsgBox.MSGBOXTYPE.MsgBox_1, 9425, networkMain.Instance.RecvGiftOk);
                }
				return;
				}

            if (!isConnect)
                MyDebug.Log("SendGiftRecv() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            sendBytes = WritePacket(packetData, sendBytes, 192, "I", StorageIdx);
            DoSend(packetData, (short)(sendBytes + 1));

            // isGiftRecvLock is set only after a valid request has gone out.
            ManageScript.MyInformation.isGiftRecvLock = true;
        }

        //싱글시작하는놈
        public void SendSingleStart(short startStage, short fixedPuzzleIndex, bool isUseItemSlot4, bool isUseItemSlot5, bool isUseItemSlot6)
        {
            MyDebug.Log("SendSingleStart - " + isUseItemSlot4 + ", " + isUseItemSlot5 + ", " + isUseItemSlot6);

            if (!isConnect)
                MyDebug.Log("SendSingleStart() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            // Opcode 123: stage, the three item-slot flags as 0/1 bytes, and the fixed puzzle
            // index last, which differs from the parameter order.
            sendBytes = WritePacket(packetData, sendBytes, 123, "wbbbw", startStage, (byte)(isUseItemSlot4 ? 1 : 0), (byte)(isUseItemSlot5 ? 1 : 0), (byte)(isUseItemSlot6 ? 1 : 0), fixedPuzzleIndex);
            MyDebug.Log("SendSingleStart : " + sendBytes);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        public void SendSingleEnd(byte isClear, int score, int maxCombo, int sumDouble, int curHp, int maxHp, int killMonster, int playTime)
        {
            MyDebug.Log("SendSingleEnd");

            // Every result value is kept in the SAVE_ fields, and isSendSingleEnd is set before
            // the send, so these values outlive this call.
            SAVE_isClear = isClear;
            SAVE_score = score;
            SAVE_maxCombo = maxCombo;
            SAVE_sumDouble = sumDouble;
            SAVE_curHp = curHp;
            SAVE_maxHp = maxHp;
            SAVE_killMonster = killMonster;
            SAVE_playTime = playTime;
            
            isSendSingleEnd = true;

            // As in SendSingleRetry, the waiting popup is only created when no IAP popup is open.
            var popup = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IAP);
            if (null == popup)
            {
                popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IAP, Define.POPUPANIMATION.Popup_None);
                if (null != popup)
                {
                    PopupIAP scriptPopup = popup.AddComponent<PopupIAP>();
                    scriptPopup.InitPopup(PopupIAP.TYPE.Waiting);
                }
            }
            
            if (!isConnect)
                MyDebug.Log("SendSingleEnd() isConnect False");
            
            string strCheatKey = string.Empty;
            
            int sendBytes = 0;
            byte[] packetData = new byte[1024];
            
            // Opcode 124 goes through WriteReceiptPacket into a 1024-byte buffer: the clear byte,
            // seven ints, a zero byte and the empty cheat-key string.
            sendBytes = WriteReceiptPacket(packetData, sendBytes, 124, "bdddddddbs", isClear, score, maxCombo, sumDouble, curHp, maxHp, killMonster, playTime, (byte)0, strCheatKey);

            DoSend(packetData, (short)(sendBytes + 1));
        }

		// ====================================================================================
		// 타워 모드
		// ====================================================================================

		/// <summary>
		/// 타워모드 전투시작 합니다.
		/// </summary>
		public void SendTowerStart(MakeTower.towerType _type, short towerId, int statTowerFloor, short retryCount, bool isUseItemSlot4, bool isUseItemSlot5, bool isUseItemSlot6 /* 소모아이템 */)
		{
			MyDebug.Log("SendTowerStart");

			if (!isConnect)	MyDebug.Log("SendTowerStart() isConnect False");

			int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            // Opcode 334: tower type converted to a byte, tower id, start floor, retry count, and
            // the three slot flags as 0/1 bytes.
            sendBytes = WritePacket(packetData, sendBytes, 334, "bwdwbbb", System.Convert.ToByte(_type), towerId, statTowerFloor, retryCount, (byte)(isUseItemSlot4 ? 1 : 0), (byte)(isUseItemSlot5 ? 1 : 0), (byte)(isUseItemSlot6 ? 1 : 0));
            MyDebug.Log("SendTowerStart : " + sendBytes);
            DoSend(packetData, (short)(sendBytes + 1));
        }

		public void SendTowerRetry(MakeTower.towerType _type, short towerId, int statTowerFloor, short retryCount, bool isUseItemSlot4, bool isUseItemSlot5, bool isUseItemSlot6, /* 소모아이템 */ int retryScore, int retryKillMonsterCount, short retryMonsterId, int retryMonsterHp, long retryPlayTime)
		{
			MyDebug.Log("SendTowerStart");

			// Every argument is copied into the SAVE_TOWER_RETRY_ fields, and isSendTowerRetry is
			// set before anything is sent.
			SAVE_TOWER_RETRY__type = _type;
			SAVE_TOWER_RETRY_towerId = towerId;
			SAVE_TOWER_RETRY_statTowerFloor = statTowerFloor;
			SAVE_TOWER_RETRY_retryCount = retryCount;
			SAVE_TOWER_RETRY_isUseItemSlot4 = isUseItemSlot4;
			SAVE_TOWER_RETRY_isUseItemSlot5 = isUseItemSlot5;
			SAVE_TOWER_RETRY_isUseItemSlot6 = isUseItemSlot6;
			SAVE_TOWER_RETRY_retryScore = retryScore;
			SAVE_TOWER_RETRY_retryKillMonsterCount = retryKillMonsterCount;
			SAVE_TOWER_RETRY_retryMonsterId = retryMonsterId;
			SAVE_TOWER_RETRY_retryMonsterHp = retryMonsterHp;
			SAVE_TOWER_RETRY_retryPlayTime = retryPlayTime;

			isSendTowerRetry = true;

			var popup = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IAP);
			if (null == popup)
				{
				popup = PopupManager.Instance.Show(PopupManager.POPUPTYPE.IAP, Define.POPUPANIMATION.Popup_None);
				if (null != popup)
					{
					PopupIAP scriptPopup = popup.AddComponent<PopupIAP>();
					scriptPopup.InitPopup(PopupIAP.TYPE.Waiting);
					}
				}

			if (!isConnect)	MyDebug.Log("SendTowerStart() isConnect False");

			int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];

            // Uses the same opcode 334 and the same first seven fields as SendTowerStart, followed
            // by retry score, kill count, monster id, monster HP and play time, the last written
            // as a long.
            sendBytes = WritePacket(packetData, sendBytes, 334, "bwdwbbbddwdI", System.Convert.ToByte(_type), towerId, statTowerFloor, retryCount, (byte)(isUseItemSlot4 ? 1 : 0), (byte)(isUseItemSlot5 ? 1 : 0), (byte)(isUseItemSlot6 ? 1 : 0), retryScore, retryKillMonsterCount, retryMonsterId, retryMonsterHp, retryPlayTime);
            MyDebug.Log("SendTowerStart : " + sendBytes);
            DoSend(packetData, (short)(sendBytes + 1));
        }
        #endregion
    }
 }
