// Stand-in for the game's servers: the requests after login — account and options, single stage and tower
// play, items and shops, gacha, characters and parties, world-map gates and hidden stages.
using System;
using System.Collections.Generic;
using nsNetwork;

namespace GameServer
{
    public static partial class Server
    {
        static readonly short[] SlotItems = { 13, 11, 12, 0, 21, 22 };

        static bool HandleMore(Conn c, ushort type, byte[] p)
        {
            Player pl = c.Player;
            if (pl == null) return false;
            object[] a;
            switch (type)
            {
                case 106: pl.Tutorial = (int)Read(p, "d")[0]; new Out(0).Add("d", pl.Tutorial).Send(c, 107); return true;
                case 107: new Out(pl.AccountLevel >= 2 && World.TestKeys.Contains((string)Read(p, "s")[0]) ? 0 : (int)ANSWER.ANS_ERR).Send(c, 108); return true;
                case 108: UserName(c, (string)Read(p, "s")[0]); return true;
                case 111: a = Read(p, "bbbsbb"); pl.Push = (byte)a[0]; pl.Message = (byte)a[1]; pl.KakaoPrivate = (byte)a[4]; pl.QuiesceType = (byte)a[5]; new Out(0).Send(c, 112); return true;
                case 112: new Out(0).Add("dbb", 0, 0, 0).Send(c, 113); return true;
                case 116:
                    a = Read(p, "ddd");
                    if ((int)a[0] < 1 || (int)a[1] < 1 || (int)a[1] > 12 || (int)a[2] < 1 || (int)a[2] > DateTime.DaysInMonth((int)a[0], (int)a[1])) { new Out(1).Send(c, 118); return true; }
                    pl.BirthDate = (long)(new DateTime((int)a[0], (int)a[1], (int)a[2]) - new DateTime(1970, 1, 1)).TotalMilliseconds;
                    new Out(0).Add("I", pl.BirthDate).Send(c, 118);
                    return true;
                case 123: SingleStart(c, p); return true;
                case 124: SingleEnd(c, p); return true;
                case 125: SingleRetry(c); return true;
                case 334: TowerStart(c, p); return true;
                case 335: TowerEnd(c, p); return true;
                case 355: SkillValidation(c, p); return true;
                case 270: UseItem(c, p); return true;
                case 271: BuyItem(c, (int)Read(p, "d")[0]); return true;
                case 272: BuyMedalShop(c, (int)Read(p, "d")[0]); return true;
                case 291: case 302: Receipt(c, p, type); return true;
                case 313: case 314: Gacha(c, p, type); return true;
                case 315: GachaList(c); return true;
                case 207: ChangeParty(c, p); return true;
                case 210: SellCharacter(c, (long)Read(p, "I")[0]); return true;
                case 211: Enchant(c, p); return true;
                case 212: PartyExtend(c); return true;
                case 213: ActiveParty(c, (byte)Read(p, "b")[0]); return true;
                case 214: InventoryExtend(c); return true;
                case 228: OpenHidden(c, (short)Read(p, "w")[0]); return true;
                case 230: case 232: OpenGate(c, (short)Read(p, "w")[0], type == 232); return true;
                case 193: SellScroll(c, (long)Read(p, "I")[0]); return true;
            }
            return HandleSocial(c, type, p);
        }

        // 108 "s" nickname → 109 "d" (10016 when another player has it).
        static void UserName(Conn c, string name)
        {
            name = (name ?? "").Trim();
            if (name.Length < 2 || name.Length > 8 || name.Contains(" ")) { new Out((int)ANSWER.ANS_ERR_MY_USERNAME_IMPOSSIBLE).Send(c, 109); return; }
            Player other = World.FindByName(name);
            if (other != null && other != c.Player) { new Out((int)ANSWER.ANS_ERR_MY_USERNAME_ALREADY).Send(c, 109); return; }
            c.Player.Name = name;
            new Out(0).Send(c, 109);
        }

        static Out Slots(Out o, Player pl)
        {
            foreach (short item in SlotItems) o.Add("w", item == 0 ? 0 : pl.Item(item));
            return o;
        }

