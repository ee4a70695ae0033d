// Stand-in for the game's servers: request dispatch, the handshakes of the four connections, ping, login,
// account leave/transfer and the login load chain.
using System;
using System.Collections.Generic;
using nsNetwork;

namespace GameServer
{
    public static partial class Server
    {
        static void Handle(Conn c, ushort type, byte[] p)
        {
            switch (type)
            {
                // every connection
                case 1: case 502: case 803: case 1004: new Out().Add("II", Read(p, "I")[0], World.Now).Send(c, 1); return;
                case 8: new Out(0).Send(c, 10); return;
                case 9: new Out(0).Send(c, 11); return;
                // handshakes and login
                case 2: Connect(c, p); return;
                case 3: GameLogin(c, p, 5); return;
                case 5: new Out(0).Send(c, 7); return;
                case 6: LeaveCancel(c, p, 8); return;
                case 7: Leave(c, 9); return;
                case 10: return;
                case 503: c.Player = World.Find((int)Read(p, "dd")[1]); new Out(0).Send(c, 503); return;
                case 804: new Out(0).Send(c, 804); return;
                case 805: AuthLogin(c, p); return;
                case 807: new Out(0).Send(c, 807); return;
                case 808: LeaveCancel(c, p, 808); return;
                case 809: Leave(c, 809); return;
                case 810: case 115: TransferRequest(c, p, type == 810 ? 810 : 117); return;
                case 114: TransferRegister(c, p); return;
                case 1005: c.Player = World.Find((int)Read(p, "dd")[1]); new Out(0).Send(c, 1005); return;
                case 1104: new Out(0).Send(c, 1104); return;
                // load chain
                case 102: MyInfo(c); return;
                case 105: CharacterList(c); return;
                case 103: NormalStorage(c); return;
                case 104: GiftStorage(c); c.GiftsLoaded = true; return;
                case 229: new Out(0).Add("w", c.Player.Hidden.Count).Add(new string('w', c.Player.Hidden.Count), c.Player.Hidden.ConvertAll(h => (object)h).ToArray()).Send(c, 229); return;
                case 231: StageList(c); return;
                case 387: new Out(0).Add("w", c.Player.Collections.Count).Add(new string('w', c.Player.Collections.Count), c.Player.Collections.ConvertAll(h => (object)h).ToArray()).Send(c, 387); return;
                case 109: Banners(c); return;
                case 110: new Out(0).Add("bbbb", c.Player.Push, c.Player.Message, c.Player.KakaoPrivate, c.Player.QuiesceType).Send(c, 111); return;
                case 303: new Out(0).Add("bs", 1, "stand-in-verify-key").Send(c, 303); return;
                case 412: QuiesceList(c); return;
                case 113: PartyInfo(c); return;
                case 420: case 421: new Out(0).Add("II", World.BoostStart, World.BoostEnd).Add("dddddddddd", Array.ConvertAll(World.BoostRates, r => (object)r)).Send(c, 421); return;
                case 117: DailyRewardList(c); return;
                case 118: WebReward(c); return;
                case 171: FriendList(c, p); return;
            }
            if (!HandleMore(c, type, p))
                Console.Error.WriteLine("GameServer: no answer for request " + type + " on " + c.Kind);
        }

        // CS_CONNECT: "dss" standalone, "ddsss" with the user id from the auth login.
        static void Connect(Conn c, byte[] p)
        {
            if (Config.Get("STANDALONE_FLAG") != "1") c.Player = World.Find((int)Read(p, "dd")[1]);
            new Out(0).Send(c, 4);
        }

        // 805 answer (RecvAuthLogin): d ans · d userId · s userKey · d accountLevel · s accessToken · s shown id.
        static void AuthLogin(Conn c, byte[] p)
        {
            Player pl = World.Login((string)Read(p, "ws")[1]);
            c.Player = pl;
            SendAuthLogin(c, 805);
        }

        static void SendAuthLogin(Conn c, int answerType)
        {
            Player pl = c.Player;
            if (pl.Left) { new Out((int)ANSWER.ANS_ERR_MEMBER_LEAVE).Send(c, answerType); return; }
            new Out(0).Add("dsd", pl.UserId, pl.UserKey, pl.AccountLevel).Add("ss", "token-" + pl.UserId, pl.TransferId).Send(c, answerType);
        }

        // 5 / 8 answer (RecvLogin): d ans · d userId · d accountLevel · s nickname ("" = not yet chosen) · s shown id.
        static void GameLogin(Conn c, byte[] p, int answerType)
        {
            Player pl = World.Login((string)Read(p, "ws")[1]);
            c.Player = pl;
            SendGameLogin(c, answerType);
        }

