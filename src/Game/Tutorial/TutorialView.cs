namespace Game.Tutorial
{
    public static class TutorialView
    {
        /// <summary>
        /// The registered object with this id at cell (x, y) of the handmade or the backpack craft
        /// grid; null when none is registered.
        /// </summary>
        public static TutorialGameObject FindTutorialObject(int id, int x, int y, bool isHandmade)
        {
            if (TutorialStorage.list == null)
            {
                return null;
            }
            return TutorialStorage.list.Find(item => item.ID == id && item.x == x && item.y == y && item.isBackpackCraft != isHandmade);
        }
    }
}