        // 123 "wbbbw" stage, slot4, slot5 (line clear), slot6 (boost), fixed puzzle → 123: d · w apSingle ·
        // I apSingleUpdate · w coin · w reserved · w×6 item slots after the stage's cost and the boosters used.
        static void SingleStart(Conn c, byte[] p)
        {
            Player pl = c.Player;
            object[] a = Read(p, "wbbbw");
            short stage = (short)a[0];
            Design.StageRow row = Design.Stage(stage);
            pl.Refill();
            if (pl.ApSingle < row.Stamina) { new Out((int)ANSWER.ANS_ERR_SINGLE_NOT_START).Send(c, 123); return; }
            pl.ApSingle -= row.Stamina;
            if ((byte)a[2] != 0) Take(pl, 21, 1);
            if ((byte)a[3] != 0) Take(pl, 22, 1);
            pl.PlayStage = stage;
            pl.PlayPuzzle = (short)a[4];
            pl.Retried = false;
            Slots(new Out(0).Add("wIww", pl.ApSingle, pl.ApSingleUpdate, 0, 0), pl).Send(c, 123);
        }

        static void Take(Player pl, short item, int n)
        {
            pl.Items[item] = Math.Max(0, pl.Item(item) - n);
        }

        static short StarsOf(bool clear, int hp, int maxHp)
        {
            if (!clear) return 0;
            if (maxHp <= 0) return 1;
            return (short)(hp * 3 >= maxHp * 2 ? 3 : hp * 3 >= maxHp ? 2 : 1);
        }

        // 124 "bdddddddbs" clear, score, maxCombo, sumDouble, hp, maxHp, kills, playTime, 0, "" → 124 (see
        // Connector.RecvSingleEnd): gold and exp of the stage row (half on a loss), stars by remaining hp,
        // the stage's fixed puzzle on a clear, KeysPerStar keys for each new star.
        static void SingleEnd(Conn c, byte[] p)
        {
            Player pl = c.Player;
            object[] a = Read(p, "bdddddddbs");
            bool clear = (byte)a[0] != 0;
            int kills = (int)a[6];
            short stage = pl.PlayStage;
            Design.StageRow row = Design.Stage(stage);
            int gold = Boosted(clear ? row.Gold : row.Gold / 2, 1);
            int exp = Boosted(clear ? row.Exp : row.Exp / 2, 0);
            pl.Money += gold;
            pl.Exp += exp;
            short stars = StarsOf(clear, (int)a[4], (int)a[5]);
            short best;
            pl.Stars.TryGetValue(stage, out best);
            short puzzle = 0;
            if (clear)
            {
                if (stars > best) { pl.Key = (short)Math.Min(short.MaxValue, pl.Key + (stars - best) * KeysPerStar); best = stars; }
                pl.Stars[stage] = best;
                if (row.Type != 1 && stage > pl.LastStage) pl.LastStage = stage;
                if (row.PuzzleGroup > 0 && pl.PlayPuzzle > 0) { puzzle = pl.PlayPuzzle; pl.StagePuzzle[stage] = puzzle; }
            }
            int bestKill;
            pl.BestKill.TryGetValue(stage, out bestKill);
            if (kills > bestKill) pl.BestKill[stage] = kills;
            new Out(0).Add("dddd", gold, exp, pl.Money, (int)pl.Exp)
                .Add("wwwwww", stage, stars, best, puzzle, pl.LastStage, pl.Key)
                .Add("dddd", bestKill, 0, 0, 0)
                .Send(c, 124);
        }

        // A reward under the running boost event: its rate (World.BoostRates[i], hundredths) applies while it runs.
        static int Boosted(int value, int i)
        {
            bool on = World.BoostStart <= World.Now && World.Now <= World.BoostEnd && World.BoostRates[i] > 0;
            return on ? value * World.BoostRates[i] / 100 : value;
        }

        // A hidden stage costs 30 keys (InvokeStage.OnHidden) and the map's first one follows stage 2,
        // so stages 1 and 2 at three stars open it.
        const int KeysPerStar = 5;

        static bool Spend(Player pl, int medals)
        {
            if (pl.RealCash + pl.EventCash < medals) return false;
            int fromEvent = Math.Min(pl.EventCash, medals);
            pl.EventCash -= fromEvent;
            pl.RealCash -= medals - fromEvent;
            return true;
        }

