/*
 * Handles server replies for gacha pulls, character enchanting, stage and gate unlocks, ticket
 * rewards, item use and shop purchases, each as a Recv method of the partial Connector class that
 * takes the raw packet bytes. Each handler reads fields in sequence with ReadPacket, which fills
 * an object array from a format string and returns the offset after the values read. Each read
 * must therefore start where the previous one ended, and the format letters must follow the
 * server's field order. Most handlers first read a result code; a nonzero code stores the reason
 * on ManageScript, disconnects and stops, though a few codes are handled without disconnecting.
 * Parsed values go into the shared ManageScript.MyInformation state and are then pushed to
 * whichever scene or popup objects are alive.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace nsNetwork {
    public partial class Connector
    {
                /// <summary>
                /// Applies a gacha result. It reads the result code, releases the gacha buy lock
                /// and updates currency and gift storage from the header. It then reads nGachaCount
                /// character records, routing each into either the gift storage or the owned
                /// character dictionary, and finally plays the gacha effect in the scene that
                /// started the pull. m_NGachaData ends up holding one entry per pulled character,
                /// in packet order.
                /// </summary>
                public void RecvNGachaCharacter(byte[] packetData)
        {
            MyDebug.Log("RecvNGachaCharacter");

            // Each slot of the object array receives one value per format letter; the casts used
            // throughout this class show that "d" comes back as int, "w" as short, "I" as long,
            // "b" as byte and "s" as string.
            int result = 0;
            object[] resultValues = new object[] { result };

            int pos = 0;
            pos = ReadPacket(packetData, pos, "d", ref resultValues);

			// 신규가챠 잠금해제
			if( null != ManageScene.m_Instance.m_MakeGacha ) {
				ManageScene.m_Instance.m_MakeGacha._gachaBuyLock = false;
			}

            // These four codes return without disconnecting, and only the first also changes scene
            // to home. Any other nonzero code falls through to the disconnect below.
            if ((int)resultValues[0] == 10182)	// ERROR_TIMEDEAL_EXPIRED_PACKAGE
			{
				ManageScript.ChangeScene("home");
                return;
			}
            if ((int)resultValues[0] == 10178)	// ERROR_BASIC_BUY_ITEM_FAILED
			{
                // 금액 부족
                return;
			}
            if ((int)resultValues[0] == 10179)	// ERROR_BASIC_INVALID_ITEM_COUNT
			{
                return;
			}
            if ((int)resultValues[0] == 10180)	// ERROR_BASIC_INVVALID_ITEM_ID
			{
                return;
			}

            // For codes not handled above, the code is cast to ANSWER and stored as the disconnect
            // reason before the connection is closed. The rest of the packet is not read.
            if ((int)resultValues[0] != 0)
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)resultValues[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);

                UnityEngine.Debug.LogError("RecvNGachaCharacter Error : " + (int)resultValues[0]);
                return;
            }
			
            long lGiftIdx = 0;
            short nGachaCount = 0;
            short tItemType = 0;
            int nItemAmount = 0;
            int nCash = 0;
            int nEventCash = 0;
            string strStatisticsName = string.Empty;

            // Header layout "Iwwddds": gift idx (long), pull count (short), item type (short),
            // item amount, real cash and event cash (ints), then a statistics event name.
            object[] headerValues = new object[] { lGiftIdx, nGachaCount, tItemType, nItemAmount, nCash, nEventCash, strStatisticsName };
            pos = ReadPacket(packetData, pos, "Iwwddds", ref headerValues);

            lGiftIdx = (long)headerValues[0];
            nGachaCount = (short)headerValues[1];
            tItemType = (short)headerValues[2];
            nItemAmount = (int)headerValues[3];
            nCash = (int)headerValues[4];
            nEventCash = (int)headerValues[5];
            strStatisticsName = (string)headerValues[6];

            // Balances are rewritten only when the pull was paid with one of the two cash item
            // types: money takes nItemAmount, and cash is the sum of the two cash values, e.g. 300
            // real plus 50 event gives 350.
            if (tItemType == (short)eItemType.item_type_cash || tItemType == (short)eItemType.item_type_cash_second)
            {
                ManageScript.MyInformation.money = nItemAmount;

                ManageScript.MyInformation.cash = nCash + nEventCash;
                ManageScript.MyInformation.realCash = nCash;
                ManageScript.MyInformation.eventCash = nEventCash;

                FixedRoot.Instance.UpdateTopInfo();//        현재 보유중인 재화를 Top에 표시

            }
            // A positive gift idx means the pull consumed a gift storage entry. That entry is
            // removed from the dictionary and the storage list only while the home scene exists,
            // but the storage count refresh runs whenever the storage popup script exists.
            if (0 < lGiftIdx)
            {
				if(null != ManageScene.m_Instance.m_MakeHome)
				{
					ManageScript.MyInformation.m_dicGiftStorage.Remove(lGiftIdx);

		            ManageScript.instance.scriptMakePopUpStorage.DelInGiftList(lGiftIdx);
				}

                if (null != ManageScript.instance.scriptMakePopUpStorage)
                {
                    ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount(-1);
                }
            }

            MyDebug.Log("gold " + ManageScript.MyInformation.money);
            MyDebug.Log("cash " + ManageScript.MyInformation.cash);

            // Reset before the loop so the flag ends true only if at least one character in this
            // pull was sent to gift storage.
            ManageScript.MyInformation._gachaGiftStorage = false;
			// Cleared so the list holds only this reply's characters.
			ManageScript.MyInformation.m_NGachaData.Clear();

            // Each record is "IwdwwI": idx, characterId, itemId, grade, skillLevel and eventTime,
            // read at the running pos.
            for (short i = 0; i < nGachaCount; ++i)
            {
                stInstanceUserCharacter _tempInstanceUserCharacter = new stInstanceUserCharacter();
                
                long idx = 0;
                short characterId = 0;
                int itemId = 0;
                short grade = 0;
                short skillLevel = 0;
                long eventTime = 0;

                object[] characterValues = new object[] { idx, characterId, itemId, grade, skillLevel, eventTime };
                pos = ReadPacket(packetData, pos, "IwdwwI", ref characterValues);

                idx = (long)characterValues[0];
                characterId = (short)characterValues[1];
                itemId = (int)characterValues[2];
                grade = (short)characterValues[3];
                skillLevel = (short)characterValues[4];
                eventTime = (long)characterValues[5];

                _tempInstanceUserCharacter = new stInstanceUserCharacter();

                _tempInstanceUserCharacter.idx = idx;
                _tempInstanceUserCharacter.characterId = characterId;
                // The grade from the packet is stored as maxLevel, and exp starts at 1 for every
                // pulled character.
                _tempInstanceUserCharacter.maxLevel = grade;
                _tempInstanceUserCharacter.exp = 1;
                _tempInstanceUserCharacter.skillLevel = (byte)skillLevel;

                // A nonzero eventTime marks the character sealed here; both branches below later
                // set isSeal to false on _tempInstanceUserCharacter.
                _tempInstanceUserCharacter.isSeal = ((eventTime == 0) ? false : true);

                _tempInstanceUserCharacter.isNew = true;

                // This is the value added to m_NGachaData at the end of the iteration, taken
                // before either branch runs.
                stInstanceUserCharacter _InstanceUserChar = _tempInstanceUserCharacter;
                
                // A positive itemId routes the record into gift storage, keyed by the same idx,
                // instead of into the character dictionary.
                if (0 < itemId)  
                {
                    // 캐릭터가 이미 가지고있으면 선물함으로 간다.  
                    ManageScript.MyInformation._gachaGiftStorage = true;
                    MyStorage.stGiftStorage _tempGiftStorage = new MyStorage.stGiftStorage();

                    _tempGiftStorage.idx = idx;
                    _tempGiftStorage.userId = 0;
                    _tempGiftStorage.type = (short)eItemType.item_type_character;
                    _tempGiftStorage.itemId = (short)itemId;
                    _tempGiftStorage.itemCount = 1;
                    _tempGiftStorage.eventTime = eventTime;

                    // An existing gift with the same idx is removed first, so Add never meets a
                    // duplicate key and the newer record wins.
                    if (ManageScript.MyInformation.m_dicGiftStorage.ContainsKey(_tempGiftStorage.idx))
                    {
                        ManageScript.MyInformation.m_dicGiftStorage.Remove(_tempGiftStorage.idx);
                    }

                    ManageScript.MyInformation.m_dicGiftStorage.Add(_tempGiftStorage.idx, _tempGiftStorage);

                    if (null != ManageScript.instance.scriptMakePopUpStorage)
                    {
                        // The view position passed is the last index after the add, e.g. 6 when
                        // the dictionary now holds 7 gifts.
                        ManageScript.instance.scriptMakePopUpStorage.AddInGiftView(_tempGiftStorage, ManageScript.MyInformation.m_dicGiftStorage.Count - 1);
                        ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount(-1);
                    }
                    _tempInstanceUserCharacter.isSeal = false;
                }
                else
                {
                    _tempInstanceUserCharacter.isSeal = false;
                    // Dictionary.Add throws if the idx is already present, so the server must send
                    // an idx the client does not hold yet.
                    ManageScript.MyInformation.m_dicCharacter.Add(_tempInstanceUserCharacter.idx, _tempInstanceUserCharacter);
                }

                MyDebug.Log("Gacha not Exist Character");
                MyDebug.Log("charId " + _tempInstanceUserCharacter.characterId);
                MyDebug.Log("exp " + _tempInstanceUserCharacter.exp);

				ManageScript.MyInformation.m_NGachaData.Add(_InstanceUserChar);

            }
            // The statistics event fires only for a nonempty name and only when the pull was paid
            // with a cash item type.
            if (0 < strStatisticsName.Length)
            {
                if (tItemType == (short)eItemType.item_type_cash || tItemType == (short)eItemType.item_type_cash_second)
                {
                    StatisticsManager.SendEvent(strStatisticsName, 1);
                }
            }
			// Gift-paid pulls play the effect in the home scene and other pulls in the gacha
			// scene; background sound is paused first, and nothing plays if the matching scene
			// object is null.
			if( 0 < lGiftIdx )
			{
				if(null != ManageScene.m_Instance.m_MakeHome)
				{
					ManageScript.instance.PauseBackgroundSound();
					ManageScene.m_Instance.m_MakeHome.SFXCharacterGacha((eItemType)tItemType);
				}
			}
			else
			{
				if(null != ManageScene.m_Instance.m_MakeGacha)
				{
					ManageScript.instance.PauseBackgroundSound();
					ManageScene.m_Instance.m_MakeGacha.SFXCharacterGacha((eItemType)tItemType);
				}
			}
        }

        /// <summary>
        /// Applies an enchant result. It reads a gold value and a success flag, then replaces the
        /// enchanted character in the owned dictionary with the server's version. It then reads and
        /// removes each consumed material character, refreshes the character scene and plays the
        /// enchant effect with the before and after states.
        /// </summary>
        public void RecvEnchantCharacter(byte[] packetData)
        {
            MyDebug.Log("RecvEnchantCharacter");
            int result = 0;
            object[] resultValues = new object[] { result };

            int pos = 0;
            pos = ReadPacket(packetData, pos, "d", ref resultValues);

            if ((int)resultValues[0] != 0)
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)resultValues[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);

                UnityEngine.Debug.LogError("RecvEnchantCharacter Error : " + (int)resultValues[0]);
                return;
            }

            int nUsedGold = 0;
            byte success = 0;
            int charIdxFrom = 0;
            int nCntFrom = 0;

            object[] headerValues = new object[] { nUsedGold, success, charIdxFrom, nCntFrom  };
            // Layout "dbdd": gold value, success byte, charIdxFrom and material count; charIdxFrom
            // is read but not used below.
            pos = ReadPacket(packetData, pos, "dbdd", ref headerValues);

            nUsedGold = (int)headerValues[0];
            success = (byte)headerValues[1];
            charIdxFrom = (int)headerValues[2];
            nCntFrom = (int)headerValues[3];

            // The gold value is stored as the balance itself, not subtracted from it.
            ManageScript.MyInformation.money = nUsedGold;

            stInstanceUserCharacter resultInstanceUserCharacter = new stInstanceUserCharacter();
            // 18 is the sum of the fields parsed below: 8 (idx) + 2 (characterId) + 2 (maxLevel) +
            // 4 (exp) + 1 (skillLevel) + 1 (seal flag). The "m" read gets this value in its second
            // slot and returns a byte array in slot 0.
            int packetSize = 18;
            object[] recvBytePacket = new object[] { resultInstanceUserCharacter, packetSize };
            pos = ReadPacket(packetData, pos, "m", ref recvBytePacket);
            byte[] recvByte = (byte[])recvBytePacket[0];

            // BinaryReader reads little-endian, so the block must be packed in that byte order and
            // in exactly this field sequence.
            using (BinaryReader br = new BinaryReader(new MemoryStream(recvByte, false)))
            {
                resultInstanceUserCharacter.idx = br.ReadInt64();
                resultInstanceUserCharacter.characterId = br.ReadInt16();
                resultInstanceUserCharacter.maxLevel = br.ReadInt16();
                resultInstanceUserCharacter.exp = br.ReadInt32();
                resultInstanceUserCharacter.skillLevel = br.ReadByte();
                // Only a byte equal to 1 counts as sealed; 0 or any other value gives false.
                resultInstanceUserCharacter.isSeal = br.ReadByte() == (byte)1 ? true : false;
                resultInstanceUserCharacter.isNew = true;
            }

            // The lookup runs before the dictionary entry is replaced, so charFrom holds the
            // character as it was before the enchant; both versions are passed to the enchant
            // effect.
            stInstanceUserCharacter charFrom = new stInstanceUserCharacter();
            ManageScript.MyInformation.getUserCharacterFromCharIdx(resultInstanceUserCharacter.idx, out charFrom);

            // Remove followed by Add replaces the entry whether or not it existed.
            ManageScript.MyInformation.m_dicCharacter.Remove(resultInstanceUserCharacter.idx);
            ManageScript.MyInformation.m_dicCharacter.Add(resultInstanceUserCharacter.idx, resultInstanceUserCharacter);//    인벤토리에 있는 캐릭터 정보를 갱신해준다

            // Sized to enchant_count_max; when materials are present, slots not filled by them
            // keep idx -1.
            stInstanceUserCharacter[] charTo = new stInstanceUserCharacter[(int)eEnchantCount.enchant_count_max];

            // Everything below, including the scene refresh and the enchant effect, runs only when
            // at least one material was consumed; with nCntFrom 0 the reply only updates gold and
            // the enchanted character.
            if (0 < nCntFrom)
            {
                for (int i = 0; i < (int)eEnchantCount.enchant_count_max; i++)
                {
                     charTo[i].idx = -1;
                }
                stInstanceUserCharacter toChar = new stInstanceUserCharacter();

                // Each iteration reuses recvBytePacket to read the next material block in the same
                // 18-byte layout.
                for (int j = 0; j < nCntFrom; ++j)
                {
                    pos = ReadPacket(packetData, pos, "m", ref recvBytePacket);
                    recvByte = (byte[])recvBytePacket[0];

                    using (BinaryReader br = new BinaryReader(new MemoryStream(recvByte, false)))
                    {
                        toChar.idx = br.ReadInt64();
                        toChar.characterId = br.ReadInt16();
                        toChar.maxLevel = br.ReadInt16();
                        toChar.exp = br.ReadInt32();
                        toChar.skillLevel = br.ReadByte();
                        toChar.isSeal = br.ReadByte() == (byte)1 ? true : false;
                    }

                    charTo[j] = toChar;

                    // Consumed materials leave the owned dictionary; Remove does nothing for an
                    // idx that is not present.
                    ManageScript.MyInformation.m_dicCharacter.Remove(toChar.idx);
                }

                // These refreshes run after every material has been removed and the enchanted
                // character replaced in the dictionary.
                ManageScene.m_Instance.m_MakeCharacter.initPartyList();
                ManageScene.m_Instance.m_MakeCharacter.changePartySlot(ManageScript.MyInformation.partyID, false);

                ManageScene.m_Instance.m_MakeCharacter.resetInventory(resultInstanceUserCharacter.idx);
                ManageScene.m_Instance.m_MakeCharacter.updateMyResource();

                ManageScript.instance.PauseBackgroundSound();
                ManageScene.m_Instance.m_MakeCharacter.SFXCharacterEnchant(success == (byte)1 ? true : false, charFrom, resultInstanceUserCharacter, nCntFrom, charTo);
            }
                
        }

        /// <summary>
        /// Applies a hidden stage unlock. It reads "ww" as the newly opened hidden stage and a key
        /// value, appends the stage to m_lstHidden and stores the key. When the stage screen is
        /// present, it also updates that screen and opens a confirmation popup whose OK calls
        /// OnOKHiddenOpen on the stage scene.
        /// </summary>
        public void RecvStageOpenHidden(byte[] packetData)
        {
            int result = 0;
            object[] resultValues = new object[] { result };

            int pos = 0;
            pos = ReadPacket(packetData, pos, "d", ref resultValues);

            if ((int)resultValues[0] != 0)
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)resultValues[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);

                UnityEngine.Debug.LogError("RecvStageOpenHidden Error : " + (int)resultValues[0]);
                return;
            }

			short hidden 	= 0;
			short key 		= 0;

            object[] hiddenStageValues = new object[] { hidden, key };
            pos = ReadPacket(packetData, pos, "ww", ref hiddenStageValues);
			short next = (short)hiddenStageValues[0];
			// Add appends without a duplicate check, so a repeated unlock reply lists the stage
			// twice.
			ManageScript.MyInformation.m_lstHidden.Add( next );
			ManageScript.MyInformation.key = (short)hiddenStageValues[1];
			if( null != MakeStage.instance )
			{
				MakeStage.instance.updateHiddenStage(next);

				// A popup is created only when no top popup object exists, so an open popup
				// suppresses this one instead of stacking.
				if( null == ManageScript.instance.TopPopUpObject )
				{
					ManageScript.instance.TopPopUpObject = new UnityEngine.GameObject("TopPopUp");

					TopPopUpHiddenOpen _topPopupHidden = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpHiddenOpen>();
					_topPopupHidden.popupType = MakeTopPopUp.ePopUpType.popup_ok;
					_topPopupHidden.scriptToInvoke = ManageScene.m_Instance.m_MakeStage;
					_topPopupHidden.OKmethodToInvoke = "OnOKHiddenOpen";

					_topPopupHidden.showTopPopUp();
				}
			}
            MyDebug.Log("RecvStageOpenHidden Ok : ");

        }

		/// <summary>
		/// Replaces the whole hidden stage list with the server's copy, read as a short count
		/// followed by that many short stage ids, then calls loadGameServerData. A count of zero or
		/// less leaves the list empty.
		/// </summary>
		public void RecvStageOpenHiddenGet(byte[] packetData) {
			MyDebug.Log("RecvStageOpenHiddenGet");

			int result = 0;
            object[] resultValues = new object[] { result };

            int pos = 0;
            pos = ReadPacket(packetData, pos, "d", ref resultValues);

            if ((int)resultValues[0] != 0)
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)resultValues[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);

                UnityEngine.Debug.LogError("RecvStageOpenHiddenGet Error : " + (int)resultValues[0]);
                return;
            }

			short count = 0;
			object[] hiddenCountValues = new object[] { count };
			pos = ReadPacket(packetData, pos, "w", ref hiddenCountValues);

			short hiddenCount = (short)hiddenCountValues[0];
			// Cleared before reading so entries from an earlier load do not remain.
			ManageScript.MyInformation.m_lstHidden.Clear();

			for( int i = 0; i < hiddenCount; ++i ) {
				short stageHidden = 0;

				object[] hiddenStageValues = new object[] { stageHidden };
				pos = ReadPacket(packetData, pos, "w", ref hiddenStageValues);

				short next = (short)hiddenStageValues[0];
				ManageScript.MyInformation.m_lstHidden.Add( next );
			}

			MyDebug.Log("RecvStageOpenHiddenGet Ok : HiddenCount = " + ManageScript.MyInformation.m_lstHidden.Count );
			// Runs only after every hidden stage id in the packet has been read.
			loadGameServerData();
		}

		/// <summary>
		/// Applies a gate opening. It reads three shorts (gate stage idx, a middle value that is
		/// not used, last stage) and stores the last stage. When the stage screen exists, it
		/// computes a sector for the gate update and the open effect. Error codes here are logged
		/// with MyDebug.Log instead of as errors.
		/// </summary>
		public void RecvStageOpenGate(byte[] packetData) {
			int result = 0;
            object[] resultValues = new object[] { result };

            int pos = 0;
            pos = ReadPacket(packetData, pos, "d", ref resultValues);

            if ((int)resultValues[0] != 0)
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)resultValues[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);

                MyDebug.Log("RecvStageOpenGate Error : " + (int)resultValues[0]);
                return;
            }

			short gateStageIdx 	= 0;
			short data1_2	= 0;
			short lastStage	= 0;

            object[] gateValues = new object[] { gateStageIdx, data1_2, lastStage };
            pos = ReadPacket(packetData, pos, "www", ref gateValues);
			short stageIdx = (short)gateValues[0];
			ManageScript.MyInformation.lastStage = (short)gateValues[2];

			if( null != MakeStage.instance )
			{
				// nSector stays 0 when the stage idx is not in the design table. Otherwise it is
				// the sector of design stage 1 in that main stage, plus one for a main battle
				// stage: sector 3 of a stage_battle_main gives 4, while other stage types keep 3.
				// The indexer throws if entry 1 is missing.
				short nSector = 0;
				if(ManageScript.MyInformation.design.m_dicDesignMainStage.ContainsKey(stageIdx))
				{
					designData.stDesignMainStage _designMainStage = null;
					ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue(stageIdx, out _designMainStage);

					nSector = _designMainStage.m_dicDesignStage[(short)1].m_tSector;
					if ( _designMainStage.m_dicDesignStage[(short)1].m_byStageType == (byte)eStageType.stage_battle_main ) {
						++nSector;
					}
				}
				MakeStage.instance.updateGateStage( nSector );
				MakeStage.instance.AddGateOpenEffect( nSector );
			}
		}
		
		/// <summary>
		/// Accumulates stage clear records. The header carries an expected total and a completion
		/// flag, and when the total is positive a count and that many "wwwdw" records follow. Each
		/// record sets m_dicStageClear for its stage and may add a value to the fixed puzzle list
		/// of its group.
		/// </summary>
		public void RecvStageOpenGet(byte[] packetData) {
			int result = 0;
            object[] resultValues = new object[] { result };

            int pos = 0;
            pos = ReadPacket(packetData, pos, "d", ref resultValues);

            if ((int)resultValues[0] != 0)
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)resultValues[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);

                UnityEngine.Debug.LogError("RecvStageOpenGet Error : " + (int)resultValues[0]);
                return;
            }

			int totalCount  = 0;
			byte bResult	= 0;
			object[] headerValues = new object[] { totalCount, bResult };
			pos = ReadPacket( packetData, pos, "db", ref headerValues);
			totalCount = (int)headerValues[0];
			bResult = (byte)headerValues[1];

			// With totalCount 0 nothing after the header is read, and myStageTotalCount keeps its
			// old value, which the check at the end then uses.
			if( 0 < totalCount ) {
				int count = 0;
				object[] countValues = new object[] { count };
				pos = ReadPacket(packetData, pos, "d", ref countValues);

				count = (int)countValues[0];
				ManageScript.MyInformation.myStageTotalCount 	= (short)totalCount;
				
				for( int i = 0; i < count; ++i ) {
					short idx		= 0;
					short tMode		= 0;
					short clearMode 	= 0;
	    			int data1_2		= 0;
					short clear		= 0;

					object[] stageRecordValues = new object[] { idx, tMode, clearMode, data1_2, clear };
					pos = ReadPacket(packetData, pos, "wwwdw", ref stageRecordValues);
					
					// Of the five fields, only the stage idx, the third (clear mode) and the fifth
					// (clear value) are used.
					short stageIdx = (short)stageRecordValues[0];
					short mode = (short)stageRecordValues[2];
					short gClear = (short)stageRecordValues[4];
					short cleared = 0;

                    // TryGetValue only tests for the key here; the value in cleared is not used,
                    // and the entry is overwritten with the new mode.
                    if (ManageScript.MyInformation.m_dicStageClear.TryGetValue(stageIdx, out cleared))
					{
						ManageScript.MyInformation.m_dicStageClear[stageIdx] = mode;
                    }
                    else
                    {
                        ManageScript.MyInformation.m_dicStageClear.Add(stageIdx, mode);
                    }

					#region //===================> 픽스드 퍼즐 획득정보 리스트에 넣기.

					// A positive clear value on a stage known to the design table is added to the
					// received list for the puzzle group of design stage 1. The list is created on
					// first use, and repeats are skipped, e.g. values 4, 4, 7 leave [4, 7].
					if(0 < gClear 
						&& ManageScript.MyInformation.design.m_dicDesignMainStage.ContainsKey(stageIdx))
					{
						designData.stDesignMainStage _designMainStage = null;
						if(ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue(stageIdx, out _designMainStage))
						{
							if(0 < _designMainStage.m_dicDesignStage[(short)1].m_tPuzzleGroup)
							{
								List<short> puzzleReceivedList = null;

								if(!ManageScript.MyInformation.m_dicStageClearFixedPuzzleList.ContainsKey(_designMainStage.m_dicDesignStage[(short)1].m_tPuzzleGroup))
								{
									puzzleReceivedList = new List<short>();

									ManageScript.MyInformation.m_dicStageClearFixedPuzzleList
										.Add(_designMainStage.m_dicDesignStage[(short)1].m_tPuzzleGroup, puzzleReceivedList);
								}
								else
								{
									ManageScript.MyInformation.m_dicStageClearFixedPuzzleList
										.TryGetValue(_designMainStage.m_dicDesignStage[(short)1].m_tPuzzleGroup, out puzzleReceivedList);
								}

								if(!puzzleReceivedList.Contains(gClear))
								{
									puzzleReceivedList.Add(gClear);
								}
							}	
						}
					}
					#endregion

            	}
            	// Both lines use the same label; the first shows the dictionary size and the
            	// second the expected total.
            	MyDebug.Log("RecvStageOpenGet Ok : ClearCount = " + ManageScript.MyInformation.m_dicStageClear.Count );
				MyDebug.Log("RecvStageOpenGet Ok : ClearCount = " + ManageScript.MyInformation.myStageTotalCount );
			}
			// Loading continues only when the flag is nonzero and the dictionary holds exactly the
			// expected number of stages, e.g. total 120 with 120 keys. With 119 keys or a zero
			// flag, this reply does nothing further.
			if( System.Convert.ToBoolean( bResult ) && ManageScript.MyInformation.myStageTotalCount == ManageScript.MyInformation.m_dicStageClear.Count ) {
				loadGameServerData();
			}
		}

		/// <summary>
		/// Handles a gate opened with cash. It reads "wwdd" as gate stage idx, last stage, real
		/// cash and event cash, then updates the balances and the top bar before computing the
		/// sector as the plain gate reply does.
		/// </summary>
		public void RecvStageOpenGateCash(byte[] packetData) {
			int result = 0;
            object[] resultValues = new object[] { result };

            int pos = 0;
            pos = ReadPacket(packetData, pos, "d", ref resultValues);

            if ((int)resultValues[0] != 0)
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)resultValues[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);

                MyDebug.Log("RecvStageOpenGateCash Error : " + (int)resultValues[0]);
                return;
            }
			short gateStageIdx 	= 0;
			short lastStage	= 0;
			int cash		= 0;
			int eventCash	= 0;

            object[] gateValues = new object[] { gateStageIdx, lastStage, cash, eventCash };
            pos = ReadPacket(packetData, pos, "wwdd", ref gateValues);

			short stageIdx = (short) gateValues[0];
			ManageScript.MyInformation.lastStage = (short)gateValues[1];
			cash = (int)gateValues[2];
			eventCash = (int)gateValues[3];
			// cash holds the sum, e.g. 200 real and 30 event gives 230, with the parts kept in
			// realCash and eventCash.
			ManageScript.MyInformation.cash = cash + eventCash;
            ManageScript.MyInformation.realCash = cash;
            ManageScript.MyInformation.eventCash = eventCash;
			
            FixedRoot.Instance.UpdateTopInfo();//        현재 보유중인 재화를 Top에 표시

			if( null != MakeStage.instance ) {
				// Same rule as the plain gate reply: 0 for an unknown stage, else the sector of
				// design stage 1, plus one for a main battle stage.
				short nSector = 0;

				if(ManageScript.MyInformation.design.m_dicDesignMainStage.ContainsKey(stageIdx))
				{
					designData.stDesignMainStage _designMainStage = null;
					ManageScript.MyInformation.design.m_dicDesignMainStage.TryGetValue(stageIdx, out _designMainStage);

					nSector = _designMainStage.m_dicDesignStage[(short)1].m_tSector;
					if ( _designMainStage.m_dicDesignStage[(short)1].m_byStageType == (byte)eStageType.stage_battle_main ) {
						++nSector;
					}
				}

				MakeStage.instance.updateGateStage( nSector );
				MakeStage.instance.AddGateOpenEffect( nSector );
			}
			MyDebug.Log("RecvStageOpenGateCash Ok : " + ManageScript.MyInformation.lastStage );
		}

		/// <summary>
		/// Applies a ticket reward. It reads the item type, and for each of the three ticket types
		/// it reads "wI" as the ticket count and a millisecond timestamp. It stores both values
		/// together with a DateTime built from the timestamp. This reply has no result code, so
		/// there is no disconnect path.
		/// </summary>
		public void RecvReward( byte[] packetData ) {
			MyDebug.Log("RecvReward()");

			short type	= 0;
			object[] resultValues = new object[] { type };

			int pos = 0;
			pos = ReadPacket(packetData, pos, "w", ref resultValues);
			
			type = (short)resultValues[0];
			MyDebug.Log(string.Empty + type);
			
			switch((eItemType)type) {
				case eItemType.item_type_single_ticket: {
					short item		= 0;
					long tickLeft	= 0;

					object[] ticketValues = new object[] { item, tickLeft };
					pos = ReadPacket(packetData, pos, "wI", ref ticketValues);

					ManageScript.MyInformation.apSingle 		= (short)ticketValues[0];
					ManageScript.MyInformation.apSingleUpdate 	= (long)ticketValues[1];

	                // The long is treated as milliseconds after the Unix epoch, e.g. 60000 gives
	                // one minute after it; the DateTime has Unspecified kind because no kind is
	                // passed.
	                ManageScript.MyInformation.apSingleLastUpdate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
					ManageScript.MyInformation.apSingleLastUpdate = ManageScript.MyInformation.apSingleLastUpdate.AddMilliseconds(ManageScript.MyInformation.apSingleUpdate);
					break;
				}
				case eItemType.item_type_multi_ticket: {
					short item		= 0;
					long tickLeft	= 0;
					
					object[] ticketValues = new object[] { item, tickLeft };
					pos = ReadPacket(packetData, pos, "wI", ref ticketValues);

					ManageScript.MyInformation.apMulti 			= (short)ticketValues[0];
					ManageScript.MyInformation.apMultiUpdate 	= (long)ticketValues[1];

	                ManageScript.MyInformation.apMultiLastUpdate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
					ManageScript.MyInformation.apMultiLastUpdate = ManageScript.MyInformation.apMultiLastUpdate.AddMilliseconds(ManageScript.MyInformation.apMultiUpdate);

					break;
				}
				case eItemType.item_type_tower_ticket: {
					short item		= 0;
					long tickLeft	= 0;
					
					object[] ticketValues = new object[] { item, tickLeft };
					pos = ReadPacket(packetData, pos, "wI", ref ticketValues);
					
					ManageScript.MyInformation.apTower 			= (short)ticketValues[0];
					ManageScript.MyInformation.apTowerUpdate 	= (long)ticketValues[1];

					ManageScript.MyInformation.apTowerLastUpdate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
					ManageScript.MyInformation.apTowerLastUpdate = ManageScript.MyInformation.apTowerLastUpdate.AddMilliseconds(ManageScript.MyInformation.apTowerUpdate);
					break;
				}
                // Any other item type stops here without reading further or changing state.
                default:
                    UnityEngine.Debug.LogError("RecvReward Error : " + (int)resultValues[0]);
                    return;
			}
			
			MyDebug.Log( "RecvReward Ok : ");
		}

		/// <summary>
		/// Applies an item-use reply. After the result code, it reads the item id and the remaining
		/// count as shorts, writes the count into one of three item slots chosen by the id, and
		/// refreshes the game HUD count.
		/// </summary>
		public void RecvUseItem(byte[] packetData) {
			int result = 0;
            object[] resultValues = new object[] { result };

            int pos = 0;
            pos = ReadPacket(packetData, pos, "d", ref resultValues);

            if ((int)resultValues[0] != 0)
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)resultValues[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);

                UnityEngine.Debug.LogError("RecvUseItem Error : " + (int)resultValues[0]);
                return;
            }

			short itemId 	= 0;
			short itemCount	= 0;

            object[] itemValues = new object[] { itemId, itemCount };
            pos = ReadPacket(packetData, pos, "ww", ref itemValues);
			itemId = (short)itemValues[0];
			itemCount = (short)itemValues[1];

			if( 0 < itemId ) {
				MyDebug.Log("ItemID : " + itemId + " , itemCount : " + itemCount);

				// Ids 13, 11 and 12 map to slots 1, 2 and 3 in that order; any other positive id
				// is logged and returns before the HUD refresh.
				if( itemId == 13 ) {
					ManageScript.MyInformation.itemSlot1 = itemCount;
				}
				else if( itemId == 11 ) {
					ManageScript.MyInformation.itemSlot2 = itemCount;
				}
				else if( itemId == 12 ) {
					ManageScript.MyInformation.itemSlot3 = itemCount;
				}
				else {
					MyDebug.Log("invalid itemSlot : " + itemId + ", itemCount : " + itemCount);
					return;
				}
				// refresh control hud ui
				
				if (null != ManageScene.m_Instance) {
					ManageScene.m_Instance.m_MakeGame.refreshItemCount();
				}
			}
			else {
				UnityEngine.Debug.LogError("RecvBuyItem Error : invalid item id, " + itemId);
				return;
			}
		}

		/// <summary>
		/// Applies a medal shop purchase. It reads the shop item index and balances, updates cash,
		/// and for aplus items reads an expiry and sets a ticket count. It then shows the purchase
		/// popup, adds any gifts sent with the reply and sends the item's statistics event.
		/// </summary>
		public void RecvBuyMedalShop(byte[] packetData) {
			int  result = 0;
            object[] resultValues = new object[] { result };

            int pos = 0;
            pos = ReadPacket(packetData, pos, "d", ref resultValues);

            if ((int)resultValues[0] != 0)
            {
                // This code returns without disconnecting; every other nonzero code disconnects.
                if ((int)resultValues[0] == 10138)// ERROR_MEDAL_NOT_ENOUGH_CASH
				{
					MyDebug.Log("require Cash");
                    return;
				}

                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)resultValues[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);

                UnityEngine.Debug.LogError("RecvBuyMedalShop Error : " + (int)resultValues[0]);
                return;
            }

			int itemIdx 		= 0;
			int cash			= 0;
			int itemAmount		= 0;
			int eventCash		= 0;

            object[] headerValues = new object[] { itemIdx, cash, itemAmount, eventCash };
            // Layout "dddd": shop item index, real cash, item amount and event cash.
            pos = ReadPacket(packetData, pos, "dddd", ref headerValues);

			itemIdx = (int)headerValues[0];
			cash = (int)headerValues[1];
			itemAmount = (int)headerValues[2];
			eventCash = (int)headerValues[3];
			designData.stDesignShop _oShopItem = designData.getShopItem(itemIdx);

			// A shop type of zero or less ends the method with an error log before any balance,
			// gift or popup change.
			if (0 < _oShopItem.m_tShopType) {
				ManageScript.MyInformation.cash = cash + eventCash;
	            ManageScript.MyInformation.realCash = cash;
	            ManageScript.MyInformation.eventCash = eventCash;

                // Only the aplus shop type carries an extra long expiry; other types go straight
                // to the gift count, so this read must stay inside the branch to keep pos aligned.
                if (_oShopItem.m_tShopType == (int)eMedalShopType.medalShop_aplus) {
                    long expiredDate = 0;
                    object[] dateValues = new object[] { expiredDate };
                    pos = ReadPacket(packetData, pos, "I", ref dateValues);
                    // The sub type picks the single or multi ticket: the amount becomes the ticket
                    // count, and the expiry becomes a DateTime from epoch milliseconds, as in
                    // RecvReward. Other sub types read the expiry but store nothing.
                    if (_oShopItem.m_tSubType == (int)eMedalShopItemType.medalShopSingle) {
                        ManageScript.MyInformation.apSingle = itemAmount;
                        ManageScript.MyInformation.apSingleUpdate = (long)dateValues[0];

                        ManageScript.MyInformation.apSingleLastUpdate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                        ManageScript.MyInformation.apSingleLastUpdate = ManageScript.MyInformation.apSingleLastUpdate.AddMilliseconds(ManageScript.MyInformation.apSingleUpdate);
                        
                    } else if (_oShopItem.m_tSubType == (int)eMedalShopItemType.medalShopMulti) {
                        ManageScript.MyInformation.apMulti = itemAmount;
                        ManageScript.MyInformation.apMultiUpdate = (long)dateValues[0];

                        ManageScript.MyInformation.apMultiLastUpdate = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                        ManageScript.MyInformation.apMultiLastUpdate = ManageScript.MyInformation.apMultiLastUpdate.AddMilliseconds(ManageScript.MyInformation.apMultiUpdate);
                        
                    }
	            } else {
					// Shop types other than aplus log here but do not return, so they still play
					// the sound, show the popup and read gifts.
					UnityEngine.Debug.LogError("RecvBuyMedalShop Error : invalid itemIdx" + itemIdx + "userCash" + cash + "userItemAmount" + itemAmount);
				}
				ManageScript.instance.PlaySoundEffect(eSoundName.interface___purchase_complete_01);

				GameObject _popup = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Shop);
                PopupShop _popupshop = _popup.GetComponent<PopupShop>();
				_popupshop.ShowPopupItemBuyComplted(_oShopItem);
	            FixedRoot.Instance.UpdateTopInfo();//        현재 보유중인 재화를 Top에 표시
			} else {
				UnityEngine.Debug.LogError("RecvBuyMedalShop Error : invalid itemIdx" + itemIdx + "userCash" + cash + "userItemAmount" + itemAmount);
				return;
			}

			// Each gift is "IdwwdI": gift idx, user id, type, item id, count and event time.
			int giftCount = 0;
			object[] giftCountValues = new object[] { giftCount };
			pos = ReadPacket(packetData, pos, "d", ref giftCountValues);
			giftCount = (int)giftCountValues[0];
			for (int i = 0; i < giftCount; ++i) {
				long giftIdx 	= 0;
				int userId 		= 0;
				short giftType 	= 0;
				short itemId 	= 0;
				int itemCount 	= 0;
				long eventTime	= 0;

                object[] giftValues = new object[] { giftIdx, userId, giftType, itemId, itemCount, eventTime };
                pos = ReadPacket(packetData, pos, "IdwwdI", ref giftValues);

				giftIdx= (long)giftValues[0];
				userId = (int)giftValues[1];
				giftType= (short)giftValues[2];
				itemId= (short)giftValues[3];
				itemCount= (int)giftValues[4];
				eventTime= (long)giftValues[5];

				MyStorage.stGiftStorage giftStorage = new MyStorage.stGiftStorage();
	            giftStorage.idx = giftIdx;
	            giftStorage.userId = userId;
	            giftStorage.type = giftType;
	            giftStorage.itemId = itemId;
	            giftStorage.itemCount = itemCount;
	            giftStorage.eventTime = eventTime;

				// Dictionary.Add throws if the gift idx is already present.
				ManageScript.MyInformation.m_dicGiftStorage.Add(giftStorage.idx, giftStorage);

                if (null != ManageScript.instance.scriptMakePopUpStorage)
                {
                    ManageScript.instance.scriptMakePopUpStorage.AddInGiftView(giftStorage, ManageScript.MyInformation.m_dicGiftStorage.Count - 1);
                    ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount(-1);
                }
			}

			// Sent after all gifts have been read, for any shop item with a nonempty statistics
			// name.
			if (0 < _oShopItem.m_strStatisticsName.Length) {
	            StatisticsManager.SendEvent(_oShopItem.m_strStatisticsName, 1);
	        }
		}

        /// <summary>
        /// Applies a regular shop purchase. It reads two balance values, the shop item id and the
        /// new item count, then updates cash or gold according to the item's sell type and sets the
        /// matching item slot. It also shows a purchase-complete popup, refreshes item counts in
        /// the active scene and updates the top bar.
        /// </summary>
        public void RecvBuyItem(byte[] packetData)
        {
            MyDebug.Log("RecvBuyItem");

            int result = 0;
            object[] resultValues = new object[] { result };

            int pos = 0;
            pos = ReadPacket(packetData, pos, "d", ref resultValues);

            if ((int)resultValues[0] != 0)
            {
                // This code returns after a log line without disconnecting; other nonzero codes
                // disconnect.
                if ((int)resultValues[0] == 10136)
                {//    재화 부족
                    MyDebug.Log("require Cash or Gold");
                    return;
                }

                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)resultValues[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);

                UnityEngine.Debug.LogError("RecvBuyItem Error : " + (int)resultValues[0]);
                return;
            }

            int resultGold = 0;
            int itemId = 0;
            short itemCount = 0;
            int resultCash = 0;

            object[] purchaseValues = new object[] { resultGold, itemId, itemCount, resultCash };
            // Layout "ddwd": first balance value, shop item id, new item count and second balance
            // value.
            pos = ReadPacket(packetData, pos, "ddwd", ref purchaseValues);
            resultGold = (int)purchaseValues[0];
            itemId = (int)purchaseValues[1];
            itemCount = (short)purchaseValues[2];
            resultCash = (int)purchaseValues[3];

            if (0 < itemId)
            {
                designData.stDesignShop _oShopItem = designData.getShopItem(itemId);

                // For cash-sold items the first value is real cash and the fourth is event cash,
                // summed into cash, e.g. 500 and 20 give 520. For gold-sold items the first value
                // becomes the gold balance and the fourth is ignored.
                if (_oShopItem.m_bySellType == (byte)eShopSellType.shop_type_cash)
                {
                    ManageScript.MyInformation.cash = resultGold + resultCash;
                    ManageScript.MyInformation.realCash = resultGold;
                    ManageScript.MyInformation.eventCash = resultCash;
                }
                else if (_oShopItem.m_bySellType == (byte)eShopSellType.shop_type_gold)
                {
                    ManageScript.MyInformation.money = resultGold;
                }

                MyDebug.Log("ItemID : " + _oShopItem.m_nIdx + " , itemCount : " + itemCount);

                // The item type picks the slot: bomb 1, potion 2, hint 3, lineclear 5, booster 6;
                // no slot 4 is set here. Other types are only logged, and the method continues.
                if (_oShopItem.m_tItemType == (int)eItemType.item_type_bomb)
                {
                    ManageScript.MyInformation.itemSlot1 = itemCount;
                }
                else if (_oShopItem.m_tItemType == (int)eItemType.item_type_potion)
                {
                    ManageScript.MyInformation.itemSlot2 = itemCount;
                }
                else if (_oShopItem.m_tItemType == (int)eItemType.item_type_hint)
                {
                    ManageScript.MyInformation.itemSlot3 = itemCount;
                }
                else if (_oShopItem.m_tItemType == (int)eItemType.item_type_lineclear)
                {
                    ManageScript.MyInformation.itemSlot5 = itemCount;
                }
                else if (_oShopItem.m_tItemType == (int)eItemType.item_type_booster)
                {
                    ManageScript.MyInformation.itemSlot6 = itemCount;
                }
                else
                {
                    MyDebug.Log("invalid itemSlot : " + _oShopItem.m_tItemType + ", itemCount : " + itemCount);
                }

                ManageScript.instance.PlaySoundEffect(eSoundName.interface___purchase_complete_01);

                // The popup and the item count refresh run only if no top popup is already open;
                // with one open, neither happens, though the statistics event and the top bar
                // update still run.
                if (null == ManageScript.instance.TopPopUpObject)
                {
                    ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");

                    TopPopUpBuyItem _topBuyItem = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpBuyItem>();
                    _topBuyItem.popupType = MakeTopPopUp.ePopUpType.popup_ok;

                    // The OK target and the refresh target follow the same order: the game scene
                    // first, then the stage popup when the stage scene exists, otherwise the tower
                    // scene.
                    if (null != ManageScene.m_Instance.m_MakeGame)
                    {
                        _topBuyItem.scriptToInvoke = ManageScene.m_Instance.m_MakeGame;
                    }
                    else if (null != ManageScene.m_Instance.m_MakeStage)
                    {
                        _topBuyItem.scriptToInvoke = ManageScript.instance.scriptMakePopUpStage;
                    }
                    else
                    {
                        _topBuyItem.scriptToInvoke = ManageScene.m_Instance.m_MakeTower;
                    }

                    _topBuyItem.OKmethodToInvoke = "OnOK";
                    _topBuyItem.itemShop = _oShopItem;
                    _topBuyItem.step = TopPopUpBuyItem.stepType.step2_complted;

                    _topBuyItem.showTopPopUp();
                    if (null != ManageScene.m_Instance.m_MakeGame)
                    {
                        ManageScene.m_Instance.m_MakeGame.refreshItemCount();
                    }
                    else if (null != ManageScene.m_Instance.m_MakeStage)
                    {
                        ManageScript.instance.scriptMakePopUpStage.refreshItemCount();
                    }
                    else
                    {
                        ManageScene.m_Instance.m_MakeTower.refreshItemCount();
                    }
                }

                if (0 < _oShopItem.m_strStatisticsName.Length)
                {
                    StatisticsManager.SendEvent(_oShopItem.m_strStatisticsName, 1);
                }
            }
            else
            {
                UnityEngine.Debug.LogError("RecvBuyItem Error : invalid item id, " + itemId);
                return;
            }
            // Reached only for a positive item id, since the else branch returns.
            FixedRoot.Instance.UpdateTopInfo();//        현재 보유중인 재화를 Top에 표시
        }
    }
}
