/*
 * Places the local player at a position and rotation chosen by the mode field when Spawn is
 * called. mode must be set before Spawn, and each case takes its coordinates from the current
 * level, stored lobby data, project settings or fixed vectors, then passes them to the player
 * manager.
 */
using Content;
using UnityEngine;

public enum SpawnMode
{
    LobbySavedPosition,
    LobbyFirstEnter,
    LobbyState,
    LobbyLeaguePosition,
    Level,

    /// <summary>
    /// Count has no case in Spawn, so that mode places nothing.
    /// </summary>
    Count
}

namespace Game.GameStates
{
    public class PlayerSpawnManager
    {
        public SpawnMode mode;

        private LevelsManager levelsManager_;
        private EvriNex.Player.MyPlayerManager myPlayerManager_;

        public PlayerSpawnManager()
        {

        }

        /// <summary>
        /// Managers are fetched at call time rather than in the constructor, so they only need to
        /// exist when Spawn runs.
        /// </summary>
        public void Spawn()
        {
            switch (mode)
            {
                case SpawnMode.Level:
                    SingletonManager.Get(out levelsManager_);
                    PlacePlayer(levelsManager_.currentLevel.SpawnPosition, levelsManager_.currentLevel.SpawnRotation);
                    break;

                case SpawnMode.LobbySavedPosition:
                    PlacePlayer(DataStorage.lobbyPrevPosition, DataStorage.lobbyPrevnRotation);
                    break;

                case SpawnMode.LobbyFirstEnter:
                    PlacePlayer(new Vector3(133.5f,135.5f,159.8f), Vector3.zero);
					break;

                case SpawnMode.LobbyState:
                    // The setting string is split on ';', a resolution-dependent offset is added,
                    // and rotation stays zero.
                    var parsedStartPosition = Vector3Utils.SafeParse(ContentMap.ProjectSettings.playerInLobbyPosition, ';');
                    parsedStartPosition += LobbyResolutionHelper.GetPersAddPosition();
                    var startPosition = new Vector3(0f, 0f, 0f);
                    PlacePlayer(parsedStartPosition, startPosition);
                    break;

                case SpawnMode.LobbyLeaguePosition:
	                PlacePlayer(new Vector3(135.79f, 129.75f, 166.1f), new Vector3(0f, -42f, -3f));
					break;
            }
        }

        void PlacePlayer(Vector3 spawnPosition, Vector3 spawnRotation)
        {
            Log.Temp("PlacePlayer", spawnPosition, spawnRotation);
            // The player manager is looked up again on each placement.
            SingletonManager.Get(out myPlayerManager_);
            myPlayerManager_.ResetPlayerPosition(spawnPosition, spawnRotation);
        }
    }
}
