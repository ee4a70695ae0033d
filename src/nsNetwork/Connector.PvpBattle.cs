/*
 * Handles the server's PvP battle replies on the Connector. Each Recv method first reads an int
 * answer code with ReadPacket. If that code is a failure, the method stores it as
 * ManageScript.instance.disconnectReason, disconnects, logs and returns. RecvPvpMatch loads
 * opponent and board data into ManageScript.MyInformation, then either starts play or plays the
 * finish effect for the round just reported. RecvPvpReady, RecvPvpSet and RecvPvpGo form a
 * handshake: each ack sets flags on MakeGame.instance, and the first two send the next request
 * (SendPvpSet, then SendPvpGo). RecvPvpGame applies live HP, progress and skill state to the
 * battle UI, and RecvPvpEnd applies ladder, gold, rank, gifts and rewards before playing the win
 * or lose finish.
 */
using UnityEngine;
using nsNetwork;

namespace nsNetwork
{
	public partial class Connector
	{
		//----------------------------------------------
		// 이벤트 처리 함수들
		//----------------------------------------------
		public void RecvPvpMatch(byte[] packetData)
		{
            // The answer slot is boxed as an int so that the "d" code can fill it and the (int)
            // casts below can unbox it.
            int answer = 0;
            object[] objects = { answer };
            int nullCheck = 0;
            // ReadPacket returns the read offset in nullCheck. Every later ReadPacket call in the
            // method passes that offset back in, so each block continues where the previous one
            // stopped. Blocks must therefore be read in packet order.
            nullCheck = ReadPacket(packetData, nullCheck, "d", ref objects);

            // Any nonzero answer is a match failure. In that case none of the match fields that
            // follow are read.
            if ( ((int)objects[0]) != 0)
            {
                if (null != ManageScript.instance)
                {
                    // The reason is recorded before fnDisconnect is called, and only when the
                    // ManageScript singleton exists.
                    ManageScript.instance.disconnectReason = (ANSWER)((int)objects[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);
                Debug.LogError("RecvPvpMatch Error : " + ((int)objects[0]));

                // 상대찾기 실패 시 버튼 활성
                GameObject obj_party = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Party);
                // The Party popup may not be open. Its buttons are re-enabled only when GetPopup
                // returns an object.
                if (obj_party != null)
                {
                    PopupParty script = obj_party.GetComponent<PopupParty>();
                    script.EnableButton(true);
                }

                return;
            }

            // The old win count is captured before pvpWinCount is overwritten below. Comparing the
            // two tells whether this packet raised the win count. For example, a stored 1 and a
            // received 2 mean the reported round was won.
            int prevWinCount = ManageScript.MyInformation.pvpWinCount;
            int otherUserId = 0;
            short otherCharID = 0;
            short otherCharLevel = 0;
            short otherSkillLevel = 0;
            short otherHp = 0;
            short otherCharID1 = 0;
            short otherSkillLevel1 = 0;
            short otherCharID2 = 0;
            short otherSkillLevel2 = 0;
            short otherCharID3 = 0;
            short otherSkillLevel3 = 0;
            byte myPuzzleSizeX = 0;
            byte myPuzzleSizeY = 0;
            short myTotalCrashCount = 0;
            short otherTotalCrashCount = 0;
            byte winCount = 0;
            byte playCount = 0;
            string otherUserName = string.Empty;

            object[] matchInfoFields = { otherUserId, otherCharID, otherCharLevel, otherSkillLevel,  otherHp, otherTotalCrashCount,
                                 myPuzzleSizeX, myPuzzleSizeY, myTotalCrashCount, playCount, winCount,
                                 otherCharID1, otherSkillLevel1,
                                 otherCharID2, otherSkillLevel2,
                                 otherCharID3, otherSkillLevel3,
                                 otherUserName };

            // The format string must match matchInfoFields in count and order: "d" reads an int, "w" a
            // short, "b" a byte, "s" a string. Each array slot's initial type must match its code,
            // because the casts below unbox exactly that type.
            nullCheck = ReadPacket(packetData, nullCheck, "dwwwwwbbwbbwwwwwws", ref matchInfoFields);

            // paramIndex starts at 0 with post-increment, so the reads take slots 0 to 17 in array
            // order. Note that playCount comes before winCount, following the array and format
            // string rather than the declaration order above.
            int paramIndex = 0;
            otherUserId = (int)matchInfoFields[paramIndex++];
            otherCharID = (short)matchInfoFields[paramIndex++];
            otherCharLevel = (short)matchInfoFields[paramIndex++];
            otherSkillLevel = (short)matchInfoFields[paramIndex++];
            otherHp = (short)matchInfoFields[paramIndex++];
            otherTotalCrashCount = (short)matchInfoFields[paramIndex++];
            myPuzzleSizeX = (byte)matchInfoFields[paramIndex++];
            myPuzzleSizeY = (byte)matchInfoFields[paramIndex++];
            myTotalCrashCount = (short)matchInfoFields[paramIndex++];
            playCount = (byte)matchInfoFields[paramIndex++];
            winCount = (byte)matchInfoFields[paramIndex++];
            otherCharID1 = (short)matchInfoFields[paramIndex++];
            otherSkillLevel1 = (short)matchInfoFields[paramIndex++];
            otherCharID2 = (short)matchInfoFields[paramIndex++];
            otherSkillLevel2 = (short)matchInfoFields[paramIndex++];
            otherCharID3 = (short)matchInfoFields[paramIndex++];
            otherSkillLevel3 = (short)matchInfoFields[paramIndex++];
            otherUserName = (string)matchInfoFields[paramIndex++];

            // Setting typeStage to multi matters later: RecvPvpEnd checks typeStage == multi to
            // choose between the battle finish animation and the standalone reward effect.
            ManageScript.MyInformation.typeStage = eStageType.multi;
            ManageScript.MyInformation.PvpOtherEnemyUserId = otherUserId;
            // The chained assignment stores the same opponent character ID in both curOtherId and
            // tPvpOtherCharacter.
            ManageScript.MyInformation.curOtherId = ManageScript.MyInformation.tPvpOtherCharacter = otherCharID;
            // Level and skill level arrive as shorts but are stored as bytes. The cast keeps only
            // the low 8 bits, so 300 would become 44.
            ManageScript.MyInformation.curOtherLevel = (byte)otherCharLevel;
            ManageScript.MyInformation.curOtherSkillLevel = (byte)otherSkillLevel;
            // curOtherHp and maxOtherHp both start at the received HP. maxOtherHp stays fixed as
            // the denominator of the opponent HP ratio in RecvPvpGame.
            ManageScript.MyInformation.curOtherHp = ManageScript.MyInformation.maxOtherHp = otherHp;
            ManageScript.MyInformation.byPuzzleSizeX = myPuzzleSizeX;
            ManageScript.MyInformation.byPuzzleSizeY = myPuzzleSizeY;
            // Both crash totals are kept as the denominators for the progress bars that
            // RecvPvpGame updates.
            ManageScript.MyInformation.tTotalCrashCount = myTotalCrashCount;
            ManageScript.MyInformation.tOtherTotalCrashCount = otherTotalCrashCount;
            ManageScript.MyInformation.strPvpOtherName = otherUserName;
            // Both dot timers are cleared to 0 for the new match data.
            ManageScript.MyInformation.llDotDamageTime = 0;
            ManageScript.MyInformation.llDotHpTime = 0;

            // pvpWinCount and pvpPlayCount now hold the server values. prevWinCount still holds
            // the old count for the comparison below.
            ManageScript.MyInformation.pvpWinCount = winCount;
            ManageScript.MyInformation.pvpPlayCount = playCount;

            // Any top popup is destroyed, and the reference is cleared so later null checks see
            // that none is open.
            if (null != ManageScript.instance.TopPopUpObject)
            {
                GameObject.Destroy(ManageScript.instance.TopPopUpObject);
                ManageScript.instance.TopPopUpObject = null;
            }
            ManageScript.MyInformation.isGameEnd = false;

            // A playCount of zero means no round has been played yet. In that case the three extra
            // opponent character and skill pairs are stored and play starts. Otherwise the packet
            // reports the round just finished.
            if (playCount < 1)
            {
                ManageScript.MyInformation.tOtherCharId1 = otherCharID1;
                ManageScript.MyInformation.tOtherSkillLevel1 = otherSkillLevel1;
                ManageScript.MyInformation.tOtherCharId2 = otherCharID2;
                ManageScript.MyInformation.tOtherSkillLevel2 = otherSkillLevel2;
                ManageScript.MyInformation.tOtherCharId3 = otherCharID3;
                ManageScript.MyInformation.tOtherSkillLevel3 = otherSkillLevel3;

                // When the Party popup is open, play starts through its start effect. Otherwise
                // ManageScript.GameStart is called directly.
                GameObject popup = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Party);
                if (popup != null)
                {
                    PopupParty script = popup.GetComponent<PopupParty>();
                    script.AddGameStartEffect();
                }
                else
                {
                    ManageScript.GameStart();
                }

                // The playPvp statistics event is sent only when play actually starts, not when a
                // finished round is reported.
                StatisticsManager.SendEvent("playPvp", 1);
            }
            else
            {
                // The index uses the pvpPlayCount just stored, so playCount 1 writes pvpResult[0]
                // and playCount 2 writes pvpResult[1]. The entry becomes 1 when the win count
                // changed and 0 when it did not.
                ManageScript.MyInformation.pvpResult[ManageScript.MyInformation.pvpPlayCount - 1] = (byte)((winCount != prevWinCount) ? 1 : 0);

                // When the win count rose, our own action finishes and the callback drives the
                // opponent's HP with the negated current opponent HP. The other side's action is
                // hidden and the background plays out.
                if (winCount != prevWinCount)
                {
                    object[] args = { -ManageScript.MyInformation.curOtherHp };
                    ManageScene.m_Instance.m_MakeGame.sfxBattle.finish
                        (
                            ManageSFXBattle.SFXtype.sfx_own_action,
                            new ManageSFXBattle.updateOtherHPCallBack(MakeGame.instance.updateOtherHP),
                            args
                        );

                    ManageScene.m_Instance.m_MakeGame.sfxBattle.hide(ManageSFXBattle.SFXtype.sfx_other_action);
                    ManageScene.m_Instance.m_MakeGame.sfxBattle.backGroundOut(ManageSFXBattle.SFXtype.sfx_background_out);
                }
                else
                {
                    // When the count did not rise, the same sequence is mirrored: the opponent's
                    // action finishes, updateMyHP receives our negated HP, and our own action is
                    // hidden. Both branches use the updateOtherHPCallBack delegate type.
                    object[] args = { -ManageScript.MyInformation.curHp };
                    ManageScene.m_Instance.m_MakeGame.sfxBattle.finish
                        (
                            ManageSFXBattle.SFXtype.sfx_other_action,
                            new ManageSFXBattle.updateOtherHPCallBack(MakeGame.instance.updateMyHP),
                            args
                        );

                    ManageScene.m_Instance.m_MakeGame.sfxBattle.hide(ManageSFXBattle.SFXtype.sfx_own_action);
                    ManageScene.m_Instance.m_MakeGame.sfxBattle.backGroundOut(ManageSFXBattle.SFXtype.sfx_background_out);
                }

                // Puzzle effects are cleared only when a MakePuzzle instance exists.
                if (null != MakePuzzle.instance)
                    MakePuzzle.instance.clearSFX();
            }
		}
		/// <summary>
		/// Ack for the ready request. On success it marks isReadyAck and sends SendPvpSet once.
		/// When MakeGame.instance is null, no flags are checked and the send always happens.
		/// </summary>
		public void RecvPvpReady(byte[] packetData)
		{
            int answer = 0;
            object[] objects = { answer };
            int nullCheck = 0;
			nullCheck = ReadPacket(packetData, nullCheck, "d",ref objects);
            answer = (int)objects[0];

			// ANSWER.ANS_OK.Equals compares enum values, so every answer other than ANS_OK takes
			// the failure path.
			if( !ANSWER.ANS_OK.Equals((ANSWER)answer) )
			{
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)objects[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);

                Debug.LogError("RecvPvpReady Error : " + ((int)objects[0]));
				return;
			}

