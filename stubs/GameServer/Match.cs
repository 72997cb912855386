// Stand-in for the game's PvP socket server: frames of a 4-byte big-endian length and one AMF3
// object; one room per island (match mode) with the player and one stand-in opponent that walks a
// circle, shoots the player now and then and can be hit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using Interlace.Amf;

namespace GameServer
{
    /// <summary>
    /// Runs a local TCP match server in which each connection gets its own thread that reads frames
    /// of a 4-byte big-endian length followed by one AMF3 object, answers by cmd, and echoes cmd
    /// and ts in its reply. A room per island holds the entering players and one fighter with no
    /// Pers, which the code moves, makes shoot and lets be hit; Enter builds or joins a room, and a
    /// socket's "init" binds that connection to the player's fighter in it. A half-second timer
    /// takes the same lock on state_ as the socket threads. On each tick it revives that fighter
    /// three seconds after a death, walks it on a circle of radius 3 around its spawn point, and
    /// fires it at players in range. The same tick completes capture points, pushes players_update,
    /// and either moves hide-and-seek from hiding to seeking or ends the match. Finish gives each
    /// player exp, money, a fight count and, for the top scorer, a win point, then sends the top
    /// and drops the room.
    /// </summary>
    internal sealed class Fighter
    {
        public string Id;
        public string Name;
        public int Skin;
        public int Level = 1;
        public int Side;
        public int Health = 100;
        public int MaxHealth = 100;
        public double[] Position = { 0, 0, 0 };
        public double[] Rotation = { 0, 0, 0 };
        public int Kills;
        public int Deaths;
        public double Scores;
        public double Started;
        public double DeadUntil;
        public double NextShot;
        public Pers Pers;
        public Stream Stream;
    }

    internal sealed class Room
    {
        public int Island;
        public int Mode;
        public JsonElement Row;
        public string InstanceId;
        public int Stage;
        public double StageStarted;
        public double Ends;
        public readonly List<Fighter> Fighters = new List<Fighter>();
        public readonly Dictionary<int, (int Side, int State, double Done)> Points = new Dictionary<int, (int, int, double)>();
        public readonly Dictionary<int, int> TeamPoints = new Dictionary<int, int>();
        public bool Finished;

        public Fighter Bot
        {
            get { return Fighters.FirstOrDefault(f => f.Pers == null); }
        }

        public bool Teams
        {
            get { return Mode == 3 || Mode == 6; }
        }
    }

    internal sealed class Match : IDisposable
    {
        // A refused or unknown command; the client ignores this status on the socket (1007 would reconnect).
        private const int Refused = 1200;
        private const int PointNeutral = 0;
        private const int PointCapturing = 1;
        private const int PointCaptured = 2;

        private readonly State state_;
        private readonly TcpListener listener_ = new TcpListener(IPAddress.Loopback, 0);
        private readonly Timer timer_;
        private readonly List<Room> rooms_ = new List<Room>();
        private readonly List<TcpClient> clients_ = new List<TcpClient>();
        private readonly Dictionary<Pers, int> randomFights_ = new Dictionary<Pers, int>();
        private int projectiles_;
        private bool stopped_;

        public Lua Lua;

        public Match(State state)
        {
            state_ = state;
            listener_.Start();
            Port = ((IPEndPoint)listener_.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true, Name = "StandInServer.Match" }.Start();
            timer_ = new Timer(_ => Tick(), null, 500, 500);
        }

        public int Port { get; private set; }

        private Content Data
        {
            get { return state_.Content; }
        }

        public AmfObject Info(Pers p)
        {
            Room room = RoomOf(p);
            return room == null ? null : Amf.Obj("ip", "127.0.0.1", "tcp_port", Port, "island_id", room.Island);
        }

        private Room RoomOf(Pers p)
        {
            return rooms_.FirstOrDefault(r => !r.Finished && r.Fighters.Any(f => f.Pers == p));
        }

