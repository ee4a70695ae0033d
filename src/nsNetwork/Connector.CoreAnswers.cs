using System;
using System.Collections.Generic;
using UnityEngine;

namespace nsNetwork
{
    // Connector members that callers name and no piece holds: the answer handlers SetRecvProc registers,
    // SendMyInfo (load chain step 1) and the two message-box callbacks.
    public partial class Connector
    {
        // 4 (G2C_R_CONNECT): d answer. OK starts the game login, as RecvAuthConnect does for the auth login.
        public void RecvConnect(byte[] packetData)
        {
            MyDebug.Log(">>> [RecvConnect]");
            int _nAnswer = 0;
            object[] sendObjects = new object[] { _nAnswer };
            ReadPacket(packetData, 0, "d", ref sendObjects);

            if ((int)sendObjects[0] != (int)ANSWER.ANS_OK)
            {
                Debug.LogError("RecvConnect Error : " + (int)sendObjects[0]);
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)(int)sendObjects[0];
                }
                networkMain.Instance.net.fnDisconnect(false);
                return;
            }

            // The title "Transfer" button connects without logging in (standalone).
            if (onlyConnect)
            {
                networkMain.Instance.auth_net.onlyConnect = false;
                networkMain.Instance.net.onlyConnect = false;
                return;
            }

