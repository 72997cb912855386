// Stand-in for the game's content server: versions.info, the packs, the AMF content tables and the
// island maps, all made at request time from Data/content.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using Interlace.Amf;

namespace GameServer
{
    internal sealed class Content
    {
        private readonly JsonElement root_;
        private readonly bool tutorial_;

        /// <summary>
        /// With tutorial set, the game constants serve TUTORIAL_ENABLED 1 (the data file has 0).
        /// </summary>
        public Content(string path, bool tutorial = false)
        {
            root_ = JsonDocument.Parse(File.ReadAllText(path)).RootElement;
            tutorial_ = tutorial;
        }

        public int Deploy
        {
            get { return root_.GetProperty("deploy").GetInt32(); }
        }

        public JsonElement Section(string name)
        {
            JsonElement e;
            return root_.TryGetProperty(name, out e) ? e : default;
        }

        /// <summary>
        /// The rows of a table; a settings table written as one object is one row.
        /// </summary>
        public IEnumerable<JsonElement> Rows(string table)
        {
            JsonElement t;
            if (!root_.GetProperty("tables").TryGetProperty(table, out t))
            {
                return new JsonElement[0];
            }
            return t.ValueKind == JsonValueKind.Array ? t.EnumerateArray().ToArray() : new[] { t };
        }

        public JsonElement? Row(string table, int id, string key = "id")
        {
            foreach (JsonElement row in Rows(table))
            {
                if (Int(row, key) == id)
                {
                    return row;
                }
            }
            return null;
        }

        public static int Int(JsonElement row, string column, int def = 0)
        {
            JsonElement v;
            if (row.ValueKind != JsonValueKind.Object || !row.TryGetProperty(column, out v))
            {
                return def;
            }
            int i;
            return v.ValueKind == JsonValueKind.Number ? (int)v.GetDouble() : v.ValueKind == JsonValueKind.String && int.TryParse(v.GetString(), out i) ? i : def;
        }

        public static string Str(JsonElement row, string column)
        {
            JsonElement v;
            return row.ValueKind == JsonValueKind.Object && row.TryGetProperty(column, out v) ? v.ToString() : null;
        }

        public int Setting(string table, string key, int def = 0)
        {
            foreach (JsonElement row in Rows(table))
            {
                return Int(row, key, def);
            }
            return def;
        }

        /// <summary>
        /// Answers a GET below the content URL; null when there is no such file.
        /// </summary>
        public byte[] Get(string path, out string type)
        {
            type = "application/octet-stream";
            string deployDir = "deploy/" + Deploy + "/";
            if (path == "versions.info")
            {
                type = "application/json";
                return Encoding.UTF8.GetBytes(VersionsInfo());
            }
            if (path == deployDir + "full.zip" || path == deployDir + "diff.zip")
            {
                return EmptyZip();
            }
            if (path.StartsWith(deployDir + "settings_") && path.EndsWith(".amf"))
            {
                string lang = path.Substring((deployDir + "settings_").Length).Replace(".amf", "");
                return AmfWriter.Write(Tables(lang));
            }
            if (path.StartsWith("news/loading_news_"))
            {
                type = "application/json";
                return Encoding.UTF8.GetBytes(Section("news").GetRawText());
            }
            if (path.StartsWith("content/") && path.Contains("_maps/"))
            {
                JsonElement map;
                if (!Section("maps").TryGetProperty(Path.GetFileName(path), out map))
                {
                    return null;
                }
                type = "text/plain";
                return Encoding.UTF8.GetBytes(Map(map));
            }
            if (path.StartsWith("content/"))
            {
                // Pictures, models and sounds: the Unity stand-in shows blanks, an empty file will do.
                return new byte[0];
            }
            return null;
        }

        private string VersionsInfo()
        {
            var info = new Dictionary<string, object>
            {
                ["builds"] = new[] { new Dictionary<string, string> { ["pf"] = "ANDROID", ["build"] = "1.0.0", ["build_min"] = "", ["build_test"] = "", ["build_test_min"] = "", ["url"] = new EvriNex.Content.ClientSettingsEntries().RateURL } },
                ["bundle_builds"] = null,
                ["deploy"] = Deploy.ToString(),
                ["deploy_min"] = (Deploy - 1).ToString(),
                ["full_pack"] = "full.zip",
                ["diff_pack"] = "diff.zip",
            };
            return JsonSerializer.Serialize(info);
        }

