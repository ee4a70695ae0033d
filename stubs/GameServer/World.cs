// Stand-in for the game's servers: the players' state kept in memory (one record per user key, created at
// first login from the design data), plus a few resident players to befriend and to match against.
using System;
using System.Collections.Generic;

namespace GameServer
{
    sealed class Character
    {
        public long Idx;
        public short Id;
        public short MaxLevel;
        public int Exp;
        public byte SkillLevel;
    }

    sealed class Gift
    {
        public long Idx;
        public int UserId;
        public short Type;
        public short ItemId;
        public int Count;
        public long Time;
    }

    // A notice of the server's list: position 0 is sent at login (3), others when the client asks for its
    // scene's notices (408: 2 home, 11 friend...), while the time lies between start and end.
    sealed class Notice
    {
        public long Idx;
        public short Position;
        public long Start, End;
        public string Text;
    }

    // A banner of the server's list (109 → 110): type 1 the home carousel, 2 the gacha's; its image is served from
    // this machine, its action is what a tap does (BannerItem: Shop, ShopGold, Gacha... or a web page's URL).
    sealed class Banner
    {
        public int Index;
        public byte Type;
        public string Image, Action;
    }

    sealed class Player
    {
        public int UserId;
        public string UserKey;
        public string Name = "";
        public string TransferId = "";
        public string TransferPassword = "";
        public bool Left;
        public int AccountLevel;   // 2 and more: a staff account (the world map's test-key input)
        public long Exp;
        public int Money, RealCash, EventCash;
        public short Key;
        public int ApSingle, ApMulti, ApTower;
        public long ApSingleUpdate, ApMultiUpdate, ApTowerUpdate;
        public int Tutorial;
        public long BirthDate;
        public byte PartyId = 1, PartyMax = 3;
        public readonly long[,] Party = new long[5, 3];
        public short InventoryMax = 50;
        public readonly List<Character> Characters = new List<Character>();
        public readonly Dictionary<short, int> Items = new Dictionary<short, int>();
        public short LastStage;
        public readonly SortedDictionary<short, short> Stars = new SortedDictionary<short, short>();
        public readonly Dictionary<short, short> StagePuzzle = new Dictionary<short, short>();
        public readonly List<short> Hidden = new List<short>();
        public readonly List<short> Collections = new List<short>();
        public readonly List<Gift> Storage = new List<Gift>();
        public readonly List<Gift> Gifts = new List<Gift>();
        public readonly HashSet<int> Friends = new HashSet<int>();
        public readonly HashSet<int> Requests = new HashSet<int>();
        public readonly List<string> Quiesce = new List<string>();
        public byte Push = 1, Message = 1, KakaoPrivate, QuiesceType = 1;
        public int LadderPoint, LadderPointAccum, Win, Lose;
        public int TowerFloor, TowerScore;
        public long TowerTime;
        public short PlayStage, PlayPuzzle;
        public bool Retried;
        public int PlayFloor;
        public byte PlayTowerType;
        public short PlayTowerId;
        public readonly Dictionary<short, int> BestKill = new Dictionary<short, int>();
        public readonly HashSet<string> Coupons = new HashSet<string>();
        public string Receipt = "";
        public int AccumCash, MonthCash;   // store prices paid in all and in the month of LastCashTime
        public long LastCashTime;
        public DateTime DailyDay;
        public short DailyCount, DailyReward;
        public int WinStreak, LoseStreak;
        public int FriendOpponent;   // the friend of the running friend match: asks for a rematch at its end
        public int MatchAsks;        // random-match asks with nobody else waiting (1: waiting; -1: the AI answered)
        public Player Asked;         // the player this one asked for a friend or ID match, until it is answered
        public Duel Duel;            // this player's side of the live match it plays
        public DateTime LogoutTime = DateTime.UtcNow;
        public bool Online;
        public readonly Dictionary<int, long> RequestTime = new Dictionary<int, long>();   // requester → when (World.Now)
        public readonly HashSet<string> WebRewards = new HashSet<string>();
        public bool PvpSeasonSeen, TowerSeasonSeen;
        public int PvpEventPoint;
        public readonly Dictionary<short, int> EventFloor = new Dictionary<short, int>();   // event tower id → best floor
        public readonly Dictionary<short, long> EventTime = new Dictionary<short, long>();

