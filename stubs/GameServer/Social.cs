// Stand-in for the game's servers: friends, friend stamina, the gift box, coupons, collection rewards, the
// ID-match ban list, the tower and PvP lobbies with their rankings, and PvP matches: two players online play
// each other (a random match, a friend or ID match they accept), any other opponent plays as the client's AI.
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
                // PvP on the game (standalone) or pvp connection (the same numbers 961 on, see Num).
                case 144: case 1105: RandomMatch(c); return true;
                case 145: case 146: case 147: case 1106: case 1107: case 1108: Step(c, type); return true;
                case 148: case 1109: Move(c, p); return true;
                case 149: case 150: case 1110: case 1111:
                    if (pl.Duel != null && pl.Duel.Over) { DuelEnd(c); return true; }
                    pl.MatchAsks = 0;
                    PvpEnd(c, (byte)Read(p, "b")[0] != 0, Num(c, 149)); Rematch(c, Num(c, 154)); return true;
                case 151: case 1112: Leave(pl); new Out(0).Send(c, type + 1); return true;
                case 152: case 1113: Ask(c, World.Find((int)Read(p, "db")[0]), type, true); return true;
                case 155: case 1116: Ask(c, World.Find(SolsaVan.WeldeLix.IDToUID((string)Read(p, "bs")[1])), type, false); return true;
                // A request accepted (friend 153, ID 156): answered, then the match (a resident's rematch request: the
                // AI); a request rejected or called off (154, 157 "dd" user id, reason): answered, and the reason told
                // to the other player.
                case 153: case 1114: case 156: case 1117: Accept(c, World.Find((int)Read(p, "d")[0]), Num(c, type % 961 == 153 ? 155 : 160)); return true;
                case 154: case 1115: case 157: case 1118: Reject(c, Read(p, "dd"), type % 961 == 154); return true;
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
            pl.MatchAsks = -1;
            Out o = new Out(0).Add("dwwwwwbbw", opponent.UserId, CharId(opponent), opponent.Level, 1, Design.PvpHp(opponent.PlayCharacter), 100, 10, 10, 100);
            Party(o, opponent).Add("s", opponent.Name).Send(c, answerType);
        }

        // The opponent's party as the match answers carry it: 3×"ww" character, skill level.
        static Out Party(Out o, Player opponent)
        {
            for (int i = 0; i < 3; i++)
            {
                Character ch = opponent.Char(opponent.Party[opponent.PartyId - 1, i]) ?? opponent.PlayCharacter;
                o.Add("ww", ch == null ? 0 : ch.Id, ch == null ? 1 : ch.SkillLevel);
            }
            return o;
        }

        // A friend match ended: that friend asks for a rematch (154/1115 push "ds" user id, name), once.
        static void Rematch(Conn c, int pushType)
        {
            Player f = World.Find(c.Player.FriendOpponent);
            c.Player.FriendOpponent = 0;
            if (f != null) new Out().Add("ds", f.UserId, f.Name).Send(c, pushType);
        }

        // PvP answers on the pvp connection carry the game connection's numbers 961 on (144 → 1105 ... 162 → 1123).
        static int Num(Conn c, int n) { return c.Kind == "pvp" ? n + 961 : n; }

        static Conn ConnOf(Player p, string kind) { return conns.Find(o => o.Player == p && o.Kind == kind); }

        // 144/1105: the client asks every 2 s until it is answered (MakeMulti.Update). A first ask waits for an
        // opponent; an ask while another player waits pairs the two; asking again with nobody come gets the AI.
        static void RandomMatch(Conn c)
        {
            Player pl = c.Player;
            if (pl.Duel != null || pl.MatchAsks < 0) return;
            foreach (Player o in World.ById.Values)
                if (o != pl && o.MatchAsks > 0 && o.Online && ConnOf(o, c.Kind) != null)
                {
                    o.MatchAsks = pl.MatchAsks = 0;
                    StartDuel(o, pl, c.Kind, false);
                    return;
                }
            if (pl.MatchAsks++ > 0) MatchAI(c, null, Num(c, 151));
        }

        // A friend match (152/1113 "db" friend, party) or an ID match (155/1116 "bs" party, ID, the user id as the
        // client's 8 letters) is answered (153/158 "d"); a player online gets the request (154/159 "ds" asker's id, name)
        // to accept or reject, any other plays as the AI, as before. Nobody found, or a player in a match, is told as a
        // reject (157/162 "d" 803, 804), the only answer the client shows for it.
        static void Ask(Conn c, Player target, int type, bool friend)
        {
            int answerType = type + (friend ? 1 : 3), pushType = type + (friend ? 2 : 4);
            Conn to = target == null ? null : ConnOf(target, c.Kind);
            new Out(0).Send(c, answerType);
            if (target == null || target == c.Player) new Out((int)ANSWER.ANS_ERR_PVP_NOT_FIND).Send(c, pushType + 3);
            else if (to == null)
            {
                if (friend) c.Player.FriendOpponent = target.UserId;
                MatchAI(c, target, Num(c, 151));
            }
            else if (target.Duel != null || target.MatchAsks < 0) new Out((int)ANSWER.ANS_ERR_PVP_NOT_ABLE).Send(c, pushType + 3);
            else
            {
                c.Player.Asked = target;
                new Out().Add("ds", c.Player.UserId, c.Player.Name).Send(to, pushType);
            }
        }

        static void Accept(Conn c, Player asker, int answerType)
        {
            new Out(0).Send(c, answerType);
            if (asker != null && asker.Asked == c.Player && ConnOf(asker, c.Kind) != null)
            {
                asker.Asked = null;
                StartDuel(asker, c.Player, c.Kind, true);
            }
            else MatchAI(c, asker, Num(c, 151));
        }

        // The target's reject (805, 807 timed out, 804 busy scene, 809 blocked: Connector.RecvPvpMatchNickname) goes to
        // the asker, the asker's calling off (806) to the target, as 157/162 "d" reason.
        static void Reject(Conn c, object[] a, bool friend)
        {
            new Out(0).Send(c, Num(c, friend ? 156 : 161));
            Player other = World.Find((int)a[0]);
            if (other == null) return;
            if (other.Asked == c.Player) other.Asked = null;
            if (c.Player.Asked == other) c.Player.Asked = null;
            Conn to = ConnOf(other, c.Kind);
            if (to != null) new Out((int)a[1]).Send(to, Num(c, friend ? 157 : 162));
        }

        // The character a side plays in a round: party slot 1, 2, then 3 (MakeGame.MakeCharacter).
        static Character RoundChar(Player p, int round) { return p.Char(p.Party[p.PartyId - 1, Math.Min(round, 2)]) ?? p.PlayCharacter; }

        static void StartDuel(Player a, Player b, string kind, bool friendly)
        {
            a.Duel = new Duel { Pl = a, Kind = kind, Friendly = friendly };
            b.Duel = new Duel { Pl = b, Kind = kind, Friendly = friendly, Other = a.Duel };
            a.Duel.Other = b.Duel;
            NewRound(a.Duel);
        }

        // Each round each side gets a new board (10-12 a side, 0.6 of its cells to break) and the HP of the round's
        // character: 144 "d dwwwwwbbwbbwwwwwws" opponent id, character, level, skill level, HP, cells to break · own
        // board size, cells to break · round (0 the first) · own round wins · opponent's party · opponent's name.
        static void NewRound(Duel d)
        {
            foreach (Duel s in new[] { d, d.Other })
            {
                s.SizeX = (byte)World.Rng.Next(10, 13);
                s.SizeY = (byte)World.Rng.Next(10, 13);
                s.Total = (int)Math.Round(s.SizeX * s.SizeY * 0.6);
                s.Crash = s.Step = 0;
                s.Hp = Design.PvpHp(RoundChar(s.Pl, s.Round));
            }
            foreach (Duel s in new[] { d, d.Other })
            {
                Duel o = s.Other;
                Character ch = RoundChar(o.Pl, s.Round);
                Out m = new Out(0).Add("dwwwwwbbwbb", o.Pl.UserId, ch == null ? 0 : ch.Id, o.Pl.Level, 1, o.Hp, o.Total, s.SizeX, s.SizeY, s.Total, s.Round, s.Wins);
                Tell(s, 144, Party(m, o.Pl).Add("s", o.Pl.Name));
            }
        }

        static void Tell(Duel d, int type, Out o)
        {
            Conn c = ConnOf(d.Pl, d.Kind);
            if (c != null) o.Send(c, Num(c, type));
        }

        // 145-147 Ready, Set, Go: in a live match each step is answered to both sides once both asked it, and the round
        // runs from Go; outside one, answered at once.
        static void Step(Conn c, ushort type)
        {
            Duel d = c.Player.Duel;
            int step = type % 961 - 144;
            if (d == null) { new Out(0).Send(c, type); return; }
            d.Step = Math.Max(d.Step, step);
            if (d.Other.Step < step) return;
            Tell(d, 144 + step, new Out(0));
            Tell(d.Other, 144 + step, new Out(0));
        }

        // 148/1109 "dwbw" 0, cells broken, double tap, combo: the other side loses HP (Design.PvpDamage), and all of it
        // when the board is done; "dw" 4: a wrong cell costs the mover BATTLEWRONGDAMAGE; 3 (a skill): no change. Both
        // are told (148 "d ddwwwwwwww" gold, score, other's extra, HP, cells broken, skill, own extra, HP, cells broken,
        // skill); a side out of HP loses the round.
        static void Move(Conn c, byte[] p)
        {
            Duel d = c.Player.Duel;
            if (d == null || d.Step < 3 || d.Other.Step < 3 || d.Hp == 0 || d.Other.Hp == 0) return;
            Duel o = d.Other;
            int kind = (int)Read(p, "d")[0];
            if (kind == 0)
            {
                object[] a = Read(p, "dwbw");
                d.Crash = Math.Min(d.Total, d.Crash + (short)a[1]);
                o.Hp = d.Crash >= d.Total ? 0 : Math.Max(0, o.Hp - Design.PvpDamage(RoundChar(d.Pl, d.Round), RoundChar(o.Pl, o.Round), (short)a[1], d.Total, (byte)a[2] != 0, (short)a[3]));
            }
            else if (kind == 4) d.Hp = Math.Max(0, d.Hp - Design.ConfigInt("BATTLEWRONGDAMAGE", 600));
            foreach (Duel s in new[] { d, o })
                Tell(s, 148, new Out(0).Add("ddwwwwwwww", s.Pl.Money, 0, 0, s.Other.Hp, s.Other.Crash, 0, 0, s.Hp, s.Crash, 0));
            if (o.Hp == 0) RoundWon(d);
            else if (d.Hp == 0) RoundWon(o);
        }

        // The second round won ends the match: 150 "db" 0, 1 won / 0 lost to each, whose 149 then gets the result;
        // else the next round.
        static void RoundWon(Duel w)
        {
            w.Round = ++w.Other.Round;
            if (++w.Wins < 2) { NewRound(w); return; }
            w.Won = w.Over = w.Other.Over = true;
            Tell(w, 150, new Out(0).Add("b", 1));
            Tell(w.Other, 150, new Out(0).Add("b", 0));
        }

        // 149 of a live match: the result (a friend or ID match: 808, nothing won or lost).
        static void DuelEnd(Conn c)
        {
            Duel d = c.Player.Duel;
            c.Player.Duel = null;
            if (d.Friendly) new Out((int)ANSWER.ANS_OK_PVP_FRIEND).Send(c, Num(c, 149));
            else PvpEnd(c, d.Won, Num(c, 149));
        }

        // Leaving the matching or a live match (and logging in again): a match left gives the other side the win.
        static void Leave(Player pl)
        {
            pl.MatchAsks = 0;
            Duel d = pl.Duel;
            pl.Duel = null;
            if (d == null || d.Over) return;
            d.Other.Won = d.Other.Over = true;
            Tell(d.Other, 150, new Out(0).Add("b", 1));
        }

        // 149/150 ("bs"/"bbs" win; a live match's from its rounds) and 1110/1111 → 149/1110: d · 8×d season (ladder,
        // wins, streak, losses, streak, gold, rank, users) · 8×d total (ladder, wins, streak, losses, streak, rank, users,
        // event point) · b 0 · b 0.
        static void PvpEnd(Conn c, bool win, int answerType)
        {
            Player pl = c.Player;
            if (win) { pl.LadderPoint += 20; pl.LadderPointAccum += 20; pl.Win++; pl.Money += 50; pl.WinStreak++; pl.LoseStreak = 0; }
            else { pl.LadderPoint = Math.Max(0, pl.LadderPoint - 10); pl.LadderPointAccum = Math.Max(0, pl.LadderPointAccum - 10); pl.Lose++; pl.LoseStreak++; pl.WinStreak = 0; }
            // While the PvP event runs a match earns event points (10 a win, 3 a loss); the first threshold passed puts
            // its reward row in the gift box (250). The answer's own gift is the grade-up reward (none here).
            if (World.PvpEventStart <= World.Now && World.Now <= World.PvpEventEnd)
            {
                int before = pl.PvpEventPoint;
                pl.PvpEventPoint += win ? 10 : 3;
                int i = Array.FindIndex(World.PvpEventPoints, p => before < p && p <= pl.PvpEventPoint);
                if (i >= 0) PushGift(pl, World.AddGift(pl, 0, 0, World.PvpEventRewards[i], 1));
            }
            List<Player> ranked = Ranked(PvpOrder);
            int rank = ranked.IndexOf(pl) + 1;
            new Out(0).Add("dddddddd", pl.LadderPoint, pl.Win, pl.WinStreak, pl.Lose, pl.LoseStreak, pl.Money, rank, ranked.Count)
                .Add("dddddddd", pl.LadderPointAccum, pl.Win, pl.WinStreak, pl.Lose, pl.LoseStreak, rank, ranked.Count, pl.PvpEventPoint)
                .Add("bb", 0, 0).Send(c, answerType);
        }
    }

    // One side of a live match: its player and connection kind, the other side, the round (0 the first) with its
    // board and HP, round wins, the last of Ready/Set/Go asked (1-3), and the result once the match is over.
    sealed class Duel
    {
        public Player Pl;
        public string Kind;
        public Duel Other;
        public bool Friendly, Over, Won;
        public int Round, Wins, Step, Hp, Crash, Total;
        public byte SizeX, SizeY;
    }
}
