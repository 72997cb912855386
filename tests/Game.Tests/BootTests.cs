using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class BootTests : BootedGameTest
    {
        [Fact]
        public void BootReachesTheLobbyWithTheServersPlayer()
        {
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            // A first run asks the player to accept the privacy notice, shows a new character's reward
            // window and then the nickname window, whose offered name the player sets.
            BootUntil(() => !string.IsNullOrEmpty(Labels().GetValueOrDefault("gameMoneyValue")), FirstRun);
            Dictionary<string, string> labels = Labels();

            // A new guest's character: the name set, level 1, the start money of the server's data
            // with the registration bonus that the reward window showed.
            JsonElement data = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServerData", "content.json"))).RootElement;
            int bonus = data.GetProperty("tables").GetProperty("game_constants").GetProperty("FIRST_REG_BONUS").GetInt32();
            Assert.NotEqual("", labels["nameLabel"]);
            Assert.Equal("1", labels["levelLabel"]);
            var shown = new[] { labels["realMoneyValue"], labels["gameMoneyValue"] };
            Assert.Equal(data.GetProperty("start").GetProperty("money").EnumerateObject().Select(m => (m.Value.GetInt32()
                + data.GetProperty("tables").GetProperty("bonus_items").EnumerateArray().Where(r => r.GetProperty("bonus_id").GetInt32() == bonus
                    && r.GetProperty("type_id").GetString() == "MONEY" && r.GetProperty("value").GetInt32().ToString() == m.Name)
                    .Sum(r => r.GetProperty("value2").GetInt32())).ToString()).OrderBy(s => s), shown.OrderBy(s => s));
        }

        [Fact]
        public void SecondRunResumesTheStoredCharacter()
        {
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            BootUntil(() => !string.IsNullOrEmpty(Labels().GetValueOrDefault("gameMoneyValue")), FirstRun);
            Frames(120);
            Dictionary<string, string> first = Labels();

            // The same install started again: no clicks, so a first-run window would stand in the way.
            Restart();
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            BootUntil(() => !string.IsNullOrEmpty(Labels().GetValueOrDefault("gameMoneyValue")));
            Frames(120);
            Dictionary<string, string> second = Labels();

            foreach (string label in new[] { "nameLabel", "levelLabel", "realMoneyValue", "gameMoneyValue" })
            {
                Assert.Equal(first[label], second[label]);
            }
            Assert.DoesNotContain(Dump().Split('\n'), line => line.StartsWith("window "));
        }

        // The last label of each name in the dump: "label <path>/<name>: <text>".
        private static Dictionary<string, string> Labels()
        {
            var labels = new Dictionary<string, string>();
            foreach (string line in Dump().Split('\n').Where(l => l.StartsWith("label ")))
            {
                int colon = line.IndexOf(": ", StringComparison.Ordinal);
                string path = line.Substring(6, colon - 6);
                labels[path.Substring(path.LastIndexOf('/') + 1)] = line.Substring(colon + 2).TrimEnd('\r');
            }
            return labels;
        }
    }
}
