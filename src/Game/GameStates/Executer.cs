/*
 * Waits a few frames for the splash screen, then loads game state 1 once and destroys itself. In
 * the editor, it skips the wait and grants admin.
 */
using UnityEngine;

namespace Game.GameStates
{
    public class Executer : MonoBehaviour
    {
        private int waitForSplashScreen_ = 5;

        private void Start()
        {
            if (CompileConstants.EDITOR)
            {
                DataStorage.isAdmin = true;
            }
        }

        private void Update()
        {
            if (waitForSplashScreen_ <= 0 || CompileConstants.EDITOR)
            {
                DataStorage.initialLoad = true;
                // Destroy only takes effect at the end of the frame, so the decrement below still
                // runs. Pushing the counter high keeps it well above zero.
                waitForSplashScreen_ = int.MaxValue;
                GameStatesManager.LoadGameStateAsync(1);
                Destroy(gameObject);
            }
            waitForSplashScreen_ -= 1;
        }
    }
}