        public int Item(short id) { int n; return Items.TryGetValue(id, out n) ? n : 0; }

        public Character Char(long idx) { return Characters.Find(c => c.Idx == idx); }

        public Character PlayCharacter
        {
            get { return Char(Party[PartyId - 1, 0]) ?? (Characters.Count > 0 ? Characters[0] : null); }
        }

        public short Level { get { return Design.LevelOf(Exp); } }

        public int ApMax { get { return Design.UserLevel(Level).MaxStamina; } }

        // Stamina refills one point per interval up to the level's maximum, PvP stamina likewise up to MultiMax; the
        // update time is when the next count started (ms since 1970 on the device's clock, see World.LocalNow).
        public void Refill()
        {
            Count(ref ApSingle, ref ApSingleUpdate, ApMax);
            Count(ref ApMulti, ref ApMultiUpdate, MultiMax);
        }

        public const int MultiMax = 5;

        static void Count(ref int ap, ref long update, int max)
        {
            long now = World.LocalNow;
            if (ap >= max) { update = now; return; }
            long n = (now - update) / Design.ApInterval;
            if (n <= 0) return;
            ap = (int)Math.Min(max, ap + n);
            update = ap >= max ? now : update + n * Design.ApInterval;
        }
    }

    static class World
    {
        public sealed class Owner
        {
            public int UserId, Score;
            public long Time, PlayTime;
        }

        public static readonly SortedDictionary<int, Owner> Owners = new SortedDictionary<int, Owner>();
        public static readonly Dictionary<string, Player> ByKey = new Dictionary<string, Player>();
        public static readonly Dictionary<int, Player> ById = new Dictionary<int, Player>();
        static int nextUserId;
        static long nextIdx;
        public static readonly Random Rng = new Random(7);
        public static readonly List<Notice> Notices = new List<Notice>();

        // The coupon codes this server accepts (each once per player) and the reward row each gives.
        public static readonly Dictionary<string, short> CouponCodes = new Dictionary<string, short> { ["WELCOME"] = 3, ["NEMO"] = 11 };

        // The test keys a staff account (account level 2 and more) may type at the world map (107; the client sends
        // them in lower case).
        public static readonly HashSet<string> TestKeys = new HashSet<string> { "abc" };

        // Web campaigns (118 → 120): each gives its reward row once per player, into the gift box.
        public static readonly Dictionary<string, short> WebRewards = new Dictionary<string, short> { ["PRE-REGISTRATION"] = 4 };

        // The banners (109 → 110), set at Reset: images are files beside the game's data (Resources/Banner/).
        public static readonly List<Banner> Banners = new List<Banner>();

        // The running boost event (420 → 421): start, end (World.Now) and the ten rates of EventBoost.init in
        // hundredths (150 = x1.5): stage exp and gold, tower exp and gold, sale, enchant, four level-up chances.
        public static long BoostStart, BoostEnd;
        public static readonly int[] BoostRates = new int[10];

        // The running events of the lobbies (398, 399): the daily tower (event tower 1, today), the period tower
        // (event tower 2) and the PvP event with its point thresholds and their reward rows.
        public static long DailyStart, DailyEnd, PeriodStart, PeriodEnd, PvpEventStart, PvpEventEnd;
        public const short DailyTower = 1, PeriodTower = 2;
        public static readonly short[] PvpEventPoints = { 10, 30, 50 }, PvpEventRewards = { 1, 3, 4 };

        // The closed season (last week's ranking, frozen when it closed): each ranked player's PvP, tower and
        // floor-owner rank, told once at the player's next lobby entry with the design's week rank reward.
        public sealed class SeasonRank { public int Pvp, Tower, Owner; }
        public static readonly Dictionary<int, SeasonRank> ClosedSeason = new Dictionary<int, SeasonRank>();

