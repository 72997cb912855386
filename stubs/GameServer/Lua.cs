// Stand-in for the game's "lua" game server: character, sync, shop, chests, offers, levels, island
// actions and match entry. Refused actions (not enough money, not ready yet, unpaid purchases)
// answer status 1007, which the client only logs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Interlace.Amf;

namespace GameServer
{
    internal sealed class Lua
    {
        private const int Refused = 1007;

        private readonly State state_;
        private readonly Match match_;
        private readonly double started_ = Math.Floor(Amf.Now());

        public Lua(State state, Match match)
        {
            state_ = state;
            match_ = match;
        }

        private Content Data
        {
            get { return state_.Content; }
        }

        public AmfObject Handle(AmfObject r)
        {
            Account account = state_.Session(Amf.Int(r, "user_id"), Amf.Str(r, "sid"));
            if (account == null)
            {
                return Auth.Status(601);
            }
            string cmd = Amf.Str(r, "cmd");
            if (cmd == "pers_create")
            {
                Pers created = account.Pers ?? state_.CreatePers(account, Amf.Str(r, "name"));
                return Amf.Obj("status", 0, "pers_id", created.Id, "name", created.Name);
            }
            Pers p = account.Pers;
            if (p == null || p.Id != Amf.Str(r, "pers_id"))
            {
                return Auth.Status(602);
            }
            if (cmd == "rebind_account")
            {
                Account other = state_.Login(Amf.Str(r, "login"), Amf.Str(r, "password")) ?? account;
                return Amf.Obj("status", 0, "email", other.Email, "password", other.Password);
            }
            return Game(p, cmd, r, new Changes()) ?? Auth.Status(Refused);
        }

