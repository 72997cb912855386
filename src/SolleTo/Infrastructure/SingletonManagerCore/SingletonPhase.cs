namespace SolleTo.Infrastructure
{
    public static partial class SingletonManagerCore
    {
        /// <summary>
        /// The phases of a game state, in the order they run: services are made and linked (Init),
        /// content is read (DataLoaded), the state's logic is ready (LogicLoaded), and the state is
        /// being left (ThreadStop).
        /// </summary>
        public enum SingletonPhase
        {
            Init,
            DataLoaded,
            LogicLoaded,
            ThreadStop
        }
    }
}
