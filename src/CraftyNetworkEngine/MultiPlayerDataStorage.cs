using SolleTo.Utils;

namespace CraftyNetworkEngine
{
	/// <summary>
	/// Chosen server, map and mode, kept in static fields. They persist until Clean or the next
	/// SetData.
	/// </summary>
	public static class MultiPlayerDataStorage
	{
		/// <summary>
		/// Пользователь выбрал режим для мпоняти
		/// </summary>
		public static bool userSelectedMap;

		/// <summary>
		/// После видика возвращаемся
		/// </summary>
		public static bool comeBack;

        /// <summary>
        /// Через FBS
        /// Бежим сразу в бой 
        /// </summary>
        public static bool currentlyOnline;

		/// <param name="gameMode">ДМ, хайд, ...</param>
		public static int gameMode
		{
		    get
		    {
		        return modeId;
		    }
		}

		public static int modeId;
		public static int islandId;
        public static string serverUrl;
		public static int serverPort;


		/// <summary>
		/// Requires a non-empty url, a non-zero port and a non-zero island. modeId is not checked.
		/// </summary>
		public static bool isInfoValid
		{
			get
			{
            	return !string.IsNullOrEmpty(serverUrl) && serverPort != 0 && islandId != 0;
			}
		}

		public static bool gotoNextBattle;

        public static bool force = false;
        
        
        /// <summary>
        /// A mode_id of 0 means the mode is taken from the island's content entry. If the island
        /// has no entry, modeId stays 0.
        /// </summary>
        public static void SetData(string url, int port, int mapId, int mode_id = 0)
        {
            serverUrl = url;
            serverPort = port;
            islandId = mapId;
			Content.CommonIslandsEntries commonIslandsEntries;
			if (mode_id == 0 && Content.ContentMap.CommonIslands.TryGetValue(mapId, out commonIslandsEntries))
			{
				mode_id = commonIslandsEntries.mode_id;
			}
			modeId = mode_id;

			Log.Info("[MultiPlayerDataStorage::SetData] {0}", Dump());
        }

		/// <summary>
		/// Flags such as userSelectedMap, comeBack and gotoNextBattle are left untouched.
		/// </summary>
		public static void Clean()
		{
			Log.Info("[MultiPlayerDataStorage::Clean] Multiplayer data connect is clean");

			serverUrl = string.Empty;
			serverPort = 0;
			islandId = 0;
			modeId = 0;
        }

		public static void GetModeIdLocalization(out string title, out string descrition)
		{
			title = string.Empty;
			descrition = string.Empty;
			if (islandId > 0)
			{
				var small = false;
				Content.CommonIslandsEntries itemImpl;
				if (Content.ContentMap.CommonIslands.TryGetValue(islandId, out itemImpl))
				{
					// Bit 1 of the island flags marks a small map. Other maps use the ".1" keys,
					// so mode 3 there reads "ui.splash.pvp_mode.title.3.1".
					small = BitMath.GetBit(itemImpl.flags, 1);
					// An unset modeId is filled from the island entry as a side effect, the same
					// way SetData does it.
					if (modeId == 0)
					{
						modeId = itemImpl.mode_id;
					}
				}
				// Only team deathmatch and capture points get text. Other modes return empty
				// strings.
				switch (modeId)
				{
					case GameModeTypes.TEAM_DEATHMATCH:
					case GameModeTypes.CAPTURE_POINTS:
						{
							title = UtilsLocalization.Localize(string.Format("ui.splash.pvp_mode.title.{0}{1}", modeId, !small ? ".1" : string.Empty));
							descrition = UtilsLocalization.Localize(string.Format("ui.splash.pvp_mode.descr.{0}{1}", modeId, !small ? ".1" : string.Empty));
							break;
						}
				}
			}
		}

		public static string Dump()
		{
			return string.Format("serverUrl:{0}, serverPort:{1}, islandId:{2}, modeId:{3}, gameMode:{4}, userSelectedMap:{5}, comeBack:{6}, currentlyOnline:{7}, gotoNextBattle:{8}",
				serverUrl, serverPort, islandId, modeId, gameMode, userSelectedMap, comeBack, currentlyOnline, gotoNextBattle);
		}
	}
}
