/*
 * Combines four switches into one Visible value that holds only while all of them are true, and
 * raises VisibleChanged only when that combined value flips. The camera and voxel flags are plain
 * fields outside the combination and raise nothing. Reset turns every flag on and raises the event
 * only if the player was hidden before.
 */
using System;

namespace EvriNex.Models
{
    /// <summary>
    /// Why a player is shown or hidden. The body shows while game state, game logic, server
    /// position and side all allow it; camera and voxel flags only say whether the local player
    /// can see it (aim, crosshair).
    /// </summary>
    public class PlayerVisibilityFlags
    {
        public event Action VisibleChanged;

        /// <summary>
        /// Read only by ToString, for logging.
        /// </summary>
        public string persId;

        private bool byGameState_ = true;
        private bool byGameLogic_ = true;
        private bool byServerPosition_ = true;
        private bool byPlayerSide_ = true;

        public bool ByPlayerCamera = true;
        public bool ByVoxel = true;

        public bool ByGameState
        {
            get { return byGameState_; }
            set { Set(ref byGameState_, value); }
        }

        public bool ByGameLogic
        {
            get { return byGameLogic_; }
            set { Set(ref byGameLogic_, value); }
        }

        public bool ByServerPosition
        {
            get { return byServerPosition_; }
            set { Set(ref byServerPosition_, value); }
        }

        public bool ByPlayerSide
        {
            get { return byPlayerSide_; }
            set { Set(ref byPlayerSide_, value); }
        }

        public bool Visible
        {
            get { return byGameState_ && byGameLogic_ && byServerPosition_ && byPlayerSide_; }
        }

        public void Reset()
        {
            bool was = Visible;
            byGameState_ = byGameLogic_ = byServerPosition_ = byPlayerSide_ = true;
            ByPlayerCamera = ByVoxel = true;
            // The event fires only if the player was hidden before, because with every flag on the
            // player is now visible.
            if (!was && VisibleChanged != null)
                VisibleChanged();
        }

        public void Dispose()
        {
            VisibleChanged = null;
        }

        private void Set(ref bool flag, bool value)
        {
            // Example: with ByPlayerSide false, Visible is false; setting ByGameState false raises
            // nothing, and setting ByPlayerSide true afterwards still raises nothing because
            // ByGameState now hides the player.
            bool was = Visible;
            flag = value;
            if (was != Visible && VisibleChanged != null)
                VisibleChanged();
        }

        public override string ToString()
        {
            return string.Format("visibility {0}: gameState {1}, gameLogic {2}, serverPosition {3}, side {4}, camera {5}, voxel {6}",
                persId, byGameState_, byGameLogic_, byServerPosition_, byPlayerSide_, ByPlayerCamera, ByVoxel);
        }
    }
}