        static void SendGameLogin(Conn c, int answerType)
        {
            Player pl = c.Player;
            if (pl.Left) { new Out((int)ANSWER.ANS_ERR_MEMBER_LEAVE).Send(c, answerType); return; }
            CloseOtherSessions(c);
            Leave(pl);
            pl.Online = true;
            DailyCheck(pl);
            new Out(0).Add("ddss", pl.UserId, pl.AccountLevel, pl.Name, pl.TransferId).Send(c, answerType);
            foreach (Notice n in World.Notices)
                if (n.Position == 0 && n.Start <= World.Now && World.Now <= n.End) new Out(0).Add("s", n.Text).Send(c, 3);
        }

        static void LeaveCancel(Conn c, byte[] p, int answerType)
        {
            Player pl = World.Login((string)Read(p, "ws")[1]);
            pl.Left = false;
            c.Player = pl;
            if (answerType == 808) SendAuthLogin(c, 808); else SendGameLogin(c, 8);
        }

        static void Leave(Conn c, int answerType)
        {
            if (c.Player != null) c.Player.Left = true;
            new Out(0).Send(c, answerType);
        }

        // 114 "s" password → 116 "d"; the shown id (805/5 answers) plus this password moves the account.
        static void TransferRegister(Conn c, byte[] p)
        {
            c.Player.TransferPassword = (string)Read(p, "s")[0];
            new Out(0).Send(c, 116);
        }

        static void TransferRequest(Conn c, byte[] p, int answerType)
        {
            object[] a = Read(p, "sss");
            string id = (string)a[0], password = (string)a[1], newKey = (string)a[2];
            Player found = null;
            foreach (Player pl in World.ById.Values) if (pl.TransferId.Equals(id, StringComparison.OrdinalIgnoreCase)) found = pl;
            if (found == null || found.TransferPassword.Length == 0) { new Out((int)ANSWER.ANS_ERR_MY_REQUEST_DATA_TRANSFER_NOT_IN_DATA).Send(c, answerType); return; }
            if (found.TransferPassword != password) { new Out((int)ANSWER.ANS_ERR_MY_REQUEST_DATA_TRANSFER_INVALID_PASSWORD).Send(c, answerType); return; }
            World.ByKey.Remove(found.UserKey);
            World.ByKey.Remove(newKey);
            found.UserKey = newKey;
            found.TransferPassword = "";
            World.ByKey[newKey] = found;
            new Out(0).Send(c, answerType);
        }

        // A new day (at login, or while online) moves the day-event calendar one day on and puts that day's reward in
        // the gift box.
        static Gift DailyCheck(Player pl)
        {
            DateTime today = DateTime.UtcNow.AddHours(9).Date;
            if (pl.DailyDay == today) return null;
            pl.DailyDay = today;
            pl.DailyCount = (short)(pl.DailyCount % 31 + 1);
            short reward = Design.DayEventReward(pl.DailyCount);
            pl.DailyReward = reward;
            return reward != 0 ? World.AddGift(pl, 0, 0, reward, 1) : null;
        }

        // 102 answer: the format at Connector.RecvMyInfo (level, stamina maximum and friend maximum follow from
        // exp and the design's user levels on both sides).
        static void MyInfo(Conn c)
        {
            Player pl = c.Player;
            pl.Refill();
            new Out(0)
                .Add("Idddw", pl.Exp, pl.Money, pl.RealCash, pl.EventCash, pl.Key)
                .Add("wIdwIwI", pl.ApSingle, pl.ApSingleUpdate, Design.ApInterval, pl.ApMulti, pl.ApMultiUpdate, pl.ApTower, pl.ApTowerUpdate)
                .Add("dbbwwI", pl.Tutorial, pl.PartyId, pl.PartyMax, pl.InventoryMax, pl.LastStage, pl.BirthDate)
                .Add("wwwwww", pl.Item(13), pl.Item(11), pl.Item(12), 0, pl.Item(21), pl.Item(22))
                .Add("dddd", pl.LadderPoint, pl.LadderPointAccum, pl.Win, pl.Lose)
                .Add("ww", pl.DailyReward, pl.DailyCount)
                .Send(c, 102);
            pl.DailyReward = 0;
        }

        static byte[] CharacterRecord(Character ch)
        {
            return Out.Record(ch.Idx, ch.Id, ch.MaxLevel, ch.Exp, ch.SkillLevel, (byte)0);
        }

        static byte[] GiftRecord(Gift g)
        {
            return Out.Record(g.Idx, g.UserId, g.Type, g.ItemId, g.Count, g.Time);
        }

