// Stand-in for the game's servers: friends, friend stamina, the gift box, coupons, collection rewards, the
// ID-match ban list, the tower and PvP lobbies with their rankings, and PvP matches (every opponent plays as
// the client's AI: this stand-in keeps no second live player in a match).
using System;
using System.Collections.Generic;
using System.Text;
using nsNetwork;

namespace GameServer
{
    public static partial class Server
    {
        static bool HandleSocial(Conn c, ushort type, byte[] p)
        {
            Player pl = c.Player;
            switch (type)
            {
                case 166: FriendRequest(c, (int)Read(p, "d")[0]); return true;
                case 167: FriendAccept(c, (int)Read(p, "d")[0]); return true;
                case 168: FriendBlock(c, (int)Read(p, "d")[0]); return true;
                case 169: new Out(0).Send(c, 169); return true;
                case 170: FriendInfo(c, p); return true;
                case 187: case 188: ApToFriend(c, p, type); return true;
                case 190: ApReply(c, p); return true;
                case 191: ApReceive(c, p); return true;
                case 192: ClaimGift(c, (long)Read(p, "I")[0]); return true;
                case 249: Coupon(c, (string)Read(p, "s")[0]); return true;
                case 408: SceneNotices(c, (int)Read(p, "d")[0]); return true;
                case 251: new Out(0).Add("b", 0).Send(c, 251); return true;
                case 388: CollectionReward(c, (short)Read(p, "w")[0]); return true;
                case 410: string add = ((string)Read(p, "s")[0]).ToUpperInvariant(); if (!pl.Quiesce.Contains(add)) pl.Quiesce.Add(add); new Out(0).Send(c, 410); return true;
                case 411: pl.Quiesce.Remove(((string)Read(p, "s")[0]).ToUpperInvariant()); new Out(0).Send(c, 411); return true;
                case 398: PvpLobby(c); return true;
                case 399: TowerLobby(c); return true;
                case 366: case 603: MyTowerInfo(c, type); return true;
                case 367: case 604: TowerUsers(c, p, type); return true;
                case 368: case 605: OccupyRanks(c, p, type); return true;
                case 369: case 606: TowerOwner(c, (int)Read(p, "d")[0], type); return true;
                case 370: case 607: MyPvpInfo(c, type); return true;
                case 371: case 372: case 608: case 609: PvpRanks(c, p, type); return true;
                // PvP on the game (standalone) or pvp connection: request number → answer number.
                case 144: case 1105: MatchAI(c, null, type == 144 ? 151 : 1112); return true;
                case 145: case 146: case 147: case 1106: case 1107: case 1108: new Out(0).Send(c, type); return true;
                case 148: case 1109: return true;
                case 149: case 150: case 1110: case 1111: PvpEnd(c, p, type == 149 || type == 150 ? 149 : 1110); Rematch(c, type < 1000 ? 154 : 1115); return true;
                case 151: case 1112: new Out(0).Send(c, type + 1); return true;
                case 152: case 1113: FriendMatch(c, World.Find((int)Read(p, "db")[0]), type == 152 ? 153 : 1114, type == 152 ? 151 : 1112); pl.FriendOpponent = (int)Read(p, "db")[0]; return true;
                // The player accepts a friend's request (the rematch): answer, then the match; a reject is answered.
                case 153: case 1114: new Out(0).Send(c, type + 2); MatchAI(c, World.Find((int)Read(p, "d")[0]), type == 153 ? 151 : 1112); return true;
                case 154: case 1115: new Out(0).Send(c, type + 2); return true;
                case 155: case 1116: FriendMatch(c, World.Find(SolsaVan.WeldeLix.IDToUID((string)Read(p, "bs")[1])), type == 155 ? 158 : 1119, type == 155 ? 151 : 1112); return true;
                case 156: case 157: case 1117: case 1118: new Out(0).Send(c, type + 4); return true;
            }
            return false;
        }

