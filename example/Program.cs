// The start: the host's part of the boot scene. Starts the server stand-in (its accounts kept in
// the install's persistent folder), points the game at it, creates the boot scene's Executer
// object and hands typed lines to the player loop.
using System;
using GameServer;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            using (StandInServer server = StandInServer.Start(0, Application.persistentDataPath))
            {
                Game.Server.ServerConfig.AUTH_URL = server.AuthUrl;
                Game.Server.ServerConfig.CONTENT_URL = server.ContentUrl;
                Game.Server.ServerConfig.STATISTICS_URL = server.StatisticsUrl;
                new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
                UnityStandIn.PlayerLoop.Run(Console.In, Console.Out);
            }
        }
    }
}
