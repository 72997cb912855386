/*
 * Loads the game state chosen on the component as soon as it starts.
 */
using UnityEngine;

namespace Game.GameStates
{
    public class ExecuterDebug : MonoBehaviour
    {
        public int gameState;

        private void Start()
        {
            GameStatesManager.LoadGameStateAsync(gameState);
        }
    }
}
