/*
 * Invisible step that turns off the prompt manager's freeMode and completes once prompt 128 is
 * reported completed.
 */
using EvriNex.Managers;

namespace Game.Tutorial
{
    public sealed class TutorialStateBuildingTakeBlocks : TutorialState
    {
        private PromptsManager _promptsManager;

        public TutorialStateBuildingTakeBlocks()
        {
            invisible = true;
        }

        public override void OnStart()
        {
            // Taken in OnStart rather than in the constructor.
            _promptsManager = SingletonManager.Get<PromptsManager>();
            _promptsManager.PromptCompleted += HandlePromptCompleted;
            _promptsManager.freeMode = false;
        }

        private void HandlePromptCompleted(int promptId)
        {
            // Other prompt ids are ignored and the handler stays subscribed.
            if (promptId == 128)
            {
                _promptsManager.PromptCompleted -= HandlePromptCompleted;
                Complete();
            }
        }
    }
}