        // System gifts sent at a set time to every player's gift box (250 to those online): time (World.LocalNow), reward row.
        public sealed class SystemGift { public long Time; public short Reward; public bool Sent; }
        public static readonly List<SystemGift> SystemGifts = new List<SystemGift>();

        // The client's clock: ms since 1970 of UTC+9 (ManageScript.gettimeof64bit, EventPromotion).
        public static long Now
        {
            get { return (long)(DateTime.UtcNow.AddHours(9) - new DateTime(1970, 1, 1)).TotalMilliseconds; }
        }

        // The device's wall clock as ms since 1970: what the client reads against DateTime.Now (GlobalTopInfo's
        // stamina, MakePopUpStorage's box times). On the service's own phones (UTC+9) it equals Now; the stand-in
        // runs on the client's machine, so it stamps these for that machine's time zone.
        public static long LocalNow
        {
            get { return (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalMilliseconds; }
        }

        public static long NewIdx() { return ++nextIdx; }

        // The daily tower runs for the day (UTC+9, as Now); a new day starts it again with no floors reached.
        public static void NextDay()
        {
            if (Now <= DailyEnd) return;
            DailyStart = Now - Now % 86400000L;
            DailyEnd = DailyStart + 86400000L - 1;
            foreach (Player p in ById.Values) { p.EventFloor.Remove(DailyTower); p.EventTime.Remove(DailyTower); }
        }

        public static void Reset()
        {
            ByKey.Clear();
            ById.Clear();
            Owners.Clear();
            nextUserId = 1000;
            nextIdx = 0;
            Notices.Clear();
            Notices.Add(new Notice { Idx = 1, Position = 0, Start = Now - 86400000L, End = Now + 30 * 86400000L, Text = "Welcome to Nemo!" });
            Notices.Add(new Notice { Idx = 2, Position = 2, Start = Now - 86400000L, End = Now + 30 * 86400000L, Text = "Daily gifts wait in your mailbox." });
            Banners.Clear();
            string[] actions = { "ShopGold", "Gacha", "Shop", "http://127.0.0.1/event" };
            for (int i = 0; i < actions.Length; i++)
                Banners.Add(new Banner { Index = i + 1, Type = 1, Image = Design.Art("Banner", "banner" + (i + 1) + ".png"), Action = actions[i] });
            Banners.Add(new Banner { Index = 5, Type = 2, Image = Design.Art("Banner", "banner5.png"), Action = "ShopGold" });
            BoostStart = Now - 86400000L;
            BoostEnd = Now + 7 * 86400000L;
            Array.Clear(BoostRates, 0, BoostRates.Length);
            BoostRates[0] = 150;
            BoostRates[1] = 200;
            NextDay();
            PeriodStart = PvpEventStart = Now - 86400000L;
            PeriodEnd = PvpEventEnd = Now + 7 * 86400000L;
            ClosedSeason.Clear();
            SystemGifts.Clear();
            SystemGifts.Add(new SystemGift { Time = LocalNow + 30000, Reward = 13 });
            string[] names = { "Nemo", "Piku", "Rion", "Daeho", "Jisu", "Momo" };
            for (int i = 0; i < names.Length; i++)
            {
                Player p = Create("resident-" + i);
                p.Name = names[i];
                p.Exp = Design.UserLevel((short)(2 + i)).AccumExp;
                p.LadderPoint = 100 * (names.Length - i);
                p.LadderPointAccum = p.LadderPoint;
                p.Win = 5 - i % 5;
                p.Lose = i;
                p.TowerFloor = names.Length - i;
                p.TowerScore = 1000 * (names.Length - i);
                p.TowerTime = 60000 * (i + 1);
                p.LogoutTime = DateTime.UtcNow.AddMinutes(-10 * (i + 1));
                if (Design.CharacterIds.Count > 0) p.Characters[0].Id = Design.CharacterIds[i % Design.CharacterIds.Count];
                if (i < 3) Owners[i + 1] = new Owner { UserId = p.UserId, Score = 500 * (3 - i), Time = Now, PlayTime = p.TowerTime };
                // Last week they stood in the same order (the owners of floors 1-3 first among the owners).
                ClosedSeason[p.UserId] = new SeasonRank { Pvp = i + 1, Tower = i + 1, Owner = i < 3 ? i + 1 : 0 };
            }
            // An account that has left (login answers 10006 until the leave is cancelled), known by the guest id "resident-left".
            Create("resident-left").Left = true;
            // A staff account (account level 2), known by the guest id "resident-tester".
            Create("resident-tester").AccountLevel = 2;
        }

        public static bool IsResident(Player p) { return p.UserKey.StartsWith("resident-", StringComparison.Ordinal); }

        public static Player Find(int userId) { Player p; return ById.TryGetValue(userId, out p) ? p : null; }

        public static Player FindByName(string name)
        {
            foreach (Player p in ById.Values)
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) return p;
            return null;
        }

