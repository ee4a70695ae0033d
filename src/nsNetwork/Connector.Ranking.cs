/*
 * Parses server replies for tower and PVP rankings, purchase receipt checks and notices, and
 * builds the PVP ranking requests. Every Recv handler first reads an Int32 result with ReadPacket.
 * Each later ReadPacket call starts at the offset nStart returned by the one before, so fields
 * must be read in wire order. Parsed values are written into the shared ManageScript.MyInformation
 * state, and then the matching views are refreshed. Paged PVP rankings work as a pair: a Send
 * method asks for a page, and its Recv merges the records into a dictionary keyed by user id; the
 * page is only marked loaded on the last reply. A failed result disconnects in the ranking and
 * notice handlers but not in the billing handlers.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using System.Security.Cryptography.X509Certificates;
namespace nsNetwork
{
	public partial class Connector
	{
		/// <summary>
		/// Parses one floor-owner reply: the result, then an owner flag and a floor number, then
		/// one fixed-size owner record, present only when the flag is nonzero. It stores the owner
		/// in m_dicRankTower and beforeOwner, removes the floor from the player's floors when
		/// another user now holds it, and passes a cTowerInfo to the MakeTower view if that view
		/// exists.
		/// </summary>
		public void RecvRankTowerOwnerInfoGet(byte[] packetData)
		{
			MyDebug.Log("RecvRankTowerOwnerInfoGet()");

			Int32 result = 0;
			object[] paramOutResult = { result };

			int nStart = 0;
			// ReadPacket returns the offset just past what it consumed; the owner fields below
			// continue from this nStart.
			nStart = ReadPacket( packetData, nStart, "d", ref paramOutResult );

			// On any answer other than ANS_OK, the reason is stored when ManageScript.instance
			// exists and the connection is dropped, before any ranking state is touched.
			if( ANSWER.ANS_OK.Equals( (ANSWER)(Int32)paramOutResult[0] ) == false)
			{
				if (null != ManageScript.instance)
				{
					ManageScript.instance.disconnectReason = (ANSWER)(Int32)paramOutResult[0];
				}
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvRankTowerOwnerInfoGet Error : " + (Int32)paramOutResult[0]);
				return;
			}
			
			Int32 hasOwner = 0;
			Int32 floorNumber = 0;
			object[] paramOutOwnerFloor = {hasOwner, floorNumber };
			// Two Int32 values, flag then floor, matching the two casts below.
			nStart = ReadPacket(packetData, nStart, "dd", ref paramOutOwnerFloor );
			hasOwner = (Int32)paramOutOwnerFloor[0];

			floorNumber = (Int32)paramOutOwnerFloor[1];

			stInstanceRankTower rankTower;
			// Starts as a no-owner description carrying user id 0 and the requested floor; only
			// the owner branch fills in the other fields.
			MakeTower.cTowerInfo toweinfo = new MakeTower.cTowerInfo();

			toweinfo.nUserId = 0;
			toweinfo.nFloorNumber = floorNumber;
			// Any nonzero flag counts as having an owner.
			if(Convert.ToBoolean(hasOwner))
			{
				stInstanceRankTower ownerRecord = new stInstanceRankTower();
			 	// Byte size of the owner blob: 4 (floor) + 4 (user id) + 66 (name) + 4 (score) +
			 	// 3×8 (times) + 3×(2+4+2+2) slot fields + 514 (profile) = 646, which is exactly
			 	// what the reader below consumes.
			 	Int32 recordSize = 646;
				// Slot 0 is replaced by the raw byte array after the "m" read, which is why it is
				// cast to byte[] on the next line.
				object[] paramOutOwnerRecord = {ownerRecord, recordSize};
				nStart = ReadPacket(packetData, nStart, "m", ref paramOutOwnerRecord );
				byte[] readBytes = (byte[]) paramOutOwnerRecord[0];

				// BinaryReader reads little-endian values; the order and width here must match the
				// blob, because moving one read shifts every field after it.
				using (BinaryReader reader = new BinaryReader(new MemoryStream(readBytes, false)))
				{	
					ownerRecord.floor = reader.ReadInt32();
					ownerRecord.userId = reader.ReadInt32();
					// 66 bytes of UTF-16 give 33 code units; the NUL padding is removed, so a
					// short name comes back without trailing zeros.
					ownerRecord.userName= System.Text.Encoding.Unicode.GetString(reader.ReadBytes (66)).Replace ("\0", string.Empty);
					ownerRecord.score = reader.ReadInt32();
					ownerRecord.playedTime = reader.ReadInt64();
					ownerRecord.eventTime = reader.ReadInt64();
					ownerRecord.totalPlayedTime = reader.ReadInt64();
					ownerRecord.m_tCharacterSlot1 = reader.ReadInt16();
					ownerRecord.m_nCharacterSlot1Exp = reader.ReadInt32();
					ownerRecord.m_tCharacterSlot1MaxLevel = reader.ReadInt16();
					ownerRecord.m_tCharacterSlot1SkillLevel = reader.ReadInt16();
					ownerRecord.m_tCharacterSlot2 = reader.ReadInt16();
					ownerRecord.m_nCharacterSlot2Exp = reader.ReadInt32();
					ownerRecord.m_tCharacterSlot2MaxLevel = reader.ReadInt16();
					ownerRecord.m_tCharacterSlot2SkillLevel = reader.ReadInt16();
					ownerRecord.m_tCharacterSlot3 = reader.ReadInt16();
					ownerRecord.m_nCharacterSlot3Exp = reader.ReadInt32();
					ownerRecord.m_tCharacterSlot3MaxLevel = reader.ReadInt16();
					ownerRecord.m_tCharacterSlot3SkillLevel = reader.ReadInt16();
					// 514 bytes of UTF-16 give 257 code units, with the padding removed in the
					// same way.
					ownerRecord.profileURL = System.Text.Encoding.Unicode.GetString(reader.ReadBytes (514)).Replace("\0", string.Empty);
				}

				// The floor is taken from the player's list only if it was listed as theirs and
				// the reported owner has a different user id. The rank list and the floor count
				// are then refreshed. If the player still owns the floor, nothing here changes.
				if(ManageScript.MyInformation.m_listMyFloor.Contains(floorNumber) && ownerRecord.userId!=ManageScript.MyInformation.myInfo._m_User.m_nUserId){
					ManageScript.MyInformation.m_listMyFloor.Remove(floorNumber);	
					ManageScript.instance.scriptMakeTowerRank.refreshListRank2 ();
					if (null != ManageScene.m_Instance.m_MakeTower)
					{
						ManageScene.m_Instance.m_MakeTower.refreshFloorCount();
					}
				}

				// The cache is keyed by the floor read from the record, while the stored entry's
				// floor field is set from the header's floorNumber.
				if(ManageScript.MyInformation.m_dicRankTower.ContainsKey(ownerRecord.floor)){
					// An existing entry is fetched, overwritten field by field from the parsed
					// record and assigned to beforeOwner.
					rankTower = ManageScript.MyInformation.m_dicRankTower[ownerRecord.floor];
					rankTower.floor =  floorNumber;
					rankTower.userId = ownerRecord.userId;
					rankTower.userName = ownerRecord.userName;
					rankTower.score = ownerRecord.score;
					rankTower.playedTime = ownerRecord.playedTime;
					rankTower.eventTime = ownerRecord.eventTime;
					rankTower.totalPlayedTime = ownerRecord.totalPlayedTime;
					rankTower.m_tCharacterSlot1 = ownerRecord.m_tCharacterSlot1;
					rankTower.m_tCharacterSlot2 = ownerRecord.m_tCharacterSlot2;
					rankTower.m_tCharacterSlot3 = ownerRecord.m_tCharacterSlot3;
					rankTower.m_nCharacterSlot1Exp = ownerRecord.m_nCharacterSlot1Exp;
					rankTower.m_nCharacterSlot2Exp = ownerRecord.m_nCharacterSlot2Exp;
					rankTower.m_nCharacterSlot3Exp = ownerRecord.m_nCharacterSlot3Exp;
					rankTower.m_tCharacterSlot1MaxLevel = ownerRecord.m_tCharacterSlot1MaxLevel;
					rankTower.m_tCharacterSlot2MaxLevel = ownerRecord.m_tCharacterSlot2MaxLevel;
					rankTower.m_tCharacterSlot3MaxLevel = ownerRecord.m_tCharacterSlot3MaxLevel;
					rankTower.m_tCharacterSlot1SkillLevel = ownerRecord.m_tCharacterSlot1SkillLevel;
					rankTower.m_tCharacterSlot2SkillLevel = ownerRecord.m_tCharacterSlot2SkillLevel;
					rankTower.m_tCharacterSlot3SkillLevel = ownerRecord.m_tCharacterSlot3SkillLevel;
					rankTower.profileURL = ownerRecord.profileURL;
					MyDebug.Log("exists");
					MyDebug.Log("rankTower" + ownerRecord.floor);
					MyDebug.Log("" + ownerRecord.userName);
					MyDebug.Log("" + ownerRecord.eventTime);
					ManageScript.MyInformation.beforeOwner = rankTower;

				}else {
					// A new entry is built from the parsed record, added under the record's floor
					// and assigned to beforeOwner; the ContainsKey test above keeps Add from
					// meeting a duplicate key.
					rankTower = new stInstanceRankTower();
					rankTower.floor = floorNumber;
					rankTower.userId = ownerRecord.userId;
					rankTower.userName = ownerRecord.userName;
					rankTower.score = ownerRecord.score;
					rankTower.playedTime = ownerRecord.playedTime;
					rankTower.eventTime = ownerRecord.eventTime;
					rankTower.totalPlayedTime = ownerRecord.totalPlayedTime;
					rankTower.m_tCharacterSlot1 = ownerRecord.m_tCharacterSlot1;
					rankTower.m_tCharacterSlot2 = ownerRecord.m_tCharacterSlot2;
					rankTower.m_tCharacterSlot3 = ownerRecord.m_tCharacterSlot3;
					rankTower.m_nCharacterSlot1Exp = ownerRecord.m_nCharacterSlot1Exp;
					rankTower.m_nCharacterSlot2Exp = ownerRecord.m_nCharacterSlot2Exp;
					rankTower.m_nCharacterSlot3Exp = ownerRecord.m_nCharacterSlot3Exp;
					rankTower.m_tCharacterSlot1MaxLevel = ownerRecord.m_tCharacterSlot1MaxLevel;
					rankTower.m_tCharacterSlot2MaxLevel = ownerRecord.m_tCharacterSlot2MaxLevel;
					rankTower.m_tCharacterSlot3MaxLevel = ownerRecord.m_tCharacterSlot3MaxLevel;
					rankTower.m_tCharacterSlot1SkillLevel = ownerRecord.m_tCharacterSlot1SkillLevel;
					rankTower.m_tCharacterSlot2SkillLevel = ownerRecord.m_tCharacterSlot2SkillLevel;
					rankTower.m_tCharacterSlot3SkillLevel = ownerRecord.m_tCharacterSlot3SkillLevel;
					rankTower.profileURL = ownerRecord.profileURL;
					ManageScript.MyInformation.m_dicRankTower.Add(ownerRecord.floor, rankTower);
					MyDebug.Log("Not exists");
					MyDebug.Log("rankTower" + ownerRecord.floor);
					MyDebug.Log("" + ownerRecord.userName);
					MyDebug.Log("" + ownerRecord.eventTime);
					ManageScript.MyInformation.beforeOwner = rankTower;
				}
				// The view info is filled from the stored entry; character slots 1, 2 and 3 go to
				// array indexes 0, 1 and 2.
				toweinfo.nFloorNumber = rankTower.floor;
				toweinfo.lPlayScore = rankTower.score;
				toweinfo.strUserName = rankTower.userName;
				toweinfo.nUserId = rankTower.userId;
				toweinfo.lPlayTime = rankTower.playedTime;
				toweinfo.tSlotCharacterId[0] = rankTower.m_tCharacterSlot1;
				toweinfo.tSlotCharacterId[1] = rankTower.m_tCharacterSlot2;
				toweinfo.tSlotCharacterId[2] = rankTower.m_tCharacterSlot3;
				toweinfo.nSlot_exp[0] = rankTower.m_nCharacterSlot1Exp;
				toweinfo.nSlot_exp[1] = rankTower.m_nCharacterSlot2Exp;
				toweinfo.nSlot_exp[2] = rankTower.m_nCharacterSlot3Exp;
				toweinfo.nSlot_maxLevel[0] = rankTower.m_tCharacterSlot1MaxLevel;
				toweinfo.nSlot_maxLevel[1] = rankTower.m_tCharacterSlot2MaxLevel;
				toweinfo.nSlot_maxLevel[2] = rankTower.m_tCharacterSlot3MaxLevel;
				toweinfo.nSlot_skillLevel[0] = rankTower.m_tCharacterSlot1SkillLevel;
				toweinfo.nSlot_skillLevel[1] = rankTower.m_tCharacterSlot2SkillLevel;
				toweinfo.nSlot_skillLevel[2] = rankTower.m_tCharacterSlot3SkillLevel;
				toweinfo.porfileURL = rankTower.profileURL;

			}else
			{
				// With no owner, beforeOwner becomes a blank record carrying only the floor, and
				// the cache and the player's floor list are left unchanged.
				stInstanceRankTower emptyOwnerRecord = new stInstanceRankTower();
				emptyOwnerRecord.floor = floorNumber;
				ManageScript.MyInformation.beforeOwner =emptyOwnerRecord;
			}

			// The MakeTower view gets toweinfo in both cases; when there is no owner it carries
			// user id 0 and the requested floor.
			if (null != ManageScene.m_Instance.m_MakeTower)
			{
				ManageScene.m_Instance.m_MakeTower.MakeTowerInfo(toweinfo);
			}
		}

		/// <summary>
		/// Requests the local player's own PVP rank. The protocol id depends on connectServer: one
		/// id for the login/rank server and another for any other server. The reply is handled by
		/// RecvRankMyPvpInfoGet.
		/// </summary>
		public void SendRankMyPvpInfoGet( ) 
		{

			MyDebug.Log("SendRankMyPvpInfoGet");
			// The nested check only writes a log line, and only for the rank server; it does not
			// stop the request from being built and sent.
			if(connectServer == ConnectServer.LoginRankServer)
			if( !isConnect ) 
			{
				MyDebug.Log("SendRankMyPvpInfoGet() isConnect False");
				
				
			}

			int nOffset = 0;
			// A new SEND_BUFFER_SIZE buffer is used for each request; with an empty format string,
			// WritePacket writes only the protocol id and returns the offset after it.
			byte[] writedata = new byte[SEND_BUFFER_SIZE];
			if(connectServer == ConnectServer.LoginRankServer)
				nOffset = WritePacket(writedata, nOffset, (UInt16)PROTOCOL.C2RANK_RANK_MYPVP_INFO_GET_REQ, string.Empty);
				else 
				nOffset = WritePacket(writedata, nOffset, (UInt16)PROTOCOL.C2PVP_RANK_MYPVP_INFO_GET_REQ, string.Empty);

			DoSend( writedata, (Int16)(nOffset+1) );
		}
		/// <summary>
		/// Reads two optional blocks in fixed order, first the plain rank and then the Accum rank.
		/// Each block starts with an Int16 flag, and its five Int32 values (user count, rank,
		/// point, wins, losses) are present only when the flag is nonzero. Both blocks are stored
		/// in MyInformation, and then loadPvpData runs.
		/// </summary>
		public void RecvRankMyPvpInfoGet(byte[] packetData)
		{
			MyDebug.Log("RecvRankMyPvpInfoGet()");

			Int32 result = 0;
			object[] paramOutResult = {result};

			int nStart = 0;
			nStart = ReadPacket( packetData, 0, "d", ref paramOutResult );

			// 실패
			if( ANSWER.ANS_OK.Equals( (ANSWER)(Int32)paramOutResult[0] ) == false)
			{
				if (null != ManageScript.instance)
				{
					ManageScript.instance.disconnectReason = (ANSWER)(Int32)paramOutResult[0];
				}
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvRankMyPvpInfoGet Error : " + (Int32)paramOutResult[0]);
				return;
			}

			Int16 hasRank = 0;
			object[] paramOutFlag = { hasRank };
			// One Int16 flag; any nonzero value means a rank block follows.
			nStart = ReadPacket(packetData, nStart, "w", ref paramOutFlag );
			hasRank = (Int16)paramOutFlag[0];
			if(Convert.ToBoolean(hasRank))
			{
				Int32 userCount = 0;
				Int32 rank = 0;
				Int32 point = 0;
				Int32 winCount = 0;
				Int32 loseCount = 0;
				object[] paramOutPvp = { userCount, rank, point, winCount, loseCount };
				nStart = ReadPacket(packetData, nStart, "ddddd", ref paramOutPvp );
				userCount = (Int32)paramOutPvp[0];
				rank = (Int32)paramOutPvp[1];
				point = (Int32)paramOutPvp[2];
				winCount = (Int32)paramOutPvp[3];
				loseCount = (Int32)paramOutPvp[4];


				ManageScript.MyInformation.MyPvpRank				= rank;
				ManageScript.MyInformation.MyPvpRankUserCount		= userCount;
				// The percentile is rank / userCount × 100 in float; for example, rank 25 of 1000
				// users gives 2.5. A userCount of 0 gives Infinity, or NaN when rank is also 0,
				// instead of throwing, because this is float division.
				ManageScript.MyInformation.MyPvpRankPercent			= Convert.ToSingle((float)rank / (float)userCount * 100);
				ManageScript.MyInformation.MyPvpLadderPoint			= point;
				ManageScript.MyInformation.MyPvpWinCount			= winCount;
				ManageScript.MyInformation.MyPvpLoseCount			= loseCount;
			}
			else
			{
				// Without a rank, the percentile becomes 100 and the counters 0;
				// MyPvpRankUserCount keeps its earlier value.
				ManageScript.MyInformation.MyPvpRank				= 0;
				ManageScript.MyInformation.MyPvpRankPercent			= 100;
				ManageScript.MyInformation.MyPvpLadderPoint			= 0;
				ManageScript.MyInformation.MyPvpWinCount			= 0;
				ManageScript.MyInformation.MyPvpLoseCount			= 0;
			}

			// The second flag is read from wherever the first block ended, so whether the first
			// block was present decides where this flag sits.
			hasRank = 0;
			object[] paramOutAccumFlag = { hasRank };
			nStart = ReadPacket(packetData, nStart, "w", ref paramOutAccumFlag );
			hasRank = (Int16)paramOutAccumFlag[0];
			if(Convert.ToBoolean(hasRank))
			{
				Int32 userCount = 0;
				Int32 rank = 0;
				Int32 point = 0;
				Int32 winCount = 0;
				Int32 loseCount = 0;
				object[] paramOutPvp = { userCount, rank, point, winCount, loseCount };
				nStart = ReadPacket(packetData, nStart, "ddddd", ref paramOutPvp );
				userCount = (Int32)paramOutPvp[0];
				rank = (Int32)paramOutPvp[1];
				point = (Int32)paramOutPvp[2];
				winCount = (Int32)paramOutPvp[3];
				loseCount = (Int32)paramOutPvp[4];


				ManageScript.MyInformation.MyPvpRankAccum				= rank;
				ManageScript.MyInformation.MyPvpRankUserCountAccum		= userCount;
				// Same percentile rule as for the first block, applied to the Accum figures.
				ManageScript.MyInformation.MyPvpRankPercentAccum		= Convert.ToSingle((float)rank / (float)userCount * 100);
				ManageScript.MyInformation.MyPvpLadderPointAccum		= point;
				ManageScript.MyInformation.MyPvpWinCountAccum			= winCount;
				ManageScript.MyInformation.MyPvpLoseCountAccum			= loseCount;
			}
			else
			{
				// As in the first block, MyPvpRankUserCountAccum is not reset when there is no
				// rank.
				ManageScript.MyInformation.MyPvpRankAccum				= 0;
				ManageScript.MyInformation.MyPvpRankPercentAccum		= 100;
				ManageScript.MyInformation.MyPvpLadderPointAccum		= 0;
				ManageScript.MyInformation.MyPvpWinCountAccum			= 0;
				ManageScript.MyInformation.MyPvpLoseCountAccum			= 0;
			}


			// Called once after both blocks, whether or not either block had data.
			loadPvpData();
		}

		/// <summary>
		/// Asks for one page of the all-player PVP ranking, sending the page already loaded and the
		/// page wanted as two Int32 values. The protocol id again follows connectServer. The reply
		/// is handled by RecvRankEveryOnePvpInfoGet.
		/// </summary>
		public void SendRankEveryOnePvpInfoGet( int loadedPageNumber, int requestPageNumber) 
		{

			MyDebug.Log("SendRankEveryOnePvpInfoGet");
			// Same log-only connection check as in SendRankMyPvpInfoGet; the send goes ahead
			// either way.
			if(connectServer == ConnectServer.LoginRankServer)
			if( !isConnect ) 
			{
				MyDebug.Log("SendRankEveryOnePvpInfoGet() isConnect False");
				
				
			}

			int nOffset = 0;
			byte[] writedata = new byte[SEND_BUFFER_SIZE];
			if(connectServer == ConnectServer.LoginRankServer)
				nOffset = WritePacket(writedata, nOffset, (UInt16)PROTOCOL.C2RANK_RANK_PVP_INFO_GET_REQ, "dd", loadedPageNumber, requestPageNumber);
			else 
				nOffset = WritePacket(writedata, nOffset, (UInt16)PROTOCOL.C2PVP_RANK_PVP_INFO_GET_REQ, "dd", loadedPageNumber, requestPageNumber);

			DoSend( writedata, (Int16)(nOffset+1) );
		}
		/// <summary>
		/// Merges one page of the all-player ranking into m_dicPvpRank, keyed by user id, so a user
		/// seen again overwrites their entry instead of adding a second one. A header gives the
		/// page number, the record count and a last-page flag, and the records follow back to back.
		/// The page number is saved and loadPvpData runs only on the last page, but the popup list
		/// is refreshed on every successful reply.
		/// </summary>
		public void RecvRankEveryOnePvpInfoGet(byte[] packetData)
		{
			MyDebug.Log("RecvRankEveryOnePvpInfoGet()");

			Int32 result = 0;
			object[] paramOutResult = {result};

			int nStart = 0;
			nStart = ReadPacket( packetData, 0, "d", ref paramOutResult );

			// 실패
			if( ANSWER.ANS_OK.Equals( (ANSWER)(Int32)paramOutResult[0] ) == false)
			{
				if (null != ManageScript.instance)
				{
					ManageScript.instance.disconnectReason = (ANSWER)(Int32)paramOutResult[0];
				}
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvRankEveryOnePvpInfoGet Error : " + (Int32)paramOutResult[0]);
				return;
			}

			Int32 loadedPage = 0;
			Int32 dataCount = 0;
			Byte isLast = 0;
			object[] paramOutPageInfo = { loadedPage, dataCount, isLast };
			// Two Int32 values (page, count) and then one byte (last flag), in that order.
			nStart = ReadPacket(packetData, nStart, "ddb", ref paramOutPageInfo );
			loadedPage = (Int32)paramOutPageInfo[0];
			dataCount = (Int32)paramOutPageInfo[1];
			isLast = (Byte)paramOutPageInfo[2];

			// A count of zero or less skips the loop, leaving the dictionary as it was.
			if(dataCount>0){
				// One record and one param array serve every record in the reply; each pass
				// overwrites every field before copying them into the dictionary entry.
				stInstanceRankPvp rankRecord = new stInstanceRankPvp();
				Int32 recordSize = 596;
				object[] paramOutRankRecord = {rankRecord, recordSize};
				for(int i = 0; i<dataCount; i ++)
				{
					// Each "m" read takes the next blob and moves nStart past it, so the records
					// are consumed strictly in order.
					nStart = ReadPacket(packetData, nStart, "m", ref paramOutRankRecord );
					byte[] readBytes = (byte[]) paramOutRankRecord[0];

					using (BinaryReader reader = new BinaryReader(new MemoryStream(readBytes, false)))
					{	
						// Field order: user id, 66-byte UTF-16 name, Int16 character, four Int32
						// values, then a 514-byte UTF-16 profile string.
						rankRecord.userId = reader.ReadInt32();
						rankRecord.userName = System.Text.Encoding.Unicode.GetString(reader.ReadBytes (66)).Replace("\0", string.Empty);
						rankRecord.char1 = reader.ReadInt16();
						rankRecord.char1Exp = reader.ReadInt32();
						rankRecord.ladderPoint = reader.ReadInt32();
						rankRecord.winCount = reader.ReadInt32();
						rankRecord.loseCount = reader.ReadInt32();
						rankRecord.profileURL = System.Text.Encoding.Unicode.GetString(reader.ReadBytes (514)).Replace("\0", string.Empty);
					}

					stInstanceRankPvp item;
					// A known user id has its fields overwritten in place; an unknown one gets a
					// new entry, so duplicate ids within or across pages never reach Add.
					if(ManageScript.MyInformation.m_dicPvpRank.ContainsKey(rankRecord.userId)){	
						item = ManageScript.MyInformation.m_dicPvpRank[rankRecord.userId];
						item.userId = rankRecord.userId;
						item.userName = rankRecord.userName;
						item.char1 = rankRecord.char1;
						item.char1Exp = rankRecord.char1Exp;
						item.ladderPoint = rankRecord.ladderPoint;
						item.winCount = rankRecord.winCount;
						item.loseCount = rankRecord.loseCount;
						item.profileURL = rankRecord.profileURL;

					}else {
						item = new stInstanceRankPvp();
						item.userId = rankRecord.userId;
						item.userName = rankRecord.userName;
						item.char1 = rankRecord.char1;
						item.char1Exp = rankRecord.char1Exp;
						item.ladderPoint = rankRecord.ladderPoint;
						item.winCount = rankRecord.winCount;
						item.loseCount = rankRecord.loseCount;
						item.profileURL = rankRecord.profileURL;
						ManageScript.MyInformation.m_dicPvpRank.Add(rankRecord.userId, item);


					}
				}
			}
			// Any nonzero byte marks the last page; only then do the stored page number and
			// loadPvpData change.
			if(Convert.ToBoolean(isLast)){
				ManageScript.MyInformation.loadedPageEveryOnePvpRank = loadedPage;
				loadPvpData();
			}
			// Called with false on every successful reply, including pages that are not the last.
			PopupRankingInfo.refreshRankPvpEvery(false);
		}
		/// <summary>
		/// Same paged request as SendRankEveryOnePvpInfoGet, but for the Accum ranking and with its
		/// own pair of protocol ids; the reply is handled by RecvRankEveryOnePvpAccumInfoGet.
		/// </summary>
		public void SendRankEveryOnePvpAccumInfoGet( int loadedPageNumber, int requestPageNumber) 
		{

			MyDebug.Log("SendRankEveryOnePvpAccumInfoGet");
			if(connectServer == ConnectServer.LoginRankServer)
			if( !isConnect ) 
			{
				MyDebug.Log("SendRankEveryOnePvpAccumInfoGet() isConnect False");
			}

			int nOffset = 0;
			byte[] writedata = new byte[SEND_BUFFER_SIZE];
			if(connectServer == ConnectServer.LoginRankServer)
				nOffset = WritePacket(writedata, nOffset, (UInt16)PROTOCOL.C2RANK_RANK_PVP_ACCUM_INFO_GET_REQ, "dd", loadedPageNumber, requestPageNumber);
			else 
				nOffset = WritePacket(writedata, nOffset, (UInt16)PROTOCOL.C2PVP_RANK_PVP_ACCUM_INFO_GET_REQ, "dd", loadedPageNumber, requestPageNumber);
		
			DoSend( writedata, (Int16)(nOffset+1) );
		}
		/// <summary>
		/// Same parsing and merge rules as RecvRankEveryOnePvpInfoGet, but it targets
		/// m_dicPvpRankAccum, saves the page in loadedPageEveryOnePvpRankAccum and refreshes the
		/// Accum list of the ranking popup.
		/// </summary>
		public void RecvRankEveryOnePvpAccumInfoGet(byte[] packetData)
		{
			MyDebug.Log("RecvRankEveryOnePvpAccumInfoGet()");
		
			Int32 result = 0;
			object[] paramOutResult = {result};
		
			int nStart = 0;
			nStart = ReadPacket( packetData, 0, "d", ref paramOutResult );
		
			// 실패
			if( ANSWER.ANS_OK.Equals( (ANSWER)(Int32)paramOutResult[0] ) == false)
			{
				if (null != ManageScript.instance)
				{
					ManageScript.instance.disconnectReason = (ANSWER)(Int32)paramOutResult[0];
				}
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvRankEveryOnePvpAccumInfoGet Error : " + (Int32)paramOutResult[0]);
				return;
			}
		
			Int32 loadedPage = 0;
			Int32 dataCount = 0;
			Byte isLast = 0;
			object[] paramOutPageInfo = { loadedPage, dataCount, isLast };
			nStart = ReadPacket(packetData, nStart, "ddb", ref paramOutPageInfo );
			loadedPage = (Int32)paramOutPageInfo[0];
			dataCount = (Int32)paramOutPageInfo[1];
			isLast = (Byte)paramOutPageInfo[2];
		
			// A count of zero or less leaves m_dicPvpRankAccum untouched.
			if(dataCount>0){
				stInstanceRankPvp rankRecord = new stInstanceRankPvp();
				Int32 recordSize = 596;
				object[] paramOutRankRecord = {rankRecord, recordSize};
				for(int i = 0; i<dataCount; i ++)
				{
					nStart = ReadPacket(packetData, nStart, "m", ref paramOutRankRecord );
					byte[] readBytes = (byte[]) paramOutRankRecord[0];
		
					using (BinaryReader reader = new BinaryReader(new MemoryStream(readBytes, false)))
					{	
						rankRecord.userId = reader.ReadInt32();
						rankRecord.userName = System.Text.Encoding.Unicode.GetString(reader.ReadBytes (66)).Replace("\0", string.Empty);
						rankRecord.char1 = reader.ReadInt16();
						rankRecord.char1Exp = reader.ReadInt32();
						rankRecord.ladderPoint = reader.ReadInt32();
						rankRecord.winCount = reader.ReadInt32();
						rankRecord.loseCount = reader.ReadInt32();
						rankRecord.profileURL = System.Text.Encoding.Unicode.GetString(reader.ReadBytes (514)).Replace("\0", string.Empty);
					}
		
					stInstanceRankPvp item;
					// Keyed by user id, as in the non-Accum handler, so a repeated id updates its
					// entry rather than being added twice.
					if(ManageScript.MyInformation.m_dicPvpRankAccum.ContainsKey(rankRecord.userId)){	
						item = ManageScript.MyInformation.m_dicPvpRankAccum[rankRecord.userId];
						item.userId = rankRecord.userId;
						item.userName = rankRecord.userName;
						item.char1 = rankRecord.char1;
						item.char1Exp = rankRecord.char1Exp;
						item.ladderPoint = rankRecord.ladderPoint;
						item.winCount = rankRecord.winCount;
						item.loseCount = rankRecord.loseCount;
						item.profileURL = rankRecord.profileURL;
		
					}else {
						item = new stInstanceRankPvp();
						item.userId = rankRecord.userId;
						item.userName = rankRecord.userName;
						item.char1 = rankRecord.char1;
						item.char1Exp = rankRecord.char1Exp;
						item.ladderPoint = rankRecord.ladderPoint;
						item.winCount = rankRecord.winCount;
						item.loseCount = rankRecord.loseCount;
						item.profileURL = rankRecord.profileURL;
						ManageScript.MyInformation.m_dicPvpRankAccum.Add(rankRecord.userId, item);
					}
				}
			}
			
			// Only the last page records the loaded page number and runs loadPvpData.
			if(Convert.ToBoolean(isLast)){
				ManageScript.MyInformation.loadedPageEveryOnePvpRankAccum = loadedPage;
				loadPvpData();
			}
			PopupRankingInfo.refreshRankPvpEveryAccum(false);
		}

		/// <summary>
		/// Handles the server's verdict on an iOS purchase receipt. No error path here disconnects:
		/// an already-used receipt and any other error both close the IAP popup and return. On
		/// success, it updates cash, reads the product id, price, currency and a day string,
		/// reports them to statistics and analytics, and closes the popup. isUpdateCashBuyLock is
		/// set to true on all three exits.
		/// </summary>
		public void RecvIOSBillingReceiptValidation( byte[] packetData )
		{
			MyDebug.Log( "RecvIOSBillingReceiptValidation()" );

			Int32 result = 0;
			object[] paramOutResult = { result };

			int nStart = 0;
			nStart = ReadPacket( packetData, 0, "d", ref paramOutResult );

			// Checked before the ANS_OK test because this answer is not ANS_OK; it gets the same
			// popup close as other errors but no error log.
			if( ANSWER.ANS_ERR_IOS_BILLING_RECEIPT_VALIDATION_ALREADY_USED.Equals( (ANSWER)(Int32)paramOutResult[0] ) )
			{
				ManageScript.MyInformation.isUpdateCashBuyLock = true;
				
				// GetPopup may return null when no IAP popup exists, and the component may be
				// missing, so both are checked before Close.
				GameObject popupObject = PopupManager.Instance.GetPopup( PopupManager.POPUPTYPE.IAP );
				if( null != popupObject )
				{
					PopupIAP popupIAP = popupObject.GetComponent< PopupIAP >();

					if( null != popupIAP )	
					{
						popupIAP.Close();
					}
				}

				return;
			}

			else if( ANSWER.ANS_OK.Equals( (ANSWER)(Int32)paramOutResult[0] ) == false )
			{
				GameObject popupObject = PopupManager.Instance.GetPopup( PopupManager.POPUPTYPE.IAP );
				if( null != popupObject )
				{
					PopupIAP popupIAP = popupObject.GetComponent< PopupIAP >();

					if( null != popupIAP )	
					{
						popupIAP.Close();
					}
				}
				ManageScript.MyInformation.isUpdateCashBuyLock = true;

				MyDebug.Log( "RecvIOSBillingReceiptValidation Error : " + (Int32)paramOutResult[0] );
				
				return;
			}

			Int32 eventCoinBuyCountRemain = 0;
			Int32 reserved = 0;

			Int32 realCash = 0;
			Int32 eventCash = 0;
			Int32 accumCash = 0;
			Int32 monthCash = 0;
			Int64 lastCashTime = 0;

			object[] paramOutCashInfo = { eventCoinBuyCountRemain, reserved, 
				realCash, eventCash, accumCash, monthCash, lastCashTime };
			// Six Int32 values and then one Int64, matching the seven casts below.
			nStart = ReadPacket( packetData, 
			                    nStart, 
			                    "ddddddI", 
			                    ref paramOutCashInfo );
			
			eventCoinBuyCountRemain = (Int32)paramOutCashInfo[0];
			reserved = (Int32)paramOutCashInfo[1];

			realCash = (Int32)paramOutCashInfo[2];
			eventCash = (Int32)paramOutCashInfo[3];
			accumCash = (Int32)paramOutCashInfo[4];
			monthCash = (Int32)paramOutCashInfo[5];
			lastCashTime = (Int64)paramOutCashInfo[6];

			// Cash is replaced only when realCash is positive, as real plus event; for example,
			// 100 real and 20 event give 120. A zero or negative realCash leaves all three cash
			// fields as they were, whatever eventCash says.
			if( realCash > 0 )
			{
				ManageScript.MyInformation.cash = realCash + eventCash;
				ManageScript.MyInformation.realCash = realCash;
				ManageScript.MyInformation.eventCash = eventCash;
				FixedRoot.Instance.UpdateTopInfo();

				MyDebug.Log( "RecvIOSBillingReceiptValidation() MyMedal : " + ManageScript.MyInformation.cash );
			}

			
			// 애셋 캐쉬 갱신
			if( lastCashTime > 0 )
			{
				// These three are taken only when a positive last cash time is reported; otherwise
				// the old values stay.
				ManageScript.MyInformation.accumCash 	= accumCash;
				ManageScript.MyInformation.monthCash 	= monthCash;
				ManageScript.MyInformation.lastCashTime	= lastCashTime;
			}

			// 통계
			string			productId		= string.Empty;
			string			price			= String.Empty;
			string			currentcy		= String.Empty;
			string			actDay			= String.Empty;

			object[] paramOut = { productId, price, currentcy, actDay };

			// Four strings follow the cash block, in this order: product id, price as text,
			// currency code and a day string.
			nStart = ReadPacket(packetData, nStart, "ssss", ref paramOut );
			
			productId		= (string)paramOut[0];
			price			= (string)paramOut[1];
			currentcy		= (string)paramOut[2];
			actDay			= (string)paramOut[3];

			// The product id selects a design entry; an event is sent only when that entry has a
			// non-empty statistics name.
			designData.stDesignIAP scriptIAP = designData.getIAP(productId);
			
			if( scriptIAP.m_strStatisticsName.Length > 0 )
			{
				StatisticsManager.SendEventWithPrice(scriptIAP.m_strStatisticsName, currentcy, Convert.ToDouble(price), 1);
			}
			
			// Enum.Parse throws when the currency text is not an eCurrency member name, and
			// Convert.ToDecimal throws on a non-numeric price; either exception ends the handler
			// before the lock flag and the popup close below.
			AnalyticsIntegration.Instance.LogTransaction(productId, Convert.ToDecimal(price), (AnalyticsIntegration.eCurrency)System.Enum.Parse(typeof(AnalyticsIntegration.eCurrency), currentcy), strSaveReceipt, actDay);
			
			ManageScript.MyInformation.isUpdateCashBuyLock = true;
			
			GameObject iapPopupObject = PopupManager.Instance.GetPopup( PopupManager.POPUPTYPE.IAP );
			if( null != iapPopupObject )
			{
				PopupIAP iapPopup = iapPopupObject.GetComponent< PopupIAP >();
				if( null != iapPopup )	
				{
					iapPopup.Close();
				}
			}
		}

		/// <summary>
		/// The Android version of the receipt handler, with the same result rules and field layout
		/// as the iOS one. It also calls InAppfinishCompletedTransactions for an already-used
		/// receipt and after a successful read, but not for other errors.
		/// </summary>
		public void RecvAndroidBillingReceiptValidation( byte[] packetData )
		{
			MyDebug.Log( "RecvAndroidBillingReceiptValidation()" );
			
			Int32 result = 0;
			object[] paramOutResult = { result };
			
			int nStart = 0;
			nStart = ReadPacket( packetData, 0, "d", ref paramOutResult );
			
			if( ANSWER.ANS_ERR_ANDROID_BILLING_RECEIPT_VALIDATION_ALREADY_USED.Equals( (ANSWER)(Int32)paramOutResult[0] ) )
			{
				// Already-used receipts still have their pending store transactions finished
				// before the popup closes.
				AndroidManager.GetInstance().InAppfinishCompletedTransactions();
				ManageScript.MyInformation.isUpdateCashBuyLock = true;
				
				GameObject popupObject = PopupManager.Instance.GetPopup( PopupManager.POPUPTYPE.IAP );
				if( null != popupObject )
				{
					PopupIAP popupIAP = popupObject.GetComponent< PopupIAP >();
					if( null != popupIAP )	
					{
						popupIAP.Close();
					}
				}
				
				return;
			}
			
			else if( ANSWER.ANS_OK.Equals( (ANSWER)(Int32)paramOutResult[0] ) == false )
			{
				GameObject popupObject = PopupManager.Instance.GetPopup( PopupManager.POPUPTYPE.IAP );
				if( null != popupObject )
				{
					PopupIAP popupIAP = popupObject.GetComponent< PopupIAP >();
					
					if( null != popupIAP )	
					{
						popupIAP.Close();
					}
				}

				MyDebug.Log( "RecvAndroidBillingReceiptValidation Error : " + (Int32)paramOutResult[0] );
				
				ManageScript.MyInformation.isUpdateCashBuyLock = true;
				
				return;
			}
			
			Int32 eventCoinBuyCountRemain = 0;
			Int32 reserved = 0;
			
			Int32 realCash = 0;
			Int32 eventCash = 0;
			Int32 accumCash = 0;
			Int32 monthCash = 0;
			Int64 lastCashTime = 0;
			
			object[] paramOutCashInfo = { eventCoinBuyCountRemain, reserved, 
				realCash, eventCash, accumCash, monthCash, lastCashTime };
			// Same seven-value cash layout as in the iOS handler.
			nStart = ReadPacket( packetData, 
			                    nStart, 
			                    "ddddddI", 
			                    ref paramOutCashInfo );
			
			eventCoinBuyCountRemain = (Int32)paramOutCashInfo[0];
			reserved = (Int32)paramOutCashInfo[1];
			
			realCash = (Int32)paramOutCashInfo[2];
			eventCash = (Int32)paramOutCashInfo[3];
			accumCash = (Int32)paramOutCashInfo[4];
			monthCash = (Int32)paramOutCashInfo[5];
			lastCashTime = (Int64)paramOutCashInfo[6];
			
			if( realCash > 0 )
			{
				// Same rule as on iOS: the total is real plus event cash, written only when
				// realCash is positive.
				ManageScript.MyInformation.cash = realCash + eventCash;
				ManageScript.MyInformation.realCash = realCash;
				ManageScript.MyInformation.eventCash = eventCash;
				FixedRoot.Instance.UpdateTopInfo();

				MyDebug.Log( "RecvAndroidBillingReceiptValidation() MyMedal : " + ManageScript.MyInformation.cash );
			}
			
			// 애셋 캐쉬 갱신
			if( lastCashTime > 0 )
			{
				ManageScript.MyInformation.accumCash 	= accumCash;
				ManageScript.MyInformation.monthCash 	= monthCash;
				ManageScript.MyInformation.lastCashTime	= lastCashTime;
			}
			
			// 통계
			string			productId		= string.Empty;
			string			price			= String.Empty;
			string			currentcy		= String.Empty;
			string			actDay			= String.Empty;
			
			object[] paramOut = { productId, price, currentcy, actDay };
			
			// The same four strings as on iOS: product id, price, currency and day string.
			nStart = ReadPacket(packetData, nStart, "ssss", ref paramOut );
			
			productId		= (string)paramOut[0];
			price			= (string)paramOut[1];
			currentcy		= (string)paramOut[2];
			actDay			= (string)paramOut[3];
			
			// Runs right after the strings are read and before the price and currency conversions,
			// so an exception there cannot skip it.
			AndroidManager.GetInstance().InAppfinishCompletedTransactions();
			
			designData.stDesignIAP scriptIAP = designData.getIAP(productId);
			
			if( scriptIAP.m_strStatisticsName.Length > 0 )
			{
				StatisticsManager.SendEventWithPrice(scriptIAP.m_strStatisticsName, currentcy, Convert.ToDouble(price), 1);
			}
			
			AnalyticsIntegration.Instance.LogTransaction(productId, Convert.ToDecimal(price), (AnalyticsIntegration.eCurrency)System.Enum.Parse(typeof(AnalyticsIntegration.eCurrency), currentcy), strSaveReceipt, actDay);
			
			ManageScript.MyInformation.isUpdateCashBuyLock = true;
			
			GameObject iapPopupObject = PopupManager.Instance.GetPopup( PopupManager.POPUPTYPE.IAP );
			if( null != iapPopupObject )
			{
				PopupIAP iapPopup = iapPopupObject.GetComponent< PopupIAP >();
				if( null != iapPopup )	
				{
					iapPopup.Close();
				}
			}
		}

		/// <summary>
		/// A nonzero result logs an error, stores the reason and disconnects this connection; zero
		/// is compared directly rather than through ANS_OK. On success, the PVP connection is
		/// started unless the design config marks the build as standalone.
		/// </summary>
		public void RecvRankConnect(byte[] packetData)
		{
			MyDebug.Log("RecvRankConnect()2");
			MyDebug.Log(">>> [RecvRankConnect]");
			Int32 result = 0;
			object[] paramOutResult = {result};

			int nStart = 0;
			nStart = ReadPacket( packetData, 0, "d", ref paramOutResult );

			if( (Int32)paramOutResult[0] != 0  )
			{
				UnityEngine.Debug.LogError("RecvRankConnect Error : " + (Int32)paramOutResult[0]);

				if (null != ManageScript.instance)
				{
					ManageScript.instance.disconnectReason = (ANSWER)(Int32)paramOutResult[0];
				}
				networkMain.Instance.net.fnDisconnect(false);
				return;
			}

			// Only the exact string "1" means standalone; any other value goes on to the PVP
			// connection.
			if (ManageScript.getDesignGameConfig("STANDALONE_FLAG").Equals("1") == false )
			{	
				// fnConnect is called only while pvp_net reports itself not connected, using the
				// stored PVP address and port.
				if( !networkMain.Instance.pvp_net.isConnect  )
					networkMain.Instance.pvp_net.fnConnect( 	networkMain.Instance.pvp_ip,
					                                      		networkMain.Instance.pvp_port );
			}
		}
		/// <summary>
		/// Reads one structured notice after the result: index, start and end times as Int64, a run
		/// byte, an Int16 type and the text. It fills a CNotice and queues it with
		/// ShowNotification.
		/// </summary>
		public void RecvNotifyRenewal(byte[] packetData){
			int nStart = 0;
			Int32 result = 0;
			object[] paramOutResult = {result};
			
			nStart = ReadPacket( packetData, nStart, "d", ref paramOutResult );
			result = (Int32)paramOutResult[0];
			
			if( ANSWER.ANS_OK.Equals( (ANSWER)result ) == false)
			{
				if (null != ManageScript.instance)
				{
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvNotify Error : " + (Int32)paramOutResult[0]);
				return;
			}

			long index = 0;
			long startTime = 0;
			long endTime = 0;
			byte isRun = 0;
			Int16 type = 0;
			string message = string.Empty;
			
			CNotice mNotice = new CNotice();
			
			object[] paramOut = { index, startTime, endTime, isRun, type, message };
			// The format letters match the casts below: three Int64 values, one byte, one Int16
			// and one string.
			nStart = ReadPacket(packetData, nStart, "IIIbws", ref paramOut );
			
			mNotice.m_lIdx = (long)paramOut[0];
			mNotice.m_lStartTime = (long)paramOut[1];
			mNotice.m_lEndTime = (long)paramOut[2];
			// Any nonzero run byte becomes true.
			mNotice.m_bIsRun = ( 0 == (byte)paramOut[3] ) ? ( false ) : ( true );
			mNotice.m_tType = (short)paramOut[4];
			mNotice.m_strNotice = (string)paramOut[5];
			
			ShowNotification.Instance.AddNotification( mNotice );
		}
		/// <summary>
		/// The plain-text notice: after an OK result, only one string follows, and it goes to the
		/// string overload of AddNotification.
		/// </summary>
		public void RecvNotify(byte[] packetData){
			int nStart = 0;
			Int32 result = 0;
			object[] paramOutResult = {result};
			
			nStart = ReadPacket( packetData, nStart, "d", ref paramOutResult );
			result = (Int32)paramOutResult[0];
			
			if( ANSWER.ANS_OK.Equals( (ANSWER)result ) == false)
			{
				if (null != ManageScript.instance)
				{
					ManageScript.instance.disconnectReason = (ANSWER)result;
				}
				networkMain.Instance.net.fnDisconnect(false);
				MyDebug.Log("RecvNotify Error : " + (Int32)paramOutResult[0]);
				return;
			}
			
			string notice = string.Empty;
			
			object[] paramOut = { notice };
			nStart = ReadPacket(packetData, nStart, "s", ref paramOut );
			
			notice = (string)paramOut[0];
			ShowNotification.Instance.AddNotification( notice );
		}

	}

}
