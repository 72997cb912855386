/*
 * Switches the client to test servers when ContentManager raises TestVersionDetected, which Init
 * subscribes to. The handler sets the static IsTestVersion flag, rewrites the auth, content and
 * statistics URLs in ServerConfig, and copies them into each matching service already registered.
 * A service missing at that moment keeps its old URL, and only a warning is logged.
 */
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using SolleTo.Content;
using EvriNex;
using CraftyNetworkEngine;
using CraftyNetworkEngine.Statistics;
using Game.GameStates;
using UnityEngine;
using Game.Server;

namespace Game
{
    public sealed class ServerUrlRouter : PermanentSingleton
    {
        /// <summary>
        /// Set to true on detection; nothing in this class sets it back.
        /// </summary>
        public static bool IsTestVersion;

        public ServerUrlRouter()
        {
            // The private event starts with an empty handler, so it is never null.
            OnNeedUpdate = () => { };
        }
        
        private event System.Action OnNeedUpdate;

        private ContentManager _contentManager;

        public override void Init()
        {
            SingletonManager.Get(out _contentManager);
            _contentManager.TestVersionDetected += OnTestVersionDetected;
        }

        private void OnTestVersionDetected()
        {
            Log.Warning($"[{nameof (ServerUrlRouter)}::{nameof(OnTestVersionDetected)}] Detected test version, change urls:");
            IsTestVersion = true;
            
            // ServerConfig is updated first because the per-service assignments below copy these
            // values.
            ServerConfig.AUTH_URL = "http://test-server.example/auth/";
            ServerConfig.CONTENT_URL = "http://test-server.example/public/";
            ServerConfig.STATISTICS_URL = "http://test-server.example/stat/";
            
            Log.Warning($"[{nameof (ServerUrlRouter)}::{nameof(OnTestVersionDetected)}] AUTH_URL:{ServerConfig.AUTH_URL}");
            Log.Warning($"[{nameof (ServerUrlRouter)}::{nameof(OnTestVersionDetected)}] CONTENT_URL:{ServerConfig.CONTENT_URL}");
            Log.Warning($"[{nameof (ServerUrlRouter)}::{nameof(OnTestVersionDetected)}] STATISTICS_URL:{ServerConfig.STATISTICS_URL}");

            // Each service is optional here, and the four blocks are independent, so one missing
            // service does not stop the others.
            if (SingletonManager.TryGet(out FilesManager filesManager))
            {
                filesManager.defaultHosting = ServerConfig.CONTENT_URL;
            }
            else
            {
                Log.Warning($"[{nameof (ServerUrlRouter)}::{nameof(OnTestVersionDetected)}] For FilesManager new ulr for test server not set");
            }

            if (SingletonManager.TryGet(out HttpAuthOnline authOnline))
            {
                authOnline.AuthServerUrl = ServerConfig.AUTH_URL;
            }
            else
            {
                Log.Warning($"[{nameof (ServerUrlRouter)}::{nameof(OnTestVersionDetected)}] For HttpAuthOnline new ulr for test server not set");
            }

            // The statistics URL goes to both HttpStatisticsOnline and PistatConductor.
            if (SingletonManager.TryGet(out HttpStatisticsOnline statisticsOnline))
            {
                statisticsOnline.StatisticsServerUrl = ServerConfig.STATISTICS_URL;
            }
            else
            {
                Log.Warning($"[{nameof (ServerUrlRouter)}::{nameof(OnTestVersionDetected)}] For HttpStatisticsOnline new ulr for test server not set");
            }

            if (SingletonManager.TryGet(out PistatConductor pistat))
            {
                pistat.server = ServerConfig.STATISTICS_URL;
            }
            else
            {
                Log.Warning($"[{nameof (ServerUrlRouter)}::{nameof(OnTestVersionDetected)}] For PistatConductor new ulr for test server not set");
            }
        }
    }
}
