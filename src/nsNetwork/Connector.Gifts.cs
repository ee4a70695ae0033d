/*
 * Handles server answers for gifts, storage, characters, action points, tutorial state, nicknames,
 * the in-app key and friend requests, and sends two friend requests, all as one part of Connector.
 * Each Recv method walks packetData with ReadPacket, passing a cursor (pickupIndex) that every
 * read advances, so fields must be read in exactly the order the server writes them. Most start by
 * reading an int result code. On failure they store the code in
 * ManageScript.instance.disconnectReason and call fnDisconnect, while a few codes get their own
 * popup or message box instead. Parsed records go into dictionaries on ManageScript.MyInformation
 * keyed by idx, and the paged loaders call loadGameServerData once lastPage is nonzero. Gift
 * receiving shares isGiftAllRecv, isGiftRecvLock and the networkMain storage state, which
 * RecvUserGiftStorage resets on its last page.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace nsNetwork {
	public partial class Connector {

		#region response
		//선물받기
		public void RecvGift(byte[] packetData) {
			// Applies received gifts. After the result code come a storage index and a count, then
			// that many seven-field records. Each record's storage_type decides how the same
			// fields are read: as an item grant, a gift-storage entry or a new character.
			int result = (int)ANSWER.ANS_NONE;
			var resultValue = new System.Object[1] { result };
			int pickupIndex = 0;
			
            pickupIndex = ReadPacket(packetData, pickupIndex, "d", ref resultValue);
            result = (int)resultValue[0];
            if(result != (int)ANSWER.ANS_OK) {
				// Clearing isGiftAllRecv on any error means later gifts go back to showing single
				// popups instead of calling RecvGiftOk directly.
				isGiftAllRecv = false;

				PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.IAP, true);
				// A full gift storage is not fatal. The extra long that follows is read and the
				// storage popup is hidden. A gacha_scroll request is then sent with that value,
				// and 1 and 0 as the other arguments. The method returns without clearing
				// isGiftRecvLock or disconnecting.
				if (result == (int)ANSWER.ANS_ERR_FULL_GIFT_STORAGE_DATA_COUNT)
				{
					long testIdx = 0;
					var value6 = new System.Object[1] { testIdx };
					pickupIndex = ReadPacket(packetData, pickupIndex, "I", ref value6);

					// gift stroage가 다찰 경우 그 상태에서 gift recv하는 부분 error처리 추가
					if (null != ManageScript.instance.scriptMakePopUpStorage) {
						ManageScript.instance.scriptMakePopUpStorage.Hide ();
					}

					networkMain.Instance.net.SendNGachaCharacter(MakeCharacter.character_gacha_type.gacha_scroll, 1, (long)value6[0], 0);
					return;
				}
				// For every other error the receive lock is released before disconnecting, so the
				// flag does not stay set afterwards.
				ManageScript.MyInformation.isGiftRecvLock = false;
				if( null != ManageScript.instance ) {
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}
				networkMain.Instance.net.fnDisconnect(false);
				Debug.LogError("RecvGift Error : " + result);
				return;
			}
			// Success also releases the lock, before any record is applied.
			ManageScript.MyInformation.isGiftRecvLock = false;
			
			long total_storageIdx = 0;
			int total_gifts = 0;
			var value = new System.Object[2] { total_storageIdx, total_gifts };
			
			pickupIndex = ReadPacket(packetData, pickupIndex, "Id", ref value);
			
			total_storageIdx = (long)value[0];
			total_gifts = (int)value[1];
			
			// The storage index is kept on networkMain; RecvUserGiftStorage sets it back to 0 when
			// its last page arrives.
			networkMain.Instance._storageIdx = total_storageIdx;
			
			// Each record is read with bIdwddI: a byte type, a long idx, an int, a short, two ints
			// and a long, which the casts below unpack into the same seven locals.
			for(int i = 0; i < total_gifts; ++i) {
				byte storage_type = 0;
				long idx = 0;
				int userId = 0;
				short type = (short)EVT_TYPE.EVT_NONE;
				int itemId = 0;
				int itemCount = 0;
				long usedTime = 0;
				
				var values = new System.Object[7] {storage_type, idx, userId, type, itemId, itemCount, usedTime};
				
				pickupIndex = ReadPacket(packetData, pickupIndex, "bIdwddI", ref values);
				
				storage_type = (byte)values[0];
				idx = (long)values[1];
				userId = (int)values[2];
				type = (short)values[3];
				itemId = (int)values[4];
				itemCount = (int)values[5];
				usedTime = (long)values[6];
				
				// Normal, single and GIFT_RECV_C records are applied at once rather than stored.
				// In this branch the userId field carries the value passed to updateItem.
				if(storage_type == (byte)StorageType.STORAGE_GIFT_RECV_C || storage_type == (byte)StorageType.STORAGE_NORMAL || 
									storage_type == (byte)StorageType.STORAGE_SINGLE) {
					if(itemId == (int)DBPACKET.ITEM_INDEX_CASH) {
						// For the cash item, event cash is the userId value minus realCash, e.g.
						// 1500 with realCash 1000 gives eventCash 500.
						ManageScript.MyInformation.eventCash = userId -  ManageScript.MyInformation.realCash;
					}
					
					// Item ids from ITEM_INDEX_GOLD_SPECIAL to ITEM_INDEX_EXP_POTION_LARGE, both
					// ends included, skip updateItem; ids below or above that range are updated.
					if (itemId < (int)DBPACKET.ITEM_INDEX_GOLD_SPECIAL || itemId > (int)DBPACKET.ITEM_INDEX_EXP_POTION_LARGE) {
						ManageScript.MyInformation.updateItem((eItemType)itemId,userId);
					}

					// UI 갱신
					FixedRoot.Instance.UpdateTopInfo();

					// A popup is made only when no top popup exists and gifts are not being
					// received all at once. Otherwise RecvGiftOk is called directly, the same
					// method both popup buttons name.
					if( null == ManageScript.instance.TopPopUpObject && false == isGiftAllRecv ) {
						// TopPopup [프리미엄 보상 수령 완료] 표시
						ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
						TopPopUpSimple popup = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
						popup.setMainString(6121);
						string descript = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6266].getString(), ManageScript.getItemString(itemId), itemCount);
						popup.setDescriptionString(descript);
						popup.setDescriptionString(6266);
						popup.popupType = MakeTopPopUp.ePopUpType.popup_ok;
						popup.scriptToInvoke = networkMain.Instance;
						popup.OKmethodToInvoke = "RecvGiftOk";
						popup.CancelmethodToInvoke = "RecvGiftOk";
						popup.showTopPopUp();
					} else {
						networkMain.Instance.RecvGiftOk();
					}
				} else if(storage_type == (byte)StorageType.STORAGE_GIFT || storage_type == (byte)StorageType.STORAGE_GIFT_RECV_EVENT) {
					MyStorage.stGiftStorage temp;
					temp = new MyStorage.stGiftStorage();
					temp.idx = idx;
					temp.userId = userId;
					temp.type = type;
					temp.itemId = (short)itemId;
					temp.itemCount = itemCount;
					temp.eventTime = usedTime;
					
					// Add throws if idx is already a key, unlike the paged loaders below, which
					// copy into existing entries.
					ManageScript.MyInformation.m_dicGiftStorage.Add(temp.idx, temp);
					if (null != ManageScript.instance.scriptMakePopUpStorage) {
						// The position passed is Count-1 after the Add, e.g. 4 when the dictionary
						// now holds five entries.
						ManageScript.instance.scriptMakePopUpStorage.AddInGiftView(temp, ManageScript.MyInformation.m_dicGiftStorage.Count-1);
						ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount(-1);
					}

					if( null == ManageScript.instance.TopPopUpObject && false == isGiftAllRecv ) {
						designData.stDesignReward reward = ManageScript.MyInformation.design.getReward(temp.itemId);

						// TopPopup [프리미엄 보상 수령 완료] 표시
						ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
						TopPopUpSimple popup = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
						popup.setMainString(6121);
						string descript = string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[6266].getString(), ManageScript.getItemString(reward.m_tSRewardType), reward.m_nSRewardCount);
						popup.setDescriptionString(descript);
						popup.setDescriptionString(6266);
						popup.popupType = MakeTopPopUp.ePopUpType.popup_ok;
						popup.scriptToInvoke = networkMain.Instance;
						popup.OKmethodToInvoke = "RecvGiftOk";
						popup.CancelmethodToInvoke = "RecvGiftOk";
						popup.showTopPopUp();
					} else {
						networkMain.Instance.RecvGiftOk();
					}
				} else if(storage_type == (byte)StorageType.STORAGE_CHARACTER) {
					stInstanceUserCharacter temp;
					temp = new stInstanceUserCharacter();
					temp.idx = idx;
					temp.characterId = (short)userId;
					temp.maxLevel = (short)type;
					temp.exp = itemId;
					temp.skillLevel = (byte)itemCount;
					temp.isSeal = usedTime == 0? false : true;
					temp.isNew = true;
					
					ManageScript.MyInformation.m_dicCharacter.Add(temp.idx, temp);

					if( null == ManageScript.instance.TopPopUpObject && false == isGiftAllRecv ) {
						designData.stDesignCharacter characterDesign = ManageScript.MyInformation.design.getCharacter((short)userId);
						// The grade design is looked up by type, which in this branch is the max
						// level read above.
						designData.stDesignCharacterGrade characterGradeDesign = ManageScript.MyInformation.getCharacterDesignGrade(type);

						// TopPopup [프리미엄 보상 수령 완료] 표시
						ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
						TopPopUpSimple popup = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
						popup.setMainString(6121);
						// The grade short name and character name are joined and formatted into
						// one language string, which is then formatted into another with the count
						// 1.
						string descript = string.Format (ManageScript.getLanguageString (DBPACKET.LANGCODE.CHARACTER_GET_LABEL_LIST_NUM), 
							string.Format (ManageScript.getLanguageString (DBPACKET.LANGCODE.CHARACTER_GRADE_GET_LIST_LABEL_NUM), 
								ManageScript.getLanguageString (characterGradeDesign.m_nNameShort) + " " + ManageScript.getLanguageString (characterDesign.m_nNameLanguageId)), 1);
						popup.setDescriptionString(descript);
						popup.setDescriptionString(6266);
						popup.popupType = MakeTopPopUp.ePopUpType.popup_ok;
						popup.scriptToInvoke = networkMain.Instance;
						popup.OKmethodToInvoke = "RecvGiftOk";
						popup.CancelmethodToInvoke = "RecvGiftOk";
						popup.showTopPopUp();
					} else {
						networkMain.Instance.RecvGiftOk();
					}
				}
				
			}
		}

		/// <summary>
		/// After the result code, reads the new single AP value, a normal-storage idx that is then
		/// removed, and an update time in milliseconds since 1970.
		/// </summary>
		public void RecvSingleAPRecv(byte[] packetData) {

			int result = (int)ANSWER.ANS_NONE;
			var resultValue = new System.Object[1] { result };
			int pickupIndex = 0;
			
			pickupIndex = ReadPacket(packetData, pickupIndex, "d", ref resultValue);
			result = (int)resultValue[0];
			if(result != (int)ANSWER.ANS_OK) {
				if( null != ManageScript.instance ) {
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}
				networkMain.Instance.net.fnDisconnect(false);
				Debug.LogError("RecvSingleAPRecv Error : " + result);
				return;
			}
			
			short drop_count = 0;
			long idx = 0;
			long updateTime = 0;
			var value = new System.Object[3] { drop_count, idx, updateTime };
			
			pickupIndex = ReadPacket(packetData, pickupIndex, "wII", ref value);
			
			ManageScript.MyInformation.apSingle = (short)value[0];
			idx = (long)value[1];
			ManageScript.MyInformation.apSingleUpdate = (long)value[2];
			// The time is rebuilt by adding the milliseconds to 1970-01-01 00:00, e.g. 86,400,000
			// gives 1970-01-02 00:00; the resulting DateTime has unspecified kind.
			ManageScript.MyInformation.apSingleLastUpdate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
			ManageScript.MyInformation.apSingleLastUpdate = ManageScript.MyInformation.apSingleLastUpdate.AddMilliseconds(ManageScript.MyInformation.apSingleUpdate);
			
			// Dictionary.Remove returns false without throwing when idx is absent.
			ManageScript.MyInformation.m_dicNormalStorage.Remove(idx);
			if( null != ManageScript.instance ) {
				ManageScript.instance.scriptMakePopUpStorage.DelInNormalList(idx);
			}
			if (null != ManageScript.instance.scriptMakePopUpStorage) {
				ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount(-1);
			}
		}
		
		/// <summary>
		/// Loads one page of normal storage. After the result come a total and a lastPage flag.
		/// Only when the total is positive do a record count and that many fixed-size records
		/// follow.
		/// </summary>
		public void RecvUserNormalStorage(byte[] packetData) {
			int result = (int)ANSWER.ANS_NONE;
			var resultValue = new System.Object[1] { result };
			int pickupIndex = 0;
			
            pickupIndex = ReadPacket(packetData, pickupIndex, "d", ref resultValue);
            result = (int)resultValue[0];
            if(ANSWER.ANS_OK.Equals((ANSWER)result) == false) {
				if( null != ManageScript.instance ) {
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvUserNormalStorage Error : " + result);
				return;
			}
			
			int total_storage = 0;
			byte lastPage = 0;
			
			var value = new System.Object[2] { total_storage, lastPage };
			
			pickupIndex = ReadPacket(packetData, pickupIndex, "db", ref value);
			
			total_storage = (int)value[0];
			lastPage = (byte)value[1];
			
			if(total_storage > 0) {
				int pickCount = 0;
				var countValue = new System.Object[1] { pickCount };
				
				pickupIndex = ReadPacket(packetData, pickupIndex, "d", ref countValue);
				
				pickCount = (int)countValue[0];
				
				MyStorage.stNormalStorage temp;
				temp = new MyStorage.stNormalStorage();
				
				// 28 bytes is the sum of the fields read below: 8 for idx, 4 userId, 2 type, 2
				// itemId, 4 itemCount and 8 eventTime.
				int tempLength = 28;
				var value2 = new System.Object[2] { temp, tempLength };
				
				MyDebug.Log("Storage Count "+pickCount);
				
				for(int i = 0; i < pickCount; ++i) {
					// The m read uses the length in slot 1 and leaves a byte array of that length
					// in slot 0, as the cast below expects; the same value2 array serves every
					// record.
					pickupIndex = ReadPacket(packetData, pickupIndex, "m", ref value2);
					
					byte[] bytes = (byte[])value2[0];
					// BinaryReader reads little-endian values, so these reads must keep the
					// server's field order and widths.
					using (System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes, false))) {
						temp.idx = br.ReadInt64();
						temp.userId = br.ReadInt32();
						temp.type = br.ReadInt16();
						temp.itemId = br.ReadInt16();
						temp.itemCount = br.ReadInt32();
						temp.eventTime = br.ReadInt64();
					}
					
					// Existing keys take the copy-over branch and new keys are added, so an idx
					// repeated across pages never reaches Add twice.
					if(ManageScript.MyInformation.m_dicNormalStorage.ContainsKey(temp.idx) == true) {
						MyStorage.stNormalStorage confurm_each = ManageScript.MyInformation.m_dicNormalStorage[temp.idx];
						confurm_each.idx = temp.idx;
						confurm_each.userId = temp.userId;
						confurm_each.type = temp.type;
						confurm_each.itemId = temp.itemId;
						confurm_each.itemCount = temp.itemCount;
						confurm_each.eventTime = temp.eventTime;
					} else {
						MyStorage.stNormalStorage confurm_each = new MyStorage.stNormalStorage();
						confurm_each.idx = temp.idx;
						confurm_each.userId = temp.userId;
						confurm_each.type = temp.type;
						confurm_each.itemId = temp.itemId;
						confurm_each.itemCount = temp.itemCount;
						confurm_each.eventTime = temp.eventTime;
						
						ManageScript.MyInformation.m_dicNormalStorage.Add(temp.idx, confurm_each);
					}
				}
			}

			if (null != ManageScript.instance.scriptMakePopUpStorage) {
				ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount(-1);
			}
			
			// Convert.ToBoolean on a byte is true for any nonzero value; only the last page
			// continues with loadGameServerData.
			if(Convert.ToBoolean(lastPage)) {
				loadGameServerData();
			}
		}

		//선물보관함
		public void RecvUserGiftStorage(byte[] packetData) {
			// Loads one page of the gift storage. It has the same layout as normal storage plus a
			// new-gift count, which is passed to RefreshStorageCount.
			int result = (int)ANSWER.ANS_NONE;
			var resultValue = new System.Object[1] { result };
            int pickupIndex = 0;

            pickupIndex = ReadPacket(packetData, pickupIndex, "d", ref resultValue);
            result = (int)resultValue[0];
            if(ANSWER.ANS_OK.Equals((ANSWER)result) == false) {
				if( null != ManageScript.instance ) {
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvUserGiftStorage Error : " + result);
				return;
			}
			
			int total_storage = 0;
			int newstorageCount = 0;
			byte lastPage = 0;
			
			var value = new System.Object[3] { total_storage, newstorageCount, lastPage };
			
			pickupIndex = ReadPacket(packetData, pickupIndex, "ddb", ref value);
			
			total_storage = (int)value[0];
			newstorageCount = (int)value[1];
			lastPage = (byte)value[2];
			
			if(total_storage > 0) {
				int pickCount = 0;
				var countValue = new System.Object[1] { pickCount };
				pickupIndex = ReadPacket(packetData, pickupIndex, "d", ref countValue);
				
				pickCount = (int)countValue[0];
				
				MyStorage.stGiftStorage temp;
				temp = new MyStorage.stGiftStorage();
				
				// Gift records share the 28-byte layout of normal storage records.
				int tempLength = 28;
				var value2 = new System.Object[2] { temp, tempLength };
				
				for(int i = 0; i < pickCount; ++i) {
					pickupIndex = ReadPacket(packetData, pickupIndex, "m", ref value2);
					
					byte[] bytes = (byte[])value2[0];
					using (System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes, false))) {
						temp.idx = br.ReadInt64();
						temp.userId = br.ReadInt32();
						temp.type = br.ReadInt16();
						temp.itemId = br.ReadInt16();
						temp.itemCount = br.ReadInt32();
						temp.eventTime = br.ReadInt64();
					}
					
					if(ManageScript.MyInformation.m_dicGiftStorage.ContainsKey(temp.idx) == true) {
						MyStorage.stGiftStorage confurm_each = ManageScript.MyInformation.m_dicGiftStorage[temp.idx];
						confurm_each.idx = temp.idx;
						confurm_each.userId = temp.userId;
						confurm_each.type = temp.type;
						confurm_each.itemId = temp.itemId;
						confurm_each.itemCount = temp.itemCount;
						confurm_each.eventTime = temp.eventTime;
					} else {
						MyStorage.stGiftStorage confurm_each = new MyStorage.stGiftStorage();
						confurm_each.idx = temp.idx;
						confurm_each.userId = temp.userId;
						confurm_each.type = temp.type;
						confurm_each.itemId = temp.itemId;
						confurm_each.itemCount = temp.itemCount;
						confurm_each.eventTime = temp.eventTime;
						
						ManageScript.MyInformation.m_dicGiftStorage.Add(temp.idx, confurm_each);
					}
				}
				
					// This refresh runs only when the page had records; the last-page block below
					// refreshes again with the same count.
					if( null != ManageScript.instance.scriptMakePopUpStorage ) {
						ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount(newstorageCount);
					}
			}
			
			// The order of the next two checks matters. The second one clears
			// isDirectSendGiftStorage, so if it ran first, this check would also pass and
			// loadGameServerData would run too.
			if(Convert.ToBoolean(lastPage) && isDirectSendGiftStorage == false) {
				loadGameServerData();
			}

			// When the storage was requested directly, the IAP popup is closed and the storage
			// popup opened instead of continuing the load.
			if(Convert.ToBoolean(lastPage) && isDirectSendGiftStorage == true) {
				PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.IAP, true);
				ManageScript.instance.PopUpStorageAction(true, MakePopUpStorage.ePopUpType.storage);
				isDirectSendGiftStorage = false;
			}
			
			// On the last page all gift-receive state is reset: the lock, both current list
			// indexes to -1, the abnormal flag, the storage index, and the receive-all flag and
			// its counter.
			if(Convert.ToBoolean(lastPage)) {
				ManageScript.MyInformation.isGiftRecvLock = false;
				ManageScript.instance.scriptMakePopUpStorage.curIdx_giftList = -1;
				ManageScript.instance.scriptMakePopUpStorage.curIdx_giftRecv = -1;
				networkMain.Instance._isAbnormalRecvGift = false;
				networkMain.Instance._storageIdx = 0;
				networkMain.Instance.net.isGiftAllRecv = false;
				networkMain.Instance.net.giftAllRecvCount = 0;
				
				// The popup is refreshed only if both the script and the static storageObj exist,
				// and the IAP popup is closed first.
				if( null != ManageScript.instance.scriptMakePopUpStorage && null != MakePopUpStorage.storageObj ) {
					PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.IAP, true);
					ManageScript.instance.scriptMakePopUpStorage.RefreshGiftStorage();
					ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount(newstorageCount);
				}
			}
		}

		//케릭터 정보
		public void RecvUserCharacterInfo(byte[] packetData) {
			// Loads one page of owned characters. It uses the same total, lastPage, count and
			// records layout, with 18-byte records.
			int result = (int)ANSWER.ANS_NONE;
			var resultValue = new System.Object[1] { result };
			int pickupIndex = 0;
			
            pickupIndex = ReadPacket(packetData, pickupIndex, "d", ref resultValue);
            result = (int)resultValue[0];
            if(ANSWER.ANS_OK.Equals((ANSWER)result) == false) {
				if( null != ManageScript.instance ) {
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvUserCharacterInfo Error : " + result);
				return;
			}
			
			int total_character = 0;
			byte lastPage = 0;
			
			var value = new System.Object[2] { total_character, lastPage };
			
			pickupIndex = ReadPacket(packetData, pickupIndex, "db", ref value);
			
			total_character = (int)value[0];
			lastPage = (byte)value[1];
			
			if(total_character > 0) {
				int pickCount = 0;
				var countValue = new System.Object[1] { pickCount };
				pickupIndex = ReadPacket(packetData, pickupIndex, "d", ref countValue);
				
				pickCount = (int)countValue[0];
				
				stInstanceUserCharacter temp;
				temp = new stInstanceUserCharacter();
				
				// 18 bytes: 8 for idx, 2 characterId, 2 maxLevel, 4 exp, 1 skillLevel and 1 seal
				// flag.
				int tempLength = 18;
				var value2 = new System.Object[2] { temp, tempLength };
				
				for(int i = 0; i < pickCount; ++i) {
					pickupIndex = ReadPacket(packetData, pickupIndex, "m", ref value2);
					
					byte[] bytes = (byte[])value2[0];
					using (System.IO.BinaryReader br = new System.IO.BinaryReader(new System.IO.MemoryStream(bytes, false))) {
						temp.idx = br.ReadInt64();
						temp.characterId = br.ReadInt16();
						temp.maxLevel = br.ReadInt16();
						temp.exp = br.ReadInt32();
						temp.skillLevel = br.ReadByte();
						// Here only a byte of exactly 1 marks a character sealed and 2 reads as
						// unsealed, unlike RecvGift, where any nonzero time seals.
						temp.isSeal = br.ReadByte() == 1? true : false;
					}
					MyDebug.Log("charId:" + temp.characterId);
					// As with storage, a known idx takes the copy-over branch and a new idx is
					// added.
					if(ManageScript.MyInformation.m_dicCharacter.ContainsKey(temp.idx) == true) {
						stInstanceUserCharacter confurm_character= ManageScript.MyInformation.m_dicCharacter[temp.idx];
						confurm_character.idx = temp.idx;
						confurm_character.characterId = temp.characterId;
						confurm_character.maxLevel = temp.maxLevel;
						confurm_character.exp = temp.exp;
						confurm_character.skillLevel = temp.skillLevel;
						confurm_character.isSeal = temp.isSeal;

						MyDebug.Log("characterid" + confurm_character.characterId);
					} else {
						stInstanceUserCharacter confurm_character = new stInstanceUserCharacter();
						confurm_character.idx = temp.idx;
						confurm_character.characterId = temp.characterId;
						confurm_character.maxLevel = temp.maxLevel;
						confurm_character.exp = temp.exp;
						confurm_character.skillLevel = temp.skillLevel;
						confurm_character.isSeal = temp.isSeal;
						
						ManageScript.MyInformation.m_dicCharacter.Add(temp.idx, confurm_character);
						MyDebug.Log("characterid" + confurm_character.characterId);
					}
				}
			}
			
			if(Convert.ToBoolean(lastPage)) {
				loadGameServerData();
			}
		}

		
		//★멀티AP
		public void RecvMultiApGet(byte[] packetData) {
            // This handler reads no result code. The first field is the multi AP value itself,
            // followed by an update time in milliseconds since 1970.
            short apMulti = 0;
			long updateTime = 0;
			
			var value = new System.Object[2] { apMulti, updateTime };
			
			int pickupIndex = 0;
			pickupIndex = ReadPacket(packetData, pickupIndex, "wI", ref value);
			
			ManageScript.MyInformation.apMulti = (short)value[0];
			ManageScript.MyInformation.apMultiUpdate = (long)value[1];
			// Same epoch conversion as the single AP handler: milliseconds added to 1970-01-01
			// 00:00.
			ManageScript.MyInformation.apMultiLastUpdate = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
			ManageScript.MyInformation.apMultiLastUpdate = ManageScript.MyInformation.apMultiLastUpdate.AddMilliseconds(ManageScript.MyInformation.apMultiUpdate);
			
			MyDebug.Log("RecvMultiApGet Ok");
		}
		
		//내 튜토리얼 정보
		public void RecvMyTutorial(byte[] packetData) {
			// Stores the tutorial value. When the value stored before was 0, it also changes scene
			// to home, whatever the new value is.
			int result = (int)ANSWER.ANS_NONE;
			var resultValue = new System.Object[1] { result };
			int pickupIndex = 0;
			
            pickupIndex = ReadPacket(packetData, pickupIndex, "d", ref resultValue);
            result = (int)resultValue[0];
			if(ANSWER.ANS_OK.Equals((ANSWER)result) ==false) {
				if( null != ManageScript.instance ) {
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvMyTutorial Error : " + result);
				return;
			}
			
			int tutorial = 0;
			var value = new System.Object[1] { tutorial };
			
			pickupIndex = ReadPacket(packetData, pickupIndex, "d", ref value);
			
			if(null != ManageScript.MyInformation) {
				bool isFirstTutorial = false;
				// isFirstTutorial is taken from the value before the overwrite below, so this
				// check must stay ahead of the assignment.
				if(ManageScript.MyInformation.isTutorial == 0) {
					isFirstTutorial = true;
				}
				
				ManageScript.MyInformation.isTutorial = (int)value[0];
				
				if(isFirstTutorial == true) { // 최초 튜토리얼 캐릭터는 홈으로 강제 보냄.
					ManageScript.ChangeScene("home");
				}
			}
		}
		
		// ★튜토리얼 치트키로 넘어오면 셋팅함
		public void RecvMyCheatKey(byte[] packetData) {
			// A failed result does not disconnect; it saves PlayerPrefs and quits the game.
			int result = (int)ANSWER.ANS_NONE;
			var resultValue = new System.Object[1] { result };
			int pickupIndex = 0;
			
            pickupIndex = ReadPacket(packetData, pickupIndex, "d", ref resultValue);
            result = (int)resultValue[0];
			if(ANSWER.ANS_OK.Equals((ANSWER)result) == false) {
				if( null != ManageScript.instance ) {
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}
				PlayerPrefs.Save ();
				ManageScript.GameQuit();
				MyDebug.Log("RecvMyCheatKey Error : " + result);
				return;
			}
			
			// In single test mode, success on worldMap moves to the openning scene, using
			// Application.LoadLevel when ManageScript.instance is missing. In test mode on any
			// other scene nothing happens, and outside test mode the game saves and quits.
			if(ManageScript.MyInformation.isSingleTestMode == true) {
				if(Application.loadedLevelName == "worldMap") {
					if(null != ManageScript.instance) {
						ManageScript.ChangeScene ("openning");
					} else {
						Application.LoadLevel("openning");
					}
				}
			} else {
				PlayerPrefs.Save ();
				ManageScript.GameQuit();
			}
		}

		//닉네임 등록
		public void RecvMyUserName(byte[] packetData) {

			// 닉네임 레이어 닫기
			GameObject oIAP = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IAP);
			// The IAP popup is closed before the result is read, so it closes on every outcome,
			// disconnect included.
			if (oIAP != null) {
				PopupIAP popupIAP = oIAP.GetComponent<PopupIAP>();
				if (popupIAP != null) {
					popupIAP.Close();
				}
			}

			int result = (int)ANSWER.ANS_NONE;
			var resultValue = new System.Object[1] { result };
			int pickupIndex = 0;

			pickupIndex = ReadPacket(packetData, pickupIndex, "d", ref resultValue);
			result = (int)resultValue[0];
			ANSWER ans = (ANSWER)result;
			// Prohibited, impossible and duplicate names each clear the stored user name and show
			// an error popup whose OK calls OnRecvMyUserNameFail. They return without
			// disconnecting; any other non-OK code disconnects.
			if(ANSWER.ANS_ERR_MY_USERNAME_PROHIBITION.Equals(ans)) {
				MyDebug.Log("RecvMyUserName Error : " + result);
				ManageScript.MyInformation.myInfo._m_User.m_strUserName = string.Empty;
				// Destroying the old top popup before creating a new one keeps TopPopUpObject
				// pointing at a single popup.
				if( null != ManageScript.instance.TopPopUpObject ) {
					UnityEngine.GameObject.Destroy(ManageScript.instance.TopPopUpObject);
				}
				ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
				TopPopUpSimple popup = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
				popup.setMainString(DBPACKET.LANGCODE.CHARACTER_NAME_NOT_PASS);
				popup.setDescriptionString(DBPACKET.LANGCODE.CHARACTER_NAME_NOT_PASS_DESC);
				popup.setOkString(DBPACKET.LANGCODE.OK);
				popup.setQuitButton(false);
				popup.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
				popup.scriptToInvoke = networkMain.Instance;
				popup.OKmethodToInvoke = "OnRecvMyUserNameFail";
				popup.showTopPopUp();
				return;
			} 
			if(ANSWER.ANS_ERR_MY_USERNAME_IMPOSSIBLE.Equals(ans)) {
				MyDebug.Log("RecvMyUserName Error : " + result);
				ManageScript.MyInformation.myInfo._m_User.m_strUserName = string.Empty;
				if( null != ManageScript.instance.TopPopUpObject ) {
					UnityEngine.GameObject.Destroy(ManageScript.instance.TopPopUpObject);
				}
				ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
				TopPopUpSimple popup = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
				popup.setMainString(DBPACKET.LANGCODE.CHARACTER_NAME_ERR_MESSAGE);
				popup.setDescriptionString(DBPACKET.LANGCODE.CHARACTER_NAME_NOT_RULE_DESC);
				popup.setOkString(DBPACKET.LANGCODE.OK);
				popup.setQuitButton(false);
				popup.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
				popup.scriptToInvoke = networkMain.Instance;
				popup.OKmethodToInvoke = "OnRecvMyUserNameFail";
				popup.showTopPopUp();
				return;
			}
			if(ANSWER.ANS_ERR_MY_USERNAME_ALREADY.Equals(ans)) {
				MyDebug.Log("RecvMyUserName Error : " + result);
				ManageScript.MyInformation.myInfo._m_User.m_strUserName = string.Empty;
				if( null != ManageScript.instance.TopPopUpObject ) {
					UnityEngine.GameObject.Destroy(ManageScript.instance.TopPopUpObject);
				}
				ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
				TopPopUpSimple popup = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
				popup.setMainString(DBPACKET.LANGCODE.CHARACTER_NAME_ERR_DUPLICATION);
				popup.setDescriptionString(DBPACKET.LANGCODE.CHARACTER_NAME_DUPLICATION);
				popup.setOkString(DBPACKET.LANGCODE.OK);
				popup.setQuitButton(false);
				popup.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
				popup.scriptToInvoke = networkMain.Instance;
				popup.OKmethodToInvoke = "OnRecvMyUserNameFail";
				popup.showTopPopUp();
				return;
			} 
			if(ANSWER.ANS_OK.Equals(ans) == false) {
				if( null != ManageScript.instance ) {
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}
				networkMain.Instance.net.fnDisconnect(false);
				return;
			}
			// On success the popup's OK calls OnRecvMyUserNameOk, and the createAccount statistic
			// is sent after the popup is shown.
			if( null != ManageScript.instance.TopPopUpObject ) {
				UnityEngine.GameObject.Destroy(ManageScript.instance.TopPopUpObject);
			}
			ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
			{
			TopPopUpSimple popup = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
			popup.setMainString(DBPACKET.LANGCODE.CHARACTER_NAME_CHANGE_MESSAGE);
			popup.setDescriptionString(DBPACKET.LANGCODE.CHARACTER_NAME_CHANGE_OK);
			popup.setOkString(DBPACKET.LANGCODE.OK);
			popup.setQuitButton(false);
			popup.popupType = MakeTopPopUp.ePopUpType.popup_ok_renewal;
			popup.scriptToInvoke = networkMain.Instance;
			popup.OKmethodToInvoke = "OnRecvMyUserNameOk";
			popup.showTopPopUp();
			}

			StatisticsManager.SendEvent("createAccount", 1);
		}
		
		//아이템 인증키
		public void RecvGetIAPVerifyKey(byte[] packetData) {
			// Reads an end byte and then the key string. It passes the key to InAppInit with false
			// and continues the load with loadGameServerData.
			MyDebug.Log("RecvGetIAPVerifyKey()");
			int result = (int)ANSWER.ANS_NONE;
			var resultValue = new System.Object[1] { result };
			int pickupIndex = 0;
			
            pickupIndex = ReadPacket(packetData, pickupIndex, "d", ref resultValue);
            result = (int)resultValue[0];
			if(ANSWER.ANS_OK.Equals((ANSWER)result) ==false) {
				if( null != ManageScript.instance ) {
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}
				networkMain.Instance.net.fnDisconnect(false);

				MyDebug.Log("RecvGetIAPVerifyKey Error : " + result);
				return;
			}
			
			byte end = 0;
			var value = new System.Object[1] { end };
			
			pickupIndex = ReadPacket(packetData, pickupIndex, "b", ref value);
			
			end = (byte)value[0];
			
			string verifyKey = string.Empty;
			var value2 = new System.Object[1] { verifyKey };
			// The key is read with ReadBigPacket rather than ReadPacket, continuing from the
			// cursor left after the end byte.
			pickupIndex = ReadBigPacket(packetData, pickupIndex, "s", ref value2);
			
			verifyKey = (string)value2[0];
			
			AndroidManager.GetInstance().InAppInit(verifyKey, false);
			
			loadGameServerData();
		}

		/// <summary>
		/// Sends a friend request for the given id; a closed connection is only logged and the send
		/// still goes ahead.
		/// </summary>
		public void SendFriendRequest(int id) {
			MyDebug.Log ("SendFriendRequest");
			if (isConnect == false) {
				MyDebug.Log ("SendFriendRequest() isConnect False");
			}
			// Send("Wait") is called before the packet is built; RecvFriendRequest calls
			// Recv(string.Empty) as its first step.
			Send ("Wait");
			int packetIndex = 0;
			byte[] sendByte = new byte[SEND_BUFFER_SIZE];
			// The packet carries the FRIEND_REQUEST id byte and the id as one int; DoSend gets one
			// more than the index WritePacket returns as the length.
			packetIndex = WritePacket (sendByte, packetIndex, (byte)PACKET_ID.FRIEND_REQUEST, "d", id);

			DoSend (sendByte, (short)(packetIndex + 1));
		}
		public void RecvFriendRequest(byte[] packetData) {
			// Recv runs before the result is checked, so it happens on every outcome.
			Recv (string.Empty);
			MyDebug.Log ("RecvFriendRequest()");
			int result = (int)ANSWER.ANS_NONE;
			var resultValue = new System.Object[1] { result };
			int pickupIndex = 0;

			pickupIndex = ReadPacket(packetData, pickupIndex, "d", ref resultValue);
			result = (int)resultValue[0];
			// A full friend list or a full request list shows a message box and returns without
			// disconnecting; other errors disconnect.
			if (ANSWER.ANS_ERR_FRIEND_REQUEST_FULL.Equals ((ANSWER)result)) {
				MsgBox.Instance.Show (MsgBox.MSGBOXTYPE.MsgBox_1, DBPACKET.LANGCODE.FRIEND_WAIT_LIMIT);
				return;
			}
			if (ANSWER.ANS_ERR_FRIEND_FULL.Equals ((ANSWER)result)) {
				MsgBox.Instance.Show (MsgBox.MSGBOXTYPE.MsgBox_1, DBPACKET.LANGCODE.FRIEND_ADD_FAIL);
				return;
			}
			if (ANSWER.ANS_OK.Equals ((ANSWER)result) == false) {
				if (null != ManageScript.instance) {
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}
				networkMain.Instance.net.fnDisconnect (false);
				MyDebug.Log ("RecvFriendRequest Error : " + result);
				return;
			}

			int userId = 0;
			var value = new System.Object[1] {userId};
			pickupIndex = ReadPacket(packetData, pickupIndex, "d", ref value);
			userId = (int)value[ 0 ];

			FriendInfo friendInfo = null;
			// The requested user is removed from the recommend list if present there, otherwise
			// from the search list, and that tab is redrawn. The success message shows even when
			// neither list held the id.
			if (ManageScript.MyInformation.m_dicFriendRecommendInfo.TryGetValue (userId, out friendInfo)) {
				ManageScript.MyInformation.m_dicFriendRecommendInfo.Remove (userId);
				ManageScene.m_Instance.m_MakeFriend.ChangeTab (MakeFriend.FriendTab.FriendRecommend);
			} else if (ManageScript.MyInformation.m_dicFriendSearchInfo.TryGetValue (userId, out friendInfo)) {
				ManageScript.MyInformation.m_dicFriendSearchInfo.Remove (userId);
				ManageScene.m_Instance.m_MakeFriend.ChangeTab (MakeFriend.FriendTab.FriendSearch);
			}

			MsgBox.Instance.Show (MsgBox.MSGBOXTYPE.MsgBox_1, DBPACKET.LANGCODE.FRIEND_ADD_RESULT);
			return;
		}

		/// <summary>
		/// Same shape as SendFriendRequest, sending FRIEND_ACCEPT with the id as one int, logging
		/// but not stopping when unconnected.
		/// </summary>
		public void SendFriendAccept(int id) {
			MyDebug.Log ("SendFriendAccept");
			if (isConnect == false) {
				MyDebug.Log ("SendFriendAccept() isConnect False");
			}
			Send ("Wait");
			int packetIndex = 0;
			byte[] sendByte = new byte[SEND_BUFFER_SIZE];
			packetIndex = WritePacket (sendByte, packetIndex, (byte)PACKET_ID.FRIEND_ACCEPT, "d", id);

			DoSend (sendByte, (short)(packetIndex + 1));
		}
		#endregion
	}
}