        // 105: d ans · d total · b last · [d n · n×18 B] in pages of up to 55 records.
        static void CharacterList(Conn c)
        {
            SendPaged(c, 105, c.Player.Characters.ConvertAll(CharacterRecord), 55, null);
        }

        // 103: as 105 with 28 B records {I idx, d user id, w type, w item id, d count, I time} (friend stamina rows).
        static void NormalStorage(Conn c)
        {
            SendPaged(c, 103, c.Player.Storage.ConvertAll(GiftRecord), 35, null);
        }

        static void GiftStorage(Conn c)
        {
            SendPaged(c, 104, c.Player.Gifts.ConvertAll(GiftRecord), 35, c.Player.Gifts.Count);
        }

        static void SendPaged(Conn c, int type, List<byte[]> records, int perPage, object newCount)
        {
            int total = records.Count;
            int at = 0;
            do
            {
                int n = Math.Min(perPage, total - at);
                Out o = new Out(0).Add("d", total);
                if (newCount != null) o.Add("d", newCount);
                o.Add("b", at + n >= total ? 1 : 0);
                if (total > 0)
                {
                    o.Add("d", n);
                    for (int i = 0; i < n; i++) o.Add("m", records[at + i]);
                }
                o.Send(c, type);
                at += n;
            } while (at < total);
        }

        // 231: d ans · d total · b last · [d n · n×"wwwdw" stage, 0, stars, 0, fixed puzzle] in pages of 80.
        static void StageList(Conn c)
        {
            Player pl = c.Player;
            List<short> stages = new List<short>(pl.Stars.Keys);
            int at = 0;
            do
            {
                int n = Math.Min(80, stages.Count - at);
                Out o = new Out(0).Add("db", stages.Count, at + n >= stages.Count ? 1 : 0);
                if (stages.Count > 0)
                {
                    o.Add("d", n);
                    for (int i = 0; i < n; i++)
                    {
                        short s = stages[at + i];
                        short puzzle;
                        pl.StagePuzzle.TryGetValue(s, out puzzle);
                        o.Add("wwwdw", s, 0, pl.Stars[s], 0, puzzle);
                    }
                }
                o.Send(c, 231);
                at += n;
            } while (at < stages.Count);
        }

        // 110: d ans · d count · b last · [d n · n×521 B {d index, 258 B UTF-16 image, b type, 258 B UTF-16 action}],
        // one banner a frame (two do not fit the client's 1024 B frame); the client goes on with its load at the last.
        static void Banners(Conn c)
        {
            List<Banner> list = World.Banners;
            for (int i = 0; i < list.Count; i++)
                new Out(0).Add("db", list.Count, i == list.Count - 1 ? 1 : 0).Add("d", 1)
                    .Add("m", Out.Record(list[i].Index, Out.Text(list[i].Image, 258), list[i].Type, Out.Text(list[i].Action, 258))).Send(c, 110);
            if (list.Count == 0) new Out(0).Add("db", 0, 1).Send(c, 110);
        }

        // 120: d ans · b n · n×"IdwwdI": the web campaigns' rewards this player has not had yet, now in the gift box.
        static void WebReward(Conn c)
        {
            Player pl = c.Player;
            List<Gift> given = new List<Gift>();
            foreach (KeyValuePair<string, short> w in World.WebRewards)
                if (pl.WebRewards.Add(w.Key)) given.Add(World.AddGift(pl, 0, 0, w.Value, 1));
            Out o = new Out(0).Add("b", given.Count);
            foreach (Gift g in given) o.Add("IdwwdI", GiftFields(g));
            o.Send(c, 120);
        }

        static void QuiesceList(Conn c)
        {
            Out o = new Out(0).Add("b", c.Player.Quiesce.Count);
            foreach (string name in c.Player.Quiesce) o.Add("m", Out.Text(name, 18));
            o.Send(c, 412);
        }

        // 114: d ans · b n · n×"bIII" party id, slot idx ×3.
        static void PartyInfo(Conn c)
        {
            Player pl = c.Player;
            Out o = new Out(0).Add("b", 5);
            for (int i = 0; i < 5; i++) o.Add("bIII", i + 1, pl.Party[i, 0], pl.Party[i, 1], pl.Party[i, 2]);
            o.Send(c, 114);
        }

        static void DailyRewardList(Conn c)
        {
            Out o = new Out(0);
            for (int day = 1; day <= 31; day++) o.Add("d", (int)Design.DayEventReward(day));
            o.Send(c, 119);
        }
    }
}
