// Stand-in for the game servers' database: one account per guest device, its character, money,
// slots, kits, skins, chests and levels, changed by the commands; kept in a file when the start
// gives a folder, so that a restart resumes the same accounts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Interlace.Amf;

namespace GameServer
{
    internal sealed class Slot
    {
        public int Artikul;
        public int Count;
        public int Wear;
    }

    internal sealed class Account
    {
        public int UserId;
        public string Udid;
        public string Email;
        public string Password;
        public string Sid;
        public Pers Pers;
    }

    internal sealed class Pers
    {
        public string Id;
        public string Name;
        public int SkinId;
        public readonly Dictionary<int, double> Skins = new Dictionary<int, double>();
        public readonly Dictionary<int, int> Money = new Dictionary<int, int> { [1] = 0, [2] = 0 };
        public int Exp;
        // Exp earned since the last levelup command, which adds it to Exp.
        public int ExpAcc;
        public int Level = 1;
        public int WearExp;
        public int WearLevel = 1;
        public readonly Dictionary<string, Slot> Slots = new Dictionary<string, Slot>();
        public int Kit = 1;
        public readonly Dictionary<int, Dictionary<string, Slot>> Kits = new Dictionary<int, Dictionary<string, Slot>>();
        public string SelectedSlot = "p0";
        public readonly Dictionary<int, (int Artikul, double Start)> Chests = new Dictionary<int, (int, double)>();
        public double DailyFinal;
        public int DailyCount;
        public readonly Dictionary<int, (double Final, int Count, int Bonus)> Gotchas = new Dictionary<int, (double, int, int)>();
        public readonly Dictionary<int, int> HideVoxels = new Dictionary<int, int>();
        public readonly Dictionary<string, double> Offers = new Dictionary<string, double>();
        public int Starterpack;
        public int StarterpackShown;
        public readonly HashSet<int> StarterpacksBought = new HashSet<int>();
        public int Fights;
        public int Kills;
        public int AdNumber;
        public int WinStage;
        public int WinPoints;
        public int RateRefusals;
        public double RateRefusalTime;
        public bool Rated;
        public int Energy;
        public int Prompts;
    }

    /// <summary>
    /// What a command changed, written into its reply as money_update, slot_update, bonus_items,
    /// skin_update and hide_voxel_update.
    /// </summary>
    internal sealed class Changes
    {
        public readonly SortedSet<int> Money = new SortedSet<int>();
        public readonly SortedSet<string> Slots = new SortedSet<string>();
        public readonly List<AmfObject> Bonus = new List<AmfObject>();
        public readonly SortedSet<int> Skins = new SortedSet<int>();
        public readonly SortedSet<int> HideVoxels = new SortedSet<int>();

        public AmfObject Fill(Pers p, AmfObject reply)
        {
            reply.Properties["money_update"] = Amf.List(Money.Select(t => Amf.Obj("money_type", t, "money", p.Money[t])));
            reply.Properties["slot_update"] = Amf.List(Slots.Select(s => State.SlotObj(p, s)));
            reply.Properties["bonus_items"] = Amf.List(Bonus);
            reply.Properties["skin_update"] = Amf.List(Skins.Select(s => Amf.Obj("skin_id", s, "ctime", p.Skins[s])));
            reply.Properties["hide_voxel_update"] = Amf.List(HideVoxels.Select(v => Amf.Obj("voxel_id", v, "cnt", p.HideVoxels[v])));
            return reply;
        }
    }

    internal sealed class State
    {
        public readonly Content Content;
        private readonly Dictionary<string, Account> byUdid_ = new Dictionary<string, Account>();
        private readonly Dictionary<int, Account> byUser_ = new Dictionary<int, Account>();
        private int nextUser_ = 1000;
        private readonly string file_;
        private string saved_;

        private static readonly JsonSerializerOptions Stored = new JsonSerializerOptions
        {
            IncludeFields = true,
            PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate
        };

