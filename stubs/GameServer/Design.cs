// Stand-in for the game's servers: the shipped game config (server ports, STANDALONE_FLAG, prices) and the
// design tables the answers need, read straight from the game's XML files (Resources/XML/<Table>.xml:
// <Root> with one element per row, values in attributes, as designData loads them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace GameServer
{
    static class Config
    {
        public static string ResourceDir;
        public static readonly Dictionary<string, int> Ports = new Dictionary<string, int>();
        static readonly Dictionary<int, string> kinds = new Dictionary<int, string>();

        // The four servers of the shipped config; game last, so a port shared with it answers as game.
        public static void Load(string configPath)
        {
            configPath = configPath ?? Find();
            if (configPath == null || !File.Exists(configPath)) throw new FileNotFoundException("GameServer: game config XML/GameConfig.xml not found", configPath);
            ResourceDir = Path.GetDirectoryName(Path.GetFullPath(configPath));
            Design.LoadConfig(configPath);
            Ports.Clear();
            kinds.Clear();
            bool test = Get("TEST_CONNECT_FLAG") == "1";
            foreach (string kind in new[] { "auth", "rank", "pvp", "game" })
            {
                string prefix = (test ? "TEST_" : "") + kind.ToUpperInvariant() + "_SERVER_";
                string ip = Get(prefix + "IP");
                if (ip.Length > 0 && ip != "127.0.0.1") throw new InvalidOperationException("GameServer: " + prefix + "IP is " + ip + "; the stand-in serves 127.0.0.1 only");
                int port;
                if (!int.TryParse(Get(prefix + "PORT"), out port) || port <= 0) continue;
                Ports[kind] = port;
                kinds[port] = kind;
            }
        }

        public static string Get(string key) { return Design.Config(key); }

        public static string KindOf(int port) { string k; return kinds.TryGetValue(port, out k) ? k : "game"; }

        // The shipped file: next to the program (the game's Resources are copied to the output), or up the
        // tree in Resources.
        static string Find()
        {
            string[] starts = { AppContext.BaseDirectory, Directory.GetCurrentDirectory() };
            foreach (string start in starts)
            {
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string path = Path.Combine(d.FullName, "Resources/XML/GameConfig.xml");
                    if (File.Exists(path)) return path;
                }
            }
            return null;
        }
    }

    static class Design
    {
        public struct UserLevelRow { public int Level; public long AccumExp; public int MaxStamina, MaxFriend, MaxInventory; }
        public struct RewardRow { public short ItemType; public int Count; public short CharacterId; }
        public struct StageRow { public short Id; public byte Type; public short Star, PuzzleGroup; public int Stamina, Gold, Exp; }
        public struct ShopRow { public int Idx, ShopType, SubType, Cost, Amount, Price; public short ItemType; public byte SellType; public string ProductId; }
        public sealed class GachaRow { public int Idx, Price; public byte SaleType; public short Count; public string Image = ""; }

        static readonly Dictionary<string, string> config = new Dictionary<string, string>();
        public static readonly List<short> CharacterIds = new List<short>();
        static readonly Dictionary<short, int> characterSellType = new Dictionary<short, int>();
        static readonly Dictionary<short, int> characterHp = new Dictionary<short, int>();
        static readonly Dictionary<short, int> characterSkill = new Dictionary<short, int>();
        static readonly Dictionary<short, int[]> characterBattle = new Dictionary<short, int[]>();   // atk, def, attribute
        static readonly Dictionary<int, float> attributeBalance = new Dictionary<int, float>();   // attacker * 100 + defender
        static readonly Dictionary<int, int> skillLevels = new Dictionary<int, int>();
        static readonly SortedDictionary<int, UserLevelRow> userLevels = new SortedDictionary<int, UserLevelRow>();
        static readonly Dictionary<short, RewardRow> rewards = new Dictionary<short, RewardRow>();
        static readonly Dictionary<short, StageRow> stages = new Dictionary<short, StageRow>();
        static readonly Dictionary<int, ShopRow> shops = new Dictionary<int, ShopRow>();
        static readonly Dictionary<int, int> towerStamina = new Dictionary<int, int>();
        static readonly Dictionary<int, short> towerReward = new Dictionary<int, short>();
        static readonly Dictionary<int, short> dayEvents = new Dictionary<int, short>();
        static readonly Dictionary<short, short> collectionRewards = new Dictionary<short, short>();
        static readonly Dictionary<string, short> weekRankRewards = new Dictionary<string, short>();
        static readonly Dictionary<int, int> eventTowerStamina = new Dictionary<int, int>();
        static readonly Dictionary<int, int> gradeSalePrice = new Dictionary<int, int>();
        static readonly SortedDictionary<int, int> levelComposePrice = new SortedDictionary<int, int>();
        static readonly SortedDictionary<int, int> battleGrades = new SortedDictionary<int, int>();
        public static readonly List<GachaRow> Gachas = new List<GachaRow>();

        static List<Dictionary<string, string>> Rows(string dir, string table)
        {
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            string path = Path.Combine(dir, table + ".xml");
            if (!File.Exists(path)) return rows;
            XmlDocument doc = new XmlDocument { XmlResolver = null };
            doc.Load(path);
            XmlNode root = doc.SelectSingleNode("/Root");
            if (root == null) return rows;
            foreach (XmlNode n in root.ChildNodes)
            {
                if (n.NodeType != XmlNodeType.Element) continue;
                Dictionary<string, string> row = new Dictionary<string, string>();
                foreach (XmlAttribute a in n.Attributes) row[a.Name] = a.Value;
                rows.Add(row);
            }
            return rows;
        }

        static string S(Dictionary<string, string> r, string a) { string v; return r.TryGetValue(a, out v) ? v : ""; }

        static int I(Dictionary<string, string> r, string a, int def = 0) { int v; return int.TryParse(S(r, a), out v) ? v : def; }

        public static void LoadConfig(string path)
        {
            config.Clear();
            foreach (var r in Rows(Path.GetDirectoryName(Path.GetFullPath(path)), Path.GetFileNameWithoutExtension(path)))
                config[S(r, "key")] = S(r, "value");
        }

        public static string Config(string key) { string v; return config.TryGetValue(key, out v) ? v : ""; }

        public static int ConfigInt(string key, int def) { int v; return int.TryParse(Config(key), out v) ? v : def; }

        public static void Load(string dir)
        {
            CharacterIds.Clear();
            characterSellType.Clear();
            characterHp.Clear();
            foreach (var r in Rows(dir, "Character"))
            {
                short id = (short)I(r, "id");
                CharacterIds.Add(id);
                characterSellType[id] = I(r, "sellType", 1);
                characterHp[id] = I(r, "hp", 10);
                characterSkill[id] = I(r, "skill");
                characterBattle[id] = new[] { I(r, "atk"), I(r, "def"), I(r, "attribute") };
            }
            attributeBalance.Clear();
            foreach (var r in Rows(dir, "AttributeBalance"))
            {
                attributeBalance[I(r, "attribute1") * 100 + I(r, "attribute2")] = float.Parse(S(r, "value1"), CultureInfo.InvariantCulture);
                attributeBalance[I(r, "attribute2") * 100 + I(r, "attribute1")] = float.Parse(S(r, "value2"), CultureInfo.InvariantCulture);
            }
            skillLevels.Clear();
            foreach (var r in Rows(dir, "Skill")) skillLevels[I(r, "id")] = Math.Max(I(r, "level"), skillLevels.GetValueOrDefault(I(r, "id")));
            CharacterIds.Sort();
            userLevels.Clear();
            foreach (var r in Rows(dir, "UserLevel"))
                userLevels[I(r, "level")] = new UserLevelRow { Level = I(r, "level"), AccumExp = I(r, "exp"), MaxStamina = I(r, "stamina"), MaxFriend = I(r, "friend"), MaxInventory = I(r, "inventory") };
            Dictionary<short, short> itemCharacter = new Dictionary<short, short>();
            foreach (var r in Rows(dir, "Item"))
                if (I(r, "function") == 4) itemCharacter[(short)I(r, "id")] = (short)I(r, "functionValue");
            rewards.Clear();
            foreach (var r in Rows(dir, "Reward"))
            {
                short item = (short)I(r, "item");
                short ch;
                itemCharacter.TryGetValue(item, out ch);
                rewards[(short)I(r, "id")] = new RewardRow { ItemType = item, Count = I(r, "count"), CharacterId = ch };
            }
            stages.Clear();
            foreach (var r in Rows(dir, "MainStage"))
            {
                int stamina = I(r, "stamina");
                stages[(short)I(r, "id")] = new StageRow { Id = (short)I(r, "id"), Type = (byte)I(r, "type"), Star = (short)I(r, "star"), PuzzleGroup = (short)I(r, "group"), Stamina = stamina, Gold = I(r, "gold", 20 * Math.Max(1, stamina)), Exp = I(r, "exp", 10 * Math.Max(1, stamina)) };
            }
            shops.Clear();
            Dictionary<int, string> products = new Dictionary<int, string>();
            foreach (var r in Rows(dir, "IAP")) products[I(r, "idx")] = S(r, "product");
            foreach (var r in Rows(dir, "Shop"))
            {
                string product;
                products.TryGetValue(I(r, "idx"), out product);
                shops[I(r, "idx")] = new ShopRow { Idx = I(r, "idx"), ShopType = I(r, "shopType"), SubType = I(r, "subType"), ItemType = (short)I(r, "item"), SellType = (byte)I(r, "sellType"), Cost = I(r, "cost"), Amount = I(r, "amount"), Price = I(r, "price"), ProductId = product ?? "" };
            }
            towerStamina.Clear();
            towerReward.Clear();
            foreach (var r in Rows(dir, "Tower"))
            {
                towerStamina[I(r, "floor")] = I(r, "stamina");
                towerReward[I(r, "floor")] = (short)I(r, "reward");
            }
            dayEvents.Clear();
            foreach (var r in Rows(dir, "DayEvent")) dayEvents[I(r, "day")] = (short)I(r, "reward");
            collectionRewards.Clear();
            foreach (var r in Rows(dir, "Collection")) collectionRewards[(short)I(r, "group")] = (short)I(r, "reward");
            weekRankRewards.Clear();
            foreach (var r in Rows(dir, "WeekRank")) weekRankRewards[S(r, "kind") + I(r, "rank")] = (short)I(r, "reward");
            eventTowerStamina.Clear();
            foreach (var r in Rows(dir, "EventTower")) eventTowerStamina[I(r, "type") * 1000 + I(r, "floor")] = I(r, "stamina");
            gradeSalePrice.Clear();
            foreach (var r in Rows(dir, "CharacterGrade")) gradeSalePrice[I(r, "grade")] = I(r, "price");
            levelComposePrice.Clear();
            foreach (var r in Rows(dir, "CharacterLevel")) levelComposePrice[I(r, "exp")] = I(r, "price");
            battleGrades.Clear();
            foreach (var r in Rows(dir, "Battle")) battleGrades[I(r, "point")] = I(r, "id");
            Gachas.Clear();
            foreach (var r in Rows(dir, "Gacha"))
                Gachas.Add(new GachaRow { Idx = I(r, "idx"), SaleType = (byte)I(r, "saleType"), Price = I(r, "price"), Count = (short)I(r, "count", 1), Image = GachaArt(dir, S(r, "image")) });
            if (Gachas.Count == 0)
            {
                Gachas.Add(new GachaRow { Idx = 1, SaleType = (byte)eGachaBuyType.Gold, Price = ConfigInt("GACHA_GOLD_PRICE", 300), Count = 1, Image = GachaArt(dir, "") });
                Gachas.Add(new GachaRow { Idx = 2, SaleType = (byte)eGachaBuyType.Medal, Price = ConfigInt("GACHA_MEDAL_PRICE", 30), Count = 1, Image = GachaArt(dir, "") });
                // A draw of three at three gold draws' price: the client shows several drawn characters in its list popup.
                Gachas.Add(new GachaRow { Idx = 3, SaleType = (byte)eGachaBuyType.Gold, Price = 3 * ConfigInt("GACHA_GOLD_PRICE", 300), Count = 3, Image = GachaArt(dir, "") });
                // Order 999: the free draw the client lists only while its gacha tutorial runs.
                Gachas.Add(new GachaRow { Idx = 999, SaleType = (byte)eGachaBuyType.Medal, Price = 0, Count = 1, Image = GachaArt(dir, "") });
            }
        }

        // A card's artwork URL (the client loads it with WWW): an absolute URL as given, else a file beside the data
        // folder (Resources/Gacha/, default gacha.png).
        static string GachaArt(string dir, string image)
        {
            if (image.Contains("://")) return image;
            return new Uri(Path.GetFullPath(Path.Combine(dir, "..", "Gacha", image.Length > 0 ? image : "gacha.png"))).AbsoluteUri;
        }

        // A file among the game's data (Resources/<folder>/<file>) as the file:// URL the client's WWW loads.
        public static string Art(string folder, string file)
        {
            return new Uri(Path.GetFullPath(Path.Combine(GameServer.Config.ResourceDir, "..", folder, file))).AbsoluteUri;
        }

        public static long ApInterval { get { return ConfigInt("AP_INTERVAL", 300000); } }

        public static UserLevelRow UserLevel(short level)
        {
            UserLevelRow r;
            if (userLevels.TryGetValue(level, out r)) return r;
            return new UserLevelRow { Level = level, MaxStamina = 5, MaxFriend = 20, MaxInventory = 50 };
        }

        public static short LevelOf(long exp)
        {
            short level = 1;
            foreach (UserLevelRow r in userLevels.Values) if (exp >= r.AccumExp && r.Level > level) level = (short)r.Level;
            return level;
        }

        // A new character's max level: 20 per grade, the grade being the design row's sell type (1–5).
        public static short CharacterMaxLevel(short id)
        {
            int grade;
            characterSellType.TryGetValue(id, out grade);
            return (short)(20 * Math.Max(1, Math.Min(5, grade)));
        }

        // The highest level of a character's skill among the design's skill rows (1 without rows).
        public static int SkillMaxLevel(short id)
        {
            int skill, level;
            return characterSkill.TryGetValue(id, out skill) && skillLevels.TryGetValue(skill, out level) ? level : 1;
        }

        public static int SalePrice(short maxLevel)
        {
            int price;
            return gradeSalePrice.TryGetValue(Math.Max(1, Math.Min(5, (maxLevel + 19) / 20)), out price) ? price : 100;
        }

        public static int ComposePrice(int exp)
        {
            int price = 0;
            foreach (KeyValuePair<int, int> r in levelComposePrice) if (exp >= r.Key) price = r.Value;
            return price;
        }

        public static short DayEventReward(int day) { short r; return dayEvents.TryGetValue(day, out r) ? r : (short)0; }

        public static RewardRow Reward(short id) { RewardRow r; rewards.TryGetValue(id, out r); return r; }

        public static StageRow Stage(short id) { StageRow r; stages.TryGetValue(id, out r); return r; }

        public static ShopRow Shop(int idx) { ShopRow r; shops.TryGetValue(idx, out r); return r; }

        // The shop row whose IAP product id the receipt names.
        public static ShopRow ShopByProduct(string receipt)
        {
            foreach (ShopRow r in shops.Values)
                if (r.ProductId.Length > 0 && receipt.Contains(r.ProductId)) return r;
            return default(ShopRow);
        }

        public static int TowerStamina(int floor) { int s; return towerStamina.TryGetValue(floor, out s) ? s : 1; }

        public static int EventTowerStamina(short tower, int floor) { int s; return eventTowerStamina.TryGetValue(tower * 1000 + floor, out s) ? s : 1; }

        // The design's reward row for a closed week's rank ("battle", "tower", "occupy"); 0 for ranks without a row.
        public static short WeekRankReward(string kind, int rank) { short r; return weekRankRewards.TryGetValue(kind + rank, out r) ? r : (short)0; }

        // The stages of a puzzle group (their fixed puzzles make the group's collection).
        public static List<short> GroupStages(short group)
        {
            List<short> list = new List<short>();
            foreach (StageRow r in stages.Values) if (r.PuzzleGroup == group && r.Type == 0) list.Add(r.Id);
            return list;
        }

        public static int TowerGold(int floor) { return 100 + 10 * floor; }

        public static int TowerExp(int floor) { return 20 + 5 * floor; }

        public static short TowerReward(int floor) { short r; return towerReward.TryGetValue(floor, out r) ? r : (short)0; }

        public static short CollectionReward(short group) { short r; return collectionRewards.TryGetValue(group, out r) ? r : (short)0; }

        public static short PvpGrade(int ladderPointAccum)
        {
            int grade = 1;
            foreach (KeyValuePair<int, int> g in battleGrades) if (ladderPointAccum >= g.Key) grade = g.Value;
            return (short)grade;
        }

        public static int PvpHp(Character ch)
        {
            int hp;
            if (ch == null || !characterHp.TryGetValue(ch.Id, out hp)) hp = 10;
            return Math.Min(short.MaxValue, hp * 10);
        }

        // A live PvP move's damage as the client's BattleCalculation.getDamage reckons it (base stats): 1000 for a whole
        // board, more for a double tap and a combo, times attack / 100 and the attribute balance, less for defence.
        public static int PvpDamage(Character attacker, Character defender, int crash, int total, bool doubleTap, int combo)
        {
            int[] a, d;
            if (attacker == null || !characterBattle.TryGetValue(attacker.Id, out a)) a = new int[3];
            if (defender == null || !characterBattle.TryGetValue(defender.Id, out d)) d = new int[3];
            float balance;
            if (!attributeBalance.TryGetValue(a[2] * 100 + d[2], out balance)) balance = 1f;
            int puzzle = (int)Math.Floor(crash * 1000 / (float)Math.Max(1, total) * (1f + (doubleTap ? 0.1f : 0f) + combo * 0.05f / (1.1f + 0.05f * combo)));
            int damage = (int)Math.Floor(puzzle * (a[0] / 100f * balance));
            damage = (int)Math.Floor(damage * (1 - (d[1] * 0.001f / (0.2f + 0.001f * d[1]) - 0.23f)));
            return Math.Max(1, damage);
        }
    }
}
