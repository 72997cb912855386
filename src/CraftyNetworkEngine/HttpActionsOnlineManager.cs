using SolleTo.Utils;
using EvriNex.Player;
using RemoteData;
using RemoteData.Lua;
using System.Collections.Generic;
using System.Linq;
using EvriNex.Content;

namespace CraftyNetworkEngine
{
    public class HttpActionsOnlineManager : HttpOnlineManagerApi {

        
        /// <summary>
        /// When the queue holds this many actions, TrySendCommands flushes it without waiting for
        /// the timer.
        /// </summary>
        public const int STACK_COUNT = 25;        
        protected MyPlayerManager myPlayerManager_;
        private Queue<RemoteAction> actions_;
        
        private UnityTimer timer_;
        
        public HttpActionsOnlineManager() : base() {
            actions_ = new Queue<RemoteAction>();            
        }

        public override void Init() {
            base.Init();

            SingletonManager.TryGet<MyPlayerManager>(out myPlayerManager_);
            
            CreateTimer();
        }

        void HandleTimer() {
            SendActions();
        }        

        /// <summary>
        /// The actions still queued go out first, so that leaving a place loses none of them.
        /// </summary>
        public override void Dispose() {
            SendActions();
            DestroyTimer();
        }

        /// <summary>
        /// Does nothing on an empty queue or without a session (the tutorial before sign-in keeps its
        /// actions here); otherwise all queued actions go out in one command with the player's position.
        /// </summary>
        public void SendActions() {
            if (actions_.Count > 0 && !string.IsNullOrEmpty(SingletonManager.Get<IAuthOnline>().SessionId)) {
                var myPos = new VectorMessage(myPlayerManager_.model.Position);
                //HACK: Минимальное опустимое значение вертуальной сетки высоты равно 0.
                if (myPos.y < 0) {
                    // Example: a position with y of -3 is sent with y 0; x and z are unchanged.
                    myPos.y = 0;
                }
                var command = new IslandActionsLuaCommand(myPos, actions_.ToArray());
                actions_.Clear();
                Send(command);
            }
        }


        protected void AddServerAction(RemoteAction command) {                        
            actions_.Enqueue(command);
            TrySendCommands();
        }

        protected void TrySendCommands() {
            if (actions_.Count >= STACK_COUNT) {
                SendActions();
            }
        }

        void CreateTimer() {
            // Destroying first means calling this again never leaves two timers firing
            // HandleTimer.
            DestroyTimer();

            var interval = GameEngineContentMap.ClientSettings.timeToSaveInterval;
            // Repeats every timeToSaveInterval, so queues below STACK_COUNT still go out once per
            // interval.
            timer_ = new UnityTimer(interval, true, false) { repeat = true };   
            timer_.Completeted += HandleTimer;
        }

        void DestroyTimer() {            
            if (timer_ == null) {
                return;
            }
            timer_.Completeted -= HandleTimer;
            timer_.Stop();
            timer_ = null;
        }

    }

}
