/*
 * Runs in-app purchasing through Unity IAP. Once content data has loaded it registers consumable
 * products from the content tables, and when the store reports that it is ready it builds the
 * sorted StoreInApps and SaleInApps lists with localized prices. A real-money purchase starts in
 * TryPurchase and comes back through ProcessPurchase: there the receipt is checked on the device,
 * then sent to the game server and to the analytics services before the transaction is completed.
 * Soft purchases skip the store and go straight to the server after a crystal balance check. The
 * static store controller is shared with the static price getters, so those getters work only
 * after OnInitialized has run.
 */
namespace Game.Banking
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.Purchasing;
    using UnityEngine.Purchasing.Security;
    using EvriNex.Banking;
    using global::Content;
    using SolleTo;
    using SolleTo.Utils;
    using Game.Stocks;
    using EvriNex.Player;
    using CraftyNetworkEngine;

    public class IAPController : PermanentSingleton, IStoreListener
    {
        /// <summary>
        /// Raised at the end of OnInitialized, after both shop lists are filled, so listeners can
        /// read them right away.
        /// </summary>
        public event Action OnConnected;
        public event Action OnNotEnoughGold;
        /// <summary>
        /// Raised with true when a purchase is sent to the server, and with false when the server
        /// answers or the store reports a failure.
        /// </summary>
        public event Action<bool> ShowWaitScreen;

        /// <summary>
        /// Both lists are created in Init and refilled after store initialization; each is sorted
        /// by the content row's sort_val.
        /// </summary>
        public List<StoreInAppProject> StoreInApps {get; private set;}
        public List<StoreInAppProject> SaleInApps {get; private set;}

        /// <summary>
        /// Set in OnInitialized and read by the static price getters; until then it is null.
        /// </summary>
        public static IStoreController _storeController;
        private static IExtensionProvider _storeExtensionProvider;

        private PurchasesDataManager _purchasesDataManager;
        private FacebookManager _facebookManager;
        private AppsFlyerManager _appsFlyer;
        private ISessionOnline _sessionOnline;

        /// <summary>
        /// Set when a store purchase starts, and cleared by ProcessPurchase, OnPurchaseFailed or
        /// the timer in TryPurchase; while it is set, TryPurchase refuses to start another
        /// purchase.
        /// </summary>
        private bool _purchaseProcessing;

        /// <summary>
        /// Formats the store's localized price with its currency code, so a product at 0.99 in USD
        /// gives "0.99 USD". It reads _storeController, so it must only run after OnInitialized; an
        /// unknown name is logged and gives an empty string.
        /// </summary>
        public static string GetInappPriceString(string inappName)
        {
            var originId = GetOriginInappId(inappName);
            if (!string.IsNullOrEmpty(originId))
            {
                var product = _storeController.products.WithID(originId);
                return string.Format("{0} {1}", product.metadata.localizedPrice, product.metadata.isoCurrencyCode);
            }
            else
            {
                Log.Error("IAPController::AddInApp > Origin inapp not found: {0}", inappName);
                return string.Empty;
            }
        }

        public static string GetInappCurrencyString(string inappName)
        {
            var originId = GetOriginInappId(inappName);
            if (!string.IsNullOrEmpty(originId))
            {
                var product = _storeController.products.WithID(originId);
                return product.metadata.isoCurrencyCode;
            }
            else
            {
                Log.Error("IAPController::AddInApp > Origin inapp not found: {0}", inappName);
                return string.Empty;
            }
        }

        /// <summary>
        /// Gives 0 when the name has no store id, which a caller cannot tell apart from a product
        /// priced at zero.
        /// </summary>
        public static decimal GetInappPrice(string inappName)
        {
            var originId = GetOriginInappId(inappName);
            if (!string.IsNullOrEmpty(originId))
            {
                var product = _storeController.products.WithID(originId);
                return product.metadata.localizedPrice;
            }
            else
            {
                Log.Error("IAPController::AddInApp > Origin inapp not found: {0}", inappName);
                return 0;
            }
        }

        public override void Init()
        {
            SingletonManager.Get(out _facebookManager);
            SingletonManager.Get(out _appsFlyer);

            StoreInApps = new List<StoreInAppProject>();
            SaleInApps = new List<StoreInAppProject>();
        }

        /// <summary>
        /// Store setup waits for this hook because InitializePurchasing reads the ContentMap
        /// tables.
        /// </summary>
        public override void OnDataLoaded()
        {
            InitializePurchasing();
        }

        /// <summary>
        /// Field names match the keys of the store receipt JSON, since JsonUtility maps public
        /// fields by name; a missing key leaves its field null.
        /// </summary>
        [Serializable]
        public class ReceiptJsonData
        {
            public string Store = null;
            public string TransactionID = null;
            public string Payload = null;
        }
        /// <summary>
        /// On Android the receipt's Payload is itself a JSON string, and it is parsed into this
        /// type to get the purchase data and its signature.
        /// </summary>
        [Serializable]
        public class PayloadJsonData
        {
            public string json = null;
            public string signature = null;
        }

        public void InitializePurchasing()
        {
            // A second call after success does nothing, so the product set is registered once per
            // session.
            if (IsInitialized())
            {
                return;
            }

            // The store module is chosen at compile time: the App Store on iOS builds and Google
            // Play on all other builds.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance(CompileConstants.IOS ? AppStore.AppleAppStore : AppStore.GooglePlay));

            foreach (var value in ContentMap.Inapps.Values)
            {
                // Starterpack rows and disabled rows are skipped here; starterpacks are registered
                // from their own table in the next loop.
                if (BitMath.GetBit((byte)value.flags, (int)FlagType.IsStarterpack) || value.enabled == 0)
                {
                    continue;
                }

                // Only crystal rows for the current platform become store products, and a row
                // whose name has no store id is left out silently after GetOriginInappId logs it.
                if (value.type_id == (int)BankInappType.Crystals && value.pf == CompileConstants.PLATFORM)
                {
                    var originId = GetOriginInappId(value.inapp);
                    if (!string.IsNullOrEmpty(originId))
                    {
                        builder.AddProduct(originId, ProductType.Consumable);
                    }
                }
            }

            foreach (var value in ContentMap.StarterpackInapps.Values)
            {
                if (value.pf == CompileConstants.PLATFORM)
                {
                    var originId = GetOriginInappId(value.inapp);
                    if (!string.IsNullOrEmpty(originId))
                    {
                        builder.AddProduct(originId, ProductType.Consumable);
                    }
                }
            }

            // Initialization runs asynchronously and ends in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        public void TryFillStoreInApps()
        {
            Log.Info("IAPController::TryFillStoreInApps");

            // The list is cleared first, so repeated calls rebuild it rather than add duplicates.
            StoreInApps.Clear();

            foreach (var item in ContentMap.Inapps.Values)
            {
                if (item.is_sale == 0)
                {
                    var data = MakeStoreInAppProject(item);
                    if (data != null)
                    {
                        StoreInApps.Add(data);
                    }
                }
            }
            // Sorting uses sort_val, so rows with equal values may come out in any order.
            StoreInApps.Sort((p, q) => p.data.sort_val.CompareTo(q.data.sort_val));
        }

        public void TryFillSaleInApps()
        {
            Log.Info("IAPController::TryFillSaleInApps");

            // When there is no SaleController or no active sale, the method returns after this
            // clear and leaves the list empty.
            SaleInApps.Clear();

            SalesEntries saleData = null;
            SaleController saleController;
            if (SingletonManager.TryGet(out saleController))
            {
                if (saleController.sale != null)
                {
                    saleData = saleController.sale;
                }
                else
                {
                    Log.Info("[IAPController::TryFillSaleInApps] There is no sale");
                    return;
                }
            }
            else
            {
                Log.Error("[IAPController::TryFillSaleInApps] SaleController is null");
                return;
            }

            var id = saleData.id;

            // Picks the links for the active sale only. For each link, the inner loop takes the
            // first Inapps row with the linked id; a link to a disabled row, or to a real-money
            // row on another platform, adds nothing.
            var saleInApps = ContentMap.SaleInapps.Values.ToList().Where(inapps => inapps.sale_id == id).ToList();
            foreach (var saleInApp in saleInApps)
            {
                foreach (var inapp in ContentMap.Inapps.Values)
                {
                    if (saleInApp.inapp_id == inapp.id)
                    {
                        var data = MakeStoreInAppProject(inapp);
                        if (data != null)
                        {
                            SaleInApps.Add(data);
                        }
                        break;
                    }
                }
            }
        
            // After the sale's own rows, every Soft row is appended as well, so soft-currency
            // offers appear next to the sale offers.
            var allInApps = ContentMap.Inapps.Values.ToList().Where(inapp => inapp.type_id == (int)BankInappType.Soft).ToList();
            foreach (var item in allInApps)
            {
                var data = MakeStoreInAppProject(item);
                if (data != null)
                {
                    SaleInApps.Add(data);
                }
            }

            SaleInApps.Sort((p, q) => p.data.sort_val.CompareTo(q.data.sort_val));
        }

        /// <summary>
        /// Gives null for starterpack rows, disabled rows and non-Soft rows of another platform. A
        /// Soft row is returned with no price, whatever its platform, since it is not sold through
        /// the store. Other rows get a price string, which calls into _storeController, so this
        /// must run after initialization.
        /// </summary>
        private StoreInAppProject MakeStoreInAppProject(InappsEntries inappData)
        {
            if (BitMath.GetBit((byte)inappData.flags, (int)FlagType.IsStarterpack) || inappData.enabled == 0)
            {
                return null;
            }

            var data = new StoreInAppProject();
            data.type = (BankInappType)inappData.type_id;
            data.data = inappData;

            if (data.data.type_id == (int)BankInappType.Soft)
            {
                return data;
            }

            if (inappData.pf == CompileConstants.PLATFORM)
            {
                Log.Info("IAPController::AddInApp > inapp: {0}", inappData.inapp);
                data.price = GetInappPriceString(inappData.inapp);
                return data;
            }

            return null;
        }

        public void TryPurchase(string inapp)
        {
            if (!IsInitialized())
            {
                Log.Error("IAPController::TryPurchase > Not initialized");
                return;
            }

            if (_purchaseProcessing)
            {
                Log.Error("IAPController::TryPurchase > Still in processing");
                return;
            }

            // The content name is turned into the store product id, because the store controller
            // only knows store ids.
            var originId = GetOriginInappId(inapp);

            if (string.IsNullOrEmpty(originId))
            {
                Log.Error("IAPController::TryPurchase > Origin inapp not found: {0}", inapp);
                return;
            }

            Product product = _storeController.products.WithID(originId);

            // The store's own availability flag is checked, so a product the store rejected during
            // initialization is logged and no purchase starts.
            if (product != null && product.availableToPurchase)
            {
                Log.Info("IAPController::TryPurchase > Purchasing product asychronously: {0}", product.definition.id);
                _purchaseProcessing = true;
                // When the timer raises Completeted the flag is cleared, so a new purchase can
                // start even if no store callback has arrived.
                var timer = new UnityTimer(3, true);
                timer.Completeted += () => { _purchaseProcessing = false; };
                // The result comes back later through ProcessPurchase on success or
                // OnPurchaseFailed on failure.
                _storeController.InitiatePurchase(product);
            }
            else
            {
                Log.Error("IAPController::TryPurchase > Product not found: {0}", inapp);
            }
        }

        /// <summary>
        /// Only looks in StoreInApps, so an id that is only in SaleInApps is logged as not found.
        /// The cost is compared with the player's CrystalsAmount: with 50 crystals and game_money
        /// 80, OnNotEnoughGold fires and no request is sent.
        /// </summary>
        public void TryPurchaseSoft(int id)
        {
            var inapp = StoreInApps.Find(data => data.data.id == id);

            if (inapp == null)
            {
                Log.Error("IAPController:TryPurchaseSoft > Soft inapp {0} not found", id);
                return;
            }

            MyPlayerManager playerManager = SingletonManager.Get<MyPlayerManager>();
            if (playerManager.model.CrystalsAmount < inapp.data.game_money)
            {
                if (OnNotEnoughGold != null)
                {
                    OnNotEnoughGold.Invoke();
                }
                return;
            }

            SendPurchaseSoftRequest(inapp);
        }

        /// <summary>
        /// Shows the wait screen, subscribes to the server response and sends the receipt data to
        /// the server. The handler removes itself after one response, so each call adds exactly one
        /// subscription for the next response.
        /// </summary>
        private void SendPurchaseRequest(Product product, int inappId, int money, string commonInapp, string originInapp = null)
        {
            if (ShowWaitScreen != null)
            {
                ShowWaitScreen.Invoke(true);
            }

            SingletonManager.Get(out _purchasesDataManager);
            SingletonManager.Get(out _sessionOnline);

            if (_purchasesDataManager == null)
            {
                return;
            }

            _sessionOnline.PurchaseResponseReceived += OnPurchaseResponseReceived;

            // On Android the receipt JSON holds a Payload string, which holds json and signature
            // fields; both are forwarded so the server can check the purchase.
            if (CompileConstants.ANDROID)
            {
                var test = JsonUtility.FromJson<ReceiptJsonData>(product.receipt);
                var test2 = JsonUtility.FromJson<PayloadJsonData>(test.Payload);

                _purchasesDataManager.TrySendPurchase(
                    inappId,
                    "ANDROID",
                    product.transactionID,
                    product.definition.id,
                    commonInapp,
                    product.metadata.isoCurrencyCode,
                    Convert.ToDouble(product.metadata.localizedPrice),
                    money,
                    test2.signature,
                    test2.json);
            }
            else if (CompileConstants.IOS)
            {
                // On iOS the receipt's Payload is sent as it is, with an empty signature.
                var test = JsonUtility.FromJson<ReceiptJsonData>(product.receipt);

                _purchasesDataManager.TrySendPurchase(
                        inappId,
                        "IOS",
                        product.transactionID,
                        product.definition.id,
                        commonInapp,
                        product.metadata.isoCurrencyCode,
                        Convert.ToDouble(product.metadata.localizedPrice),
                        money,
                        string.Empty,
                        test.Payload);
            }
        }

        /// <summary>
        /// Goes to the server without the store and without the wait screen; the response handler
        /// still hides the wait screen when it runs.
        /// </summary>
        private void SendPurchaseSoftRequest(StoreInAppProject inapp)
        {
            SingletonManager.Get(out _purchasesDataManager);
            SingletonManager.Get(out _sessionOnline);

            _sessionOnline.PurchaseResponseReceived += OnPurchaseResponseReceived;
            _purchasesDataManager.TrySendPurchaseSoft(inapp.data.id);
        }

        private void OnPurchaseResponseReceived(RemoteMessageEventArgs args)
        {
            Log.Info("IAPController::OnPurchaseResponseReceived");

            // Unsubscribing first keeps the handler from running again for a later response unless
            // a new request subscribes it again.
            _sessionOnline.PurchaseResponseReceived -= OnPurchaseResponseReceived;

            if (ShowWaitScreen != null)
            {
                ShowWaitScreen.Invoke(false);
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Log.Info("IAPController::OnInitialized");

            // Both references must be set before the fill calls below, because
            // MakeStoreInAppProject reads prices through the store controller.
            _storeController = controller;
            _storeExtensionProvider = extensions;

            TryFillStoreInApps();
            TryFillSaleInApps();

            if (OnConnected != null)
            {
                OnConnected.Invoke();
            }

            // Logs each product's id and store-specific id to help match content names to the
            // store.
            foreach (var product in _storeController.products.all)
            {
                if (product != null)
                {
                    Log.Info("[IAPController::GetInappPriceString] Product id: {0}; store id: {1}", product.definition.id, product.definition.storeSpecificId);
                }
                else
                {
                    Log.Info("[IAPController::GetInappPriceString] Product is null");
                }
            }
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Log.Error("IAPController::OnInitializeFailed: {0}", error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            var product = args.purchasedProduct;
            Log.Info("IAPController::ProcessPurchase > ProductId {0}", product.definition.id);
            Log.Info("IAPController::ProcessPurchase > ProductInfo: transactId: {0}", product.transactionID);

            // A failed check returns Pending, so Unity IAP does not finish the transaction and no
            // reward is sent; _purchaseProcessing stays set until the timer clears it.
            if (!ValidatePurchase(args))
            {
                return PurchaseProcessingResult.Pending;
            }

            _purchaseProcessing = false;

            // Reverse lookup from store id to content name. An id with no entry gives a null name,
            // both lookups below give null, and the purchase is logged and completed with no
            // reward request.
            var commonInapp = GetCommonInappId(product.definition.id);
            var inappData = GetInappData(commonInapp);

            if (inappData != null)
            {
                // Regular rows send their id and money to the server and to analytics;
                // starterpacks below send 0 for both.
                SendPurchaseRequest(product, inappData.id, inappData.money, commonInapp);

                SendPurchaseStatisticsFacebook(product, inappData.money);
                SendPurchaseStatisticsAppsFlyer(product, inappData.money);
                SendPurchaseStatisticsCommon(product);
                // Complete tells the store the consumable is handled, so it will not be delivered
                // again on the next start.
                return PurchaseProcessingResult.Complete;
            }

            var inappStarterpackData = GetInappStarterpackData(commonInapp);
            if (inappStarterpackData != null)
            {
                SendPurchaseRequest(product, 0, 0, commonInapp);

                SendPurchaseStatisticsFacebook(product, 0);
                SendPurchaseStatisticsAppsFlyer(product, 0);
                SendPurchaseStatisticsCommon(product);
                return PurchaseProcessingResult.Complete;
            }

            Log.Error("IAPController::ProcessPurchase > Cant find inapp data for {0}", commonInapp);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Log.Error("IAPController::OnPurchaseFailed: Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason);
            _purchaseProcessing = false;

            if (ShowWaitScreen != null)
            {
                ShowWaitScreen.Invoke(false);
            }
        }

        private void SendPurchaseStatisticsFacebook(Product product, int crystals)
        {
            // Statistics go out only when the test-server flag and the admin flag agree: admins on
            // a test build, or regular players on a release build. An admin on a release build
            // sends nothing.
            if ((ServerUrlRouter.IsTestVersion && DataStorage.isAdmin) || (!ServerUrlRouter.IsTestVersion && !DataStorage.isAdmin))
            {
                // The Facebook event is sent only on Android builds.
                if (CompileConstants.ANDROID)
                {    
                    _facebookManager.PurchaseEvent(
                        product.definition.id,
                        Convert.ToSingle(product.metadata.localizedPrice), 
                        crystals, 
                        product.metadata.isoCurrencyCode);
                }
            }
        }

        private void SendPurchaseStatisticsAppsFlyer(Product product, int money)
        {
            if ((ServerUrlRouter.IsTestVersion && DataStorage.isAdmin) ||
                (!ServerUrlRouter.IsTestVersion && !DataStorage.isAdmin))
            {
                // Both platform branches make the same call, so any build that is neither Android
                // nor iOS sends nothing.
                if (CompileConstants.ANDROID)
                {
                    _appsFlyer.PurchaseEvent(product.definition.id, Convert.ToSingle(product.metadata.localizedPrice), product.metadata.isoCurrencyCode, money);
                }
                else if (CompileConstants.IOS)
                {
                    _appsFlyer.PurchaseEvent(product.definition.id, Convert.ToSingle(product.metadata.localizedPrice), product.metadata.isoCurrencyCode, money);
                }
            }
        }

        private void SendPurchaseStatisticsCommon(Product product)
        {
            // Unlike the two methods above, this event is sent for every processed purchase,
            // whatever the build or admin flags.
            StatisticsManager.TrySendEvent(StatisticsManager.UserStat.BankPurchase, true, 
                                           product.definition.id, 
                                           product.metadata.isoCurrencyCode, 
                                           product.transactionID, 
                                           Convert.ToSingle(product.metadata.localizedPrice));
        }

        public bool IsInitialized()
        {
            // Both references are assigned together in OnInitialized, so this becomes true only
            // after a successful store initialization.
            return _storeController != null && _storeExtensionProvider != null;
        }

        /// <summary>
        /// Maps a content name to a store product id through InAppsAndroid.List on all platforms.
        /// On a miss TryGetValue sets the out value to null, so callers get null rather than the
        /// empty string it started with, and they check with IsNullOrEmpty.
        /// </summary>
        public static string GetOriginInappId(string commonInapp)
        {
            var id = string.Empty;
            if (!InAppsAndroid.List.TryGetValue(commonInapp, out id))
            {
                Log.Error("IAPController::GetOriginInappId > not found in Android {0}", commonInapp);
            }
            return id;
        }

        private string GetCommonInappId(string originInapp)
        {
            // Scans the values one by one and takes the first match; with no match, the default
            // pair's Key is null.
            return InAppsAndroid.List.FirstOrDefault(pair => pair.Value.Equals(originInapp)).Key;
        }

        private static InappsEntries GetInappData(string commonInapp)
        {
            // Gives the first row whose inapp name equals the given name, or null when none does.
            return ContentMap.Inapps.Values.FirstOrDefault(data => data.inapp.Equals(commonInapp));
        }

        private static StarterpackInappsEntries GetInappStarterpackData(string commonInapp)
        {
            return ContentMap.StarterpackInapps.Values.FirstOrDefault(data => data.inapp.Equals(commonInapp));
        }

        /// <summary>
        /// Checks the receipt on the device with the store key data and this app's bundle
        /// identifier. The purchase counts as valid if any decoded receipt carries the bought
        /// product's id. A security exception counts as invalid; other exception types are not
        /// caught here.
        /// </summary>
        private bool ValidatePurchase(PurchaseEventArgs args)
        {
            var validPurchase = false;
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
            try
            {
                var result = validator.Validate(args.purchasedProduct.receipt);

                foreach (var receipt in result)
                {
                    if (receipt.productID.Equals(args.purchasedProduct.definition.id))
                    {
                        Log.Info("IAPController::ValidatePurchase > Receipt is valid for productId: {0}", args.purchasedProduct.definition.id);
                        validPurchase = true;
                    }
                }
            }
            catch (IAPSecurityException)
            {
                Log.Error("IAPController::ValidatePurchase > Invalid receipt, not unlocking content");
                validPurchase = false;
            }

            return validPurchase;
        }
    }
}