        static Out FriendRecord(Out o, Player f, byte state)
        {
            Character ch = f.PlayCharacter;
            string name = f.Name.Length > 32 ? f.Name.Substring(0, 32) : f.Name;
            // ms since 1970 as the service sends it (UTC): FriendItem adds nine hours and compares with the device's
            // DateTime.Now, so on this machine the time is sent nine hours before its local wall clock.
            long logout = f.Online ? 0 : (long)(f.LogoutTime.ToLocalTime().AddHours(-9) - new DateTime(1970, 1, 1)).TotalMilliseconds;
            o.Add("dwbwIbs", f.UserId, f.Level, state, ch == null ? 0 : ch.Id, logout, Design.PvpGrade(f.LadderPointAccum), name);
            return o.Add("m", new byte[64 - name.Length * 2]);
        }

        // 171 "bbb" category (1 friends, 2 recommended, 6 requests to me, 7 search "bbbs"), page size, page →
        // 171: d · b category · b page size · b page · b n · n×("dwbwIb" + s name + padding to 84 B).
        static void FriendList(Conn c, byte[] p)
        {
            Player pl = c.Player;
            object[] a = Read(p, "bbb");
            byte cat = (byte)a[0], size = Math.Max((byte)1, (byte)a[1]), page = Math.Max((byte)1, (byte)a[2]);
            List<Player> list = new List<Player>();
            if (cat == 1) foreach (int id in pl.Friends) { Player f = World.Find(id); if (f != null) list.Add(f); }
            else if (cat == 6) foreach (int id in pl.Requests) { Player f = World.Find(id); if (f != null) list.Add(f); }
            else if (cat == 2) foreach (Player f in World.ById.Values) { if (f != pl && !pl.Friends.Contains(f.UserId) && f.Name.Length > 0) list.Add(f); }
            else if (cat == 7)
            {
                string search = (string)Read(p, "bbbs")[3];
                foreach (Player f in World.ById.Values)
                    if (f != pl && f.Name.Length > 0 && f.Name.IndexOf(search ?? "", StringComparison.OrdinalIgnoreCase) >= 0) list.Add(f);
            }
            // Recommendations are a new random pick at each request (the client's refresh button).
            if (cat == 2)
                for (int i = list.Count - 1; i > 0; i--) { int j = World.Rng.Next(i + 1); Player t = list[i]; list[i] = list[j]; list[j] = t; }
            int from = cat == 2 ? 0 : (page - 1) * size;
            int n = Math.Max(0, Math.Min(size, list.Count - from));
            Out o = new Out(0).Add("bbbb", cat, size, page, n);
            for (int i = 0; i < n; i++) FriendRecord(o, list[from + i], (byte)(cat == 1 ? 1 : 0));
            o.Send(c, 171);
        }

        // 166 "d" user id → the request lands in that player's list (6); 166: d · d user id.
        static void FriendRequest(Conn c, int id)
        {
            Player pl = c.Player, f = World.Find(id);
            if (f == null || f == pl) { new Out((int)ANSWER.ANS_ERR_FRIEND_NOT_FIND).Send(c, 166); return; }
            if (pl.Friends.Count >= Design.UserLevel(pl.Level).MaxFriend) { new Out((int)ANSWER.ANS_ERR_FRIEND_FULL).Send(c, 166); return; }
            if (pl.Requests.Contains(id)) MakeFriends(pl, f);
            else if (!pl.Friends.Contains(id) && f.Requests.Add(pl.UserId)) f.RequestTime[pl.UserId] = World.Now;
            // Resident players answer at once.
            if (World.IsResident(f) && f.Requests.Remove(pl.UserId)) MakeFriends(pl, f);
            new Out(0).Add("d", id).Send(c, 166);
        }

        static void MakeFriends(Player a, Player b)
        {
            a.Requests.Remove(b.UserId);
            b.Requests.Remove(a.UserId);
            a.Friends.Add(b.UserId);
            b.Friends.Add(a.UserId);
        }

