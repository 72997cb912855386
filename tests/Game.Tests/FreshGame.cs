using System;
using System.Reflection;
using Game.GameStates;

namespace Game.Tests
{
    /// <summary>
    /// The game's state manager is made once per process (a static field), and its switcher's
    /// object goes with PlayerLoop.Reset: each test that boots the game starts it anew.
    /// </summary>
    internal static class FreshGame
    {
        public static void Start()
        {
            SingletonManager.Dispose();
            typeof(GameStatesManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, Activator.CreateInstance(typeof(GameStatesManager), true));
        }
    }
}
