/*
 * Boots the whole game through BootedGameTest and drives it with typed commands. In a battle the
 * player sets low quality and turns the sound off in the settings window. After a restart, both
 * settings are checked again: sound stays silent and the battle runs at the lower resolution.
 */
using EvriNex.Sounds;
using Game.GameStates;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The settings a player changes in a match, kept and applied on the next run.
    /// </summary>
    [Collection("PlayerLoop")]
    public class SettingsTests : BootedGameTest
    {
        [Fact]
        public void LowQualityAndSoundOffAreAppliedAfterARestart()
        {
            // An Executer object is made before each boot; BootUntil keeps booting until its
            // condition holds.
            new GameObject("Executer").AddComponent<Executer>();
            // FirstRun is passed only to the first boot, so the second boot starts from what the
            // first run kept.
            BootUntil(() => SingletonManager.Contains<LobbyGameState>() && Dump().Contains("pvpButton"), FirstRun);
            Type("click pvpButton");
            BootUntil(() => Dump().Contains("UIBattleHudProject/menuButton"));
            Type("click UIBattleHudProject/menuButton", "click UISettingsBattleWindowProject/settings", "frames 10",
                "click UISettingsWindowProject/low", "click UISettingsWindowProject/sound", "frames 10");
            // With sound off, playing a sound returns 0.
            Assert.Equal(0f, SingletonManager.Get<SoundManager>().Play(new SolleTo.Sounds.SoundInfo(1)));

            Restart();
            new GameObject("Executer").AddComponent<Executer>();
            BootUntil(() => SingletonManager.Contains<LobbyGameState>() && Dump().Contains("pvpButton"));
            Assert.Equal(0f, SingletonManager.Get<SoundManager>().EffectsVolumeCurrent);
            // The lobby runs at 1280 wide; once in battle, low quality gives 896 by 504, so the
            // quality setting survived the restart.
            Assert.Equal(1280, Screen.width);
            Type("click pvpButton");
            BootUntil(() => Dump().Contains("UIBattleHudProject/menuButton"));
            Assert.Equal((896, 504), (Screen.width, Screen.height));
        }
    }
}