        // 167 "d" requester → 167: d · d user id.
        static void FriendAccept(Conn c, int id)
        {
            Player pl = c.Player, f = World.Find(id);
            if (f == null || !pl.Requests.Contains(id)) { new Out((int)ANSWER.ANS_ERR_FRIEND_NOT_FIND).Send(c, 167); return; }
            if (pl.Friends.Count >= Design.UserLevel(pl.Level).MaxFriend) { new Out((int)ANSWER.ANS_ERR_FRIEND_FULL_SELF).Send(c, 167); return; }
            MakeFriends(pl, f);
            new Out(0).Add("d", id).Send(c, 167);
        }

        // 168 "d" → a request is refused or a friend removed; 168: d · d user id.
        static void FriendBlock(Conn c, int id)
        {
            Player pl = c.Player, f = World.Find(id);
            pl.Requests.Remove(id);
            pl.Friends.Remove(id);
            if (f != null) f.Friends.Remove(pl.UserId);
            new Out(0).Add("d", id).Send(c, 168);
        }

        // 170 "bI" (1, last look) → 170: d · b 1 · d requests since then; "bd" (2, id) → 170: d · b 2 · friend record.
        static void FriendInfo(Conn c, byte[] p)
        {
            if ((byte)Read(p, "b")[0] == 2)
            {
                Player f = World.Find((int)Read(p, "bd")[1]);
                if (f == null) { new Out((int)ANSWER.ANS_ERR_FRIEND_NOT_FIND).Send(c, 170); return; }
                Character ch = f.PlayCharacter;
                new Out(0).Add("b", 2).Add("dwbwIbs", f.UserId, f.Level, 1, ch == null ? 0 : ch.Id, 0L, Design.PvpGrade(f.LadderPointAccum), f.Name).Send(c, 170);
                return;
            }
            // The requests that came after the player last looked at them (ms of the client's clock).
            long seen = (long)Read(p, "bI")[1];
            int fresh = 0;
            foreach (int id in c.Player.Requests) { long t; if (!c.Player.RequestTime.TryGetValue(id, out t) || t > seen) fresh++; }
            new Out(0).Add("bd", 1, fresh).Send(c, 170);
        }

        // 187 "dI" friend, activity → the friend's box gets one stamina (APRecv); 188 "dI" → the friend's box
        // gets a request for stamina (APSend). Answer 187/188: d · I 0.
        static void ApToFriend(Conn c, byte[] p, ushort type)
        {
            Player f = World.Find((int)Read(p, "dI")[0]);
            if (f == null) { new Out((int)ANSWER.ANS_ERR_FRIEND_NOT_FIND).Send(c, type); return; }
            f.Storage.Add(new Gift { Idx = World.NewIdx(), UserId = c.Player.UserId, Type = (short)(type == 187 ? 0 : 1), Count = 1, Time = World.LocalNow });
            new Out(0).Add("I", 0L).Send(c, type);
        }

        // 190 "Id" box row, friend → the friend's box gets one stamina; the row leaves this box. 190: d · I row.
        static void ApReply(Conn c, byte[] p)
        {
            object[] a = Read(p, "Id");
            long idx = (long)a[0];
            c.Player.Storage.RemoveAll(g => g.Idx == idx);
            Player f = World.Find((int)a[1]);
            if (f != null) f.Storage.Add(new Gift { Idx = World.NewIdx(), UserId = c.Player.UserId, Type = 0, Count = 1, Time = World.LocalNow });
            new Out(0).Add("I", idx).Send(c, 190);
        }

