/*
 * Carries the lobby-side exchanges between this client and the game server: collections and their
 * rewards, an IAP key request, PvP and tower lobby entry, the quiesce name list and tower ranking
 * pages. Each Send method fills a buffer with WritePacket (an opcode, a format string and values)
 * and passes the returned length to DoSend. Each Recv method walks packetData with a running
 * offset through ReadPacket, where every format letter fills one slot of an object array, and most
 * of them first check an int result code and disconnect on failure. Parsed data lands in the
 * shared ManageScript.MyInformation state (collections, gift storage, event info, rank users,
 * after-scene-load flags), and the open UI is then refreshed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using LitJson;

namespace nsNetwork
{
	public partial class Connector
	{
		////////// START OF NETWORK -> CLIENT ////////////
		//컬렉션 받기 504
		public void RecvCollectionGet(byte[] packetData)
		{
			MyDebug.Log("RecvCollectionGet()");

			// Read offset into packetData; every ReadPacket returns the offset just past what it
			// consumed, so the reads below must follow the order of the fields on the wire.
			int index = 0;

			int nRecvErr = 0;
			// The one-slot array is seeded with an int so ReadPacket has a typed slot to fill; the
			// casts in this file show that 'd' yields int, 'w' short, 'I' long and 'b' byte.
			object[] recvErr = { nRecvErr };
			index = ReadPacket(packetData, index, "d", ref recvErr);
			nRecvErr = (int)recvErr[0];

			// Any code other than ANS_OK stores the reason when ManageScript exists, drops the
			// connection and returns before the group list is read or loadGameServerData runs.
			if (!ANSWER.ANS_OK.Equals((ANSWER)nRecvErr))
			{
				if (null != ManageScript.instance)
				{
					ManageScript.instance.disconnectReason = (ANSWER)nRecvErr;
				}
				networkMain.Instance.net.fnDisconnect();
				MyDebug.Log("RecvCollectionGet Error : " + nRecvErr);
				return;
			}

			short nCount = 0;
			object[] count = { nCount };
			// A short count precedes that many short group ids; a count of zero or below skips the
			// loop.
			index = ReadPacket(packetData, index, "w", ref count);
			nCount = (short)count[0];
			for (int i = 0; i < nCount; ++i)
			{
				short nGroup = 0;
				object[] group = { nGroup };
				index = ReadPacket(packetData, index, "w", ref group);
				nGroup = (short)group[0];

				// Group ids already present are skipped, whether repeated in this packet or known
				// from earlier, so Add never sees a duplicate key; the key and the value are both
				// the group id, so the dictionary works as a set.
				if (ManageScript.MyInformation.m_dicCollectionInfo.ContainsKey(nGroup))
				{
					continue;
				}
				ManageScript.MyInformation.m_dicCollectionInfo.Add(nGroup, nGroup);
			}

			// Reached only on the success path, after every group has been stored.
			loadGameServerData();
		}
		//컬렉션 보상 받기 505
		public void SendCollectionReward(short nGroup)
		{
			MyDebug.Log("SendCollectionReward");

			if (!isConnect)
			{
				MyDebug.Log("SendCollectionReward() isConnect False");
			}

			int index = 0;
			byte[] data = new byte[SEND_BUFFER_SIZE];

			// Opcode 388 carries a single short, the group id; the returned offset is what sizes
			// the DoSend call.
			index = WritePacket(data, index, 388, "w", nGroup);

			DoSend(data, (short)(index + 1));
		}
		//컬렉션 보상받기 반환
		public void RecvCollectionReward(byte[] packetData)
		{
			MyDebug.Log("RecvCollectionReward()");

			int index = 0;

			int nRecvErr = 0;
			object[] recvErr = { nRecvErr };
			index = ReadPacket(packetData, index, "d", ref recvErr);
			nRecvErr = (int)recvErr[0];

			if (!ANSWER.ANS_OK.Equals((ANSWER)nRecvErr))
			{
				if (null != ManageScript.instance)
				{
					ManageScript.instance.disconnectReason = (ANSWER)nRecvErr;
				}
				networkMain.Instance.net.fnDisconnect();
				MyDebug.Log("RecvCollectionReward Error : " + nRecvErr);
				return;
			}

			short nGroup = 0;
			short nReward = 0;
			object[] collectionInfo = { nGroup, nReward };
			// After the result code come two shorts: the collection group and a reward value whose
			// sign decides whether a reward block follows.
			index = ReadPacket(packetData, index, "ww", ref collectionInfo);
			nGroup = (short)collectionInfo[0];
			nReward = (short)collectionInfo[1];
			// Marks the group as collected locally even if RecvCollectionGet never listed it.
			if (!ManageScript.MyInformation.m_dicCollectionInfo.ContainsKey(nGroup))
			{
				ManageScript.MyInformation.m_dicCollectionInfo.Add(nGroup, nGroup);
			}
			// When the collection screen exists, the group's "new" marker object is destroyed and
			// its key removed, so dicNewList never holds a destroyed transform.
			if (null != ManageScene.m_Instance.m_MakeCollection)
			{
				if (ManageScene.m_Instance.m_MakeCollection.dicNewList.ContainsKey(nGroup))
				{
					Transform newTransform = null;
					if (ManageScene.m_Instance.m_MakeCollection.dicNewList.TryGetValue(nGroup, out newTransform))
					{
						GameObject.Destroy(newTransform.gameObject);
						ManageScene.m_Instance.m_MakeCollection.dicNewList.Remove(nGroup);
					}
				}
			}

			// The "wdII" reward block (item id, count, gift idx, event time) is read only when
			// nReward is positive; with zero the handler ends after the marker update.
			if (0 < nReward)
			{
				short nItemId = 0;
				int nItemCount = 0;
				long nIdx = 0L;
				long nEventTime = 0L;

				object[] rewardInfo = { nItemId, nItemCount, nIdx, nEventTime };
				index = ReadPacket(packetData, index, "wdII", ref rewardInfo);
				nItemId = (short)rewardInfo[0];
				nItemCount = (int)rewardInfo[1];
				nIdx = (long)rewardInfo[2];
				nEventTime = (long)rewardInfo[3];

				// The reward popup is built only when no top popup object exists; otherwise no
				// popup appears, but the gift below is still filed.
				if (null == ManageScript.instance.TopPopUpObject)
				{
					ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
					TopPopUpSimple purchasePopUp = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
					purchasePopUp.popupType = MakeTopPopUp.ePopUpType.popup_ok_rewarditem_view;
					purchasePopUp.scriptToInvoke = ManageScript.instance;
					// All sprite and name lookups are keyed by nItemId from the reward block.
					string spriteFolder = ManageScript.getItemSpriteAtlasFolder(nItemId);
					string spriteAtlas = ManageScript.getItemSpriteAtlas(nItemId);
					string spriteName = ManageScript.getItemSpriteName(nItemId);
					string itemName = ManageScript.getItemString(nItemId);
					int itemCount = nItemCount;
					purchasePopUp.popup_parameter = new object[] { spriteName, spriteFolder, spriteAtlas };

					purchasePopUp.OKmethodToInvoke = "OnEmpty";
					purchasePopUp.OK2methodToInvoke = "OnEmpty";
					purchasePopUp.setMainString(6280);//보상 획득
					purchasePopUp.setDescriptionString(9715);//%s 을(를)\n%d개 획득했습니다!
					// Language entry 9715 is formatted with the item name as the first argument
					// and the count as the second, so a count of 3 fills the count slot with 3.
					purchasePopUp.setDescriptionString(string.Format(ManageScript.MyInformation.design.m_dicDesignLanguage[9715].getString(),
						itemName, itemCount));
					purchasePopUp.setOkString(6001);//확인
					purchasePopUp.showTopPopUp();
				}

				// The stored gift uses nReward as its itemId rather than the nItemId shown in the
				// popup, a fixed count of 1, type 7 and the idx and event time sent by the server.
				MyStorage.stGiftStorage giftStorage = new MyStorage.stGiftStorage();
				giftStorage.idx = nIdx;
				giftStorage.userId = 0;
				giftStorage.type = 7;
				giftStorage.itemId = nReward;
				giftStorage.itemCount = 1;
				giftStorage.eventTime = nEventTime;

				ManageScript.MyInformation.m_dicGiftStorage.Add(giftStorage.idx, giftStorage);

				// Count - 1 is the position of the entry just added; with three gifts before the
				// Add, the count becomes 4 and index 3 is passed.
				ManageScript.instance.scriptMakePopUpStorage.AddInGiftView(giftStorage, 
																			ManageScript.MyInformation.m_dicGiftStorage.Count - 1);
				ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount();
			}
		}

		//IAP인증키를 Get한다
		//507
		public void SendGetIAPVerifyKey()
		{
			if (!isConnect)
			{
				MyDebug.Log("SendGetIAPVerifyKey() isConnect False");
			}

			int index = 0;
			byte[] data = new byte[1024];
   
			byte receiptType = 0;
			receiptType = 1;
			// Unlike the other senders, this one goes through WriteReceiptPacket with opcode 303
			// into a 1024-byte buffer, carrying one byte set to 1.
			index = WriteReceiptPacket(data, index, 303, "b", receiptType);

			DoSend(data, (short)(index + 1));
		}

		//398
		public void SendLobbyPvpEnter()
		{
			MyDebug.Log("SendLobbyPvpEnter");

			if (!isConnect)
			{
				MyDebug.Log("SendLobbyPvpEnter() isConnect False");
			}

			int index = 0;
			byte[] data = new byte[SEND_BUFFER_SIZE];

			// Opcode 398 with an empty format string sends the header alone.
			index = WritePacket(data, index, 398, "");

			DoSend(data, (short)(index + 1));
		}
		//RecvLobbyPvpEnter 799
		public void RecvLobbyPvpEnter(byte[] packetData)
		{
			MyDebug.Log("RecvLobbyPvpEnter()");

			int index = 0;

			int nRecvErr = 0;
			object[] recvErr = { nRecvErr };
			index = ReadPacket(packetData, index, "d", ref recvErr);
			nRecvErr = (int)recvErr[0];

			// ANS_ERR_LOBBY_NOTYET is not treated as a failure: one byte flag follows the code
			// instead of the lobby data.
			if (ANSWER.ANS_ERR_LOBBY_NOTYET.Equals((ANSWER)nRecvErr))
			{
				bool isFirst = false;
				object[] first = { isFirst };
				index = ReadPacket(packetData, index, "b", ref first);
				isFirst = Convert.ToBoolean((byte)first[0]);

				// A nonzero flag zeroes the floor, ladder, win/loss and PvP rank statistics and
				// raises isReserve1; isReserve2 is raised in this branch whatever the flag holds.
				if (isFirst)
				{
					ManageScript.MyInformation.currentFloor = 0;
					ManageScript.MyInformation.currentFloorPlayTime = 0;
					ManageScript.MyInformation.towerPlayedTotalTime = 0;

					ManageScript.MyInformation.lastFloorScore = 0;
					ManageScript.MyInformation.currentFloorPlayTime = 0;
					ManageScript.MyInformation.lastFloorPlayedTime = 0;
					ManageScript.MyInformation.lastFloorOwnerScore = 0;

					ManageScript.MyInformation.LadderPoint = 0;
					ManageScript.MyInformation.winCount = 0;
					ManageScript.MyInformation.loseCount = 0;

					ManageScript.MyInformation.MyPvpRank = 0;
					ManageScript.MyInformation.MyPvpRankUserCount = 0;
					ManageScript.MyInformation.MyPvpRankPercent = (float)0;

					ManageScript.MyInformation._afterSceneLoad._afterPvpLobbyEnter.isReserve1 = true;
				}

				ManageScript.MyInformation._afterSceneLoad._afterPvpLobbyEnter.isReserve2 = true;
			}
			else
			{
				// Every other non-OK code disconnects and returns, which also skips clearing
				// m_WaitForPacket and raising isReserve4 at the end.
				if (!ANSWER.ANS_OK.Equals((ANSWER)nRecvErr))
				{
					if (null != ManageScript.instance)
					{
						ManageScript.instance.disconnectReason = (ANSWER)nRecvErr;
					}
					networkMain.Instance.net.fnDisconnect();
					MyDebug.Log("RecvLobbyPvpEnter Error : " + nRecvErr);
					return;
				}

				short nCount = 0;
				int nCurRank = 0;
				long nIdx = 0L;
				long nEventTime = 0L;
				int rank = 0, total = 0;
				byte isPeriodRankReset = 0;
				int nPvpEventPoint = 0;
				long nPeriodStartTime = 0L, nPeriodEndTime = 0L;
				short nPeriodPoint = 0;
				short nPeriodType = 0;

				// Thirty slots in the order of the format string: ten scalar fields, then ten
				// point/type pairs; reusing nPeriodPoint and nPeriodType only gives each pair slot
				// the short type it needs.
				object[] lobbyInfo = { nCount, nCurRank, nIdx, nEventTime, rank, total, isPeriodRankReset,
										nPvpEventPoint, nPeriodStartTime, nPeriodEndTime,
										nPeriodPoint, nPeriodType, nPeriodPoint, nPeriodType, nPeriodPoint, nPeriodType,
										nPeriodPoint, nPeriodType, nPeriodPoint, nPeriodType, nPeriodPoint, nPeriodType,
										nPeriodPoint, nPeriodType, nPeriodPoint, nPeriodType, nPeriodPoint, nPeriodType,
										nPeriodPoint, nPeriodType };

				index = ReadPacket(packetData, index, "wdIIddbdIIwwwwwwwwwwwwwwwwwwww", ref lobbyInfo);
				nCount = (short)lobbyInfo[0];
				nCurRank = (int)lobbyInfo[1];
				nIdx = (long)lobbyInfo[2];
				nEventTime = (long)lobbyInfo[3];
				rank = (int)lobbyInfo[4];
				total = (int)lobbyInfo[5];

				ManageScript.MyInformation.isRankReset = Convert.ToBoolean((byte)lobbyInfo[6]);

				nPvpEventPoint = (int)lobbyInfo[7];
				nPeriodStartTime = (long)lobbyInfo[8];
				nPeriodEndTime = (long)lobbyInfo[9];

				ManageScript.MyInformation._eventManager._eventPvpInfo.PvpEventPoint = nPvpEventPoint;
				// Both lists are cleared before the refill, so after this packet they hold exactly
				// the ten entries it carried.
				ManageScript.MyInformation._eventManager._eventPvpInfo.rewardPoint.Clear();
				ManageScript.MyInformation._eventManager._eventPvpInfo.rewardType.Clear();

				for (int i = 0; i < 10; ++i)
				{
					// Pair i sits at slots 10 + 2i and 11 + 2i; for the last pair, i = 9, that is
					// slots 28 and 29, the final two.
					nPeriodPoint = (short)lobbyInfo[10 + i * 2];
					nPeriodType = (short)lobbyInfo[11 + i * 2];

					ManageScript.MyInformation._eventManager._eventPvpInfo.rewardPoint.Add(nPeriodPoint);
					ManageScript.MyInformation._eventManager._eventPvpInfo.rewardType.Add(nPeriodType);
				}

				// Period start and end arrive as milliseconds after the Unix epoch and are added
				// to a DateTime of kind Unspecified; a value of 3,600,000 gives one hour past the
				// epoch.
				ManageScript.MyInformation._eventManager._eventPvpInfo._startTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
				ManageScript.MyInformation._eventManager._eventPvpInfo._startTime = ManageScript.MyInformation._eventManager._eventPvpInfo._startTime.AddMilliseconds(nPeriodStartTime);
				ManageScript.MyInformation._eventManager._eventPvpInfo._endTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
				ManageScript.MyInformation._eventManager._eventPvpInfo._endTime = ManageScript.MyInformation._eventManager._eventPvpInfo._endTime.AddMilliseconds(nPeriodEndTime); ;

				// isRankReset, read from slot 6, triggers the same statistic reset as the
				// first-entry case and raises isReserve1.
				if (ManageScript.MyInformation.isRankReset)
				{
					ManageScript.MyInformation.currentFloor = 0;
					ManageScript.MyInformation.currentFloorPlayTime = 0;
					ManageScript.MyInformation.towerPlayedTotalTime = 0;

					ManageScript.MyInformation.lastFloorScore = 0;
					ManageScript.MyInformation.currentFloorPlayTime = 0;
					ManageScript.MyInformation.lastFloorPlayedTime = 0;
					ManageScript.MyInformation.lastFloorOwnerScore = 0;

					ManageScript.MyInformation.LadderPoint = 0;
					ManageScript.MyInformation.winCount = 0;
					ManageScript.MyInformation.loseCount = 0;

					ManageScript.MyInformation.MyPvpRank = 0;
					ManageScript.MyInformation.MyPvpRankUserCount = 0;
					ManageScript.MyInformation.MyPvpRankPercent = (float)0;

					ManageScript.MyInformation._afterSceneLoad._afterPvpLobbyEnter.isReserve1 = true;
				}

				// A positive nCount files a type 11 gift whose itemId is nCount itself, keyed by
				// the idx from the packet, and appends it to the gift view at its new position.
				if (0 < nCount)
				{
					MyStorage.stGiftStorage giftStorage = new MyStorage.stGiftStorage();
					giftStorage.idx = nIdx;
					giftStorage.userId = 0;
					giftStorage.type = 11;
					giftStorage.itemId = nCount;
					giftStorage.itemCount = 1;
					giftStorage.eventTime = nEventTime;

					ManageScript.MyInformation.m_dicGiftStorage.Add(giftStorage.idx, giftStorage);
					ManageScript.instance.scriptMakePopUpStorage.AddInGiftView(giftStorage,
																				ManageScript.MyInformation.m_dicGiftStorage.Count - 1);
					ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount();
				}

				// The same condition also hands rank and total to the post-load step through
				// isReserve3.
				if (0 < nCount)
				{
					ManageScript.MyInformation._afterSceneLoad._afterPvpLobbyEnter.isReserve3 = true;
					ManageScript.MyInformation._afterSceneLoad._afterPvpLobbyEnter.rank = rank;
					ManageScript.MyInformation._afterSceneLoad._afterPvpLobbyEnter.total = total;
				}
			}
			// Reached on both the NOTYET and the OK paths: the fade stops waiting for a packet and
			// isReserve4 is raised.
			AutoFade.Instance.m_WaitForPacket = false;

			ManageScript.MyInformation._afterSceneLoad._afterPvpLobbyEnter.isReserve4 = true;
		}
		//tower
		//399
		public void SendLobbyTowerEnter()
		{
			MyDebug.Log("SendLobbyTowerEnter");

			if (!isConnect)
			{
				MyDebug.Log("SendLobbyTowerEnter() isConnect False");
			}

			int index = 0;
			byte[] data = new byte[SEND_BUFFER_SIZE];

			// Opcode 399 with an empty format string sends the header alone.
			index = WritePacket(data, index, 399, "");

			DoSend(data, (short)(index + 1));
		}
		//RecvLobbyTowerEnter
		//399
		public void RecvLobbyTowerEnter(byte[] packetData)
		{
			MyDebug.Log("RecvLobbyTowerEnter()");

			int index = 0;

			int nRecvErr = 0;
			object[] recvErr = { nRecvErr };
			index = ReadPacket(packetData, index, "d", ref recvErr);
			nRecvErr = (int)recvErr[0];

			// Handled as in RecvLobbyPvpEnter, but the flags go to _afterTowerLobbyEnter and this
			// branch raises neither isReserve3 nor an isReserve4.
			if (ANSWER.ANS_ERR_LOBBY_NOTYET.Equals((ANSWER)nRecvErr))
			{
				bool isFirst = false;
				object[] first = { isFirst };
				index = ReadPacket(packetData, index, "b", ref first);
				isFirst = Convert.ToBoolean((byte)first[0]);

				if (isFirst)
				{
					ManageScript.MyInformation.currentFloor = 0;
					ManageScript.MyInformation.currentFloorPlayTime = 0;
					ManageScript.MyInformation.towerPlayedTotalTime = 0;

					ManageScript.MyInformation.lastFloorScore = 0;
					ManageScript.MyInformation.currentFloorPlayTime = 0;
					ManageScript.MyInformation.lastFloorPlayedTime = 0;
					ManageScript.MyInformation.lastFloorOwnerScore = 0;

					ManageScript.MyInformation.LadderPoint = 0;
					ManageScript.MyInformation.winCount = 0;
					ManageScript.MyInformation.loseCount = 0;

					ManageScript.MyInformation.MyPvpRank = 0;
					ManageScript.MyInformation.MyPvpRankUserCount = 0;
					ManageScript.MyInformation.MyPvpRankPercent = (float)0;

					ManageScript.MyInformation._afterSceneLoad._afterTowerLobbyEnter.isReserve1 = true;
				}

				ManageScript.MyInformation._afterSceneLoad._afterTowerLobbyEnter.isReserve2 = true;
			}
			else
			{
				if (!ANSWER.ANS_OK.Equals((ANSWER)nRecvErr))
				{
					if (null != ManageScript.instance)
					{
						ManageScript.instance.disconnectReason = (ANSWER)nRecvErr;
					}
					networkMain.Instance.net.fnDisconnect();
					MyDebug.Log("RecvLobbyTowerEnter Error : " + nRecvErr);
					return;
				}

				short nCount = 0;
				int nCurRank = 0;
				long nIdx = 0L;
				long nEventTime = 0L;

				int rank = 0, total = 0;

				object[] rankInfo = { nCount, nCurRank, nIdx, nEventTime, rank, total };
				index = ReadPacket(packetData, index, "wdIIdd", ref rankInfo);
				nCount = (short)rankInfo[0];
				nCurRank = (int)rankInfo[1];
				nIdx = (long)rankInfo[2];
				nEventTime = (long)rankInfo[3];
				rank = (int)rankInfo[4];
				total = (int)rankInfo[5];

				if (0 < nCount)
				{
					MyStorage.stGiftStorage giftStorage = new MyStorage.stGiftStorage();
					giftStorage.idx = nIdx;
					giftStorage.userId = 0;
					giftStorage.type = 12;
					// As in the PvP handler the short read first becomes the gift itemId, here
					// with gift type 12.
					giftStorage.itemId = nCount;
					giftStorage.itemCount = 1;
					giftStorage.eventTime = nEventTime;

					ManageScript.MyInformation.m_dicGiftStorage.Add(giftStorage.idx, giftStorage);
					// The gift view is updated only when the storage popup script exists; the
					// entry stays in m_dicGiftStorage either way.
					if (null != ManageScript.instance.scriptMakePopUpStorage)
					{
						ManageScript.instance.scriptMakePopUpStorage.AddInGiftView(giftStorage,
																				ManageScript.MyInformation.m_dicGiftStorage.Count - 1);
						ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount();
					}
				}

				short ownerRewardItemId = 0;
				int ownerCurRank = 0;
				long ownerGiftIdx = 0L;
				long ownerGiftTime = 0L;
				int ownerRank = 0, ownerTotal = 0;
				byte isPeriodRankReset = 0;
				byte nShowTowerNoticePopup = 0;
				short nTowerNoticePopupIndex = 0;
				long nTowerBeforeStartTime = 0L;
				long nTowerBeforeEndTime = 0L;
				long nTowerBeforeReward = 0L;
				short nTowerBeforeMaxpoint = 0;
				long nTowerBeforeSelf = 0L;
				long nTowerBeforeIndex = 0L;
				int nTowerCurIndex = 0;
				short nTowerCurChar = 0;
				long nTowerCurStartTime = 0L;
				long nTowerCurEndTime = 0L;
				short nTowerCurRank = 0;
				long nTowerCurTotal = 0L;

				// Second block of 21 slots, seeded with variables of the types its format letters
				// return, in the same order.
				object[] towerInfo = { ownerRewardItemId, ownerCurRank, ownerGiftIdx, ownerGiftTime, ownerRank, ownerTotal, isPeriodRankReset,
										nShowTowerNoticePopup, nTowerNoticePopupIndex,
										nTowerBeforeStartTime, nTowerBeforeEndTime, nTowerBeforeReward, nTowerBeforeMaxpoint,
										nTowerBeforeSelf, nTowerBeforeIndex,
										nTowerCurIndex, nTowerCurChar, nTowerCurStartTime, nTowerCurEndTime, nTowerCurRank, nTowerCurTotal };

				index = ReadPacket(packetData, index, "wdIIddbbwIIIwIIdwIIwI", ref towerInfo);
				ownerRewardItemId = (short)towerInfo[0];
				ownerCurRank = (int)towerInfo[1];
				ownerGiftIdx = (long)towerInfo[2];
				ownerGiftTime = (long)towerInfo[3];
				ownerRank = (int)towerInfo[4];
				ownerTotal = (int)towerInfo[5];
				ManageScript.MyInformation.isRankReset = Convert.ToBoolean((byte)towerInfo[6]);
				nShowTowerNoticePopup = (byte)towerInfo[7];
				nTowerNoticePopupIndex = (short)towerInfo[8];
				nTowerBeforeStartTime = (long)towerInfo[9];
				nTowerBeforeEndTime = (long)towerInfo[10];
				nTowerBeforeReward = (long)towerInfo[11];
				nTowerBeforeMaxpoint = (short)towerInfo[12];
				nTowerBeforeSelf = (long)towerInfo[13];
				nTowerBeforeIndex = (long)towerInfo[14];
				nTowerCurIndex = (int)towerInfo[15];
				nTowerCurChar = (short)towerInfo[16];
				nTowerCurStartTime = (long)towerInfo[17];
				nTowerCurEndTime = (long)towerInfo[18];
				nTowerCurRank = (short)towerInfo[19];
				nTowerCurTotal = (long)towerInfo[20];

				// Daily tower info is rebuilt from the notice flag and index and the "before"
				// period fields, slots 7 to 13.
				ManageScript.MyInformation._eventManager._eventDailyTowerInfo.init(nShowTowerNoticePopup,nTowerNoticePopupIndex,
																		nTowerBeforeStartTime,nTowerBeforeEndTime,nTowerBeforeReward,
																		nTowerBeforeMaxpoint,nTowerBeforeSelf);

				EventPeriodTower tempEventPeriodTowerInfo = null ;
				// An existing period-tower entry for nTowerCurIndex is updated in place; otherwise
				// a new one is built and added under the _idx its init sets.
				if (ManageScript.MyInformation._eventManager._dicEventPeriodTowerInfo.TryGetValue(nTowerCurIndex, out tempEventPeriodTowerInfo))
				{
					tempEventPeriodTowerInfo.init(nTowerCurIndex, nTowerCurChar, nTowerCurStartTime, nTowerCurEndTime, nTowerCurRank, nTowerCurTotal);
				}
				else
				{
					tempEventPeriodTowerInfo = new EventPeriodTower();
					tempEventPeriodTowerInfo.init(nTowerCurIndex, nTowerCurChar, nTowerCurStartTime, nTowerCurEndTime, nTowerCurRank, nTowerCurTotal);
					ManageScript.MyInformation._eventManager._dicEventPeriodTowerInfo.Add(tempEventPeriodTowerInfo._idx, tempEventPeriodTowerInfo);
				}

				// The reset flag from slot 6 of the second block clears the same statistics as in
				// the PvP handler and raises isReserve1.
				if (ManageScript.MyInformation.isRankReset)
				{
					ManageScript.MyInformation.currentFloor = 0;
					ManageScript.MyInformation.currentFloorPlayTime = 0;
					ManageScript.MyInformation.towerPlayedTotalTime = 0;

					ManageScript.MyInformation.lastFloorScore = 0;
					ManageScript.MyInformation.currentFloorPlayTime = 0;
					ManageScript.MyInformation.lastFloorPlayedTime = 0;
					ManageScript.MyInformation.lastFloorOwnerScore = 0;

					ManageScript.MyInformation.LadderPoint = 0;
					ManageScript.MyInformation.winCount = 0;
					ManageScript.MyInformation.loseCount = 0;

					ManageScript.MyInformation.MyPvpRank = 0;
					ManageScript.MyInformation.MyPvpRankUserCount = 0;
					ManageScript.MyInformation.MyPvpRankPercent = (float)0;

					ManageScript.MyInformation._afterSceneLoad._afterTowerLobbyEnter.isReserve1 = true;
				}

				// A positive ownerRewardItemId files a second gift of type 13 from the second block.
				if (0 < ownerRewardItemId)
				{
					MyStorage.stGiftStorage giftStorage = new MyStorage.stGiftStorage();
					giftStorage.idx = ownerGiftIdx;
					giftStorage.userId = 0;
					giftStorage.type = 13;
					giftStorage.itemId = ownerRewardItemId;
					giftStorage.itemCount = 1;
					giftStorage.eventTime = ownerGiftTime;

					ManageScript.MyInformation.m_dicGiftStorage.Add(giftStorage.idx, giftStorage);
					if (null != ManageScript.instance.scriptMakePopUpStorage)
					{
						ManageScript.instance.scriptMakePopUpStorage.AddInGiftView(giftStorage,
																				ManageScript.MyInformation.m_dicGiftStorage.Count - 1);
						ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount();
					}
				}
				// These post-load fields are set on every OK path whether or not a gift was filed;
				// tType and tType2 carry the two reward item ids, which are zero when none was
				// given.
				ManageScript.MyInformation._afterSceneLoad._afterTowerLobbyEnter.isReserve3 = true;
				ManageScript.MyInformation._afterSceneLoad._afterTowerLobbyEnter.tType = nCount;
				ManageScript.MyInformation._afterSceneLoad._afterTowerLobbyEnter.tType2 = ownerRewardItemId;
				ManageScript.MyInformation._afterSceneLoad._afterTowerLobbyEnter.rank = rank;
				ManageScript.MyInformation._afterSceneLoad._afterTowerLobbyEnter.rank2 = ownerRank;
				ManageScript.MyInformation._afterSceneLoad._afterTowerLobbyEnter.total = total;
				ManageScript.MyInformation._afterSceneLoad._afterTowerLobbyEnter.total2 = ownerTotal;
			}
			// Cleared on the NOTYET and OK paths; the error path returns before reaching it.
			AutoFade.Instance.m_WaitForPacket = false;
		}

		//QuiesceAdd
		public void SendQuiesceAdd(string strUserName)
		{
			if (!isConnect)
			{
				MyDebug.Log("SendQuiesceAdd() isConnect False");
			}

			int index = 0;
			byte[] data = new byte[SEND_BUFFER_SIZE];

			// Opcode 410 carries one string, the user name.
			index = WritePacket(data, index, 410, "s", strUserName);
			DoSend(data, (short)(index + 1));
		}
		public void RecvQuiesceAdd(byte[] packetData)
		{
			Recv(string.Empty);

			MyDebug.Log("RecvQuiesceAdd()");

			int index = 0;

			int nRecvErr = 0;
			object[] recvErr = { nRecvErr };
			index = ReadPacket(packetData, index, "d", ref recvErr);
			nRecvErr = (int)recvErr[0];

			// addQuiesce and the list refresh run for whatever result code was read above.
			if (null != ManageScript.instance)
			{
				ManageScript.instance.addQuiesce();
			}

			PopupIDMatchOption.refreshList();
		}

		//QuiesceDelete
		public void SendQuiesceDelete(string strUserName)
		{
			if (!isConnect)
			{
				MyDebug.Log("SendQuiesceDelete() isConnect False");
			}

			int index = 0;
			byte[] data = new byte[SEND_BUFFER_SIZE];

			// Opcode 411 carries one string, the user name.
			index = WritePacket(data, index, 411, "s", strUserName);
			DoSend(data, (short)(index + 1));
		}
		public void RecvQuiesceDelete(byte[] packetData)
		{
			Recv(string.Empty);

			MyDebug.Log("RecvQuiesceDelete()");

			int index = 0;

			int nRecvErr = 0;
			object[] recvErr = { nRecvErr };
			index = ReadPacket(packetData, index, "d", ref recvErr);
			nRecvErr = (int)recvErr[0];

			if (null != ManageScript.instance)
			{
				ManageScript.instance.delQuiesce();
			}
			PopupIDMatchOption.refreshList();
		}

		//QuiesceList
		public void SendQuiesceList()
		{
			if (!isConnect)
			{
				MyDebug.Log("SendQuiesceList() isConnect False");
			}

			int index = 0;
			byte[] data = new byte[SEND_BUFFER_SIZE];

			// Opcode 412 has no payload.
			index = WritePacket(data, index, 412, string.Empty);
			DoSend(data, (short)(index + 1));
		}

		public void RecvQuiesceList(byte[] packetData)
		{
			MyDebug.Log("RecvQuiesceList()");

			int index = 0;

			int nRecvErr = 0;
			object[] recvErr = { nRecvErr };
			index = ReadPacket(packetData, index, "d", ref recvErr);
			nRecvErr = (int)recvErr[0];

			byte count = 0;
			object[] listCount = { count };
			index = ReadPacket(packetData, index, "b", ref listCount);
			// One byte gives the number of names, so a list packet carries at most 255.
			count = (byte)listCount[0];

			if (0 < count)
			{
				stInstanceQuiesce stQuiesce = new stInstanceQuiesce();

				// Each name is a fixed 18-byte field, nine UTF-16 code units, with NUL padding
				// stripped after decoding.
				int nLen = 18;
				// Slot 1 gives ReadPacket the byte length for the 'm' letter; slot 0 comes back
				// holding the copied byte array.
				object[] copyStructBytes = { stQuiesce, nLen };
				for (byte i = 0; i < count; ++i)
				{
					index = ReadPacket(packetData, index, "m", ref copyStructBytes);
					byte[] buffer = (byte[])(copyStructBytes[0]);
					using (BinaryReader reader = new BinaryReader(new MemoryStream(buffer, false)))
					{
						stQuiesce.userName = System.Text.Encoding.Unicode.GetString(reader.ReadBytes(18)).Replace("\0", string.Empty);
					}
					// Names are appended to quiesceList; this handler neither clears the list
					// first nor checks for repeats.
					ManageScript.MyInformation.quiesceList.Add(stQuiesce.userName);
				}
			}

			PopupIDMatchOption.refreshList();
			// The list view is refreshed before the next server data load starts.
			loadGameServerData();
		}

		//rankTower 620
		public void RecvRankTowerUserGet(byte[] packetData)
		{
			MyDebug.Log("RecvRankTowerUser()");
			int index = 0;
			int nRankingReward = 0;
			object[] rankingReward = { nRankingReward };

			// The first int works as the result code and is compared against ANS_OK.
			index = ReadPacket(packetData, index, "d", ref rankingReward);
			nRankingReward = (int)rankingReward[0];

			if (!ANSWER.ANS_OK.Equals((ANSWER)nRankingReward))
			{
				
				if (null != ManageScript.instance)
				{
					ManageScript.instance.disconnectReason = (ANSWER)nRankingReward;
				}
				networkMain.Instance.net.fnDisconnect();
				MyDebug.Log("RecvRankTowerUser Error : " + nRankingReward);
				return;
			}

			int nRankCount = 0;
			int loadedPageHigherRank = 0;
			byte page = 0;

			object[] rankPage = { loadedPageHigherRank, nRankCount, page };
			// Header of the page: loadedPageHigherRank (int), the record count (int) and a page
			// flag (byte).
			index = ReadPacket(packetData, index, "ddb", ref rankPage);
			loadedPageHigherRank = (int)rankPage[0];
			nRankCount = (int)rankPage[1];
			page = (byte)rankPage[2];

			MyDebug.Log("nRankCount" + nRankCount);


			if (nRankCount > 0)
			{

				stInstanceRankTowerUser stTowerUser = new stInstanceRankTowerUser();

				// 614 bytes is the sum of the reads below: 4 + 66 + 4 + 4 + 8 + 8 + 2 + 4 + 514.
				int nLen = 614;
				object[] copyStructBytes = { stTowerUser, nLen };

				{
					for (int i = 0; i < nRankCount; i++)
					{
						index = ReadPacket(packetData, index, "m", ref copyStructBytes);
						byte[] buffer = (byte[])(copyStructBytes[0]);
						using (BinaryReader reader = new BinaryReader(new MemoryStream(buffer, false)))
						{
							stTowerUser.userId = reader.ReadInt32();
							// 66 bytes decode to 33 UTF-16 code units; the profile field's 514
							// bytes decode to 257.
							stTowerUser.userName = System.Text.Encoding.Unicode.GetString(reader.ReadBytes(66)).Replace("\0", string.Empty);
							stTowerUser.floorMax = reader.ReadInt32();
							stTowerUser.floorMaxScore = reader.ReadInt32();
							stTowerUser.floorMaxplayedTime = reader.ReadInt64();
							stTowerUser.totalPlayedTime = reader.ReadInt64();
							stTowerUser.char1 = reader.ReadInt16();
							stTowerUser.char1Exp = reader.ReadInt32();
							stTowerUser.profileURL = System.Text.Encoding.Unicode.GetString(reader.ReadBytes(514)).Replace("\0", string.Empty);
						}
						stInstanceRankTowerUser temp = null;

						// stInstanceRankTowerUser is a reference type (temp can be null), so
						// copying fields into the stored object updates the dictionary entry in
						// place.
						if (ManageScript.MyInformation.m_dicRankTowerUser.ContainsKey(stTowerUser.userId))
						{
							if (ManageScript.MyInformation.m_dicRankTowerUser.TryGetValue(stTowerUser.userId, out temp))
							{
								temp = ManageScript.MyInformation.m_dicRankTowerUser[stTowerUser.userId];
								temp.userId = stTowerUser.userId;
								temp.userName = stTowerUser.userName.Replace("\0", string.Empty);
								temp.floorMax = stTowerUser.floorMax;
								temp.floorMaxScore = stTowerUser.floorMaxScore;
								temp.floorMaxplayedTime = stTowerUser.floorMaxplayedTime;
								temp.totalPlayedTime = stTowerUser.totalPlayedTime;
								temp.char1 = stTowerUser.char1;
								temp.char1Exp = stTowerUser.char1Exp;
								temp.profileURL = stTowerUser.profileURL.Replace("\0", string.Empty);
								MyDebug.Log("exists");
								MyDebug.Log("rankTower" + temp.userId);
								MyDebug.Log("rankTower" + temp.userName);
								MyDebug.Log("rankTower" + temp.floorMax);
								MyDebug.Log("rankTower" + temp.floorMaxScore);
							}
						}
						else
						{
							// A fresh object is stored because stTowerUser is reused on every
							// iteration; adding it directly would make all new entries the same
							// object.
							temp = new stInstanceRankTowerUser();
							temp.userId = stTowerUser.userId;
							temp.userName = stTowerUser.userName;
							temp.floorMax = stTowerUser.floorMax;
							temp.floorMaxScore = stTowerUser.floorMaxScore;
							temp.floorMaxplayedTime = stTowerUser.floorMaxplayedTime;
							temp.totalPlayedTime = stTowerUser.totalPlayedTime;
							temp.char1 = stTowerUser.char1;
							temp.char1Exp = stTowerUser.char1Exp;
							temp.profileURL = stTowerUser.profileURL;
							ManageScript.MyInformation.m_dicRankTowerUser.Add(temp.userId, temp);
							MyDebug.Log("not exists");
							MyDebug.Log("rankTower" + temp.userId);
							MyDebug.Log("rankTower" + temp.userName);
							MyDebug.Log("rankTower" + temp.floorMax);
							MyDebug.Log("rankTower" + temp.floorMaxScore);
						}
					}

					
				}
			}
			// Records are merged above whatever the flag holds; a nonzero page flag then saves
			// loadedPageHigherRank, reloads tower data and, when the rank scroll view exists,
			// appends the higher-rank list.
			if (Convert.ToBoolean(page))
			{
				ManageScript.MyInformation.loadedPageHigherRank = loadedPageHigherRank;
				loadTowerData();
				if (null != MakePopUpTowerRank.scrollviewRank2)
				{
					ManageScript.instance.scriptMakeTowerRank.AddHigherList();
				}
			}
		}
	}
}