        // 125 "" → 125: d · d realCash · d eventCash after the revive price (game config RETRY_SINGLE_MEDAL_PRICE).
        static void SingleRetry(Conn c)
        {
            Player pl = c.Player;
            if (!Spend(pl, Design.ConfigInt("RETRY_SINGLE_MEDAL_PRICE", 0))) { new Out((int)ANSWER.ANS_ERR_INSUFFICIENT_CASH).Send(c, 125); return; }
            pl.Retried = true;
            new Out(0).Add("dd", pl.RealCash, pl.EventCash).Send(c, 125);
        }

        // 334 "bwdwbbb" type, tower id, floor, retry count, slots 4–6 (retry adds "ddwdI") → 334: d · w apSingle ·
        // I apSingleUpdate · d floor · w×3 slots 4–6.
        static void TowerStart(Conn c, byte[] p)
        {
            Player pl = c.Player;
            object[] a = Read(p, "bwdwbbb");
            int floor = Math.Max(1, (int)a[2]);
            bool retry = p.Length > 15;
            byte towerType = (byte)a[0];
            // A floor's stamina (an event tower's own rows); the normal tower's first play is free until the tower
            // tutorial is done (tutorial bit 3, as PopupParty shows it), a retry costs the floor's stamina again.
            int stamina = towerType == (byte)MakeTower.towerType.tower_normal ? Design.TowerStamina(floor) : Design.EventTowerStamina((short)a[1], floor);
            if (!retry && towerType == (byte)MakeTower.towerType.tower_normal && (pl.Tutorial & 1 << 3) == 0) stamina = 0;
            pl.Refill();
            if (pl.ApSingle < stamina) { new Out((int)ANSWER.ANS_ERR_TOWER_START).Send(c, 334); return; }
            pl.ApSingle -= stamina;
            if ((byte)a[5] != 0) Take(pl, 21, 1);
            if ((byte)a[6] != 0) Take(pl, 22, 1);
            pl.PlayTowerType = (byte)a[0];
            pl.PlayTowerId = (short)a[1];
            pl.PlayFloor = floor;
            new Out(0).Add("wIdwww", pl.ApSingle, pl.ApSingleUpdate, floor, 0, pl.Item(21), pl.Item(22)).Send(c, 334);
        }

        // 335 "bddddddwdwwwdddwwwwwwIbs" → 335 (see Connector.RecvTowerEnd): gold and exp of the floor, the
        // floor's owner becomes the player when the score beats the owner's.
        static void TowerEnd(Conn c, byte[] p)
        {
            Player pl = c.Player;
            object[] a = Read(p, "bddddddwdwwwdddwwwwwwI");
            bool clear = (byte)a[0] != 0;
            int score = (int)a[1];
            int floor = (int)a[8] > 0 ? (int)a[8] : pl.PlayFloor;
            int gold = Boosted(clear ? Design.TowerGold(floor) : Design.TowerGold(floor) / 2, 3);
            int exp = Boosted(clear ? Design.TowerExp(floor) : Design.TowerExp(floor) / 2, 2);
            pl.Money += gold;
            pl.Exp += exp;
            bool ownerChange = false;
            Design.RewardRow bonus = clear ? Design.Reward(Design.TowerReward(floor)) : default(Design.RewardRow);
            if (bonus.ItemType != 0) Apply(pl, 0, bonus.ItemType, bonus.Count, bonus.CharacterId);
            if (clear && pl.PlayTowerType != (byte)MakeTower.towerType.tower_normal)
            {
                // An event tower keeps the player's best floor and its play time for the lobby (399).
                if (floor > pl.EventFloor.GetValueOrDefault(pl.PlayTowerId)) { pl.EventFloor[pl.PlayTowerId] = floor; pl.EventTime[pl.PlayTowerId] = (long)a[21]; }
            }
            else if (clear)
            {
                if (floor > pl.TowerFloor) { pl.TowerFloor = floor; pl.TowerScore = score; pl.TowerTime = (long)a[21]; }
                World.Owner owner;
                if (!World.Owners.TryGetValue(floor, out owner) || score > owner.Score)
                {
                    World.Owners[floor] = new World.Owner { UserId = pl.UserId, Score = score, Time = World.Now, PlayTime = (long)a[21] };
                    ownerChange = owner == null || owner.UserId != pl.UserId;
                }
            }
            World.Owner now;
            World.Owners.TryGetValue(floor, out now);
            Player holder = now == null ? null : World.Find(now.UserId);
            new Out(0).Add("dddddd", gold, exp, pl.Money, (int)pl.Exp, floor, pl.TowerFloor)
                .Add("sdb", holder == null ? "" : holder.Name, now == null ? 0 : now.Score, ownerChange ? 1 : 0)
                .Add("ddd", bonus.ItemType, bonus.Count, 0)
                .Send(c, 335);
        }