        // 191 "Id" box row, count → 191: d · w stamina · I row · I stamina update time.
        static void ApReceive(Conn c, byte[] p)
        {
            Player pl = c.Player;
            long idx = (long)Read(p, "Id")[0];
            Gift g = pl.Storage.Find(x => x.Idx == idx);
            if (g == null) { new Out((int)ANSWER.ANS_ERR_RECV_SINGLE_AP).Send(c, 191); return; }
            pl.Storage.Remove(g);
            pl.Refill();
            pl.ApSingle += Math.Max(1, g.Count);
            new Out(0).Add("wII", pl.ApSingle, idx, pl.ApSingleUpdate).Send(c, 191);
        }

        // 408 "d" scene position → one 408 "d IIIbws" (idx, start, end, running, position, text) per notice running there.
        static void SceneNotices(Conn c, int position)
        {
            foreach (Notice n in World.Notices)
                if (n.Position == position && n.Start <= World.Now && World.Now <= n.End)
                    new Out(0).Add("IIIbws", n.Idx, n.Start, n.End, 1, n.Position, n.Text).Send(c, 408);
        }

        // Adds what a reward row gives: currencies, tickets and items at once, characters as new characters
        // (count = their max level).
        // Returns the record of the 192 answer ("bIdwddI").
        static object[] Apply(Player pl, long idx, short itemType, int count, short characterId)
        {
            pl.Refill();
            if (characterId > 0)
            {
                Character ch = World.AddCharacter(pl, characterId);
                if (count > 0) ch.MaxLevel = (short)count;
                return new object[] { (byte)StorageType.STORAGE_CHARACTER, ch.Idx, (int)ch.Id, ch.MaxLevel, ch.Exp, (int)ch.SkillLevel, 0L };
            }
            long total;
            switch ((eItemType)itemType)
            {
                case eItemType.item_type_gold: total = pl.Money += count; break;
                case eItemType.item_type_medal: pl.EventCash += count; total = pl.RealCash + pl.EventCash; break;
                case eItemType.item_type_single_ticket: total = pl.ApSingle += count; break;
                case eItemType.item_type_multi_ticket: total = pl.ApMulti += count; break;
                case eItemType.item_type_tower_ticket: total = pl.ApTower += count; break;
                default: pl.Items[itemType] = pl.Item(itemType) + count; total = pl.Item(itemType); break;
            }
            return new object[] { (byte)StorageType.STORAGE_NORMAL, idx, (int)total, (short)0, (int)itemType, count, 0L };
        }

        // 192 "I" gift idx → 192: d · I gift idx · d 1 · "bIdwddI" (STORAGE_NORMAL with the new total as user id,
        // or STORAGE_CHARACTER with the new character).
        static void ClaimGift(Conn c, long idx)
        {
            Player pl = c.Player;
            Gift g = pl.Gifts.Find(x => x.Idx == idx);
            if (g == null) { new Out((int)ANSWER.ANS_ERR_RECV_GIFT).Send(c, 192); return; }
            pl.Gifts.Remove(g);
            Design.RewardRow r = Design.Reward(g.ItemId);
            object[] rec = Apply(pl, idx, r.ItemType, r.CharacterId > 0 ? r.Count : r.Count * Math.Max(1, g.Count), r.CharacterId);
            new Out(0).Add("Id", idx, 1).Add("bIdwddI", rec).Send(c, 192);
        }

        static object[] GiftFields(Gift g)
        {
            return new object[] { g.Idx, g.UserId, g.Type, g.ItemId, g.Count, g.Time };
        }

        // 249 "s" code → 249: d · b n · n×"IdwwdI" gifts (World.CouponCodes).
        static void Coupon(Conn c, string code)
        {
            Player pl = c.Player;
            code = (code ?? "").Trim().ToUpperInvariant();
            short reward;
            if (!World.CouponCodes.TryGetValue(code, out reward)) { new Out((int)ANSWER.ANS_ERR_REWARD).Send(c, 249); return; }
            if (!pl.Coupons.Add(code)) { new Out((int)ANSWER.ANS_ERR_REWARD_ALREADY_COUPON).Send(c, 249); return; }
            Gift g = World.AddGift(pl, 0, 0, reward, 1);
            new Out(0).Add("b", 1).Add("IdwwdI", GiftFields(g)).Send(c, 249);
        }

