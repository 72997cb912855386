using System;

namespace EvriNex.Player
{
    /// <summary>
    /// The local player in the world: its controller (position, falls, actions), its sounds and
    /// its weapon handling.
    /// </summary>
    public class MyPlayerEntity : IDisposable
    {
        public MyPlayerInputController Controller { get; private set; }
        public MyPlayerSoundController SoundController { get; private set; }
        public MyPlayerActionsController MyActionsController { get; private set; }

        public bool enabled
        {
            get { return Controller.Enabled; }
            set { Controller.Enabled = value; }
        }

        public MyPlayerEntity(MyPlayerStatsModel model)
        {
            Controller = new MyPlayerInputController(model);
            SoundController = new MyPlayerSoundController(model);
            MyActionsController = new MyPlayerActionsController(model, Controller);
        }

        public void Dispose()
        {
            SoundController.Dispose();
            Controller.Dispose();
        }
    }
}
