using System.Collections.Generic;
using Content;
using EvriNex.Managers;
using Game.Gui;

namespace Game.Tutorial
{
    /// <summary>
    /// Runs the steps of the tutorial level one after another: each step starts when the one
    /// before it completes. The tutorial's weapon loot lives in loots while it runs.
    /// </summary>
    public class TutorialManager
    {
        public static Dictionary<int, LootItem> loots = new Dictionary<int, LootItem>();

        private readonly Queue<TutorialState> states_ = new Queue<TutorialState>();
        private TutorialState current_;

        /// <summary>
        /// The tutorial from its start, then the post-tutorial window; null for any level but the tutorial level.
        /// </summary>
        public static TutorialManager Init(int levelId)
        {
            if (levelId != ContentMap.GameConstants.TUTORIAL_LEVEL_ID)
            {
                return null;
            }
            var manager = new TutorialManager();
            manager.Run(new TutorialStateStartGameInit());
            // The taught steps wait for the player: the post-tutorial window's start button starts them (LateInit).
            SingletonManager.Get<WindowsHolderIndiana>().TogglePostTutorialHint(PostTutorialHintType.LearnCraftHint2);
            return manager;
        }

        /// <summary>
        /// The taught steps, started once the player has closed the post-tutorial window.
        /// </summary>
        public static TutorialManager LateInit(int levelId)
        {
            if (levelId != ContentMap.GameConstants.TUTORIAL_LEVEL_ID)
            {
                return null;
            }
            var manager = new TutorialManager();
            manager.Run(
                new TutorialStateRotate(),
                new TutorialStateJump(),
                new TutorialStateVoxelDestroy(),
                new TutorialStateUsePrompts(),
                new TutorialStateBuildingTakeBlocks(),
                new TutorialStateBuildingSelectBlock(),
                new TutorialStateBuildingBlock(),
                new TutorialStateAttackChangeWeaponPart1(),
                new TutorialStateAttackChangeWeapon(),
                new TutorialStateAttackChangeWeaponPart2(),
                new TutorialStateAttackGrenade(),
                new TutorialStateStartGameComplete());
            return manager;
        }

        public TutorialState CurrentState
        {
            get { return current_; }
        }

        /// <summary>
        /// Stops at the current step; the steps after it never start.
        /// </summary>
        public void Terminate()
        {
            if (current_ != null)
            {
                current_.Completed -= Next;
                current_ = null;
            }
            states_.Clear();
        }

        private void Run(params TutorialState[] states)
        {
            foreach (TutorialState state in states)
            {
                states_.Enqueue(state);
            }
            Next();
        }

        private void Next()
        {
            if (current_ != null)
            {
                current_.Completed -= Next;
            }
            current_ = states_.Count > 0 ? states_.Dequeue() : null;
            if (current_ != null)
            {
                current_.Completed += Next;
                current_.Start();
            }
        }
    }
}