            if (!isFirstLogin)
            {
                SendLogin(networkMain.Instance.strUserKey);
            }
            else if (isUIButtonConnect)
            {
                isUIButtonConnect = false;
                SendLogin(networkMain.Instance.strUserKey);
            }
        }

        // 5 (G2C_R_LOGIN) and 8 (G2C_R_LOGIN_MEMBER_LEAVE_CANCEL):
        // d answer · d userId · d accountLevel · s nickname ("" until the player has chosen one) · s user id shown in Option.
        public void RecvLogin(byte[] packetData)
        {
            int nOffset = 0;
            int _nAnswer = 0;
            object[] sendObjects = new object[] { _nAnswer };
            nOffset = ReadPacket(packetData, nOffset, "d", ref sendObjects);
            _nAnswer = (int)sendObjects[0];

            // Same leave-cancel question as RecvAuthLogin; its OK answer comes back here as 8.
            if (ANSWER.ANS_ERR_MEMBER_LEAVE.Equals((ANSWER)_nAnswer))
            {
                PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.IAP, true);
                if (null != ManageScript.instance.TopPopUpObject)
                {
                    GameObject.Destroy(ManageScript.instance.TopPopUpObject);
                }

                ManageScript.instance.TopPopUpObject = new GameObject("TopPopUp");
                TopPopUpSimple _topPopUpSimple = ManageScript.instance.TopPopUpObject.AddComponent<TopPopUpSimple>();
                _topPopUpSimple.setMainString(6280);
                _topPopUpSimple.setDescriptionString(9828);
                _topPopUpSimple.setOkString(6139);
                _topPopUpSimple.setCancelString(6140);
                _topPopUpSimple.popupType = MakeTopPopUp.ePopUpType.popup_ok_cancel;
                _topPopUpSimple.scriptToInvoke = networkMain.Instance;
                _topPopUpSimple.OKmethodToInvoke = "OnRecvLoginMemberLeaveCancel";
                _topPopUpSimple.CancelmethodToInvoke = "OnRecvLoginMemberLeaveOk";
                _topPopUpSimple.showTopPopUp();
                return;
            }

            if (!ANSWER.ANS_OK.Equals((ANSWER)_nAnswer))
            {
                Debug.LogError("RecvLogin Error : " + _nAnswer);
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)_nAnswer;
                }
                networkMain.Instance.net.fnDisconnect(false);
                return;
            }

            isFirstLogin = false;

            object[] _objects = new object[] { 0, 0, string.Empty, string.Empty };
            nOffset = ReadPacket(packetData, nOffset, "ddss", ref _objects);
            ManageScript.MyInformation.myInfo._m_User.m_nUserId = (int)_objects[0];
            ManageScript.MyInformation.accountLevel = (eAccountLevel)(int)_objects[1];
            ManageScript.MyInformation.myInfo._m_User.m_strUserName = (string)_objects[2];
            ManageScript.MyInformation.strUserId = (string)_objects[3];

            // The waiting boxes of the auth and game logins close.
            for (int i = 0; i < 4 && null != PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.IAP); i++)
            {
                PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.IAP, true);
            }

            // First login: the nickname popup opens (MakeTitle.OnUserName → 108).
            if (string.IsNullOrEmpty((string)_objects[2]))
            {
                networkMain.Instance.OnRecvMyUserNameFail();
                return;
            }

            // A known player loads the game data (and, online, connects the rank server) as after a
            // nickname registration; a reconnect outside the title only reloads the data.
            if (Application.loadedLevelName == "title")
            {
                networkMain.Instance.OnRecvMyUserNameOk();
            }
            else
            {
                loadGameServerData();
            }
        }

        // 7 (G2C_R_INTEGRATION_KAKAO): d answer. OK restarts from the opening, as RecvAuthIntegrationkakaoSuccess.
        public void RecvIntegrationkakaoSuccess(byte[] packetData)
        {
            Recv(string.Empty);

            int _nAnswer = 0;
            object[] sendObjects = new object[] { _nAnswer };
            ReadPacket(packetData, 0, "d", ref sendObjects);
            _nAnswer = (int)sendObjects[0];

            if (!ANSWER.ANS_OK.Equals((ANSWER)_nAnswer))
            {
                MyDebug.Log("RecvIntegrationkakaoSuccess Error : " + _nAnswer);
                return;
            }

            ManageScript.ChangeScene("openning");
        }

        // Load chain step 1: C2G_MYINFO_GET, no body.
        public void SendMyInfo()
        {
            if (!isConnect)
                MyDebug.Log("SendMyInfo() isConnect False");

            int sendBytes = 0;
            byte[] packetData = new byte[SEND_BUFFER_SIZE];
            sendBytes = WritePacket(packetData, sendBytes, 102, string.Empty);
            DoSend(packetData, (short)(sendBytes + 1));
        }

        // 102 (G2C_R_MYINFO_GET): d answer · I exp · d gold · d realCash · d eventCash · w keys ·
        // w apSingle · I apSingleUpdate (ms since 1970) · d apInterval (ms per point) · w apMulti · I apMultiUpdate ·
        // w apTower · I apTowerUpdate · d tutorial bits · b partyId · b partyMax · w inventoryMax · w lastStage ·
        // I birthDate (0 = not set) · w×6 item slots 1–6 · d ladderPoint · d ladderPointAccum · d wins · d losses ·
        // w day-event reward id of today's login (0 = none) · w day-event days claimed.
        public void RecvMyInfo(byte[] packetData)
        {
            int pos = 0;
            object[] resultValues = new object[] { 0 };
            pos = ReadPacket(packetData, pos, "d", ref resultValues);
            if ((int)resultValues[0] != (int)ANSWER.ANS_OK)
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)(int)resultValues[0];
                }
                networkMain.Instance.net.fnDisconnect(false);
                Debug.LogError("RecvMyInfo Error : " + (int)resultValues[0]);
                return;
            }

            object[] v = new object[] {
                0L, 0, 0, 0, (short)0,
                (short)0, 0L, 0, (short)0, 0L, (short)0, 0L,
                0, (byte)0, (byte)0, (short)0, (short)0, 0L,
                (short)0, (short)0, (short)0, (short)0, (short)0, (short)0,
                0, 0, 0, 0, (short)0, (short)0 };
            pos = ReadPacket(packetData, pos, "Idddw" + "wIdwIwI" + "dbbwwI" + "wwwwww" + "dddd" + "ww", ref v);

            ManageInformation info = ManageScript.MyInformation;
            int i = 0;
            info.Exp = (int)(long)v[i++];
            info.money = (int)v[i++];
            info.realCash = (int)v[i++];
            info.eventCash = (int)v[i++];
            info.cash = info.realCash + info.eventCash;
            info.key = (short)v[i++];

            info.apSingle = (short)v[i++];
            info.apSingleUpdate = (long)v[i++];
            info.apSingleLastUpdate = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddMilliseconds(info.apSingleUpdate);
            info.apInterval = (int)v[i++];
            info.apMulti = (short)v[i++];
            info.apMultiUpdate = (long)v[i++];
            info.apMultiLastUpdate = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddMilliseconds(info.apMultiUpdate);
            info.apTower = (short)v[i++];
            info.apTowerUpdate = (long)v[i++];
            info.apTowerLastUpdate = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddMilliseconds(info.apTowerUpdate);

            info.isTutorial = (int)v[i++];
            info.partyID = (byte)v[i++];
            info.partyMax = (byte)v[i++];
            info.inventoryMax = (short)v[i++];
            info.lastStage = (short)v[i++];
            info.BirthDate = (long)v[i++];

            info.itemSlot1 = (short)v[i++];
            info.itemSlot2 = (short)v[i++];
            info.itemSlot3 = (short)v[i++];
            info.itemSlot4 = (short)v[i++];
            info.itemSlot5 = (short)v[i++];
            info.itemSlot6 = (short)v[i++];

            info.LadderPoint = (int)v[i++];
            info.LadderPointAccum = (int)v[i++];
            info.winCount = (int)v[i++];
            info.loseCount = (int)v[i++];

            short dayReward = (short)v[i++];
            short dayCount = (short)v[i++];
            if (null != ManageScript.instance && null != ManageScript.instance.scriptMakePopUpDayEvent)
            {
                // Today's login reward: the reward popup on home, then the calendar with the new stamp.
                ManageScript.instance.scriptMakePopUpDayEvent.checkedDayCountDayEvent = dayCount;
                if (0 != dayReward)
                {
                    ManageScript.instance.scriptMakePopUpDayEvent.dailyEventRewardId = dayReward;
                    ManageScript.instance.scriptMakePopUpDayEvent.additionDailyEventRewardId = dayReward;
                }
            }

            loadGameServerData();
        }

        // 151 (G2C_PVP_MATCH_AI) / 1112 (P2C_PVP_MATCH_AI): the server found no player and matches the AI.
        // d answer · d opponent user id · w opponent character id · w level · w skill level · w hp ·
        // w opponent total crash count · b puzzle size x · b puzzle size y · w my total crash count ·
        // 3×(w party character id · w skill level) · s opponent name.
        public void RecvPvpMatchAI(byte[] packetData)
        {
            int pos = 0;
            object[] objects = { 0 };
            pos = ReadPacket(packetData, pos, "d", ref objects);
            if ((int)objects[0] != 0)
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)((int)objects[0]);
                }
                networkMain.Instance.net.fnDisconnect(false);
                Debug.LogError("RecvPvpMatchAI Error : " + ((int)objects[0]));

                GameObject obj_party = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Party);
                if (obj_party != null)
                {
                    obj_party.GetComponent<PopupParty>().EnableButton(true);
                }
                return;
            }

            object[] p = { 0, (short)0, (short)0, (short)0, (short)0, (short)0, (byte)0, (byte)0, (short)0,
                           (short)0, (short)0, (short)0, (short)0, (short)0, (short)0, string.Empty };
            pos = ReadPacket(packetData, pos, "dwwwwwbbwwwwwwws", ref p);

            ManageInformation info = ManageScript.MyInformation;
            int i = 0;
            info.typeStage = eStageType.multi_ai;
            info.PvpOtherEnemyUserId = (int)p[i++];
            info.curOtherId = info.tPvpOtherCharacter = (short)p[i++];
            info.curOtherLevel = (byte)(short)p[i++];
            info.curOtherSkillLevel = (byte)(short)p[i++];
            info.curOtherHp = info.maxOtherHp = (short)p[i++];
            info.tOtherTotalCrashCount = (short)p[i++];
            info.byPuzzleSizeX = (byte)p[i++];
            info.byPuzzleSizeY = (byte)p[i++];
            info.tTotalCrashCount = (short)p[i++];
            info.tOtherCharId1 = (short)p[i++];
            info.tOtherSkillLevel1 = (short)p[i++];
            info.tOtherCharId2 = (short)p[i++];
            info.tOtherSkillLevel2 = (short)p[i++];
            info.tOtherCharId3 = (short)p[i++];
            info.tOtherSkillLevel3 = (short)p[i++];
            info.strPvpOtherName = (string)p[i++];
            info.llDotDamageTime = 0;
            info.llDotHpTime = 0;
            info.pvpWinCount = 0;
            info.pvpPlayCount = 0;
            info.isGameEnd = false;

            if (null != ManageScript.instance.TopPopUpObject)
            {
                GameObject.Destroy(ManageScript.instance.TopPopUpObject);
                ManageScript.instance.TopPopUpObject = null;
            }

            GameObject popup = PopupManager.Instance.GetPopup(PopupManager.POPUPTYPE.Party);
            if (popup != null)
            {
                popup.GetComponent<PopupParty>().AddGameStartEffect();
            }
            else
            {
                ManageScript.GameStart();
            }

            StatisticsManager.SendEvent("playPvp", 1);
        }

        // 188 (G2C_R_REQUEST_SINGLE_AP_TO_FRIEND): d answer · I normal-storage idx used up (0 = none).
        public void RecvSingleAPRequest(byte[] packetData)
        {
            RecvStorageActivity(packetData, "RecvSingleAPRequest");
        }

        // 187 (G2C_R_SEND_SINGLE_AP_TO_FRIEND): d answer · I normal-storage idx used up (0 = none).
        public void RecvSingleAPSend(byte[] packetData)
        {
            RecvStorageActivity(packetData, "RecvSingleAPSend");
        }

        // 190 (G2C_R_REPLY_SEND_SINGLE_AP_TO_FRIEND): d answer · I normal-storage idx answered (its row leaves the box).
        public void RecvReplySingleAPSend(byte[] packetData)
        {
            RecvStorageActivity(packetData, "RecvReplySingleAPSend");
        }

        private void RecvStorageActivity(byte[] packetData, string name)
        {
            int pos = 0;
            object[] resultValue = new object[] { 0 };
            pos = ReadPacket(packetData, pos, "d", ref resultValue);
            int result = (int)resultValue[0];
            if (result != (int)ANSWER.ANS_OK)
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)result;
                }
                networkMain.Instance.net.fnDisconnect(false);
                Debug.LogError(name + " Error : " + result);
                return;
            }

            object[] value = new object[] { 0L };
            pos = ReadPacket(packetData, pos, "I", ref value);
            RemoveNormalStorage((long)value[0]);
        }

        private void RemoveNormalStorage(long idx)
        {
            if (0 >= idx)
                return;
            ManageScript.MyInformation.m_dicNormalStorage.Remove(idx);
            if (null != ManageScript.instance.scriptMakePopUpStorage)
            {
                ManageScript.instance.scriptMakePopUpStorage.DelInNormalList(idx);
                ManageScript.instance.scriptMakePopUpStorage.RefreshStorageCount(-1);
            }
        }

        // 124 (G2C_R_SINGLE_END): d answer · d gold gained · d exp gained · d gold total · d exp total ·
        // w stage · w stars of this run (0 = lost) · w best stars of the stage · w fixed puzzle cleared (0 = none) ·
        // w lastStage · w keys · d best kill count before this run · d bonus item id (0 = none) · d bonus item count ·
        // d second reward id (0 = none).
        public void RecvSingleEnd(byte[] packetData)
        {
            isSendSingleEnd = false;
            PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.IAP, true);

            int pos = 0;
            object[] resultValue = new object[] { 0 };
            pos = ReadPacket(packetData, pos, "d", ref resultValue);
            int result = (int)resultValue[0];
            if (result != (int)ANSWER.ANS_OK)
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)result;
                }
                networkMain.Instance.net.fnDisconnect(false);
                Debug.LogError("RecvSingleEnd Error : " + result);
                return;
            }

            object[] v = new object[] { 0, 0, 0, 0, (short)0, (short)0, (short)0, (short)0, (short)0, (short)0, 0, 0, 0, 0 };
            pos = ReadPacket(packetData, pos, "ddddwwwwwwdddd", ref v);
            int gainedGold = (int)v[0];
            int gainedExp = (int)v[1];
            short stage = (short)v[4];
            short star = (short)v[5];
            short bestStar = (short)v[6];
            short puzzle = (short)v[7];
            int bestKill = (int)v[10];

            ManageInformation info = ManageScript.MyInformation;
            info.money = (int)v[2];
            info.Exp = (int)v[3];
            info.lastStage = (short)v[8];
            info.key = (short)v[9];
            info.prevStageinTabe = stage;   // the world map's next/current stage (MakeStage.NextStage, CurrentStage) follows it
            if (0 < bestStar)
            {
                info.m_dicStageClear[stage] = bestStar;
            }
            if (0 < puzzle)
            {
                designData.stDesignMainStage mainStage = null;
                if (info.design.m_dicDesignMainStage.TryGetValue(stage, out mainStage) && 0 < mainStage.m_dicDesignStage[(short)1].m_tPuzzleGroup)
                {
                    short group = mainStage.m_dicDesignStage[(short)1].m_tPuzzleGroup;
                    List<short> cleared = null;
                    if (!info.m_dicStageClearFixedPuzzleList.TryGetValue(group, out cleared))
                    {
                        cleared = new List<short>();
                        info.m_dicStageClearFixedPuzzleList.Add(group, cleared);
                    }
                    if (!cleared.Contains(puzzle))
                    {
                        cleared.Add(puzzle);
                    }
                }
            }
            info.DeleteSingleData();

            // Blocks broken: the board's cells settled as crashed (all of them on a win).
            int crashed = 0;
            if (null != MakePuzzle.instance && null != MakePuzzle.instance.getPuzzleArray())
            {
                foreach (MakePuzzle.stPuzzle cell in MakePuzzle.instance.getPuzzleArray())
                {
                    if (null != cell.invokePuzzle && cell.invokePuzzle.isFixCrash) crashed++;
                }
            }
            ManageScript.instance.scriptMakePopUpRewardRenewal.setSingleReward(gainedGold, gainedExp,
                (int)v[11], (int)v[12], star, SAVE_score,
                SAVE_killMonster, bestKill, SAVE_killMonster > bestKill,
                crashed, SAVE_sumDouble, 0, 0, SAVE_maxCombo, SAVE_killMonster, 0, 0,
                (int)v[13],
                0, 0);
            ManageScript.instance.PopUpRewardRenewalAction(true, MakePopUpRewardRenewal.ePopUpType.single);
            info.resetStage(false);
        }

        // 125 (G2C_R_SINGLE_RETRY): d answer · d realCash · d eventCash (after the medals the revive costs).
        public void RecvSingleRetry(byte[] packetData)
        {
            isSendSingleRetry = false;
            PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.IAP, true);

            int pos = 0;
            object[] resultValue = new object[] { 0 };
            pos = ReadPacket(packetData, pos, "d", ref resultValue);
            int result = (int)resultValue[0];
            if (result != (int)ANSWER.ANS_OK)
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)result;
                }
                networkMain.Instance.net.fnDisconnect(false);
                Debug.LogError("RecvSingleRetry Error : " + result);
                return;
            }

            object[] v = new object[] { 0, 0 };
            pos = ReadPacket(packetData, pos, "dd", ref v);
            ManageScript.MyInformation.realCash = (int)v[0];
            ManageScript.MyInformation.eventCash = (int)v[1];
            ManageScript.MyInformation.cash = (int)v[0] + (int)v[1];
            if (null != FixedRoot.Instance)
            {
                FixedRoot.Instance.UpdateTopInfo();
            }

            if (null != ManageScene.m_Instance && null != ManageScene.m_Instance.m_MakeGame)
            {
                ManageScene.m_Instance.m_MakeGame.singleRetry();
            }
        }

        // 335 (G2C_R_TOWER_END): d answer · d gold gained · d exp gained · d gold total · d exp total ·
        // d floor played · d best floor · s floor owner name · d owner score · b owner changed to this player ·
        // d bonus item id (0 = none) · d bonus item count · d second reward id (0 = none).
        public void RecvTowerEnd(byte[] packetData)
        {
            isSendTowerEnd = false;
            PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.IAP, true);

            int pos = 0;
            object[] resultValue = new object[] { 0 };
            pos = ReadPacket(packetData, pos, "d", ref resultValue);
            int result = (int)resultValue[0];
            if (result != (int)ANSWER.ANS_OK)
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)result;
                }
                networkMain.Instance.net.fnDisconnect(false);
                Debug.LogError("RecvTowerEnd Error : " + result);
                return;
            }

            object[] v = new object[] { 0, 0, 0, 0, 0, 0, string.Empty, 0, (byte)0, 0, 0, 0 };
            pos = ReadPacket(packetData, pos, "ddddddsdbddd", ref v);
            int gainedGold = (int)v[0];
            int gainedExp = (int)v[1];
            int floor = (int)v[4];
            int ownerScore = (int)v[7];

            ManageInformation info = ManageScript.MyInformation;
            info.money = (int)v[2];
            info.Exp = (int)v[3];
            info.lastFloor = (int)v[5];
            info.lastFloorOwnerScore = ownerScore;
            if (0 != (byte)v[8] && !info.m_listMyFloor.Contains(floor))
            {
                info.m_listMyFloor.Add(floor);
            }

            ManageScript.instance.scriptMakePopUpRewardRenewal.setTowerReward(gainedGold, gainedExp,
                (int)v[9], (int)v[10], SAVE_TOWER_score,
                SAVE_TOWER_playTime / 1000f,
                floor,
                (string)v[6],
                SAVE_TOWER_killMonster, info.tTotalCrashCount, SAVE_TOWER_sumDouble, 0, 0, SAVE_TOWER_maxCombo, SAVE_TOWER_killMonster, 0, 0,
                ownerScore, 0 != (byte)v[8],
                (int)v[11],
                0, 0);
            ManageScript.instance.PopUpRewardRenewalAction(true, MakePopUpRewardRenewal.ePopUpType.tower);
            info.resetStage(false);
        }

        // 193 (G2C_R_SELL_SCROLL): d answer · I storage idx sold · d gold total.
        public void RecvSellScroll(byte[] packetData)
        {
            int pos = 0;
            object[] resultValue = new object[] { 0 };
            pos = ReadPacket(packetData, pos, "d", ref resultValue);
            int result = (int)resultValue[0];
            if (result != (int)ANSWER.ANS_OK)
            {
                if (null != ManageScript.instance)
                {
                    ManageScript.instance.disconnectReason = (ANSWER)result;
                }
                networkMain.Instance.net.fnDisconnect(false);
                Debug.LogError("RecvSellScroll Error : " + result);
                return;
            }

            object[] v = new object[] { 0L, 0 };
            pos = ReadPacket(packetData, pos, "Id", ref v);
            ManageScript.MyInformation.money = (int)v[1];
            RemoveNormalStorage((long)v[0]);
            if (null != FixedRoot.Instance)
            {
                FixedRoot.Instance.UpdateTopInfo();
            }
        }

        // Maintenance notice (MsgBox 9830 in the title): the servers are closed, so the game ends.
        public void OnDisconnectInspection(GameObject obj, UIButton btn)
        {
            if (null != obj)
            {
                MsgBox.Instance.Close(obj);
            }
            if (null != ManageScript.instance)
            {
                ManageScript.instance.disconnectReason = ANSWER.ANS_INSPECTION;
            }
            Application.Quit();
        }

        // Game connection lost in the title (MsgBox 9423): start again from the opening.
        public void OnWaitingFailed(GameObject obj, UIButton btn)
        {
            if (null != obj)
            {
                MsgBox.Instance.Close(obj);
            }
            PopupManager.Instance.ClosePopup(PopupManager.POPUPTYPE.IAP, true);
            ManageScript.ChangeScene("openning");
        }
    }
}