            // GO 처리가 ACK보다 먼저 오는 경우(왕복속도가 짧을 때 네크워크 지연에 의한 경우) 확인용
            if (null != MakeGame.instance)
            {
                MakeGame.instance.isReadyAck = true;
                // If isSet is already true, the method returns without sending. Otherwise it sets
                // isSet first, so any later call for the same step returns early and SendPvpSet
                // goes out at most once while MakeGame.instance persists.
                if (MakeGame.instance.isSet)
                {
                    return;
                }
                else
                {
                    MakeGame.instance.isSet = true;
                }               
            }
            MyDebug.Log("RecvPvpReady Success");

			// Sending the set request is the next step of the handshake; its reply arrives in
			// RecvPvpSet.
			SendPvpSet();
		}
		/// <summary>
		/// Ack for the set request. It follows the same pattern as RecvPvpReady, using isSetAck and
		/// the isGo guard, and sends SendPvpGo at most once.
		/// </summary>
		public void RecvPvpSet(byte[] packetData)
		{
            int answer = 0;
            object[] objects = { answer };
            int nullCheck = 0;
			nullCheck = ReadPacket(packetData, nullCheck, "d",ref objects);
            answer = (int)objects[0];

			if( !ANSWER.ANS_OK.Equals((ANSWER)answer) )
			{
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)objects[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);

                Debug.LogError("RecvPvpSet Error : " + ((int)objects[0]));
				return;
			}