        // 355 "wwbbwd" character id, skill id, level, type, condition, value → 355: d, 0 when a character of the
        // active party has that id and that skill level, else ANS_ERR_ACTIVE_SKILL_VALIDATION.
        static void SkillValidation(Conn c, byte[] p)
        {
            object[] a = Read(p, "wwbbwd");
            Player pl = c.Player;
            bool ok = false;
            for (int i = 0; i < 3 && !ok; i++)
            {
                Character ch = pl.Char(pl.Party[pl.PartyId - 1, i]);
                ok = ch != null && ch.Id == (short)a[0] && ch.SkillLevel == (byte)a[2];
            }
            new Out(ok ? 0 : (int)ANSWER.ANS_ERR_ACTIVE_SKILL_VALIDATION).Send(c, 355);
        }

        // 270 "www" item id, used, count → 270: d · w item id · w count left.
        static void UseItem(Conn c, byte[] p)
        {
            object[] a = Read(p, "www");
            short item = (short)a[0];
            Take(c.Player, item, (short)a[1]);
            new Out(0).Add("ww", item, c.Player.Item(item)).Send(c, 270);
        }

        static bool Pay(Player pl, byte sellType, int price)
        {
            if (sellType == (byte)eShopSellType.shop_type_gold)
            {
                if (pl.Money < price) return false;
                pl.Money -= price;
                return true;
            }
            return Spend(pl, price);
        }

        // 271 "d" shop idx → 271: d · d gold (or realCash) · d shop idx · w count of the item · d eventCash.
        static void BuyItem(Conn c, int idx)
        {
            Player pl = c.Player;
            Design.ShopRow row = Design.Shop(idx);
            if (row.Idx == 0 || !Pay(pl, row.SellType, row.Cost)) { new Out(10136).Send(c, 271); return; }
            pl.Items[row.ItemType] = pl.Item(row.ItemType) + Math.Max(1, row.Amount);
            bool cash = row.SellType != (byte)eShopSellType.shop_type_gold;
            new Out(0).Add("ddwd", cash ? pl.RealCash : pl.Money, idx, pl.Item(row.ItemType), pl.EventCash).Send(c, 271);
        }

        // 272 "d" medal shop idx → 272: d · d idx · d realCash · d amount · d eventCash · [I ticket update time when the
        // row's shopType is 3: the client then takes amount as its single (subType 1) or multi (subType 2) tickets] ·
        // d gift count (0). Gold bought here reaches the client as a 115 push (the 272 answer carries no gold).
        static void BuyMedalShop(Conn c, int idx)
        {
            Player pl = c.Player;
            Design.ShopRow row = Design.Shop(idx);
            if (row.Idx == 0) { new Out((int)ANSWER.ANS_ERR_ITEM_MEDAL_SHOP_BUY).Send(c, 272); return; }
            if (!Pay(pl, row.SellType, row.Cost)) { new Out(10138).Send(c, 272); return; }
            pl.Refill();
            int held;
            switch ((eItemType)row.ItemType)
            {
                case eItemType.item_type_gold: held = pl.Money += row.Amount; break;
                case eItemType.item_type_medal: pl.EventCash += row.Amount; held = pl.RealCash + pl.EventCash; break;
                case eItemType.item_type_single_ticket: held = pl.ApSingle += row.Amount; break;
                case eItemType.item_type_multi_ticket: held = pl.ApMulti += row.Amount; break;
                case eItemType.item_type_tower_ticket: held = pl.ApTower += row.Amount; break;
                default: pl.Items[row.ItemType] = pl.Item(row.ItemType) + row.Amount; held = pl.Item(row.ItemType); break;
            }
            bool ticket = row.ShopType == (int)eMedalShopType.medalShop_aplus;
            bool multi = row.SubType == (int)eMedalShopItemType.medalShopMulti;
            if (ticket) held = multi ? pl.ApMulti : pl.ApSingle;
            Out o = new Out(0).Add("dddd", idx, pl.RealCash, held, pl.EventCash);
            if (ticket) o.Add("I", multi ? pl.ApMultiUpdate : pl.ApSingleUpdate);
            o.Add("d", 0).Send(c, 272);
            if (row.ItemType == (short)eItemType.item_type_gold) c.Send(115, "d", pl.Money);
        }

