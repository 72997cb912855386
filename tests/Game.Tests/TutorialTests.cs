using System.Linq;
using Game.GameStates;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class TutorialTests : BootedGameTest
    {
        public TutorialTests() : base(true)
        {
        }

        [Fact]
        public void ANewPlayerIsTaughtInTheTutorialLevel()
        {
            int sent = AppsFlyer.TrackedEvents.Count;
            new UnityEngine.GameObject("Executer").AddComponent<Executer>();
            // A fresh install with the tutorial on goes from the privacy notice to the tutorial level,
            // whose post-tutorial window starts the taught steps.
            BootUntil(() => Dump().Contains("window PostTutorialWindow"), "UIPrivacyWindow/okButton");
            Assert.True(SingletonManager.Contains<LevelGameState>());
            Play("click startButton");
            Frames(40);
            Assert.DoesNotContain("UIBattleHudProject/actionSlots/jumpSlot ", Dump());

            // A look swipe there and back brings the jump slot; the jump shows the melee weapon to take.
            Play("drag 900 360 1200 360 20");
            Frames(30);
            Play("drag 1200 360 900 360 20");
            Frames(30);
            Assert.Contains("UIBattleHudProject/actionSlots/jumpSlot ", Dump());
            Play("key Space");
            Frames(60);

            string[] events = AppsFlyer.TrackedEvents.Skip(sent).Select(e => e.Key).Where(e => e.StartsWith("af_tutorial")).ToArray();
            Assert.Equal(new[] { "af_tutorial_init", "af_tutorial_1", "af_tutorial_4", "af_tutorial_5" }, events);
        }

        private static void Play(string line)
        {
            PlayerLoop.Execute(line, System.IO.TextWriter.Null);
        }
    }
}