        // 388 "w" group → 388: d · w group · w reward id · [w item · d count · I gift idx · I time] when a reward exists;
        // the group must be complete (a fixed puzzle cleared on each of its stages).
        static void CollectionReward(Conn c, short group)
        {
            Player pl = c.Player;
            List<short> stages = Design.GroupStages(group);
            if (pl.Collections.Contains(group) || stages.Count == 0 || !stages.TrueForAll(pl.StagePuzzle.ContainsKey)) { new Out((int)ANSWER.ANS_ERR_COLLECTION).Send(c, 388); return; }
            pl.Collections.Add(group);
            short reward = Design.CollectionReward(group);
            Out o = new Out(0).Add("ww", group, reward);
            if (reward > 0)
            {
                Design.RewardRow r = Design.Reward(reward);
                Gift g = World.AddGift(pl, 0, 7, reward, 1);
                o.Add("wdII", r.ItemType, r.Count, g.Idx, g.Time);
            }
            o.Send(c, 388);
        }

        // A closed season's reward row as a gift of the given box type (11 PvP, 12 tower, 13 floor owner): "wdIIdd"
        // reward, rank, gift idx, gift time, rank, players ranked; zeros when the player has none.
        static Out SeasonReward(Out o, Player pl, string kind, int rank, short boxType)
        {
            int total = 0;
            foreach (World.SeasonRank r in World.ClosedSeason.Values) if ((kind == "occupy" ? r.Owner : 1) > 0) total++;
            short reward = rank > 0 ? Design.WeekRankReward(kind, rank) : (short)0;
            Gift g = reward > 0 ? World.AddGift(pl, 0, boxType, reward, 1) : null;
            return o.Add("wdIIdd", reward, rank, g == null ? 0L : g.Idx, g == null ? 0L : g.Time, rank, total);
        }

        // 398 → d · "wdIIdd" last season's PvP reward · b season reset · d event points · I event start · I event end ·
        // 10×"ww" point, reward row. The closed season is told once (its reset, and the reward when ranked).
        static void PvpLobby(Conn c)
        {
            Player pl = c.Player;
            World.SeasonRank last;
            bool news = World.ClosedSeason.TryGetValue(pl.UserId, out last) && !pl.PvpSeasonSeen;
            pl.PvpSeasonSeen = true;
            Out o = SeasonReward(new Out(0), pl, "battle", news ? last.Pvp : 0, 11).Add("bdII", news ? 1 : 0, pl.PvpEventPoint, World.PvpEventStart, World.PvpEventEnd);
            for (int i = 0; i < 10; i++) o.Add("ww", i < World.PvpEventPoints.Length ? World.PvpEventPoints[i] : 0, i < World.PvpEventRewards.Length ? World.PvpEventRewards[i] : 0);
            o.Send(c, 398);
        }

        // 399 → d · "wdIIdd" last season's tower reward · "wdIIdd" its floor-owner reward · b season reset · daily tower
        // "bwIIIwII" (day, tower id, start, end, start of the day, best floor, play time, 0) · period tower "dwIIwI" (idx,
        // tower id, start, end, best floor, play time).
        static void TowerLobby(Conn c)
        {
            Player pl = c.Player;
            World.SeasonRank last;
            bool news = World.ClosedSeason.TryGetValue(pl.UserId, out last) && !pl.TowerSeasonSeen;
            pl.TowerSeasonSeen = true;
            Out o = SeasonReward(new Out(0), pl, "tower", news ? last.Tower : 0, 12);
            SeasonReward(o, pl, "occupy", news ? last.Owner : 0, 13).Add("b", news ? 1 : 0);
            o.Add("bwIIIwII", (int)DateTime.UtcNow.AddHours(9).DayOfWeek, World.DailyTower, World.DailyStart, World.DailyEnd, World.DailyStart,
                pl.EventFloor.GetValueOrDefault(World.DailyTower), pl.EventTime.GetValueOrDefault(World.DailyTower), 0L);
            o.Add("dwIIwI", 1, World.PeriodTower, World.PeriodStart, World.PeriodEnd, pl.EventFloor.GetValueOrDefault(World.PeriodTower), pl.EventTime.GetValueOrDefault(World.PeriodTower));
            o.Send(c, 399);
        }