        public static Player Login(string userKey)
        {
            Player p;
            return ByKey.TryGetValue(userKey ?? "", out p) ? p : Create(userKey ?? "");
        }

        // A new player: the design's first three characters in party 1, the starting currencies and items of the
        // game config, full stamina of user level 1.
        static Player Create(string userKey)
        {
            Player p = new Player { UserId = ++nextUserId, UserKey = userKey };
            p.TransferId = SolsaVan.WeldeLix.UIDToID(p.UserId);   // the ID an ID match and the ban list take
            p.Money = Design.ConfigInt("START_GOLD", 1000);
            p.RealCash = 0;
            p.EventCash = Design.ConfigInt("START_MEDAL", 100);
            p.ApSingle = p.ApMax;
            p.ApSingleUpdate = LocalNow;
            p.ApMulti = 5;
            p.ApTower = 5;
            p.ApMultiUpdate = p.ApTowerUpdate = LocalNow;
            foreach (short item in new short[] { 11, 12, 13, 21, 22 }) p.Items[item] = Design.ConfigInt("START_ITEM_COUNT", 3);
            // Party 1 holds three characters (the home carousel shows its three slots): the design's first three.
            for (int i = 0; i < 3; i++)
                p.Party[0, i] = AddCharacter(p, Design.CharacterIds.Count > 0 ? Design.CharacterIds[i % Design.CharacterIds.Count] : (short)(i + 1)).Idx;
            // Spares to enchant with and to sell (in no party): one more of each design character.
            foreach (short id in Design.CharacterIds) AddCharacter(p, id);
            ByKey[userKey] = p;
            ById[p.UserId] = p;
            // A new player starts with one resident as a friend and a friend request from another; the friend
            // has sent one stamina (box row type 0) and asked for one (type 1).
            Player friend = Find(1002), asker = Find(1001);
            if (!IsResident(p) && friend != null && asker != null)
            {
                p.Friends.Add(friend.UserId);
                friend.Friends.Add(p.UserId);
                p.Requests.Add(asker.UserId);
                p.RequestTime[asker.UserId] = Now;
                for (short type = 0; type < 2; type++)
                    p.Storage.Add(new Gift { Idx = NewIdx(), UserId = friend.UserId, Type = type, Count = 1, Time = LocalNow });
            }
            return p;
        }

        public static Character AddCharacter(Player p, short id)
        {
            Character c = new Character { Idx = NewIdx(), Id = id, MaxLevel = Design.CharacterMaxLevel(id), Exp = 1, SkillLevel = 1 };
            p.Characters.Add(c);
            return c;
        }

        public static Gift AddGift(Player to, int fromUserId, short type, short itemId, int count)
        {
            Gift g = new Gift { Idx = NewIdx(), UserId = fromUserId, Type = type, ItemId = itemId, Count = count, Time = LocalNow };
            to.Gifts.Add(g);
            return g;
        }
    }
}
