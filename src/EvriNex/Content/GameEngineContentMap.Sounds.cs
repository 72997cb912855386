namespace EvriNex.Content
{
    public partial class GameEngineContentMap
    {
        /// <summary>
        /// Ids in the sounds table of the sounds the interface plays by name.
        /// </summary>
        public static class Sounds
        {
            public const int L3_MAIN_UI_BUTTON_PRESS = 3;
            public const int L3_MAIN_UI_BUTTON_RELEASE = 4;
        }
    }
}