        static List<Player> Ranked(Comparison<Player> order)
        {
            List<Player> all = new List<Player>(World.ById.Values);
            all.RemoveAll(x => x.Name.Length == 0);
            all.Sort(order);
            return all;
        }

        static int TowerOrder(Player x, Player y) { return x.TowerFloor != y.TowerFloor ? y.TowerFloor - x.TowerFloor : y.TowerScore - x.TowerScore; }

        static int PvpOrder(Player x, Player y) { return y.LadderPoint - x.LadderPoint; }

        static short CharId(Player f) { Character ch = f.PlayCharacter; return ch == null ? (short)0 : ch.Id; }

        static int CharExp(Player f) { Character ch = f.PlayCharacter; return ch == null ? 0 : ch.Exp; }

        // 366/603 → d · w 1 · "ddddIId" users, rank, best floor, its score, its time, total time, floors owned ·
        // owned floors ×d · "ddd" owned count, owner rank, users.
        static void MyTowerInfo(Conn c, ushort type)
        {
            Player pl = c.Player;
            List<Player> ranked = Ranked(TowerOrder);
            List<int> floors = new List<int>();
            foreach (KeyValuePair<int, World.Owner> o in World.Owners) if (o.Value.UserId == pl.UserId) floors.Add(o.Key);
            Out a = new Out(0).Add("w", 1).Add("ddddIId", ranked.Count, ranked.IndexOf(pl) + 1, pl.TowerFloor, pl.TowerScore, pl.TowerTime, pl.TowerTime, floors.Count);
            foreach (int f in floors) a.Add("d", f);
            List<int> owners = OwnerOrder();
            a.Add("ddd", floors.Count, owners.IndexOf(pl.UserId) + 1, ranked.Count).Send(c, type);
        }

        // The floor owners, most floors first (the owner ranking).
        static List<int> OwnerOrder()
        {
            Dictionary<int, int> owned = new Dictionary<int, int>();
            foreach (World.Owner o in World.Owners.Values) owned[o.UserId] = owned.GetValueOrDefault(o.UserId) + 1;
            List<int> ids = new List<int>(owned.Keys);
            ids.Sort((x, y) => owned[y] != owned[x] ? owned[y] - owned[x] : x - y);
            return ids;
        }

        // Paged rank lists: "dd" loaded page, requested page → d · d page · d n · b last/update · n×record.
        // Records of 594–614 B go one per frame; the flag is set on the last frame.
        static void SendRankPages(Conn c, ushort type, int page, List<byte[]> records)
        {
            if (records.Count == 0) { new Out(0).Add("ddb", page, 0, 1).Send(c, type); return; }
            for (int i = 0; i < records.Count; i++)
                new Out(0).Add("ddb", page, 1, i == records.Count - 1 ? 1 : 0).Add("m", records[i]).Send(c, type);
        }

        // 367/604: 614 B {d id, 66 B name, d best floor, d score, I time, I total time, w character, d exp, 514 B url}.
        static void TowerUsers(Conn c, byte[] p, ushort type)
        {
            int page = (int)Read(p, "dd")[1];
            List<byte[]> recs = Ranked(TowerOrder).ConvertAll(f => Out.Record(f.UserId, Out.Text(f.Name, 66), f.TowerFloor, f.TowerScore, f.TowerTime, f.TowerTime, CharId(f), CharExp(f), Out.Text("", 514)));
            SendRankPages(c, type, page, Page(recs, page));
        }

