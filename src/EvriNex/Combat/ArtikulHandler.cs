using EvriNex.Models;

namespace EvriNex.Combat
{
    /// <summary>
    /// Something that handles the artikul in a player's hand for that player's model.
    /// </summary>
    public abstract class ArtikulHandler
    {
        protected PlayerStatsModel model_;
        protected bool isMyPlayer_;

        protected void SetModel(PlayerStatsModel model, bool isMyPlayer)
        {
            model_ = model;
            isMyPlayer_ = isMyPlayer;
        }
    }
}
