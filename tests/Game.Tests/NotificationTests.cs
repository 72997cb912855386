using System.IO;
using System.Linq;
using System.Text.Json;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class NotificationTests : BootedGameTest
    {
        [Fact]
        public void LeavingTheLobbySchedulesTheDailyChestAndSaleNotificationsAndSavesTheirIds()
        {
            new GameObject("Executer").AddComponent<Game.GameStates.Executer>();
            // The lobby, once its sale has come from the server.
            BootUntil(() => Dump().Contains("UISaleWidget/timer"), FirstRun);
            int before = NotificationManager.Scheduled.Keys.DefaultIfEmpty().Max();

            // The player leaves the game as on a phone: it loses focus and is paused.
            PlayerLoop.Execute("pause", TextWriter.Null);

            var scheduled = NotificationManager.Scheduled.Where(n => n.Key > before).ToDictionary(n => n.Key, n => n.Value.message);
            JsonElement saved = JsonDocument.Parse(File.ReadAllText(Path.Combine(PersistanceManager.directory, "NotificationsBlockRoom"))).RootElement;
            Assert.Equal("A free chest is ready for you!", scheduled[saved.GetProperty("chestDailyId").GetInt32()]);
            Assert.Equal("The sale ends soon: hurry up!", scheduled[saved.GetProperty("saleId").GetInt32()]);
        }
    }
}