        /// <summary>
        /// With a file, the accounts stored there come back.
        /// </summary>
        public State(Content content, string file = null)
        {
            Content = content;
            file_ = file;
            if (file_ == null || !File.Exists(file_))
            {
                return;
            }
            saved_ = File.ReadAllText(file_);
            foreach (Account account in JsonSerializer.Deserialize<List<Account>>(saved_, Stored))
            {
                byUdid_[account.Udid ?? account.Email] = account;
                byUser_[account.UserId] = account;
                nextUser_ = Math.Max(nextUser_, account.UserId);
            }
        }

        /// <summary>
        /// Writes the accounts to the file when they changed.
        /// </summary>
        public void Save()
        {
            string text = file_ == null ? null : JsonSerializer.Serialize(byUser_.Values.OrderBy(a => a.UserId).ToList(), Stored);
            if (text != null && text != saved_)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file_));
                File.WriteAllText(file_, text);
                saved_ = text;
            }
        }

        public Account Register(string udid)
        {
            Account account;
            if (udid != null && byUdid_.TryGetValue(udid, out account))
            {
                return account;
            }
            int id = ++nextUser_;
            account = new Account { UserId = id, Udid = udid, Email = "guest" + id + "@127.0.0.1", Password = Guid.NewGuid().ToString("N").Substring(0, 12) };
            account.Sid = NewSid();
            byUdid_[udid ?? account.Email] = account;
            byUser_[id] = account;
            return account;
        }

        /// <summary>
        /// A guest login this run has not seen (its account came from an earlier run of the
        /// stand-in) gets its account back, empty; a known login needs its password.
        /// </summary>
        public Account Login(string email, string password)
        {
            Account account = byUser_.Values.FirstOrDefault(a => a.Email == email);
            int id;
            if (account == null && email != null && email.StartsWith("guest") && email.EndsWith("@127.0.0.1")
                && int.TryParse(email.Substring(5, email.Length - 15), out id) && !byUser_.ContainsKey(id))
            {
                account = byUser_[id] = new Account { UserId = id, Email = email, Password = password };
                nextUser_ = Math.Max(nextUser_, id);
            }
            if (account == null || account.Password != password)
            {
                return null;
            }
            account.Sid = NewSid();
            return account;
        }

        public Account Session(int userId, string sid)
        {
            Account account;
            return byUser_.TryGetValue(userId, out account) && account.Sid == sid ? account : null;
        }

        public Pers PersOf(string persId)
        {
            return byUser_.Values.Select(a => a.Pers).FirstOrDefault(p => p != null && p.Id == persId);
        }

        private static string NewSid()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// A new character with the start of the data file: money, skin and belt.
        /// </summary>
        public Pers CreatePers(Account account, string name)
        {
            JsonElement start = Content.Section("start");
            var p = new Pers { Id = "p" + account.UserId, Name = name ?? "" };
            foreach (JsonProperty m in start.GetProperty("money").EnumerateObject())
            {
                p.Money[int.Parse(m.Name)] = m.Value.GetInt32();
            }
            p.SkinId = Content.Setting("engine_constants", "DEFAULT_SKIN");
            p.Skins[p.SkinId] = Amf.Now();
            p.Energy = Content.Setting("project_settings", "energyMax");
            p.Prompts = Content.Setting("project_settings", "startingPromptsCount");
            p.DailyCount = 1;
            p.DailyFinal = Amf.Now() + Content.Setting("project_settings", "dailyChestTimeout");
            foreach (JsonProperty s in start.GetProperty("slots").EnumerateObject())
            {
                int[] v = s.Value.EnumerateArray().Select(e => e.GetInt32()).ToArray();
                p.Slots[s.Name] = new Slot { Artikul = v[0], Count = v[1], Wear = 0 };
            }
            foreach (JsonProperty c in start.GetProperty("chests").EnumerateObject())
            {
                p.Chests[int.Parse(c.Name)] = (c.Value.GetInt32(), 0);
            }
            p.Kits[p.Kit] = null;
            // A new character gets the registration bonus that the client's reward window shows.
            Bonus(p, Content.Setting("game_constants", "FIRST_REG_BONUS"), new Changes());
            account.Pers = p;
            return p;
        }

        public int BeltSize
        {
            get { return Content.Setting("craft_settings", "slotSizeBelt", 5); }
        }

        public static AmfObject SlotObj(Pers p, string slotId)
        {
            Slot s;
            p.Slots.TryGetValue(slotId, out s);
            return s == null ? Amf.Obj("slot_id", slotId, "artikul_id", 0, "cnt", 0, "wear", 0)
                : Amf.Obj("slot_id", slotId, "artikul_id", s.Artikul, "cnt", s.Count, "wear", s.Wear);
        }

        public bool Pay(Pers p, int type, int amount, Changes changes)
        {
            if (amount <= 0)
            {
                return true;
            }
            if (!p.Money.ContainsKey(type) || p.Money[type] < amount)
            {
                return false;
            }
            p.Money[type] -= amount;
            changes.Money.Add(type);
            return true;
        }

        public void Earn(Pers p, int type, int amount, Changes changes)
        {
            if (amount == 0 || type == 0)
            {
                return;
            }
            p.Money[type] = (p.Money.ContainsKey(type) ? p.Money[type] : 0) + amount;
            changes.Money.Add(type);
        }

        /// <summary>
        /// Puts count of an artikul in the character's slots: on its stack, else on its belt slot
        /// if free, else in its storage (w for weapons, tools and consumables, r for resources).
        /// Chests (type 5) take a free chest slot.
        /// </summary>
        public void Give(Pers p, int artikul, int count, Changes changes)
        {
            JsonElement? row = Content.Row("artikuls", artikul);
            if (row == null || count <= 0)
            {
                return;
            }
            int type = Content.Int(row.Value, "type_id");
            if (type == 5)
            {
                int free = Enumerable.Range(1, 4).FirstOrDefault(i => !p.Chests.ContainsKey(i));
                if (free != 0)
                {
                    p.Chests[free] = (artikul, 0);
                }
                return;
            }
            int stack = Math.Max(1, Content.Int(row.Value, "stack_size", 1));
            string storage = type == 3 || type == 4 || type == 6 ? "w" : "r";
            while (count > 0)
            {
                string id = p.Slots.Where(s => s.Value.Artikul == artikul && s.Value.Count < stack).Select(s => s.Key).FirstOrDefault()
                    ?? BeltSlot(p, Content.Int(row.Value, "artikul_slot_type")) ?? FreeSlot(p, storage, Content.Setting("craft_settings", "slotSize", 20));
                if (id == null)
                {
                    return;
                }
                Slot slot;
                if (!p.Slots.TryGetValue(id, out slot))
                {
                    slot = p.Slots[id] = new Slot { Artikul = artikul };
                }
                int put = Math.Min(count, stack - slot.Count);
                slot.Count += put;
                count -= put;
                changes.Slots.Add(id);
            }
        }

        /// <summary>
        /// The belt slot of an artikul slot type as the client names it: p{type-1} (p0 automatic,
        /// p14 armour); null when taken or past the belt.
        /// </summary>
        private string BeltSlot(Pers p, int slotType)
        {
            string id = "p" + (slotType - 1);
            return slotType > 0 && slotType <= BeltSize && !p.Slots.ContainsKey(id) ? id : null;
        }

        private static string FreeSlot(Pers p, string kind, int size)
        {
            for (int i = 0; i < size; i++)
            {
                if (!p.Slots.ContainsKey(kind + i))
                {
                    return kind + i;
                }
            }
            return null;
        }

        public void Take(Pers p, string slotId, int count, Changes changes)
        {
            Slot slot;
            if (p.Slots.TryGetValue(slotId, out slot))
            {
                slot.Count -= count;
                if (slot.Count <= 0)
                {
                    p.Slots.Remove(slotId);
                }
                changes.Slots.Add(slotId);
            }
        }

        /// <summary>
        /// Credits every row of bonus_items with this bonus_id (type_id MONEY: value = money type,
        /// value2 = amount; ARTIKUL: value = artikul, value2 = count; SKIN: value = skin; EXP:
        /// value = exp) and lists them in bonus_items.
        /// </summary>
        public void Bonus(Pers p, int bonusId, Changes changes)
        {
            foreach (JsonElement row in Content.Rows("bonus_items").Where(r => bonusId != 0 && Content.Int(r, "bonus_id") == bonusId))
            {
                string type = Content.Str(row, "type_id");
                int value = Content.Int(row, "value"), value2 = Content.Int(row, "value2");
                switch (type)
                {
                    case "MONEY": Earn(p, value, value2, changes); break;
                    case "ARTIKUL": Give(p, value, value2, changes); break;
                    case "SKIN": GiveSkin(p, value, changes); break;
                    case "EXP": p.ExpAcc += value; break;
                }
                changes.Bonus.Add(Amf.Obj("type_id", type, "field", "", "value", value, "value2", value2));
            }
        }

        public void GiveSkin(Pers p, int skinId, Changes changes)
        {
            if (!p.Skins.ContainsKey(skinId))
            {
                p.Skins[skinId] = Amf.Now();
            }
            changes.Skins.UnionWith(p.Skins.Keys);
        }

        public IEnumerable<AmfObject> KitSlots(Pers p)
        {
            foreach (int kit in p.Kits.Keys.OrderBy(k => k))
            {
                for (int i = 0; i < BeltSize; i++)
                {
                    string id = "p" + i;
                    Slot s = null;
                    if (kit == p.Kit)
                    {
                        p.Slots.TryGetValue(id, out s);
                    }
                    else if (p.Kits[kit] != null)
                    {
                        p.Kits[kit].TryGetValue(id, out s);
                    }
                    yield return Amf.Obj("key", kit + "_" + id, "kit_id", kit, "slot_id", id, "artikul_id", s == null ? 0 : s.Artikul,
                        "cnt", s == null ? 0 : s.Count, "wear", s == null ? 0 : s.Wear);
                }
            }
        }

        /// <summary>
        /// Stores the belt in the current kit and takes the belt of another owned kit.
        /// </summary>
        public bool SelectKit(Pers p, int kit, Changes changes)
        {
            if (!p.Kits.ContainsKey(kit))
            {
                return false;
            }
            var belt = p.Slots.Where(s => s.Key.StartsWith("p")).ToDictionary(s => s.Key, s => s.Value);
            foreach (string id in belt.Keys)
            {
                p.Slots.Remove(id);
            }
            p.Kits[p.Kit] = belt;
            if (p.Kits[kit] != null)
            {
                foreach (var s in p.Kits[kit])
                {
                    p.Slots[s.Key] = s.Value;
                }
            }
            p.Kit = kit;
            for (int i = 0; i < BeltSize; i++)
            {
                changes.Slots.Add("p" + i);
            }
            return true;
        }

        /// <summary>
        /// The character's level and exp (exp_acc: the exp that levelup has still to add), or its wear
        /// level, whose exp is all counted as accumulated.
        /// </summary>
        public AmfObject Level(Pers p, bool wear)
        {
            return wear ? Amf.Obj("exp", p.WearExp, "exp_acc", p.WearExp, "level", p.WearLevel)
                : Amf.Obj("exp", p.Exp, "exp_acc", p.ExpAcc, "level", p.Level);
        }

        /// <summary>
        /// The player part shared by the Lua sync and the socket's sync_player.
        /// </summary>
        public AmfObject PlayerSync(Pers p)
        {
            return Amf.Obj(
                "main", new[] { Amf.Obj("name", p.Name, "skin_id", p.SkinId, "flags", 0, "cur_slot_kit_id", p.Kit) },
                "common", Amf.Obj("server_time", Amf.Now(), "user_flags", 0),
                "exp_level", new[] { Level(p, false) },
                "wear_exp_level", new[] { Level(p, true) },
                "money", p.Money.Select(m => Amf.Obj("money_type", m.Key, "money", m.Value)),
                "slots", p.Slots.Keys.OrderBy(k => k).Select(k => SlotObj(p, k)),
                "slots_kit", KitSlots(p),
                "skills", new AmfObject[0]);
        }
    }
}