        private static byte[] EmptyZip()
        {
            var stream = new MemoryStream();
            new ZipArchive(stream, ZipArchiveMode.Create, true).Dispose();
            return stream.ToArray();
        }

        /// <summary>
        /// The tables file: table name -> rows, with the lang texts of the asked language (English
        /// where it has none).
        /// </summary>
        private AmfArray Tables(string lang)
        {
            var result = new AmfArray();
            foreach (JsonProperty table in root_.GetProperty("tables").EnumerateObject())
            {
                var rows = new AmfArray();
                foreach (JsonElement row in Rows(table.Name))
                {
                    AmfDataStruct amfRow = Amf.FromJson(row);
                    if (tutorial_ && table.Name == "game_constants")
                    {
                        ((AmfObject)amfRow).Properties["TUTORIAL_ENABLED"] = 1;
                    }
                    rows.DenseElements.Add(amfRow);
                }
                result.AssociativeElements[table.Name] = rows;
            }
            JsonElement texts = Section("lang_texts");
            JsonElement own;
            if (!texts.TryGetProperty(lang, out own))
            {
                own = texts.GetProperty("en");
            }
            var langRows = new AmfArray();
            foreach (JsonProperty text in own.EnumerateObject())
            {
                langRows.DenseElements.Add(Amf.Obj("id", text.Name, "lang_id", 0, "type_id", 0, "text", text.Value.GetString()));
            }
            result.AssociativeElements["lang_texts"] = langRows;
            return result;
        }

        /// <summary>
        /// An island map in the voxel loader's text format, from boxes of one voxel
        /// ({"box": [x1,y1,z1,x2,y2,z2], "voxel": id}), single blocks ([x,y,z,id]) and regions.
        /// </summary>
        private static string Map(JsonElement map)
        {
            int size = Int(map, "size", 16);
            var cells = new Dictionary<(int, int, int), int>();
            foreach (JsonElement box in map.GetProperty("boxes").EnumerateArray())
            {
                int[] b = box.GetProperty("box").EnumerateArray().Select(v => v.GetInt32()).ToArray();
                for (int x = b[0]; x <= b[3]; x++)
                    for (int y = b[1]; y <= b[4]; y++)
                        for (int z = b[2]; z <= b[5]; z++)
                            cells[(x, y, z)] = Int(box, "voxel");
            }
            JsonElement blocks;
            if (map.TryGetProperty("blocks", out blocks))
            {
                foreach (JsonElement block in blocks.EnumerateArray())
                {
                    int[] b = block.EnumerateArray().Select(v => v.GetInt32()).ToArray();
                    cells[(b[0], b[1], b[2])] = b[3];
                }
            }
            var text = new StringBuilder("size " + size + "\n");
            foreach (var chunk in cells.GroupBy(c => (Floor(c.Key.Item1, size), Floor(c.Key.Item2, size), Floor(c.Key.Item3, size))).OrderBy(g => g.Key))
            {
                var records = new MemoryStream();
                foreach (var cell in chunk.OrderBy(c => Index(c.Key, chunk.Key, size)))
                {
                    int index = Index(cell.Key, chunk.Key, size);
                    records.Write(new byte[] { 0, (byte)index, (byte)(index >> 8), (byte)cell.Value, (byte)(cell.Value >> 8) }, 0, 5);
                }
                text.AppendFormat("chunk {0} {1} {2} {3}\n", chunk.Key.Item1, chunk.Key.Item2, chunk.Key.Item3, Convert.ToBase64String(records.ToArray()));
            }
            JsonElement regions;
            if (map.TryGetProperty("regions", out regions))
            {
                foreach (JsonElement region in regions.EnumerateArray())
                {
                    text.Append("region " + string.Join(" ", region.EnumerateArray().Select(v => v.ToString())) + "\n");
                }
            }
            return text.ToString();
        }

        private static int Floor(int v, int size)
        {
            return (int)Math.Floor(v / (double)size) * size;
        }

        private static int Index((int, int, int) cell, (int, int, int) chunk, int size)
        {
            return ((cell.Item2 - chunk.Item2) * size + (cell.Item3 - chunk.Item3)) * size + (cell.Item1 - chunk.Item1);
        }
    }
}