        // 291/302 "bbs" receipt chunks (only a test's own purchase gets here) → d · ddddddI cash state (0, 0, paid and
        // event medals, store prices paid in all and this month, time) · ssss product id, price, currency, day: the
        // product's medals are added to the paid medals.
        static void Receipt(Conn c, byte[] p, ushort type)
        {
            Player pl = c.Player;
            object[] a = Read(p, "bbs");
            pl.Receipt += (string)a[2];
            if ((byte)a[1] == 0) return;
            string receipt = pl.Receipt;
            pl.Receipt = "";
            Design.ShopRow row = Design.ShopByProduct(receipt);
            if (row.Idx == 0) { new Out((int)ANSWER.ANS_ERR_ANDROID_BILLING_RECEIPT_VALIDATION).Send(c, type); return; }
            pl.RealCash += row.Amount;
            DateTime last = new DateTime(1970, 1, 1).AddMilliseconds(pl.LastCashTime);
            if (last.Year != DateTime.UtcNow.Year || last.Month != DateTime.UtcNow.Month) pl.MonthCash = 0;
            pl.MonthCash += row.Price;
            pl.AccumCash += row.Price;
            pl.LastCashTime = World.Now;
            new Out(0).Add("ddddddI", 0, 0, pl.RealCash, pl.EventCash, pl.AccumCash, pl.MonthCash, pl.LastCashTime)
                .Add("ssss", row.ProductId, row.Price.ToString(), "JPY", DateTime.UtcNow.ToString("yyyyMMdd")).Send(c, type);
        }

        // 315 "" → 315: d · d total · b last · [d n · n×295 B {d idx, I start, I end, d order, b sale type (1 gold,
        // 2 medal), d price, w draws, d group, d last group, 256 B UTF-16 image url}] in pages of 3.
        static void GachaList(Conn c)
        {
            List<byte[]> rows = Design.Gachas.ConvertAll(g => Out.Record(g.Idx, 0L, World.Now + 365L * 86400000, g.Idx, g.SaleType, g.Price, g.Count, 1, 1, Out.Text(g.Image, 256)));
            int at = 0;
            do
            {
                int n = Math.Min(3, rows.Count - at);
                Out o = new Out(0).Add("db", rows.Count, at + n >= rows.Count ? 1 : 0);
                if (rows.Count > 0)
                {
                    o.Add("d", n);
                    for (int i = 0; i < n; i++) o.Add("m", rows[at + i]);
                }
                o.Send(c, 315);
                at += n;
            } while (at < rows.Count);
        }