        /// <summary>
        /// Puts the player in the room of the island (or of the first island of the mode), made
        /// with a stand-in opponent when there is none. Mode 0 (the lobby's fight button) is a random
        /// fight: the islands of the data's random_fight list in turn, one more on each entry.
        /// </summary>
        public AmfObject Enter(Pers p, int islandId, int modeId)
        {
            JsonElement? row = islandId != 0 ? Data.Row("common_islands", islandId)
                : modeId == 0 ? RandomFight(p)
                : Data.Rows("common_islands").Cast<JsonElement?>().FirstOrDefault(i => Content.Int(i.Value, "mode_id") == modeId);
            if (row == null)
            {
                return null;
            }
            Room old = RoomOf(p);
            if (old != null && old.Island != Content.Int(row.Value, "id"))
            {
                Leave(old, p);
            }
            if (RoomOf(p) == null)
            {
                Room room = rooms_.FirstOrDefault(r => !r.Finished && r.Island == Content.Int(row.Value, "id"));
                if (room == null)
                {
                    room = new Room { Island = Content.Int(row.Value, "id"), Mode = Content.Int(row.Value, "mode_id"), Row = row.Value, InstanceId = Guid.NewGuid().ToString("N") };
                    room.Fighters.Add(new Fighter { Id = "bot" + room.InstanceId.Substring(0, 6), Name = Content.Str(Data.Section("opponent"), "name"), Skin = p.SkinId });
                    rooms_.Add(room);
                }
                room.Fighters.Insert(0, new Fighter { Id = p.Id, Name = p.Name, Skin = p.SkinId, Level = p.Level, Pers = p });
                // In hide-and-seek the player seeks (4) and the opponent hides (3), the results' last hider.
                int[] sides = room.Teams ? new[] { 1, 2 } : room.Mode == 5 ? new[] { 4, 3 } : new[] { 0, 0 };
                room.Fighters[0].Side = sides[0];
                room.Bot.Side = sides[1];
                int health = Data.Setting("pvp_settings", "HealthMax", 100);
                foreach (Fighter f in room.Fighters)
                {
                    f.Health = f.MaxHealth = health;
                    f.Position = Spawn(room, f.Side, out f.Rotation);
                }
            }
            return Info(p);
        }

        private JsonElement? RandomFight(Pers p)
        {
            Room room = RoomOf(p);
            if (room != null)
            {
                return room.Row;
            }
            int[] islands = Data.Section("random_fight").EnumerateArray().Select(i => i.GetInt32()).ToArray();
            int entry = randomFights_.GetValueOrDefault(p);
            randomFights_[p] = entry + 1;
            return Data.Row("common_islands", islands[entry % islands.Length]);
        }

        private double[] Spawn(Room room, int side, out double[] rotation)
        {
            JsonElement? point = Data.Rows("common_island_spawn_points").Cast<JsonElement?>()
                .FirstOrDefault(s => Content.Int(s.Value, "island_id") == room.Island && Content.Int(s.Value, "side") == side)
                ?? Data.Rows("common_island_spawn_points").Cast<JsonElement?>().FirstOrDefault(s => Content.Int(s.Value, "island_id") == room.Island);
            rotation = point == null ? new double[3] : Split(Content.Str(point.Value, "rotation"));
            return point == null ? new double[3] : Split(Content.Str(point.Value, "pos"));
        }