        /// <summary>
        /// The game commands; null refuses the command. Also used by the match socket for the
        /// commands it shares with the Lua server.
        /// </summary>
        public AmfObject Game(Pers p, string cmd, AmfObject r, Changes c)
        {
            AmfObject ok = Amf.Obj("status", 0);
            JsonElement? row;
            switch (cmd)
            {
                case "pers_enter":
                case "ping":
                case "user_validate":
                    return ok;
                case "set_first_show_starterpack_time":
                    p.StarterpackShown = (int)Amf.Now();
                    return ok;
                case "maintenance_check":
                    return Amf.Obj("status", 0, "maintenance", 0);
                case "sync":
                    return Amf.Obj("status", 0, "deploy_version", Data.Deploy.ToString(), "last_payment", 0.0, "player", Sync(p));
                case "set_name":
                    p.Name = Amf.Str(r, "name") ?? p.Name;
                    return ok;
                case "set_skin":
                    if (!p.Skins.ContainsKey(Amf.Int(r, "skin_id")))
                    {
                        return null;
                    }
                    p.SkinId = Amf.Int(r, "skin_id");
                    return ok;
                case "buy_skin":
                    row = Data.Row("skins", Amf.Int(r, "skin_id"));
                    if (row == null || p.Skins.ContainsKey(Amf.Int(r, "skin_id")) || !state_.Pay(p, Content.Int(row.Value, "money_type"), Content.Int(row.Value, "money_cnt"), c))
                    {
                        return null;
                    }
                    state_.GiveSkin(p, Amf.Int(r, "skin_id"), c);
                    return c.Fill(p, ok);
                case "buy_artikul":
                    return BuyArtikul(p, Amf.Int(r, "artikul_id"), c);
                case "upgrade_artikul":
                    return Upgrade(p, Amf.Int(r, "artikul_id"), c);
                case "buy_hide_voxel":
                    row = Data.Row("hide_voxels", Amf.Int(r, "voxel_id"));
                    int voxels = Math.Max(1, Amf.Int(r, "cnt"));
                    if (row == null || !state_.Pay(p, Content.Int(row.Value, "money_type"), Content.Int(row.Value, "money_cnt") * voxels, c))
                    {
                        return null;
                    }
                    p.HideVoxels[Amf.Int(r, "voxel_id")] = p.HideVoxels.GetValueOrDefault(Amf.Int(r, "voxel_id")) + voxels;
                    c.HideVoxels.Add(Amf.Int(r, "voxel_id"));
                    return c.Fill(p, ok);
                case "buy_energy":
                    if (!state_.Pay(p, 1, Data.Setting("project_settings", "oneLifePriceInCrystals"), c))
                    {
                        return null;
                    }
                    p.Energy = Data.Setting("project_settings", "energyMax");
                    return c.Fill(p, ok);
                case "buy_prompt":
                    if (!state_.Pay(p, 1, Data.Setting("project_settings", "promptsPriceInCrystals"), c))
                    {
                        return null;
                    }
                    p.Prompts += Data.Setting("project_settings", "promptsCountInPack");
                    return c.Fill(p, ok);
                case "ad_view":
                    state_.Earn(p, 2, Data.Setting("project_settings", "adViewReward"), c);
                    return c.Fill(p, ok);
                case "ad_reward":
                    state_.Bonus(p, Data.Setting("project_settings", "adChestBonusId"), c);
                    return c.Fill(p, ok);
                case "levelup":
                    return LevelUp(p, "exp_levels", c, false);
                case "wear_levelup":
                    return LevelUp(p, "wear_exp_levels", c, true);
                case "app_rating":
                    if (!p.Rated)
                    {
                        p.Rated = true;
                        state_.Bonus(p, Data.Setting("project_settings", "rateBonusId"), c);
                    }
                    return c.Fill(p, ok);
                case "app_rating_refusal":
                    p.RateRefusals += Amf.Int(r, "forever") == 1 ? 1000 : 1;
                    p.RateRefusalTime = Amf.Now();
                    return c.Fill(p, ok);
                case "chest_start":
                    return StartChest(p, Amf.Int(r, "slot_id"));
                case "chest_open":
                    return OpenChest(p, Amf.Int(r, "slot_id"), Amf.Int(r, "money") > 0, c);
                case "assassin_chest_open":
                    if (p.Kills < Data.Setting("pvp_settings", "assassinChestKills"))
                    {
                        return null;
                    }
                    p.Kills = 0;
                    state_.Bonus(p, Chest(Data.Setting("game_constants", "ASSASSINS_CHEST_ARTIKUL_ID"), "bonus"), c);
                    return c.Fill(p, ok);
                case "ad_chest_open":
                    p.AdNumber++;
                    state_.Bonus(p, Data.Setting("project_settings", "adChestBonusId"), c);
                    return c.Fill(p, Amf.Obj("status", 0, "number", p.AdNumber));
                case "winstreak_chest_open":
                    row = Data.Row("winstreak_stages", Amf.Int(r, "stage"), "stage");
                    if (row == null || p.WinPoints < Content.Int(row.Value, "points") || p.WinStage >= Amf.Int(r, "stage"))
                    {
                        return null;
                    }
                    p.WinStage = Amf.Int(r, "stage");
                    state_.Bonus(p, Content.Int(row.Value, "bonus_id"), c);
                    return c.Fill(p, Amf.Obj("status", 0, "win_streak", WinStreak(p)));
                case "daily_bonus_chest_open":
                    if (DailyChests(p) == 0)
                    {
                        return null;
                    }
                    p.DailyCount--;
                    p.DailyFinal = p.DailyFinal > 0 ? p.DailyFinal : Amf.Now() + Data.Setting("project_settings", "dailyChestTimeout");
                    state_.Bonus(p, Data.Setting("project_settings", "dailyChestBonusId"), c);
                    return c.Fill(p, Amf.Obj("status", 0, "final_time", p.DailyFinal, "count", p.DailyCount));
                case "gotcha_open":
                    return Gotcha(p, Amf.Int(r, "gotcha_id"), c);
                case "offer_start":
                    string inapp = Amf.Str(r, "inapp_id") ?? "";
                    if (!p.Offers.ContainsKey(inapp))
                    {
                        p.Offers[inapp] = Amf.Now();
                    }
                    return Amf.Obj("status", 0, "started", p.Offers[inapp]);
                case "get_sales":
                    return Amf.Obj("status", 0, "sales", Data.Rows("sales").Where(s => Content.Int(s, "min_level") <= p.Level)
                        .Select(s => Amf.Obj("sale_id", Content.Int(s, "id"), "start_time", (int)started_, "duration", Content.Int(s, "duration"))));
                case "get_starterpacks":
                    row = Data.Rows("starterpacks").Cast<JsonElement?>().FirstOrDefault(s => !p.StarterpacksBought.Contains(Content.Int(s.Value, "id"))
                        && Content.Int(s.Value, "min_level") <= p.Level && Content.Int(s.Value, "min_combat_count") <= Amf.Int(r, "fight_count"));
                    return row == null ? ok : Amf.Obj("status", 0, "starterpack_id", Content.Int(row.Value, "id"), "first_show_time", p.StarterpackShown);
                case "purchase":
                    return Purchase(p, r, c);
                case "buy_starterpack":
                    // Starter packs are in-app purchases: nothing has been paid.
                    return null;
                case "select_slots_kit":
                    return state_.SelectKit(p, Amf.Int(r, "kit_slot_id"), c) ? c.Fill(p, ok) : null;
                case "buy_slots_kit":
                    return BuyKit(p, c);
                case "slot_select":
                    p.SelectedSlot = Amf.Str(r, "slot_id") ?? p.SelectedSlot;
                    return Amf.Obj("status", 0, "skills_cache_update", new AmfObject[0]);
                case "slot_swap":
                    Swap(p, Amf.Str(r, "from_slot_id"), Amf.Str(r, "to_slot_id"));
                    return Amf.Obj("status", 0, "slots_kit", state_.KitSlots(p));
                case "slot_move":
                    Move(p, r, c);
                    return Amf.Obj("status", 0, "slots_kit", state_.KitSlots(p), "skills_cache_update", new AmfObject[0]);
                case "island_actions":
                    foreach (AmfObject action in Amf.Items(r, "actions"))
                    {
                        IslandAction(p, action, c);
                    }
                    return ok;
                case "craft_get_instant_result":
                case "craft_result":
                    state_.Give(p, Amf.Int(r, "artikul_id"), Math.Max(1, Amf.Int(r, "cnt")) * Math.Max(1, Amf.Int(r, "craft_cnt")), c);
                    return ok;
                case "pvp_check":
                    AmfObject info = match_.Info(p);
                    return info == null ? ok : Amf.Obj("status", 0, "pvp_info", info);
                case "pvp_info":
                    info = match_.Info(p);
                    return info == null ? null : Amf.Obj("status", 0, "ip", Amf.Str(info, "ip"), "tcp_port", Amf.Int(info, "tcp_port"), "island_id", Amf.Int(info, "island_id"));
                case "pvp_entry":
                    info = match_.Enter(p, Amf.Int(r, "island_id"), Amf.Int(r, "mode_id"));
                    return info == null ? null : Amf.Obj("status", 0, "pvp_info", info, "ip", Amf.Str(info, "ip"), "tcp_port", Amf.Int(info, "tcp_port"), "island_id", Amf.Int(info, "island_id"));
                default:
                    return Auth.Status(1000, "unknown command " + cmd);
            }
        }

