namespace SolleTo.GameStates
{
    /// <summary>
    /// The service of one game state: GameStateSwitcher makes it from the state's key (type) and
    /// adds it after the state's other services, so its phase methods run once those have had theirs.
    /// </summary>
    public abstract class GameState : Singleton
    {
        public int type;
    }
}