        private static double[] Split(string xyz)
        {
            double[] v = (xyz ?? "0;0;0").Split(';').Select(s => double.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return v.Length == 3 ? v : new double[3];
        }

        private void Leave(Room room, Pers p)
        {
            room.Fighters.RemoveAll(f => f.Pers == p);
            if (!room.Fighters.Any(f => f.Pers != null))
            {
                room.Finished = true;
                rooms_.Remove(room);
            }
        }

        private void Accept()
        {
            while (!stopped_)
            {
                TcpClient client;
                try
                {
                    client = listener_.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                lock (clients_)
                {
                    clients_.Add(client);
                }
                new Thread(() => Serve(client)) { IsBackground = true, Name = "StandInServer.MatchClient" }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            Stream stream = client.GetStream();
            Fighter me = null;
            Room room = null;
            try
            {
                var header = new byte[4];
                while (!stopped_)
                {
                    stream.ReadExactly(header, 0, 4);
                    var body = new byte[(header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3]];
                    stream.ReadExactly(body, 0, body.Length);
                    AmfObject request = AmfReader.Read(body).AmfObjectValue;
                    string cmd = Amf.Str(request, "cmd");
                    lock (state_)
                    {
                        if (cmd == "init")
                        {
                            Pers p = state_.PersOf(Amf.Str(request, "pers_id"));
                            room = p == null ? null : rooms_.FirstOrDefault(r => !r.Finished && r.Island == Amf.Int(request, "island_id") && r.Fighters.Any(f => f.Pers == p));
                            if (room == null && p != null && Enter(p, Amf.Int(request, "island_id"), 0) != null)
                            {
                                room = RoomOf(p);
                            }
                            me = room == null ? null : room.Fighters.First(f => f.Pers == p);
                            if (me != null)
                            {
                                me.Stream = stream;
                            }
                        }
                        AmfObject reply = me == null ? Auth.Status(601) : Command(room, me, cmd, request);
                        if (reply != null)
                        {
                            reply.Properties["cmd"] = cmd;
                            reply.Properties["ts"] = Amf.Int(request, "ts");
                            Send(stream, reply);
                        }
                        if (cmd == "init" && me != null)
                        {
                            // The client counts its 5 s without players_update from the sync on.
                            PushPlayers(room);
                        }
                        if (cmd == "ready" && room.Stage == 0)
                        {
                            StartStage(room, room.Mode == 5 ? 2 : 1);
                        }
                        if (cmd == "pvp_exit")
                        {
                            Leave(room, me.Pers);
                            return;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The client closed the socket.
            }
            finally
            {
                if (me != null)
                {
                    me.Stream = null;
                }
                client.Close();
            }
        }

        private static void Send(Stream stream, AmfObject message)
        {
            if (stream == null)
            {
                return;
            }
            byte[] body = AmfWriter.Write(message);
            var frame = new byte[body.Length + 4];
            frame[0] = (byte)(body.Length >> 24);
            frame[1] = (byte)(body.Length >> 16);
            frame[2] = (byte)(body.Length >> 8);
            frame[3] = (byte)body.Length;
            body.CopyTo(frame, 4);
            try
            {
                stream.Write(frame, 0, frame.Length);
            }
            catch (Exception)
            {
                // Gone; the reader thread ends the connection.
            }
        }

        private void PushPlayers(Room room)
        {
            Push(room, "players_update", Amf.Obj("players", room.Fighters.Select(f => Amf.Obj("pers_id", f.Id, "position", Amf.Vector(f.Position),
                "rotation", Amf.Vector(f.Rotation), "time", Amf.Now(), "health", f.Health, "armor", 0, "selected_artikul_id", Weapon(f)))));
        }

        /// <summary>
        /// The artikul in the player's selected slot, the opponent's the data's weapon.
        /// </summary>
        private int Weapon(Fighter f)
        {
            Slot slot;
            return f.Pers == null ? Content.Int(Data.Section("opponent"), "weapon") : f.Pers.Slots.TryGetValue(f.Pers.SelectedSlot, out slot) ? slot.Artikul : 0;
        }

        private static void Push(Room room, string cmd, AmfObject message, Fighter except = null)
        {
            message.Properties["cmd"] = cmd;
            foreach (Fighter f in room.Fighters.Where(f => f.Stream != null && f != except))
            {
                Send(f.Stream, message);
            }
        }

        private AmfObject Command(Room room, Fighter me, string cmd, AmfObject r)
        {
            var c = new Changes();
            Fighter bot = room.Bot;
            switch (cmd)
            {
                case "init":
                case "ping":
                case "pvp_exit":
                case "appear":
                    return Amf.Obj("status", 0);
                case "sync_player":
                    AmfObject sync = state_.PlayerSync(me.Pers);
                    sync.Properties["status"] = 0;
                    sync.Properties["pvp_battle"] = Amf.List(new[] { Amf.Obj("side", me.Side, "health", me.Health, "max_health", me.MaxHealth, "armor", 0, "max_armor", 0, "ready", me.Started > 0 ? 1 : 0, "started", me.Started) });
                    sync.Properties["pvp_stat"] = Amf.List(new[] { Amf.Obj("kills", me.Kills, "assists", 0, "scores", me.Scores) });
                    sync.Properties["position"] = Amf.List(new[] { Amf.Vector(me.Position) });
                    sync.Properties["rotation"] = Amf.List(new[] { Amf.Vector(me.Rotation) });
                    return sync;
                case "sync_instance":
                    return Amf.Obj("status", 0, "instance_id", room.InstanceId, "stage", room.Stage, "start_time", room.StageStarted,
                        "stage_time", room.Ends - room.StageStarted, "players", room.Fighters.Select(Player), "members", Members(room),
                        "team_data", TeamData(room), "points_update", Points(room));
                case "ready":
                    me.Health = me.MaxHealth;
                    me.Started = Amf.Now();
                    me.Position = Spawn(room, me.Side, out me.Rotation);
                    return Amf.Obj("status", 0, "position", Amf.Vector(me.Position), "rotation", Amf.Vector(me.Rotation), "health", me.Health,
                        "health_max", me.MaxHealth, "armor", 0, "started", me.Started, "slot_update", new AmfObject[0]);
                case "player_state":
                    me.Position = Amf.Vec(Amf.Child(r, "position")) ?? me.Position;
                    me.Rotation = Amf.Vec(Amf.Child(r, "rotation")) ?? me.Rotation;
                    return null;
                case "spawn":
                    me.Health = me.MaxHealth;
                    me.Position = Amf.Vec(Amf.Child(r, "position")) ?? me.Position;
                    Push(room, "player_spawn", Spawned(me), me);
                    return null;
                case "player_sync_state":
                    return Amf.Obj("status", 0, "pers_id", me.Id, "health", me.Health, "aid_kit_complete", 0);
                case "hit":
                    var targets = Amf.Items(r, "target").Where(t => bot != null && Amf.Str(t, "pers_id") == bot.Id && bot.Health > 0).ToList();
                    var hits = targets.Select(t => HitBot(room, me, bot, Amf.Int(t, "is_headshot") != 0)).ToList();
                    return Amf.Obj("status", 0, "target", hits, "health", me.Health, "members_update", Members(room), "team_data", TeamData(room));
                case "projectile_shot":
                    // The thrown grenade (the selected slot's) leaves its slot, as consumable_use takes the aid kit.
                    if (me.Pers.Slots.TryGetValue(me.Pers.SelectedSlot, out Slot thrown) && Content.Int(Data.Row("artikuls", thrown.Artikul) ?? default, "artikul_slot_type") == 4)
                    {
                        state_.Take(me.Pers, me.Pers.SelectedSlot, 1, c);
                    }
                    return c.Fill(me.Pers, Amf.Obj("status", 0, "projectile_id", Interlocked.Increment(ref projectiles_)));
                case "projectile_hit":
                    bool struck = bot != null && bot.Health > 0 && r.Properties.TryGetValue("targets", out AmfDataStruct list)
                        && list.AmfArrayValue != null && list.AmfArrayValue.DenseElements.Any(t => (string)t == bot.Id);
                    if (struck)
                    {
                        HitBot(room, me, bot, false);
                    }
                    return Amf.Obj("status", 0, "players_damage_list", struck ? new[] { Amf.Obj("target", bot.Id, "health", bot.Health, "armor", 0) } : new AmfObject[0],
                        "voxel_change_list", new AmfObject[0], "members_update", Members(room), "team_data", TeamData(room));
                case "death":
                    me.Deaths++;
                    me.Health = 0;
                    if (bot != null)
                    {
                        bot.Kills++;
                        bot.Scores += Content.Int(room.Row, "kill_points", 1);
                        AddTeamPoints(room, bot.Side, 1);
                    }
                    return Amf.Obj("status", 0, "members_update", Members(room), "slot_update", new AmfObject[0]);
                case "consumable_use":
                    int artikul = Amf.Int(r, "artikul_id");
                    string slot = me.Pers.Slots.Where(s => s.Value.Artikul == artikul).Select(s => s.Key).FirstOrDefault();
                    JsonElement? row = Data.Row("artikuls", artikul);
                    if (slot == null || row == null)
                    {
                        return Auth.Status(Refused);
                    }
                    state_.Take(me.Pers, slot, 1, c);
                    me.Health = Math.Min(me.MaxHealth, me.Health + Content.Int(row.Value, "aid_kit_hp"));
                    return c.Fill(me.Pers, Amf.Obj("status", 0, "artikul_id", artikul, "health", me.Health, "skills_cache_update", new AmfObject[0]));
                case "capture_point_enter":
                    return CapturePoint(room, Amf.Int(r, "point_id"), Amf.Int(r, "player_side"), Amf.Int(r, "is_enter") != 0);
                case "battle_stat":
                    return Amf.Obj("status", 0, "kills", me.Kills, "assists", 0, "scores", me.Scores);
                case "hide_cast":
                    return Amf.Obj("status", 0, "hide_voxel_update", me.Pers.HideVoxels.Select(v => Amf.Obj("voxel_id", v.Key, "cnt", v.Value)));
                case "seek":
                    bool found = bot != null && Math.Abs(bot.Position[0] - Amf.Int(r, "x")) < 1 && Math.Abs(bot.Position[2] - Amf.Int(r, "z")) < 1;
                    AmfObject hit = found ? HitBot(room, me, bot, false) : null;
                    return Amf.Obj("status", 0, "x", Amf.Int(r, "x"), "y", Amf.Int(r, "y"), "z", Amf.Int(r, "z"), "target", found ? bot.Id : "",
                        "damage", found ? Amf.Int(hit, "damage") : 0, "health", found ? bot.Health : 0);
                case "voxel":
                    return Amf.Obj("status", 0);
                case "sync_map":
                    return Amf.Obj("status", 0, "packets", 0);
                case "maintenance_check":
                    return Amf.Obj("status", 0, "maintenance", 0);
                default:
                    AmfObject reply = Lua.Game(me.Pers, cmd, r, c);
                    return reply == null || Amf.Int(reply, "status") != 0 ? Auth.Status(Refused) : reply;
            }
        }

        /// <summary>
        /// The player's weapon (the artikul in the selected slot) hits the opponent; at zero health
        /// the opponent dies and comes back three seconds later.
        /// </summary>
        private AmfObject HitBot(Room room, Fighter me, Fighter bot, bool headshot)
        {
            Slot slot;
            JsonElement? weapon = me.Pers.Slots.TryGetValue(me.Pers.SelectedSlot, out slot) ? Data.Row("artikuls", slot.Artikul) : null;
            int damage = weapon == null ? Data.Setting("voxel_settings", "defaultDamage", 10) : Math.Max(1, Content.Int(weapon.Value, "damage"));
            if (headshot && weapon != null)
            {
                damage = (int)(damage * Math.Max(1, weapon.Value.TryGetProperty("headshot_modifier", out JsonElement m) ? m.GetDouble() : 1));
            }
            Damage(room, me, bot, damage, headshot);
            return Amf.Obj("target_pers_id", bot.Id, "damage", damage, "health", bot.Health, "is_headshot", headshot, "armor", 0, "passed_skill", 0);
        }

        /// <summary>
        /// In a fight stage (not in a sandbox, where nobody fights, nor as a hider) the opponent fires
        /// its weapon (the data's opponent weapon) every shot_interval seconds at a living player in
        /// its range whose spawn protection (InvisibleTime) is over; at zero health the player dies,
        /// counted to the opponent.
        /// </summary>
        private void BotShoots(Room room, Fighter bot)
        {
            JsonElement opponent = Data.Section("opponent");
            JsonElement? weapon = Data.Row("artikuls", Content.Int(opponent, "weapon"));
            double now = Amf.Now();
            if ((room.Stage != 1 && room.Stage != 3) || room.Mode == 4 || bot.Side == 3 || weapon == null || bot.NextShot > now)
            {
                return;
            }
            Fighter target = room.Fighters.FirstOrDefault(f => f.Pers != null && f.Stream != null && f.Health > 0 && f.Started > 0
                && now - f.Started >= Data.Setting("pvp_settings", "InvisibleTime", 3) && Distance(f, bot) <= Content.Int(weapon.Value, "weapon_range"));
            if (target == null)
            {
                return;
            }
            bot.NextShot = now + Content.Int(opponent, "shot_interval", 2);
            Damage(room, bot, target, Content.Int(weapon.Value, "damage"), false);
        }

        private static double Distance(Fighter a, Fighter b)
        {
            return Math.Sqrt(a.Position.Zip(b.Position, (x, y) => (x - y) * (x - y)).Sum());
        }

        /// <summary>
        /// The actor's hit takes damage from the target's health; at zero it is a kill: the actor's
        /// kill and kill points (and its team's), the target's death. Hit and death are told to
        /// everyone but the actor, whose own hit reply tells it.
        /// </summary>
        private void Damage(Room room, Fighter actor, Fighter target, int damage, bool headshot)
        {
            target.Health = Math.Max(0, target.Health - damage);
            if (target.Health == 0)
            {
                actor.Kills++;
                actor.Scores += Content.Int(room.Row, "kill_points", 1);
                if (actor.Pers != null)
                {
                    actor.Pers.Kills++;
                }
                target.Deaths++;
                target.DeadUntil = Amf.Now() + 3;
                AddTeamPoints(room, actor.Side, 1);
            }
            Push(room, "hit", Amf.Obj("actor", actor.Id, "actor_health", actor.Health, "target", target.Id, "health", target.Health, "armor", 0,
                "is_headshot", headshot, "team_data", TeamData(room)), actor);
            if (target.Health == 0)
            {
                Push(room, "death", Amf.Obj("pers_id", target.Id, "members_update", Members(room)), actor);
            }
        }

        private static void AddTeamPoints(Room room, int side, int points)
        {
            room.TeamPoints[side] = room.TeamPoints.GetValueOrDefault(side) + points;
        }

        private AmfObject CapturePoint(Room room, int point, int side, bool enter)
        {
            JsonElement? row = Data.Row("common_island_capture_points", point);
            double time = row == null ? 10 : Content.Int(row.Value, "capture_time", 10);
            (int Side, int State, double Done) p = room.Points.GetValueOrDefault(point);
            if (enter && !(p.Side == side && p.State == PointCaptured))
            {
                p = (side, PointCapturing, Amf.Now() + time);
            }
            else if (!enter && p.State == PointCapturing)
            {
                p = (0, PointNeutral, 0);
            }
            room.Points[point] = p;
            AmfObject state = PointObj(point, p);
            Push(room, "capture_points_change", Amf.Obj("points_update", new[] { PointObj(point, p) }, "members_update", Members(room), "teams_update", TeamData(room)));
            state.Properties["status"] = 0;
            return state;
        }

        private static AmfObject PointObj(int id, (int Side, int State, double Done) p)
        {
            return Amf.Obj("point_id", id, "point_side", p.Side, "point_state", p.State, "point_time_complete", (int)Math.Max(0, p.Done - Amf.Now()));
        }

        private IEnumerable<AmfObject> Points(Room room)
        {
            return room.Mode != 6 ? new AmfObject[0] : Data.Rows("common_island_capture_points").Where(r => Content.Int(r, "island_id") == room.Island)
                .Select(r => PointObj(Content.Int(r, "id"), room.Points.GetValueOrDefault(Content.Int(r, "id")))).ToList();
        }

        private static AmfObject Player(Fighter f)
        {
            return Amf.Obj("pers_id", f.Id, "name", f.Name, "skin_id", f.Skin, "level", f.Level, "wear_level", 1, "side", f.Side,
                "health", f.Health, "max_health", f.MaxHealth, "armor", 0, "max_armor", 0, "started", f.Started);
        }

        private static AmfObject Spawned(Fighter f)
        {
            return Amf.Obj("pers_id", f.Id, "health", f.Health, "max_health", f.MaxHealth, "armor", 0, "max_armor", 0, "started", f.Started,
                "position", Amf.Vector(f.Position), "rotation", Amf.Vector(f.Rotation));
        }

        private static List<AmfObject> Members(Room room)
        {
            return room.Fighters.Select(f => Amf.Obj("pers_id", f.Id, "side", f.Side, "kills", f.Kills, "assists", 0, "scores", f.Scores,
                "points", (int)f.Scores, "series", 0, "exp", f.Scores)).ToList();
        }

        private static List<AmfObject> TeamData(Room room)
        {
            return !room.Teams ? new List<AmfObject>() : new[] { 1, 2 }.Select(s => Amf.Obj("side", s, "points", room.TeamPoints.GetValueOrDefault(s),
                "kills", room.Fighters.Where(f => f.Side == s).Sum(f => f.Kills), "scores", room.Fighters.Where(f => f.Side == s).Sum(f => f.Scores))).ToList();
        }

        private void StartStage(Room room, int stage)
        {
            room.Stage = stage;
            room.StageStarted = Amf.Now();
            int ttl = stage == 2 ? Content.Int(room.Row, "hide_timeout", 20) : stage == 3 ? Content.Int(room.Row, "seek_timeout", 60) : Content.Int(room.Row, "ttl", 180);
            room.Ends = room.StageStarted + ttl;
            Push(room, "start_stage", Amf.Obj("stage", stage, "started", room.StageStarted,
                "stage_players", room.Fighters.Select(f => Amf.Obj("pers_id", f.Id, "side", f.Side, "position", Amf.Vector(f.Position), "rotation", Amf.Vector(f.Rotation)))));
        }

        /// <summary>
        /// Every half second: the opponent walks, comes back after a death, capture points
        /// complete, players_update goes out and a match whose time is up ends.
        /// </summary>
        private void Tick()
        {
            lock (state_)
            {
                foreach (Room room in rooms_.ToList())
                {
                    Fighter bot = room.Bot;
                    if (bot != null && bot.Health == 0 && bot.DeadUntil <= Amf.Now())
                    {
                        bot.Health = bot.MaxHealth;
                        bot.Started = Amf.Now();
                        Push(room, "player_spawn", Spawned(bot));
                    }
                    if (bot != null && bot.Health > 0)
                    {
                        double[] home = Spawn(room, bot.Side, out _);
                        double t = Amf.Now() / 4;
                        bot.Position = new[] { home[0] + 3 * Math.Cos(t), home[1], home[2] + 3 * Math.Sin(t) };
                        bot.Rotation = new[] { 0, (t * 180 / Math.PI + 90) % 360, 0 };
                        BotShoots(room, bot);
                    }
                    foreach (var point in room.Points.Where(p => p.Value.State == PointCapturing && p.Value.Done <= Amf.Now()).ToList())
                    {
                        room.Points[point.Key] = (point.Value.Side, PointCaptured, 0);
                        AddTeamPoints(room, point.Value.Side, Content.Int(room.Row, "capture_team_score", 1));
                        foreach (Fighter f in room.Fighters.Where(f => f.Side == point.Value.Side))
                        {
                            f.Scores += Content.Int(room.Row, "capture_player_score", 1);
                        }
                        Push(room, "capture_points_change", Amf.Obj("points_update", new[] { PointObj(point.Key, room.Points[point.Key]) },
                            "members_update", Members(room), "teams_update", TeamData(room)));
                    }
                    PushPlayers(room);
                    if (room.Stage != 0 && room.Ends <= Amf.Now())
                    {
                        if (room.Stage == 2)
                        {
                            StartStage(room, 3);
                        }
                        else
                        {
                            Finish(room);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The top by scores, exp for each player (their scores times the island's exp_for_point),
        /// money (score_reward_money_count of score_reward_money_type for each step_score_reward_money
        /// of scores, and team_reward_money to a team ahead: in kills, in capture points by scores),
        /// a fight counted and a win-streak point for a winner.
        /// </summary>
        private void Finish(Room room)
        {
            var top = room.Fighters.OrderByDescending(f => f.Scores).ToList();
            var rewards = new List<AmfObject>();
            Func<int, double> teamScore = side => room.Fighters.Where(f => f.Side == side).Sum(f => room.Mode == 6 ? f.Scores : f.Kills);
            foreach (Fighter f in room.Fighters.Where(f => f.Pers != null))
            {
                int exp = (int)(f.Scores * Math.Max(1, Content.Int(room.Row, "exp_for_point", 1)));
                f.Pers.ExpAcc += exp;
                f.Pers.Fights++;
                if (top[0] == f)
                {
                    f.Pers.WinPoints++;
                }
                int step = Content.Int(room.Row, "step_score_reward_money"), type = Content.Int(room.Row, "score_reward_money_type");
                int money = (step > 0 ? (int)(f.Scores / step) * Content.Int(room.Row, "score_reward_money_count") : 0)
                    + (room.Teams && room.Fighters.All(o => o.Side == f.Side || teamScore(f.Side) > teamScore(o.Side)) ? Content.Int(room.Row, "team_reward_money") : 0);
                state_.Earn(f.Pers, type, money, new Changes());
                rewards.Add(Amf.Obj("pers_id", f.Id, "exp", (double)exp, "bonus_items", money == 0 ? new AmfObject[0]
                    : new[] { Amf.Obj("type_id", "MONEY", "field", "", "value", type, "value2", money) }));
            }
            Func<IEnumerable<Fighter>, IEnumerable<AmfObject>> rows = fs => fs.Select((f, i) => Amf.Obj("pers_id", f.Id, "pos", i + 1, "kills", f.Kills, "assists", 0, "scores", f.Scores, "points", (int)f.Scores));
            Push(room, "instance_top", Amf.Obj("top", rows(top), "team_top", room.Teams ? new[] { 1, 2 }.Select(s => Amf.Obj("side", s, "top", rows(top.Where(f => f.Side == s)))) : null,
                "team_data", TeamData(room), "top_rewards", rewards, "last_hider", room.Mode == 5 ? room.Bot.Id : null));
            Push(room, "fin_instance", Amf.Obj());
            room.Finished = true;
            rooms_.Remove(room);
        }

        public void Dispose()
        {
            stopped_ = true;
            timer_.Dispose();
            listener_.Stop();
            lock (clients_)
            {
                foreach (TcpClient client in clients_)
                {
                    client.Close();
                }
            }
        }
    }
}