        private AmfObject Sync(Pers p)
        {
            AmfObject player = state_.PlayerSync(p);
            player.Properties["skins"] = Amf.List(p.Skins.Keys.Select(s => Amf.Obj("skin_id", s)));
            player.Properties["win_streak"] = Amf.List(WinStreak(p));
            player.Properties["chest_slots"] = Amf.List(p.Chests.Select(ch => Amf.Obj("slot_id", ch.Key, "artikul_id", ch.Value.Artikul, "start_time", ch.Value.Start)));
            player.Properties["daily_bonus_chest"] = Amf.List(new[] { Amf.Obj("final_time", p.DailyFinal, "count", DailyChests(p)) });
            player.Properties["gotcha"] = Amf.List(Data.Rows("gotcha").Select(g => GotchaState(p, Content.Int(g, "id"))));
            player.Properties["app_rating"] = Amf.List(new[] { Amf.Obj("refusal_count", p.RateRefusals % 1000, "refusal_time", p.RateRefusalTime, "refusal_forever", p.RateRefusals >= 1000 ? 1 : 0, "reward_time", p.Rated ? Amf.Now() : 0.0) });
            player.Properties["assassin_chest"] = Amf.List(new[] { Amf.Obj("kills", p.Kills) });
            return player;
        }

        /// <summary>
        /// The daily chests available: one more each timeout after final_time, up to dailyChestCount;
        /// a full count has no final_time.
        /// </summary>
        private int DailyChests(Pers p)
        {
            int max = Data.Setting("project_settings", "dailyChestCount");
            while (p.DailyFinal > 0 && p.DailyFinal <= Amf.Now())
            {
                p.DailyCount = Math.Min(max, p.DailyCount + 1);
                p.DailyFinal = p.DailyCount >= max ? 0 : p.DailyFinal + Data.Setting("project_settings", "dailyChestTimeout");
            }
            return p.DailyCount;
        }

