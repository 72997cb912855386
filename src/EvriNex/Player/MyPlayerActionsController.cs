using EvriNex.Combat;

namespace EvriNex.Player
{
    /// <summary>
    /// The local player's weapon handling: ammo of the selected slot.
    /// </summary>
    public class MyPlayerActionsController
    {
        private readonly MyPlayerStatsModel model_;

        public AmmoController AmmoController { get; private set; }

        public MyPlayerActionsController(MyPlayerStatsModel model)
        {
            model_ = model;
            Resubscribe();
        }

        /// <summary>
        /// A new ammo controller subscribes to the slot and player managers of now.
        /// </summary>
        public void Resubscribe()
        {
            AmmoController = new AmmoController(model_, true);
        }
    }
}
