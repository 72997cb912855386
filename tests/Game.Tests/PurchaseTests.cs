/*
 * Checks that a purchase the store does not complete is never saved for crediting. The content map
 * is built from an AMF tree holding one enabled in-app entry. The purchase services are then
 * registered in the game's order, and the Init and DataLoaded phases run. Frames of the player
 * loop carry the store's replies back to the controller. Each test instance gets its own temporary
 * persistent data folder, so purchases saved by another run cannot show up in PurchaseDataSaver.
 */
using System;
using System.IO;
using Content;
using Game;
using Game.Banking;
using Interlace.Amf;
using SolleTo.Infrastructure;
using UnityStandIn;
using Xunit;

namespace Game.Tests
{
    [Collection("PlayerLoop")]
    public class PurchaseTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives the Guid as 32 hex digits without dashes, so every folder name is
        /// unique and safe as a path.
        /// </summary>
        private readonly string persistent_ = Path.Combine(Path.GetTempPath(), "purchase-" + Guid.NewGuid().ToString("N"));

        public PurchaseTests()
        {
            PlayerLoop.Reset();
            PlayerLoop.PersistentDataPath = persistent_;
            Directory.CreateDirectory(persistent_);
            // Persistence is started only after PersistentDataPath points at the new folder, so it
            // reads and writes there.
            RuntimePersistanceManager.Init();
            SingletonManager.Dispose();
            // The store controller is static: one left by a booted game would answer that game's controller.
            IAPController._storeController = null;
        }

        public void Dispose()
        {
            SingletonManager.Dispose();
            IAPController._storeController = null;
            PlayerLoop.Reset();
            PlayerLoop.PersistentDataPath = null;
        }

        [Fact]
        public void UnpaidPurchaseIsRefusedAndNothingIsSentForCredit()
        {
            var inapp = new AmfObject();
            inapp.Properties["id"] = 1;
            inapp.Properties["inapp"] = "com.mine.shooting.gold1";
            // The pf value is the build's own platform constant, so the entry counts as an in-app
            // purchase for this platform.
            inapp.Properties["pf"] = CompileConstants.PLATFORM;
            inapp.Properties["type_id"] = (int)BankInappType.Crystals;
            inapp.Properties["money"] = 100;
            inapp.Properties["enabled"] = 1;
            var inapps = new AmfArray();
            inapps.DenseElements.Add(inapp);
            var root = new AmfArray();
            root.AssociativeElements["inapps"] = inapps;
            // ContentMap reads the entries under the "inapps" key of the root's associative
            // elements.
            new ContentMap().SetValues(root.AssociativeElements);

            // As GameStatesManager registers them.
            SingletonManager.TryAddPermanentSingleton<PurchaseDataSaver>();
            SingletonManager.TryAddPermanentSingleton<IAPController>();
            SingletonManager.TryAddPermanentSingleton<FacebookManager>();
            SingletonManager.TryAddPermanentSingleton<AppsFlyerManager>();
            // Init must come before DataLoaded; the controller's store setup completes on the next
            // frame, which is why IsInitialized is checked only after PlayerLoop.Frame.
            SingletonManager.InitiatePhase(SingletonManagerCore.SingletonPhase.Init);
            SingletonManager.InitiatePhase(SingletonManagerCore.SingletonPhase.DataLoaded);
            IAPController iap = SingletonManager.Get<IAPController>();
            // The flag is nullable so the test can tell "never raised" (null) from "hidden"
            // (false); Assert.False fails on null, so the last event seen must hide the wait
            // screen.
            bool? waitShown = null;
            iap.ShowWaitScreen += shown => waitShown = shown;
            PlayerLoop.Frame();
            Assert.True(iap.IsInitialized());

            iap.TryPurchase("com.mine.shooting.gold1");
            // Two frames give the store time to answer the purchase and the controller time to
            // handle the refusal.
            PlayerLoop.Frames(2);

            Assert.False(waitShown);
            // Nothing reached PurchaseDataSaver, so nothing is sent to be credited.
            Assert.Empty(SingletonManager.Get<PurchaseDataSaver>().Purchases);
        }
    }
}
