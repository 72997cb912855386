using System;
using System.IO;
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
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            PlayerLoop.PersistentDataPath = null;
            server_.Dispose();
        }

        [Fact(Skip = "Executer stays out of the build until GameStatesManager compiles")]
        public void BootReachesTheLobbyWithTheServersPlayer()
        {
            new GameObject("Executer").AddComponent(Type.GetType("Game.GameStates.Executer, Game", true));
            PlayerLoop.Frames(600);

            var dump = new StringWriter();
            PlayerLoop.Execute("dump", dump);
            string lobby = dump.ToString();
            Assert.Contains("/nameLabel: ", lobby);
            Assert.Contains("/levelLabel: 1", lobby);
            Assert.Contains(": 500", lobby);
        }
    }
}
