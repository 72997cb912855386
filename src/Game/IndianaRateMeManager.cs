/*
 * Decides whether the player qualifies for a rating prompt, based on the user id, the completed
 * level count and the current level's result.
 */
using Content;
using SolleTo.Infrastructure;
using SolleTo.Content;
using SolleTo.Utils;
using CraftyNetworkEngine;
using Extensions;
using Game.GameStates;
using Game.Gui;
using EvriNex;
using EvriNex.ShapeEngine;
using Game.Server;
using EvriNex.Chests;
using CraftyMultiplayerEngine;
using CraftyNetworkEngine.Statistics;
using SolleTo.Infrastructure.FileSystem;

namespace Game
{
    public class IndianaRateMeManager
    {
        public int LevelComplited = 5;
        public int StarsForLevel = 3;
        
        private LevelsManager levelsManager_;
        private PlayerDataManager playerDataManager_;

        public IndianaRateMeManager()
        {
            SingletonManager.Get(out playerDataManager_);
            SingletonManager.Get(out levelsManager_);
        }

        /// <summary>
        /// True only for a nonzero user id, at least rateLevel completed levels, and a current
        /// level status that is completed with at least rateStars stars. The null check comes
        /// before the status reads, so a missing status returns false. With rateLevel 5 and
        /// rateStars 3, a 2-star finish returns false.
        /// </summary>
        public bool CheckLogic()
        {
            var levelStatus = levelsManager_.currentLevelStatus;

            if ((playerDataManager_.UserId != 0) &&
                (levelsManager_.LevelsCompleted >= ContentMap.ProjectSettings.rateLevel) &&
                (levelStatus != null) &&
                (levelStatus.isCompleted) && 
                (levelStatus.stars >= ContentMap.ProjectSettings.rateStars))
            {
                return true;
            }

            return false;
        }

        internal void ShowRateMeWindow()
        {
	        if (CheckLogic())
	        {
	        }
        }
    }
}