            if (null != MakeGame.instance)
            {
                MakeGame.instance.isSetAck = true;
                // If isGo is already true, the go request has been marked as sent, so the method
                // returns without sending it again.
                if (MakeGame.instance.isGo)
                {
                    return;
                }
                else
                {
                    MakeGame.instance.isGo = true;
                }
            }

            MyDebug.Log("RecvPvpSet Success");

			// The reply to this go request arrives in RecvPvpGo, which ends the handshake.
			SendPvpGo();
		}
		/// <summary>
		/// Final ack of the handshake. No further request is sent; it only resets game state flags.
		/// </summary>
		public void RecvPvpGo(byte[] packetData)
		{
            int answer = 0;
            object[] objects = { answer };
            int nullCheck = 0;
			nullCheck = ReadPacket(packetData, nullCheck, "d",ref objects);
            answer = (int)objects[0];

			if( !ANSWER.ANS_OK.Equals((ANSWER)answer) )
			{
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)objects[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);

                Debug.LogError("RecvPvpGo Error : " + ((int)objects[0]));
				return;
			}
            // isGameEnd is cleared on every successful go ack, even when MakeGame.instance is
            // null.
            ManageScript.MyInformation.isGameEnd = false;
            if (null != MakeGame.instance)
            {
                // isGoAck is marked and isStart is cleared on the live MakeGame instance.
                MakeGame.instance.isGoAck = true;
                MakeGame.instance.isStart = false;
            }

            MyDebug.Log("RecvPvpGo Success");
		}
		/// <summary>
		/// Live battle update. It overwrites both HP values, shows floating damage numbers for any
		/// drop, and refreshes HP bars, progress bars and skill effects.
		/// </summary>
		public void RecvPvpGame(byte[] packetData)
		{
            int answer = 0;
            object[] objects = { answer };
            int nullCheck = 0;
            nullCheck = ReadPacket(packetData, nullCheck, "d", ref objects);

            if ( ((int)objects[0]) !=  0) 
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)objects[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);

                Debug.LogError("RecvPvpGame Error : " + ((int)objects[0]));
                return;
            }

            // The HP bar's fill amount is read before any update, so the hit check below compares
            // the bar as it was shown with the new HP.
            float prev_myHpRate = ManageScene.m_Instance.m_MakeGame.nguiSpriteMyHP.fillAmount;

            int myGold = 0;
            int myScore = 0;
            short otherExtra = 0;
            short otherHp = 0;
            short otherTotalCrashCount = 0;
            short myExtra = 0;
            short myHp = 0;
            short myTotalCrashCount = 0;
            short mySkillID = 0;
            short otherSkillID = 0;
            // The array holds two ints and eight shorts, matching the "ddwwwwwwww" format. The
            // opponent's four shorts come before our own four.
            object[] gameStateFields = { myGold, myScore,
                                 otherExtra, otherHp, otherTotalCrashCount, otherSkillID,
                                 myExtra, myHp, myTotalCrashCount, mySkillID };

            nullCheck = ReadPacket(packetData, nullCheck, "ddwwwwwwww", ref gameStateFields);

            // paramIndex starts at -1 with pre-increment, so the reads take slots 0 to 9.
            int paramIndex = -1;
            myGold = (int)gameStateFields[++paramIndex];
            myScore = (int)gameStateFields[++paramIndex];
            otherExtra = (short)gameStateFields[++paramIndex];
            otherHp = (short)gameStateFields[++paramIndex];
            otherTotalCrashCount = (short)gameStateFields[++paramIndex];
            otherSkillID = (short)gameStateFields[++paramIndex];
            myExtra = (short)gameStateFields[++paramIndex];
            myHp = (short)gameStateFields[++paramIndex];
            myTotalCrashCount = (short)gameStateFields[++paramIndex];
            mySkillID = (short)gameStateFields[++paramIndex];


            // The old HP values are kept so that a drop can be detected and shown. For example, an
            // old HP of 120 and a new HP of 95 produce the label "-25".
            int prev_myHp = ManageScript.MyInformation.curHp;
            ManageScript.MyInformation.curHp = myHp;

            int prev_otherHp = ManageScript.MyInformation.curOtherHp;
            ManageScript.MyInformation.curOtherHp = otherHp;

            GameObject obj = null;
            // Our damage prefab is spawned under the scene's parent object at a fixed local
            // position, and its label shows the negative difference.
            if (prev_myHp > myHp)
            {
                // 데미지 이펙트 연출(나의 데미지 연출)
                obj = NGUITools.AddChild(ManageScene.m_Instance.m_ParentObject, AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_Damage_My") as GameObject) as GameObject;
                obj.transform.localPosition = new Vector3(-179f, 434f, 0f);
                UILabel text = obj.GetComponentInChildren<UILabel>();
                if (null != text)
                {
                    text.text = string.Format("{0}", myHp - prev_myHp);
                }
            }

            // The opponent's damage prefab uses its own position on the other side. Its label
            // shows the opponent's HP difference.
            if (prev_otherHp > otherHp)
            {
                // 데미지 이펙트 연출(상대의 데미지 연출)
                obj = NGUITools.AddChild(ManageScene.m_Instance.m_ParentObject, AssetBundleManager.Instance.GetAssetBundle("prefab/", "Prefab_Damage_Other") as GameObject) as GameObject;
                obj.transform.localPosition = new Vector3(191f, 434f, 0f);
                UILabel text = obj.GetComponentInChildren<UILabel>();
                if (null != text)
                {
                    text.text = string.Format("{0}", otherHp - prev_otherHp);
                }
            }

            // obj holds the last prefab spawned. When both sides took damage in one packet, only
            // the opponent's prefab receives the AnimationSequence.
            if (null != obj)
            {
                AnimationSequence ani = obj.AddComponent<AnimationSequence>();
                ani.PlaySequence("DamageAni");
            }

            if (null != MakeGame.instance)
            {
                // Both values are compared on a 0 to 1000 integer scale. For example, a fill of
                // 0.75 gives 750, and myHp 60 of maxHp 100 gives 600; since 750 > 600, the blood,
                // hit and attack effects play. Flooring removes tiny float differences.
                int prevHp = Mathf.FloorToInt(prev_myHpRate * 1000f);
                int currHp = Mathf.FloorToInt(((float)myHp / (float)ManageScript.MyInformation.maxHp) * 1000f);

                if (prevHp > currHp)
                {
                    ManageScene.m_Instance.m_MakeGame.sfxBattle.blood();
                    ManageScene.m_Instance.m_MakeGame.sfxBattle.setSFX(ManageSFXBattle.SFXtype.sfx_own_hit);
                    ManageScene.m_Instance.m_MakeGame.sfxBattle.attackMove(ManageSFXBattle.SFXtype.sfx_other_action, null, null);
                }

                // The bars receive plain ratios: current HP over the maximum, and crash count over
                // the totals stored in RecvPvpMatch.
                MakeGame.instance.updateMyHP((float)myHp / (float)ManageScript.MyInformation.maxHp);
                MakeGame.instance.updateOtherHP((float)otherHp / (float)ManageScript.MyInformation.maxOtherHp);

                MakeGame.instance.updateMyProgress((float)myTotalCrashCount / (float)ManageScript.MyInformation.tTotalCrashCount);
                MakeGame.instance.updateOtherProgress((float)otherTotalCrashCount / (float)ManageScript.MyInformation.tOtherTotalCrashCount);

                // Only the first matching skill ID in this chain triggers an effect. Our 17 takes
                // priority over the opponent's 17, which comes before either 16. Our 17 calls
                // SkillShieldEffect(false); the opponent's 17 calls it with true.
                if (mySkillID == 17)
                {
                    ManageScene.m_Instance.m_MakeGame.SkillShieldEffect(false);
                }
                else if (otherSkillID == 17)
                {
                    ManageScene.m_Instance.m_MakeGame.SkillShieldEffect(true);
                }
                else if (mySkillID == 16)     // skill_critical_time 타격 감 강화 시간
                {
                    ManageScene.m_Instance.m_MakeGame.SkillCriticalEffect(true);
                }
                else if (otherSkillID == 16)     // skill_critical_time 타격 감 강화 시간
                {
                    ManageScene.m_Instance.m_MakeGame.SkillCriticalEffect(false);
                }
            }
		}

		/// <summary>
		/// Ends the PvP match. It takes one of three paths: a special answer code that builds the
		/// rewards from the local round results only, a failure path that disconnects, or the
		/// normal path that reads ladder, rank, gift and reward blocks.
		/// </summary>
		public void RecvPvpEnd(byte[] packetData)
		{
            MyDebug.Log("G2C_R_PVP_END");

            // objIgnore is destroyed and cleared before the answer is read, so this happens on
            // every path.
            if (null != ManageSFXBattle.objIgnore)
            {
                GameObject.Destroy(ManageSFXBattle.objIgnore);
                ManageSFXBattle.objIgnore = null;
            }

            int answer = 0;
            object[] objects = { answer };
            int nullCheck = 0;
            nullCheck = ReadPacket(packetData, nullCheck, "d", ref objects);

            ManageSFXOnce sfx = null;
            bool bForceWin = false;

            // This answer code skips all further packet reading. The result popup is built only
            // from the locally stored pvpResult entries, with no gold, ladder or rank changes.
            if ((int)objects[0] == 808)
            {
                if (null != MakeGame.instance)
                {
                    // All three handshake ack flags are forced true as the match ends.
                    MakeGame.instance.isReadyAck = true;
                    MakeGame.instance.isSetAck = true;
                    MakeGame.instance.isGoAck = true;
                }

                sfx = null;

                // The character reward receives the three round results, a grade change of 0, no
                // random gift and grade 1.
                ManageScript.instance.scriptMakePopUpRewardRenewal.setCharacterReward(ManageScript.MyInformation.pvpResult[0],
                    ManageScript.MyInformation.pvpResult[1],
                    ManageScript.MyInformation.pvpResult[2],
                    0,
                    false,
                    1);

                // 3판 중 2판 이상 이겼는지 여부
                byte checkWinCount = 0;
                // Entries equal to 2 are counted; more than one sets bForceWin. Otherwise entries
                // equal to 1 are counted, and two or more also set it. For example, {2,2,0} and
                // {1,1,0} give true, while {2,1,0} gives false.
                if (ManageScript.MyInformation.pvpResult[0] == 2)
                    checkWinCount++;
                if (ManageScript.MyInformation.pvpResult[1] == 2)
                    checkWinCount++;
                if (ManageScript.MyInformation.pvpResult[2] == 2)
                    checkWinCount++;
                if (checkWinCount > 1)
                {
                    bForceWin = true;
                }
                else
                {
                    byte checkLoseCount = 0;
                    if (ManageScript.MyInformation.pvpResult[0] == 1)
                        checkLoseCount++;
                    if (ManageScript.MyInformation.pvpResult[1] == 1)
                        checkLoseCount++;
                    if (ManageScript.MyInformation.pvpResult[2] == 1)
                        checkLoseCount++;
                    bForceWin = checkLoseCount >= 2;
                }

                if (bForceWin)
                {
                    ManageScript.MyInformation.isForceWin = true;
                    // The multi reward receives zero gold, ladder and score. It uses the stored
                    // rank and accumulated ladder, empty neighbour names, and true for the final
                    // flag.
                    ManageScript.instance.scriptMakePopUpRewardRenewal.setMultiReward(0, 0, 0,
                        ManageScript.MyInformation.MyPvpRank,
                        string.Empty,
                        0,
                        string.Empty,
                        ManageScript.MyInformation.LadderPointAccum,
                        ManageScript.MyInformation.winCount,
                        ManageScript.MyInformation.loseCount,
                        0,
                        0,
                        true);

                    // In a multi stage the battle finish animation plays. Otherwise a one-shot
                    // reward effect is created, with PopUpRewardRenewalAction hooked to its
                    // victory or defeat callback.
                    if (ManageScript.MyInformation.typeStage == eStageType.multi)
                    {
                        object[] args = { -ManageScript.MyInformation.curOtherHp };
                        ManageScene.m_Instance.m_MakeGame.sfxBattle.finish
                            (
                            ManageSFXBattle.SFXtype.sfx_own_action,
                            new ManageSFXBattle.updateOtherHPCallBack(MakeGame.instance.updateOtherHP),
                            args
                            );

                        ManageScene.m_Instance.m_MakeGame.sfxBattle.hide(ManageSFXBattle.SFXtype.sfx_other_action);
                        ManageScene.m_Instance.m_MakeGame.sfxBattle.backGroundOut(ManageSFXBattle.SFXtype.sfx_background_out);
                    }
                    else
                    {
                        sfx = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_reward_win);
                        sfx.sfxPvpRewardResultVictoryFunc += new ManageSFXOnce.pvpRewardVictoryMethod(ManageScript.instance.PopUpRewardRenewalAction);
                    }
                }
                else
                {
                    ManageScript.instance.scriptMakePopUpRewardRenewal.setMultiReward(0, 0, 0,
                        ManageScript.MyInformation.MyPvpRank,
                        string.Empty,
                        0,
                        string.Empty,
                        ManageScript.MyInformation.LadderPointAccum,
                        ManageScript.MyInformation.winCount,
                        ManageScript.MyInformation.loseCount,
                        0,
                        0,
                        true);

                    if (ManageScript.MyInformation.typeStage == eStageType.multi)
                    {
                        object[] args = { -ManageScript.MyInformation.curHp };
                        ManageScene.m_Instance.m_MakeGame.sfxBattle.finish
                            (
                            ManageSFXBattle.SFXtype.sfx_other_action,
                            new ManageSFXBattle.updateOtherHPCallBack(MakeGame.instance.updateMyHP),
                            args
                            );

                        ManageScene.m_Instance.m_MakeGame.sfxBattle.hide(ManageSFXBattle.SFXtype.sfx_own_action);
                        ManageScene.m_Instance.m_MakeGame.sfxBattle.backGroundOut(ManageSFXBattle.SFXtype.sfx_background_out);
                    }
                    else
                    {
                        sfx = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_reward_lose);
                        sfx.sfxPvpRewardResultDefeatFunc += new ManageSFXOnce.pvpRewardDefeatMethod(ManageScript.instance.PopUpRewardRenewalAction);
                    }

                }

                // resetStage(true) runs after the popup has already been given the MyInformation
                // values it needs.
                ManageScript.MyInformation.resetStage(true);

                // Input is shut off: the touch object is disabled, the Stop popup is closed and
                // any touch-limit form is destroyed. The normal path repeats these steps at its
                // end.
                if (null != MakeGame.TouchObject)
                {
                    MakeGame.TouchObject.SetActive(false);
                }
                PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.Stop);

                if (null != MakeGame.instance && null != MakeGame.instance.formTouchLimit)
                    GameObject.Destroy(MakeGame.instance.formTouchLimit.gameObject);

                return;
            }
            else if (((int)objects[0]) != 0)
            {
                // Any other nonzero answer disconnects, and no further data is read.
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)objects[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);

                Debug.LogError("RecvPvpEnd Error : " + ((int)objects[0]));
                return;
            }

            int prev_myLadder = 0;
            int prev_myGold = 0;
            int myLadder = 0;
            int myWinCount = 0;
            int myWinConsecutivelyCount = 0;
            int myLoseCount = 0;
            int myLoseConsecutivelyCount = 0;
            int myGold = 0;
            int myRank = 0;
            int myRankUserCount = 0;
            // The first block holds eight ints, in the order ladder, win, win streak, lose, lose
            // streak, gold, rank and ranked user count.
            object[] ladderFields = { myLadder,
                                 myWinCount, myWinConsecutivelyCount, myLoseCount, myLoseConsecutivelyCount, myGold, myRank, myRankUserCount };

            nullCheck = ReadPacket(packetData, nullCheck, "dddddddd", ref ladderFields);

            // 이전 레더점수
            prev_myLadder = ManageScript.MyInformation.LadderPoint;
            // Ladder points are overwritten, and the signed change is kept. For example, 1200
            // becoming 1185 gives -15, and that sign later decides the result path.
            ManageScript.MyInformation.LadderPoint = (int)ladderFields[0];
            // 증감(+ or -)
            int gainedLadder = ManageScript.MyInformation.LadderPoint - prev_myLadder;
            ManageScript.MyInformation.winCount = (int)ladderFields[1];
            myWinConsecutivelyCount = (int)ladderFields[2];
            ManageScript.MyInformation.winCountConsecutively = myWinConsecutivelyCount;
            ManageScript.MyInformation.loseCount = (int)ladderFields[3];
            myLoseConsecutivelyCount = (int)ladderFields[4];
            ManageScript.MyInformation.loseCountConsecutively = myLoseConsecutivelyCount;

            // 이전 골드
            prev_myGold = ManageScript.MyInformation.money;
            ManageScript.MyInformation.money = (int)ladderFields[5];
            myRank = (int)ladderFields[6];
            myRankUserCount = (int)ladderFields[7];
            // Rank fields change only when both values are positive. The percent is rank over the
            // user count times 100; for example, rank 25 of 500 gives 5.
            if (0 < myRank && 0 < myRankUserCount)
            {
                ManageScript.MyInformation.MyPvpRank = myRank;
                ManageScript.MyInformation.MyPvpRankUserCount = myRankUserCount;
                ManageScript.MyInformation.MyPvpRankPercent = System.Convert.ToSingle(myRank) / System.Convert.ToSingle(myRankUserCount) * 100f;
            }

            // 증감(+ or -)
            int gainedGold = ManageScript.MyInformation.money - prev_myGold;
            // The current score is truncated to an int for the reward popup.
            int getScore = (int)ManageScript.MyInformation.score;

            int accumLadderChange = 0;
            int accum_winCount = 0;
            int accum_winConsecutivelyCount = 0;
            int accum_loseCount = 0;
            int accum_loseConsecutivelyCount = 0;
            int accum_rank = 0;
            int accum_rankUserCount = 0;
            int accum_pvpEventPoint = 0;

            // The second block holds eight more ints for the accumulated ladder data, read from
            // the offset where the first block ended.
            object[] accumLadderFields = { accumLadderChange,
                                accum_winCount, accum_winConsecutivelyCount, accum_loseCount, accum_loseConsecutivelyCount,
                                accum_rank, accum_rankUserCount,
                                accum_pvpEventPoint};

            nullCheck = ReadPacket(packetData, nullCheck, "dddddddd", ref accumLadderFields);

            // The grade is computed from the accumulated ladder before and after the update.
            // gradeCheck becomes 1 for a rise, -1 for a fall and 0 when the grade is unchanged.
            int prev_myLadderAccum = ManageScript.MyInformation.LadderPointAccum;
            ManageScript.MyInformation.LadderPointAccum = (int)accumLadderFields[0];
            short prevGrade = ManageScript.MyInformation.getPvpGrade(prev_myLadderAccum);
            short nextGrade = ManageScript.MyInformation.getPvpGrade(ManageScript.MyInformation.LadderPointAccum);
            short gradeCheck = 0;
            if (prevGrade < nextGrade)
            {
                gradeCheck = 1;
            }
            else if (prevGrade > nextGrade)
            {
                gradeCheck = -1;
            }
            ManageScript.MyInformation.winCountAccum = (int)accumLadderFields[1];
            accum_winConsecutivelyCount = (int)accumLadderFields[2];
            ManageScript.MyInformation.winCountConsecutivelyAccum = accum_winConsecutivelyCount;
            ManageScript.MyInformation.loseCountAccum = (int)accumLadderFields[3];
            accum_loseConsecutivelyCount = (int)accumLadderFields[4];
            ManageScript.MyInformation.loseCountConsecutivelyAccum = accum_loseConsecutivelyCount;
            accum_rank = (int)accumLadderFields[5];
            accum_rankUserCount = (int)accumLadderFields[6];
            // The PvP event point comes straight from the last int of the accumulated block.
            ManageScript.MyInformation._eventManager._eventPvpInfo.PvpEventPoint = (int)accumLadderFields[7];
            // As above, the accumulated rank and percent are updated only when both values are
            // positive.
            if (0 < accum_rank && 0 < accum_rankUserCount)
            {
                ManageScript.MyInformation.MyPvpRankAccum = accum_rank;
                ManageScript.MyInformation.MyPvpRankUserCountAccum = accum_rankUserCount;
                ManageScript.MyInformation.MyPvpRankPercentAccum = System.Convert.ToSingle(accum_rank) / System.Convert.ToSingle(accum_rankUserCount) * 100f;
            }

            // A byte count comes next. When it is nonzero, exactly one gift record is read,
            // whatever the count.
            byte randCount = 0;
            object[] randCountFields = { randCount };
            nullCheck = ReadPacket(packetData, nullCheck, "b", ref randCountFields);
            randCount = (byte)randCountFields[0];

            if (0 != randCount)
            {
                long gift_idx = 0;
                int gift_userId = 0;
                short gift_type = 0;
                short gift_itemId = 0;
                int gift_itemCount = 0;
                long gift_time = 0;
                object[] giftFields = { gift_idx, gift_userId, gift_type, gift_itemId, gift_itemCount, gift_time};

                // The "I" code fills the long slots, matching the (long) casts below.
                nullCheck = ReadPacket(packetData, nullCheck, "IdwwdI", ref giftFields);

                gift_idx = (long)giftFields[0];
                gift_userId = (int)giftFields[1];
                gift_type = (short)giftFields[2];
                gift_itemId = (short)giftFields[3];
                gift_itemCount = (int)giftFields[4];
                gift_time = (long)giftFields[5];

                // The gift is stored only when its index is positive. Dictionary.Add throws if the
                // index is already a key.
                if (0 < gift_idx)
                {
                    MyStorage.stGiftStorage gift = new MyStorage.stGiftStorage();
                    gift.idx = gift_idx;
                    gift.userId = gift_userId;
                    gift.type = gift_type;
                    gift.itemId = gift_itemId;
                    gift.itemCount = gift_itemCount;
                    gift.eventTime = gift_time;
                    ManageScript.MyInformation.m_dicGiftStorage.Add(gift.idx, gift);

                    if (null != ManageScript.instance.scriptMakePopUpStorage)
                    {
                        // The new entry's view position is the dictionary count minus one, which
                        // is the slot just added.
                        ManageScript.instance.scriptMakePopUpStorage.AddInGiftView(gift, ManageScript.MyInformation.m_dicGiftStorage.Count - 1);
                        ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount(-1);
                    }
                }
            }

            // 스탯 저장 보상 팝업 설정 시작
            if (0 < gradeCheck)
            {
                if (nextGrade == 2)
                {
                    StatisticsManager.SendEvent("userGradeUp_D1", 1);
                }
                else if (nextGrade == 3)
                {
                    StatisticsManager.SendEvent("userGradeUp_C2", 1);
                }
                else if (nextGrade == 4)
                {
                    StatisticsManager.SendEvent("userGradeUp_C1", 1);
                }
                else if (nextGrade == 5)
                {
                    StatisticsManager.SendEvent("userGradeUp_B2", 1);
                }
                else if (nextGrade == 6)
                {
                    StatisticsManager.SendEvent("userGradeUp_B1", 1);
                }
                else if (nextGrade == 7)
                {
                    StatisticsManager.SendEvent("userGradeUp_A2", 1);
                }
                else if (nextGrade == 8)
                {
                    StatisticsManager.SendEvent("userGradeUp_A1", 1);
                }
                else if (nextGrade == 9)
                {
                    StatisticsManager.SendEvent("userGradeUp_S", 1);
                }
                else if (nextGrade == 10)
                {
                    StatisticsManager.SendEvent("userGradeUp_SS", 1);
                }
            }
            // gainedCoin stays 0 when there are no reward records.
            int gainedCoin = 0;

            byte reward_count = 0;
            object[] rewardCountFields = { reward_count };
            nullCheck = ReadPacket(packetData, nullCheck, "b", ref rewardCountFields);
            reward_count = (byte)rewardCountFields[0];

            // Each reward record uses the "bIdwddI" format. gainedCoin takes the item id of every
            // record, so after the loop it holds the last record's value.
            for (byte index = 0; index < reward_count; ++index)
            {
                byte reward_type = 0;
                long reward_idx = 0;
                int reward_userId = 0;
                short reward_item_type = 0;
                int reward_item_id = 0;
                int reward_item_count = 0;
                long reward_time = 0;
                object[] rewardFields = { reward_type, reward_idx, reward_userId, reward_item_type, reward_item_id, reward_item_count, reward_time };
                nullCheck = ReadPacket(packetData, nullCheck, "bIdwddI", ref rewardFields);
                reward_type = (byte)rewardFields[0];
                reward_idx = (long)rewardFields[1];
                reward_userId = (int)rewardFields[2];
                reward_item_type = (short)rewardFields[3];
                gainedCoin = reward_item_id = (int)rewardFields[4];
                reward_item_count = (int)rewardFields[5];
                reward_time = (long)rewardFields[6];

                // Only records of type 3 go into gift storage. Their item id is narrowed to a
                // short; other types only update gainedCoin.
                if (reward_type == 3)
                {
                    MyStorage.stGiftStorage gift = new MyStorage.stGiftStorage();
                    gift.idx = reward_idx;
                    gift.userId = reward_userId;
                    gift.type = reward_item_type;
                    gift.itemId = (short)reward_item_id;
                    gift.itemCount = reward_item_count;
                    gift.eventTime = reward_time;
                    ManageScript.MyInformation.m_dicGiftStorage.Add(gift.idx, gift);

                    if (null != ManageScript.instance.scriptMakePopUpStorage)
                    {
                        ManageScript.instance.scriptMakePopUpStorage.AddInGiftView(gift, ManageScript.MyInformation.m_dicGiftStorage.Count - 1);
                        ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount(-1);
                    }
                }
            }
            // 스탯 저장 보상 팝업 설정 끝

            if (null != MakeGame.instance)
            {
                // All ack flags are forced true, as on the special-code path.
                MakeGame.instance.isReadyAck = true;
                MakeGame.instance.isSetAck = true;
                MakeGame.instance.isGoAck = true;
            }

            sfx = null;

            // Here the character reward receives the real grade change, whether a random gift was
            // present, and the new grade.
            ManageScript.instance.scriptMakePopUpRewardRenewal.setCharacterReward(ManageScript.MyInformation.pvpResult[0],
                ManageScript.MyInformation.pvpResult[1],
                ManageScript.MyInformation.pvpResult[2],
                gradeCheck,
                (randCount == 0) ? false : true,
                nextGrade);

            // The result comes from the ladder change alone: a positive change takes the winning
            // path, and zero or a negative change takes the losing path.
            bForceWin = gainedLadder > 0;

            if (bForceWin)
            {
                ManageScript.MyInformation.isForceWin = true;
                string rankBetterName = string.Empty;
                string rankWorseName = string.Empty;
                int rankWorseRank = 0;
                // The rank list is searched for our user id. On a match, rankBetterName is our own
                // name and the next entry supplies rankWorseRank (i + 1) and its name. If we are
                // last, the rank is 0 and the name stays empty. For example, index 3 of 10 gives
                // rank 4 and index 4's name.
                if (null != MakeMulti.list_rank)
                {
                    for (int i = 0; i < MakeMulti.list_rank.Count; ++i)
                    {
                        if (MakeMulti.list_rank[i].userId == ManageScript.MyInformation.myInfo._m_User.m_nUserId)
                        {
                            rankBetterName = MakeMulti.list_rank[i].userName;
                            if (i + 1 < MakeMulti.list_rank.Count)
                            {
                                rankWorseRank = i + 1;
                                rankWorseName = MakeMulti.list_rank[i + 1].userName;
                            }
                            else
                            {
                                rankWorseRank = 0;
                            }
                            break;
                        }
                    }
                }

                // Our gold, ladder and score gains, rank neighbours, totals, win streak and
                // gainedCoin are passed, with false as the final flag.
                ManageScript.instance.scriptMakePopUpRewardRenewal.setMultiReward(gainedGold, gainedLadder, getScore,
                    ManageScript.MyInformation.MyPvpRank,
                    rankBetterName,
                    rankWorseRank,
                    rankWorseName,
                    ManageScript.MyInformation.LadderPointAccum,
                    ManageScript.MyInformation.winCount,
                    ManageScript.MyInformation.loseCount,
                    myWinConsecutivelyCount,
                    gainedCoin,
                    false);

                if (ManageScript.MyInformation.typeStage == eStageType.multi)
                {
                    object[] args = { -ManageScript.MyInformation.curOtherHp };
                    ManageScene.m_Instance.m_MakeGame.sfxBattle.finish
                        (
                        ManageSFXBattle.SFXtype.sfx_own_action,
                        new ManageSFXBattle.updateOtherHPCallBack(MakeGame.instance.updateOtherHP),
                        args
                        );

                    ManageScene.m_Instance.m_MakeGame.sfxBattle.hide(ManageSFXBattle.SFXtype.sfx_other_action);
                    ManageScene.m_Instance.m_MakeGame.sfxBattle.backGroundOut(ManageSFXBattle.SFXtype.sfx_background_out);
                }
                else
                {
                    sfx = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_reward_win);
                    sfx.sfxPvpRewardResultVictoryFunc += new ManageSFXOnce.pvpRewardVictoryMethod(ManageScript.instance.PopUpRewardRenewalAction);
                }
            }
            else
            {
                // The losing path does not search list_rank. It passes fixed literal values for
                // the three neighbour arguments.
                ManageScript.instance.scriptMakePopUpRewardRenewal.setMultiReward(gainedGold, gainedLadder, getScore,
                    ManageScript.MyInformation.MyPvpRank,
                    "Evverix",
                    100,
                    "ValsaTix",
                    ManageScript.MyInformation.LadderPointAccum,
                    ManageScript.MyInformation.winCount,
                    ManageScript.MyInformation.loseCount,
                    myWinConsecutivelyCount,
                    gainedCoin,
                    false);

                if (ManageScript.MyInformation.typeStage == eStageType.multi)
                {
                    object[] args = { -ManageScript.MyInformation.curHp };
                    ManageScene.m_Instance.m_MakeGame.sfxBattle.finish
                        (
                        ManageSFXBattle.SFXtype.sfx_other_action,
                        new ManageSFXBattle.updateOtherHPCallBack(MakeGame.instance.updateMyHP),
                        args
                        );

                    ManageScene.m_Instance.m_MakeGame.sfxBattle.hide(ManageSFXBattle.SFXtype.sfx_own_action);
                    ManageScene.m_Instance.m_MakeGame.sfxBattle.backGroundOut(ManageSFXBattle.SFXtype.sfx_background_out);
                }
                else
                {
                    sfx = ManageSFXOnce.GetInstance().Initialize(ManageSFXOnce.SFXtype.sfx_reward_lose);
                    sfx.sfxPvpRewardResultDefeatFunc += new ManageSFXOnce.pvpRewardDefeatMethod(ManageScript.instance.PopUpRewardRenewalAction);
                }

            }

            // The stage is reset only after the popup and effects have taken their values from
            // MyInformation.
            ManageScript.MyInformation.resetStage(true);

            // 다음에 한함 타이틀 유저 정보에서 pvp 정보를 표시해야 하면 갱신 요청
            PopupRankingInfo.refreshRankPvpEvery(false);
            // Both the current and the accumulated PvP rankings are marked for refresh.
            PopupRankingInfo.refreshRankPvpEveryAccum(false);

            // Input is shut off as on the special-code path.
            if (null != MakeGame.TouchObject)
            {
                MakeGame.TouchObject.SetActive(false);
            }
            PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.Stop);

            if (null != MakeGame.instance && null != MakeGame.instance.formTouchLimit)
                GameObject.Destroy(MakeGame.instance.formTouchLimit.gameObject);

		}
    }
}
