// The start: the host's part of the boot scene. Starts the server stand-in (its accounts kept in
// the install's persistent folder), points the game at it, creates the boot scene's Executer
// object and hands typed lines to the player loop. With the argument --tutorial the stand-in serves
// TUTORIAL_ENABLED 1, so a fresh install starts in the tutorial level.
using System;
using GameServer;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (StandInServer server = StandInServer.Start(0, Application.persistentDataPath, Array.IndexOf(args, "--tutorial") >= 0))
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