        // 314 "dwd" type, draws, gacha idx (or "dwI" with a gift idx for a scroll) → 314: d · I gift idx used ·
        // w draws · w item type (item_type_cash: the currencies follow) · d gold · d realCash · d eventCash ·
        // s statistics name · draws×"IwdwwI" {idx, character id, 0, max level, skill level, 0}.
        // 313 (one draw, "dww"/"dwI") → 313: d · "Ibbw" gift idx, 1, type, 1 · "IwwdbIddd" character, gold, cash.
        static void Gacha(Conn c, byte[] p, ushort type)
        {
            Player pl = c.Player;
            object[] a = Read(p, "dw");
            int kind = (int)a[0];
            int count = Math.Max(1, (int)(short)a[1]);
            long giftIdx = 0;
            Design.GachaRow g = null;
            if (kind == (int)MakeCharacter.character_gacha_type.gacha_scroll)
            {
                giftIdx = (long)Read(p, "dwI")[2];
                Gift gift = pl.Gifts.Find(x => x.Idx == giftIdx);
                if (gift == null) { new Out(10180).Send(c, type); return; }
                pl.Gifts.Remove(gift);
                count = 1;
            }
            else
            {
                int id = type == 313 ? (short)Read(p, "dww")[2] : (int)Read(p, "dwd")[2];
                g = Design.Gachas.Find(x => x.Idx == id);
                if (g == null) { new Out(10180).Send(c, type); return; }
                bool paid = g.SaleType == (byte)eGachaBuyType.Gold ? Pay(pl, (byte)eShopSellType.shop_type_gold, g.Price) : Spend(pl, g.Price);
                if (!paid) { new Out(10178).Send(c, type); return; }
                count = g.Count;
            }
            List<Character> drawn = new List<Character>();
            for (int i = 0; i < count && Design.CharacterIds.Count > 0; i++)
                drawn.Add(World.AddCharacter(pl, Design.CharacterIds[World.Rng.Next(Design.CharacterIds.Count)]));
            if (type == 313)
            {
                Character ch = drawn[0];
                new Out(0).Add("Ibbw", giftIdx, 1, kind, 1)
                    .Add("IwwdbIddd", ch.Idx, ch.Id, ch.MaxLevel, ch.Exp, ch.SkillLevel, 0L, pl.Money, pl.RealCash, pl.EventCash).Send(c, 313);
                return;
            }
            Out o = new Out(0).Add("Iwwddds", giftIdx, drawn.Count, (short)eItemType.item_type_cash, pl.Money, pl.RealCash, pl.EventCash, "");
            foreach (Character ch in drawn) o.Add("IwdwwI", ch.Idx, ch.Id, 0, ch.MaxLevel, ch.SkillLevel, 0L);
            o.Send(c, 314);
        }

        // 207 "bIII" party id, slot idx ×3 → 207: d · the same "bIII".
        static void ChangeParty(Conn c, byte[] p)
        {
            Player pl = c.Player;
            object[] a = Read(p, "bIII");
            int party = Math.Max(1, Math.Min(5, (int)(byte)a[0]));
            for (int i = 0; i < 3; i++) pl.Party[party - 1, i] = (long)a[1 + i];
            new Out(0).Add("bIII", party, a[1], a[2], a[3]).Send(c, 207);
        }

        // 210 "I" idx → 210: d · I idx · d 0 · d gold after the grade's sale price.
        static void SellCharacter(Conn c, long idx)
        {
            Player pl = c.Player;
            Character ch = pl.Char(idx);
            if (ch == null) { new Out((int)ANSWER.ANS_ERR_CHARACTER_SELL).Send(c, 210); return; }
            pl.Characters.Remove(ch);
            pl.Money += Design.SalePrice(ch.MaxLevel);
            new Out(0).Add("Idd", idx, 0, pl.Money).Send(c, 210);
        }

        // 211 "IIIIII" target, materials ×5 → 211: d · d gold left · b success · d 0 · d n · 18 B target ·
        // n×18 B materials used up. Each material adds its exp plus 100.
        static void Enchant(Conn c, byte[] p)
        {
            Player pl = c.Player;
            object[] a = Read(p, "IIIIII");
            Character target = pl.Char((long)a[0]);
            if (target == null) { new Out((int)ANSWER.ANS_ERR_CHARACTER_ENCHANT).Send(c, 211); return; }
            List<Character> used = new List<Character>();
            for (int i = 1; i < 6; i++)
            {
                Character m = pl.Char((long)a[i]);
                if (m != null && m != target && !used.Contains(m)) used.Add(m);
            }
            int price = Design.ComposePrice(target.Exp) * used.Count;
            if (used.Count == 0 || pl.Money < price) { new Out((int)ANSWER.ANS_ERR_CHARACTER_ENCHANT).Send(c, 211); return; }
            pl.Money -= price;
            foreach (Character m in used)
            {
                target.Exp += m.Exp + 100;
                // A copy of the same character (the client marks it "max level up" and "skill level up"): 5 more
                // max levels (up to 100) and one skill level (up to the skill's last design row).
                if (m.Id == target.Id)
                {
                    target.MaxLevel = (short)Math.Min(100, target.MaxLevel + 5);
                    target.SkillLevel = (byte)Math.Min(Design.SkillMaxLevel(target.Id), target.SkillLevel + 1);
                }
                pl.Characters.Remove(m);
            }
            Out o = new Out(0).Add("dbdd", pl.Money, 1, 0, used.Count).Add("m", CharacterRecord(target));
            foreach (Character m in used) o.Add("m", CharacterRecord(m));
            o.Send(c, 211);
        }

