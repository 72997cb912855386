using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using GameServer;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class BootTests : IDisposable
    {
        private readonly StandInServer server_ = StandInServer.Start();
        private readonly string persistent_ = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));

        public BootTests()
        {
            PlayerLoop.Reset();
            PlayerLoop.PersistentDataPath = persistent_;
            Game.Server.ServerConfig.AUTH_URL = server_.AuthUrl;
            Game.Server.ServerConfig.CONTENT_URL = server_.ContentUrl;
            Game.Server.ServerConfig.STATISTICS_URL = server_.StatisticsUrl;
            FreshGame.Start();
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            PlayerLoop.PersistentDataPath = null;
            server_.Dispose();
        }

        [Fact]
        public void BootReachesTheLobbyWithTheServersPlayer()
        {
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            // The server answers on its own threads; the frames leave it time to. A first run asks
            // the player to accept the privacy notice, shows a new character's reward window and then
            // the nickname window, whose offered name the player sets.
            Dictionary<string, string> labels = null;
            for (int i = 0; i < 1200 && string.IsNullOrEmpty(labels?.GetValueOrDefault("gameMoneyValue")); i++)
            {
                PlayerLoop.Frame();
                Thread.Sleep(1);
                if (i % 60 == 59)
                {
                    string dump = Dump();
                    foreach (string button in new[] { "UIPrivacyWindow/okButton", "TutorialRewardWindow/closeButton", "UINicknameWindowProject/okButton" })
                    {
                        if (dump.Contains(button + " "))
                        {
                            PlayerLoop.Execute("click " + button.Substring(button.IndexOf('/') + 1), TextWriter.Null);
                        }
                    }
                    labels = Labels();
                }
            }
            labels = Labels();

            // A new guest's character: the name set, level 1, the start money of the server's data.
            JsonElement money = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServerData", "content.json")))
                .RootElement.GetProperty("start").GetProperty("money");
            Assert.NotEqual("", labels["nameLabel"]);
            Assert.Equal("1", labels["levelLabel"]);
            var shown = new[] { labels["realMoneyValue"], labels["gameMoneyValue"] };
            Assert.Equal(money.EnumerateObject().Select(m => m.Value.GetInt32().ToString()).OrderBy(s => s), shown.OrderBy(s => s));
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

        private static string Dump()
        {
            var dump = new StringWriter();
            PlayerLoop.Execute("dump", dump);
            return dump.ToString();
        }
    }
}