        // Rank lists (tower, PvP) come in pages of TowerPage rows, page 1 first.
        const int TowerPage = 5;

        static List<byte[]> Page(List<byte[]> rows, int page)
        {
            int from = (Math.Max(1, page) - 1) * TowerPage;
            return from >= rows.Count ? new List<byte[]>() : rows.GetRange(from, Math.Min(TowerPage, rows.Count - from));
        }

        // 368/605: 594 B {d id, 66 B name, d floors owned, w character, d exp, 514 B url}.
        static void OccupyRanks(Conn c, byte[] p, ushort type)
        {
            int page = (int)Read(p, "dd")[1];
            List<byte[]> recs = new List<byte[]>();
            foreach (int id in OwnerOrder())
            {
                Player f = World.Find(id);
                int n = 0;
                foreach (World.Owner o in World.Owners.Values) if (o.UserId == id) n++;
                if (f != null) recs.Add(Out.Record(f.UserId, Out.Text(f.Name, 66), n, CharId(f), CharExp(f), Out.Text("", 514)));
            }
            SendRankPages(c, type, page, Page(recs, page));
        }

        // 369/606 "d" floor → d · d has owner · d floor · [646 B owner record].
        static void TowerOwner(Conn c, int floor, ushort type)
        {
            World.Owner o;
            Player f = World.Owners.TryGetValue(floor, out o) ? World.Find(o.UserId) : null;
            if (f == null) { new Out(0).Add("dd", 0, floor).Send(c, type); return; }
            List<object> rec = new List<object> { floor, f.UserId, Out.Text(f.Name, 66), o.Score, o.PlayTime, o.Time, f.TowerTime };
            for (int i = 0; i < 3; i++)
            {
                Character ch = f.Char(f.Party[f.PartyId - 1, i]);
                rec.Add(ch == null ? (short)0 : ch.Id);
                rec.Add(ch == null ? 0 : ch.Exp);
                rec.Add(ch == null ? (short)0 : ch.MaxLevel);
                rec.Add(ch == null ? (short)0 : (short)ch.SkillLevel);
            }
            rec.Add(Out.Text("", 514));
            new Out(0).Add("dd", 1, floor).Add("m", Out.Record(rec.ToArray())).Send(c, type);
        }

        // 370/607 → d · w 1 · "ddddd" users, rank, ladder, wins, losses · w 1 · the same for the season total.
        static void MyPvpInfo(Conn c, ushort type)
        {
            Player pl = c.Player;
            List<Player> ranked = Ranked(PvpOrder);
            int rank = ranked.IndexOf(pl) + 1;
            new Out(0).Add("wddddd", 1, ranked.Count, rank, pl.LadderPoint, pl.Win, pl.Lose)
                .Add("wddddd", 1, ranked.Count, rank, pl.LadderPointAccum, pl.Win, pl.Lose).Send(c, type);
        }

        // 371/372/608/609 "dd" → pages of 596 B {d id, 66 B name, w character, d exp, d ladder, d wins, d losses, 514 B url}.
        static void PvpRanks(Conn c, byte[] p, ushort type)
        {
            int page = (int)Read(p, "dd")[1];
            bool accum = type == 372 || type == 609;
            List<byte[]> recs = Ranked(PvpOrder).ConvertAll(f => Out.Record(f.UserId, Out.Text(f.Name, 66), CharId(f), CharExp(f), accum ? f.LadderPointAccum : f.LadderPoint, f.Win, f.Lose, Out.Text("", 514)));
            SendRankPages(c, type, page, Page(recs, page));
        }