        // 212 "" → 212: d · b party count · d realCash · d eventCash.
        static void PartyExtend(Conn c)
        {
            Player pl = c.Player;
            if (pl.PartyMax >= 5 || !Spend(pl, Design.ConfigInt("PARTY_EXTEND_MEDAL_PRICE", 0))) { new Out((int)ANSWER.ANS_ERR_CHARACTER_PARTY_EXTEND).Send(c, 212); return; }
            pl.PartyMax++;
            new Out(0).Add("bdd", pl.PartyMax, pl.RealCash, pl.EventCash).Send(c, 212);
        }

        // 213 "b" party id → 213: d · b party id.
        static void ActiveParty(Conn c, byte party)
        {
            c.Player.PartyId = (byte)Math.Max(1, Math.Min(5, (int)party));
            new Out(0).Add("b", c.Player.PartyId).Send(c, 213);
        }

        // 214 "" → 214: d · w inventory size · d realCash · d eventCash (5 more places).
        static void InventoryExtend(Conn c)
        {
            Player pl = c.Player;
            if (!Spend(pl, Design.ConfigInt("INVENTORY_EXTEND_MEDAL_PRICE", 0))) { new Out((int)ANSWER.ANS_ERR_INSUFFICIENT_CASH).Send(c, 214); return; }
            pl.InventoryMax += 5;
            new Out(0).Add("wdd", pl.InventoryMax, pl.RealCash, pl.EventCash).Send(c, 214);
        }

        // 228 "w" hidden stage → 228: d · w stage · w keys left (30 keys open one).
        static void OpenHidden(Conn c, short stage)
        {
            Player pl = c.Player;
            if (pl.Key < 30 || Design.Stage(stage).Type != 1) { new Out((int)ANSWER.ANS_ERR_STAGE_OPEN).Send(c, 228); return; }
            pl.Key -= 30;
            if (!pl.Hidden.Contains(stage)) pl.Hidden.Add(stage);
            new Out(0).Add("ww", stage, pl.Key).Send(c, 228);
        }

        // 230 "w" gate → 230: d · w gate · w 0 · w lastStage (needs the stars the gate row asks for);
        // 232 "w" gate paid with medals (OPEN_GATE_MEDAL_PRICE) → 232: d · w gate · w lastStage · d realCash · d eventCash.
        static void OpenGate(Conn c, short gate, bool medals)
        {
            Player pl = c.Player;
            Design.StageRow row = Design.Stage(gate);
            int stars = 0;
            foreach (KeyValuePair<short, short> s in pl.Stars) if (s.Key < gate) stars += s.Value;
            bool ok = row.Type == 2 && (medals ? Spend(pl, Design.ConfigInt("OPEN_GATE_MEDAL_PRICE", 0)) : stars >= row.Star);
            int type = medals ? 232 : 230;
            if (!ok) { new Out(medals ? (int)ANSWER.ANS_ERR_INSUFFICIENT_CASH : (int)ANSWER.ANS_ERR_STAGE_OPEN).Send(c, type); return; }
            if (gate > pl.LastStage) pl.LastStage = gate;
            if (medals) new Out(0).Add("wwdd", gate, pl.LastStage, pl.RealCash, pl.EventCash).Send(c, 232);
            else new Out(0).Add("www", gate, 0, pl.LastStage).Send(c, 230);
        }

        // 193 "I" storage idx of a scroll (items 101–104) → 193 (see Connector.RecvSellScroll).
        static void SellScroll(Conn c, long idx)
        {
            Player pl = c.Player;
            Gift g = pl.Storage.Find(x => x.Idx == idx) ?? pl.Gifts.Find(x => x.Idx == idx);
            int[] price = { 2800, 7, 25, 40 };
            if (g == null || g.ItemId < 101 || g.ItemId > 104) { new Out((int)ANSWER.ANS_ERR_SELL_SCROLL).Send(c, 193); return; }
            pl.Storage.Remove(g);
            pl.Gifts.Remove(g);
            pl.Money += price[g.ItemId - 101] * Math.Max(1, g.Count);
            new Out(0).Add("Id", idx, pl.Money).Send(c, 193);
        }
    }
}
