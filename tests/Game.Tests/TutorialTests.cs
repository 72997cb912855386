using System.Linq;
using Game.GameStates;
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
        public void ANewPlayerPlaysTheTutorialToTheLobby()
        {
            int sent = AppsFlyer.TrackedEvents.Count;
            new UnityEngine.GameObject("Executer").AddComponent<Executer>();
            // A fresh install with the tutorial on goes from the privacy notice to the tutorial level,
            // whose post-tutorial window starts the taught steps.
            BootUntil(() => Dump().Contains("window PostTutorialWindow"), "UIPrivacyWindow/okButton");
            Assert.True(SingletonManager.Contains<LevelGameState>());
            Type("click startButton", "frames 40");
            Assert.DoesNotContain("UIBattleHudProject/actionSlots/jumpSlot ", Dump());

            // A look swipe brings the jump slot back; the jump, the action and the hint follow.
            Type("drag 900 360 1200 360 20", "frames 30", "drag 1200 360 900 360 20", "frames 30");
            Assert.Contains("UIBattleHudProject/actionSlots/jumpSlot ", Dump());
            Type("key Space", "frames 60", "key V 30", "frames 30", "click UIPromptsWidget/button", "frames 30");
            Assert.Equal("Pick up the knife", Label("TutorialPromptLabel"));

            // The knife, the blocks in hand, a bridge of five, the rifle, the weapons, the grenade.
            Type("key W 40", "frames 60", "click meleeSlots/BLOCK_1", "frames 30");
            for (int i = 0; i < 5; i++)
            {
                Type("tap 900 360", "frames 20", i < 4 ? "key S 15" : "key S 30", i < 4 ? "frames 20" : "frames 60");
            }
            Type("click weaponSlots/AUTOMATIC", "frames 60", "click weaponSelector", "frames 60", "key V 10", "frames 600");

            // The lobby shows the tutorial's reward, then the nickname window.
            BootUntil(() => Dump().Contains("window TutorialRewardWindow"));
            Assert.True(SingletonManager.Contains<LobbyGameState>());
            BootUntil(() => Label("nameLabel") != "", "TutorialRewardWindow/closeButton", "UINicknameWindowProject/okButton");
            Assert.NotEqual("", Label("nameLabel"));

            string[] events = AppsFlyer.TrackedEvents.Skip(sent).Select(e => e.Key).Where(e => e.StartsWith("af_tutorial")).ToArray();
            Assert.Equal(new[] { "af_tutorial_init", "af_tutorial_1", "af_tutorial_4", "af_tutorial_5", "af_tutorial_6", "af_tutorial_7",
                "af_tutorial_8", "af_tutorial_13", "af_tutorial_9", "af_tutorial_11", "af_tutorial_12", "af_tutorial_complete" }, events);
        }

        [Fact]
        public void TheBareHandsActionIsAlsoTheFireSlots()
        {
            int sent = AppsFlyer.TrackedEvents.Count;
            new UnityEngine.GameObject("Executer").AddComponent<Executer>();
            BootUntil(() => Dump().Contains("window PostTutorialWindow"), "UIPrivacyWindow/okButton");
            Type("click startButton", "frames 40", "drag 900 360 1200 360 20", "frames 30", "drag 1200 360 900 360 20", "frames 30",
                "key Space", "frames 60");

            // Nothing is in hand: the phone's fire slot does the action step, as the V key does.
            Type("click fireSlot", "frames 30");
            Assert.Contains("af_tutorial_6", AppsFlyer.TrackedEvents.Skip(sent).Select(e => e.Key));
        }
    }
}