        /// <summary>
        /// One row per stage: its points reached (finished) and its chest taken (complete).
        /// </summary>
        private AmfObject[] WinStreak(Pers p)
        {
            int last = Data.Rows("winstreak_stages").Select(s => Content.Int(s, "stage")).DefaultIfEmpty(0).Max();
            return Data.Rows("winstreak_stages").Select(s => Amf.Obj("ctime", started_, "stage", Content.Int(s, "stage"), "points_amount", p.WinPoints,
                "finished", p.WinPoints >= Content.Int(s, "points") ? 1 : 0, "complete", p.WinStage >= Content.Int(s, "stage") ? 1 : 0, "last", last)).ToArray();
        }

        private AmfObject GotchaState(Pers p, int id)
        {
            (double Final, int Count, int Bonus) g;
            p.Gotchas.TryGetValue(id, out g);
            return Amf.Obj("gotcha_id", id, "final_time", g.Final, "count", g.Count, "bonus_id", GotchaBonus(id, g.Count));
        }

        /// <summary>
        /// The bonus the wheel shows and the next opening gives: the gotcha's bonuses come in turn.
        /// </summary>
        private int GotchaBonus(int id, int opened)
        {
            JsonElement? row = Data.Row("gotcha", id);
            int[] bonuses = (row == null ? "" : Content.Str(row.Value, "bonus_ids") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            return bonuses.Length == 0 ? 0 : bonuses[opened % bonuses.Length];
        }

        private int Chest(int artikul, string key)
        {
            JsonElement chest;
            return Data.Section("chests").TryGetProperty(artikul.ToString(), out chest) ? Content.Int(chest, key) : 0;
        }

        private JsonElement? ShopItem(int artikul)
        {
            return Data.Rows("shop_items").Cast<JsonElement?>().FirstOrDefault(s => Content.Str(s.Value, "entity_id") == artikul.ToString());
        }

        private AmfObject BuyArtikul(Pers p, int artikul, Changes c)
        {
            JsonElement? item = ShopItem(artikul);
            if (item == null || !state_.Pay(p, Content.Int(item.Value, "money_type"), Content.Int(item.Value, "money_cnt"), c))
            {
                return null;
            }
            if (Chest(artikul, "bonus") != 0)
            {
                // A chest bought in the shop opens at once.
                state_.Bonus(p, Chest(artikul, "bonus"), c);
            }
            else
            {
                state_.Give(p, artikul, Math.Max(1, Content.Int(item.Value, "entity_cnt")), c);
            }
            return c.Fill(p, Amf.Obj("status", 0, "skills_cache_update", new AmfObject[0]));
        }

        /// <summary>
        /// Replaces the artikul in every slot with its upgrade_id, paid at the upgrade's shop price;
        /// the gain in rating goes to wear exp.
        /// </summary>
        private AmfObject Upgrade(Pers p, int artikul, Changes c)
        {
            JsonElement? from = Data.Row("artikuls", artikul);
            JsonElement? to = from == null ? null : Data.Row("artikuls", Content.Int(from.Value, "upgrade_id"));
            JsonElement? item = to == null ? null : ShopItem(Content.Int(to.Value, "id"));
            if (item == null || !p.Slots.Values.Any(s => s.Artikul == artikul)
                || !state_.Pay(p, Content.Int(item.Value, "money_type"), Content.Int(item.Value, "money_cnt"), c))
            {
                return null;
            }
            foreach (var slot in p.Slots.Where(s => s.Value.Artikul == artikul))
            {
                slot.Value.Artikul = Content.Int(to.Value, "id");
                slot.Value.Wear = 0;
                c.Slots.Add(slot.Key);
            }
            p.WearExp += Math.Max(0, Content.Int(to.Value, "rating") - Content.Int(from.Value, "rating"));
            return c.Fill(p, Amf.Obj("status", 0, "wear_exp_level_update", state_.Level(p, true), "skills_cache_update", new AmfObject[0]));
        }

        /// <summary>
        /// Adds the exp of matches, then takes the next level if its exp is reached (with its money and
        /// bonus); either way the client gets its level back (the wear level after every upgrade).
        /// </summary>
        private AmfObject LevelUp(Pers p, string table, Changes c, bool wear)
        {
            if (!wear)
            {
                p.Exp += p.ExpAcc;
                p.ExpAcc = 0;
            }
            JsonElement? next = Data.Row(table, (wear ? p.WearLevel : p.Level) + 1);
            if (next != null && (wear ? p.WearExp : p.Exp) >= Content.Int(next.Value, "exp"))
            {
                if (wear)
                {
                    p.WearLevel++;
                }
                else
                {
                    p.Level++;
                }
                state_.Earn(p, 1, Content.Int(next.Value, "money1"), c);
                state_.Earn(p, 2, Content.Int(next.Value, "money2"), c);
                state_.Bonus(p, Content.Int(next.Value, "bonus_id"), c);
            }
            return c.Fill(p, Amf.Obj("status", 0, wear ? "wear_exp_level_update" : "exp_level_update", state_.Level(p, wear)));
        }

        private AmfObject StartChest(Pers p, int slot)
        {
            if (!p.Chests.ContainsKey(slot) || p.Chests.Values.Any(ch => ch.Start > 0 && ch.Start + Chest(ch.Artikul, "time") > Amf.Now()))
            {
                return null;
            }
            p.Chests[slot] = (p.Chests[slot].Artikul, Amf.Now());
            return Amf.Obj("status", 0, "start_time", p.Chests[slot].Start);
        }

        /// <summary>
        /// Opens a chest whose time has run out, or at once for its price in crystals.
        /// </summary>
        private AmfObject OpenChest(Pers p, int slot, bool pay, Changes c)
        {
            (int Artikul, double Start) chest;
            if (!p.Chests.TryGetValue(slot, out chest))
            {
                return null;
            }
            bool ready = chest.Start > 0 && chest.Start + Chest(chest.Artikul, "time") <= Amf.Now();
            if (!ready && !(pay && state_.Pay(p, 1, Chest(chest.Artikul, "price"), c)))
            {
                return null;
            }
            p.Chests.Remove(slot);
            state_.Bonus(p, Chest(chest.Artikul, "bonus"), c);
            return c.Fill(p, Amf.Obj("status", 0));
        }

        /// <summary>
        /// The gotcha is free when its timer ran out, else paid; its bonuses come in turn.
        /// </summary>
        private AmfObject Gotcha(Pers p, int id, Changes c)
        {
            JsonElement? row = Data.Row("gotcha", id);
            if (row == null)
            {
                return null;
            }
            (double Final, int Count, int Bonus) g;
            p.Gotchas.TryGetValue(id, out g);
            if (g.Final > Amf.Now() && !state_.Pay(p, Content.Int(row.Value, "money_type"), Content.Int(row.Value, "money_cnt"), c))
            {
                return null;
            }
            int bonus = GotchaBonus(id, g.Count);
            p.Gotchas[id] = (Amf.Now() + Content.Int(row.Value, "ttl"), g.Count + 1, bonus);
            state_.Bonus(p, bonus, c);
            c.Skins.UnionWith(p.Skins.Keys);
            g = p.Gotchas[id];
            return c.Fill(p, Amf.Obj("status", 0, "gotcha_id", id, "final_time", g.Final, "count", g.Count, "bonus_id", GotchaBonus(id, g.Count), "bonus_id_open", bonus));
        }

        /// <summary>
        /// A store purchase must be validated: the stand-in has no store, so none is valid and
        /// nothing is credited. A soft-currency offer (currency "soft") costs game_money of
        /// game_money_type and credits money of money_type.
        /// </summary>
        private AmfObject Purchase(Pers p, AmfObject r, Changes c)
        {
            JsonElement? inapp = Data.Row("inapps", Amf.Int(r, "id"));
            if (inapp == null || Content.Str(inapp.Value, "currency") != "soft"
                || !state_.Pay(p, Content.Int(inapp.Value, "game_money_type"), Content.Int(inapp.Value, "game_money"), c))
            {
                return Auth.Status(Refused, "purchase_not_valid");
            }
            state_.Earn(p, Content.Int(inapp.Value, "money_type"), Content.Int(inapp.Value, "money"), c);
            state_.Bonus(p, Content.Int(inapp.Value, "bonus_id"), c);
            return c.Fill(p, Amf.Obj("status", 0, "order_id", Amf.Str(r, "order_id") ?? ""));
        }

        private AmfObject BuyKit(Pers p, Changes c)
        {
            int owned = p.Kits.Keys.Max();
            JsonElement? kit = Data.Rows("slots_kits").Where(k => Content.Int(k, "number") > owned).OrderBy(k => Content.Int(k, "number"))
                .Cast<JsonElement?>().FirstOrDefault();
            if (kit == null || Content.Int(kit.Value, "need_lvl") > p.Level
                || !state_.Pay(p, Content.Int(kit.Value, "money_type"), Content.Int(kit.Value, "money"), c))
            {
                return null;
            }
            p.Kits[Content.Int(kit.Value, "number")] = null;
            return c.Fill(p, Amf.Obj("status", 0, "slots_kit", state_.KitSlots(p), "current_slot_kit", p.Kit));
        }

        private static void Swap(Pers p, string from, string to)
        {
            if (from == null || to == null)
            {
                return;
            }
            Slot a, b;
            p.Slots.TryGetValue(from, out a);
            p.Slots.TryGetValue(to, out b);
            p.Slots.Remove(from);
            p.Slots.Remove(to);
            if (a != null)
            {
                p.Slots[to] = a;
            }
            if (b != null)
            {
                p.Slots[from] = b;
            }
        }

        private void Move(Pers p, AmfObject r, Changes c)
        {
            string from = Amf.Str(r, "from_slot_id"), to = Amf.Str(r, "to_slot_id");
            Slot a, b;
            if (from == null || to == null || !p.Slots.TryGetValue(from, out a))
            {
                return;
            }
            int count = Math.Min(a.Count, Math.Max(1, Amf.Int(r, "cnt")));
            if (!p.Slots.TryGetValue(to, out b))
            {
                p.Slots[to] = new Slot { Artikul = a.Artikul, Wear = a.Wear };
                b = p.Slots[to];
            }
            else if (b.Artikul != a.Artikul)
            {
                Swap(p, from, to);
                return;
            }
            b.Count += count;
            state_.Take(p, from, count, c);
        }

        private void IslandAction(Pers p, AmfObject a, Changes c)
        {
            string slot = Amf.Str(a, "slot_id");
            switch (Amf.Str(a, "action"))
            {
                case "slot_move":
                    Move(p, a, c);
                    break;
                case "loot_drop":
                case "craft_item_delete":
                    if (slot != null)
                    {
                        state_.Take(p, slot, Math.Max(1, Amf.Int(a, "cnt")), c);
                    }
                    break;
                case "voxel_create":
                    state_.Take(p, slot, 1, c);
                    break;
                case "loot_take":
                    state_.Give(p, Amf.Int(a, "artikul_id"), Math.Max(1, Amf.Int(a, "cnt")), c);
                    break;
            }
        }
    }
}
