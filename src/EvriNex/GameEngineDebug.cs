/*
 * Builds a per-frame debug readout of the local player's position and Y rotation and publishes it
 * through MessageBroadcaster. Init fetches the player manager and subscribes Update to the frame
 * update event, so nothing runs until Init is called. Each Update rebuilds the text only while
 * debugHierarchy is assigned, and it reuses one StringBuilder.
 */
using System;
using System.Text;
using EvriNex.Player;
using UnityEngine;
using SolleTo.Infrastructure;

namespace EvriNex
{
    public class GameEngineDebug : Singleton
    {

        public DebugHierarchy debugHierarchy;

        private MyPlayerManager myPlayerManager_;

        private StringBuilder builder;


        public GameEngineDebug()
        {
            builder = new StringBuilder();
        }

        public override void Init()
        {
            SingletonManager.Get(out myPlayerManager_);
            //Подписка на обновление каждый кадр
            UnityEvent updateEvent;
            SingletonManager.Get(out updateEvent);
            updateEvent.Subscribe(UnityEventType.Update, Update);
        }

        private void Update()
        {
            if (debugHierarchy != null)
            {
                DisplayData();
            }
        }

        private void DisplayData()
        {
            // Setting Length to zero reuses the builder's buffer instead of allocating a new one
            // each frame.
            builder.Length = 0;

            if (myPlayerManager_ != null)
            {
                // Each axis gets one decimal, e.g. position (1.26, 5, -2.04) gives "Player pos:
                // 1.3x5.0x-2.0" followed by a newline.
                builder.Append(string.Format("Player pos: {0:0.0}x{1:0.0}x{2:0.0}\n", myPlayerManager_.model.Position.x, myPlayerManager_.model.Position.y, myPlayerManager_.model.Position.z));
                Single rot_y = myPlayerManager_.model.Rotation.y;
                // The "0" format rounds to a whole number, e.g. 89.6 shows as 90.
                builder.Append(string.Format("Player angle Y: {0:0}", rot_y));
            }
            else
            {
                builder.Append("\n"); //чтобы по высоте блок не скакал
            }

            MessageBroadcaster.UpdateInformation(this, builder.ToString());
        }


    }
}