        // The opponent as the client's AI plays it: answer 151/1112 (see Connector.RecvPvpMatchAI).
        static void MatchAI(Conn c, Player opponent, int answerType)
        {
            Player pl = c.Player;
            if (opponent == null || opponent == pl)
            {
                List<Player> others = new List<Player>(World.ById.Values);
                others.RemoveAll(x => x == pl || x.Name.Length == 0);
                opponent = others[World.Rng.Next(others.Count)];
            }
            Out o = new Out(0).Add("dwwwwwbbw", opponent.UserId, CharId(opponent), opponent.Level, 1, Design.PvpHp(opponent), 100, 10, 10, 100);
            for (int i = 0; i < 3; i++)
            {
                Character ch = opponent.Char(opponent.Party[opponent.PartyId - 1, i]) ?? opponent.PlayCharacter;
                o.Add("ww", ch == null ? 0 : ch.Id, ch == null ? 1 : ch.SkillLevel);
            }
            o.Add("s", opponent.Name).Send(c, answerType);
        }

        // 152/1113 "db" friend, party or 155/1116 "bs" party, ID (the user id as the client's 8 letters) → 153/1114 or
        // 158/1119 "d", then the match.
        static void FriendMatch(Conn c, Player opponent, int answerType, int matchType)
        {
            if (opponent == null || opponent == c.Player) { new Out((int)ANSWER.ANS_ERR_PVP_NOT_FIND).Send(c, answerType); return; }
            new Out(0).Send(c, answerType);
            MatchAI(c, opponent, matchType);
        }

        // A friend match ended: that friend asks for a rematch (154/1115 push "ds" user id, name), once.
        static void Rematch(Conn c, int pushType)
        {
            Player f = World.Find(c.Player.FriendOpponent);
            c.Player.FriendOpponent = 0;
            if (f != null) new Out().Add("ds", f.UserId, f.Name).Send(c, pushType);
        }

        // 149/150 ("bs"/"bbs" win) and 1110/1111 → 149/1110: d · 8×d season (ladder, wins, streak, losses, streak,
        // gold, rank, users) · 8×d total (ladder, wins, streak, losses, streak, rank, users, event point) · b 0 · b 0.
        static void PvpEnd(Conn c, byte[] p, int answerType)
        {
            Player pl = c.Player;
            bool win = (byte)Read(p, "b")[0] != 0;
            if (win) { pl.LadderPoint += 20; pl.LadderPointAccum += 20; pl.Win++; pl.Money += 50; pl.WinStreak++; pl.LoseStreak = 0; }
            else { pl.LadderPoint = Math.Max(0, pl.LadderPoint - 10); pl.LadderPointAccum = Math.Max(0, pl.LadderPointAccum - 10); pl.Lose++; pl.LoseStreak++; pl.WinStreak = 0; }
            // While the PvP event runs a match earns event points (10 a win, 3 a loss); the first threshold passed gives
            // its reward row as a gift.
            Gift gift = null;
            if (World.PvpEventStart <= World.Now && World.Now <= World.PvpEventEnd)
            {
                int before = pl.PvpEventPoint;
                pl.PvpEventPoint += win ? 10 : 3;
                for (int i = 0; i < World.PvpEventPoints.Length && gift == null; i++)
                    if (before < World.PvpEventPoints[i] && World.PvpEventPoints[i] <= pl.PvpEventPoint) gift = World.AddGift(pl, 0, 0, World.PvpEventRewards[i], 1);
            }
            List<Player> ranked = Ranked(PvpOrder);
            int rank = ranked.IndexOf(pl) + 1;
            Out o = new Out(0).Add("dddddddd", pl.LadderPoint, pl.Win, pl.WinStreak, pl.Lose, pl.LoseStreak, pl.Money, rank, ranked.Count)
                .Add("dddddddd", pl.LadderPointAccum, pl.Win, pl.WinStreak, pl.Lose, pl.LoseStreak, rank, ranked.Count, pl.PvpEventPoint)
                .Add("b", gift == null ? 0 : 1);
            if (gift != null) o.Add("IdwwdI", GiftFields(gift));
            o.Add("b", 0).Send(c, answerType);
        }
    }
}
