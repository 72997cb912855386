using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Game.GameStates;
using GameServer;
using UnityEngine;
using UnityStandIn;

namespace Game.Tests
{
    /// <summary>
    /// The game's state manager is made once per process (a static field), and its switcher's
    /// object goes with PlayerLoop.Reset: each test that boots the game starts it anew.
    /// </summary>
    internal static class FreshGame
    {
        public static void Start()
        {
            SingletonManager.Dispose();
            // A new process keeps no settings in memory: they are read from the install's files.
            typeof(PersistanceManager).GetMethod("Clear", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            // The first manager (the static field's) is made before the fresh one, so that the fresh
            // one's switcher is GameStateSwitcher.Instance, which LoadDefaultState uses.
            RuntimeHelpers.RunClassConstructor(typeof(GameStatesManager).TypeHandle);
            typeof(GameStatesManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, Activator.CreateInstance(typeof(GameStatesManager), true));
        }
    }

    /// <summary>
    /// A test that boots the game against the server stand-in, as the start does, in a persistent
    /// folder of its own, where the stand-in keeps its accounts too.
    /// </summary>
    public abstract class BootedGameTest : IDisposable
    {
        private readonly string folder_ = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
        private readonly bool tutorial_;
        private StandInServer server_;

        /// <summary>
        /// tutorial: the server stand-in serves TUTORIAL_ENABLED 1, as the start's --tutorial does.
        /// </summary>
        protected BootedGameTest(bool tutorial = false)
        {
            tutorial_ = tutorial;
            Start();
        }

        private void Start()
        {
            PlayerLoop.Reset();
            PlayerLoop.PersistentDataPath = folder_;
            server_ = StandInServer.Start(0, folder_, tutorial_);
            Game.Server.ServerConfig.AUTH_URL = server_.AuthUrl;
            Game.Server.ServerConfig.CONTENT_URL = server_.ContentUrl;
            Game.Server.ServerConfig.STATISTICS_URL = server_.StatisticsUrl;
            FreshGame.Start();
        }

        /// <summary>
        /// The player quits, and the start runs again on the same install.
        /// </summary>
        protected void Restart()
        {
            PlayerLoop.Execute("quit", TextWriter.Null);
            SingletonManager.Dispose();
            server_.Dispose();
            Start();
        }

        public void Dispose()
        {
            SingletonManager.Dispose();
            PlayerLoop.Reset();
            PlayerLoop.PersistentDataPath = null;
            server_.Dispose();
        }

        /// <summary>
        /// Runs frames until arrived holds (checked each second of frames), clicking each of the
        /// buttons ("Window/button") that the dump shows meanwhile, as a player would.
        /// </summary>
        protected static void BootUntil(Func<bool> arrived, params string[] buttons)
        {
            for (int i = 0; i < 1200; i++)
            {
                Frames(1);
                if (i % 60 == 59)
                {
                    string dump = Dump();
                    foreach (string button in buttons)
                    {
                        if (dump.Contains(button + " "))
                        {
                            PlayerLoop.Execute("click " + button.Substring(button.IndexOf('/') + 1), TextWriter.Null);
                        }
                    }
                    if (arrived())
                    {
                        return;
                    }
                }
            }
        }

        // A first run's windows before the lobby: the privacy notice, the new character's reward, the nickname.
        protected static readonly string[] FirstRun =
            { "UIPrivacyWindow/okButton", "TutorialRewardWindow/closeButton", "UINicknameWindowProject/okButton" };

        // Typed lines as the start takes them; frames run at the test's pace.
        protected static void Type(params string[] lines)
        {
            foreach (string line in lines)
            {
                if (line.StartsWith("frames "))
                {
                    Frames(int.Parse(line.Substring(7)));
                }
                else
                {
                    PlayerLoop.Execute(line, TextWriter.Null);
                }
            }
        }

        // The server answers on its own threads; the frames leave it time to.
        protected static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                PlayerLoop.Frame();
                Thread.Sleep(1);
            }
        }

        // The text of the last active label whose path ends with the given one, "" when none.
        protected static string Label(string path)
        {
            string line = Dump().Split('\n').LastOrDefault(l => l.StartsWith("label ") && l.Contains("/" + path + ": "));
            return line == null ? "" : line.Substring(line.IndexOf(": ", StringComparison.Ordinal) + 2).TrimEnd('\r');
        }

        // The runtime exceptions logged while run plays.
        protected static List<string> ExceptionsDuring(Action run)
        {
            var exceptions = new List<string>();
            Application.LogCallback log = (text, stackTrace, type) =>
            {
                if (type == LogType.Exception) exceptions.Add(text);
            };
            Application.logMessageReceived += log;
            try
            {
                run();
            }
            finally
            {
                Application.logMessageReceived -= log;
            }
            return exceptions;
        }

        protected static string Dump()
        {
            var dump = new StringWriter();
            PlayerLoop.Execute("dump", dump);
            return dump.ToString();
        }
    }
}
