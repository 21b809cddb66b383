/*
 * Google Play billing through Unity IAP. A persistent GameObject hosts a listener that builds the
 * store catalog from a Resources asset, starts purchases, and checks each delivered purchase with
 * a server before completing it. The outer class is the SatelliteBilling plugin registered at
 * startup, and it stores each caller's callbacks in static fields that the listener invokes. Init
 * must succeed before Purchase; otherwise Purchase reports "Not Initialize".
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SollaLia.POD.Utility;
using SollaLia.POD.Member;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace SollaLia.Foundation.Satellite
{
    public class GoogleBilling : SatelliteBilling
    {

        /// <summary>
        /// Receives Unity IAP events on the GameObject that GetInstance creates, and reports every
        /// outcome through the outer class's static delegates.
        /// </summary>
        private class GooglePlayStore : MonoBehaviour, IStoreListener
        {

            /// <summary>
            /// Both stay null until OnInitialized runs, and IsInitialize tests both.
            /// </summary>
            IStoreController _storeController;
            IExtensionProvider _extensionProvider;

            /// <summary>
            /// Holds purchasable products keyed by store-specific ID, filled in OnInitialized.
            /// Verify reads currency and price from here.
            /// </summary>
            Dictionary<string, Item> _itemList = new Dictionary<string, Item>();

            /// <summary>
            /// Set in Initialize from SollaLiaMember.MemberUrl, and Verify posts to it.
            /// </summary>
            string _verifyURL = string.Empty;

            /// <summary>
            /// IStoreListener item
            /// </summary>
            /// <param name="controller"></param>
            /// <param name="extensions"></param>
            void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
            {
                _storeController = controller;
                _extensionProvider = extensions;
                var products = controller.products.all;
                for (int i = 0; i < products.Length; ++i)
                {
                    // Products the store marks unavailable are skipped, so GetItemList never lists
                    // them and Verify cannot find them.
                    if (products[i].availableToPurchase)
                    {
                        Item item = new Item();
                        item.Description = products[i].metadata.localizedDescription;
                        item.Title = products[i].metadata.localizedTitle;
                        item.Currency = products[i].metadata.isoCurrencyCode;
                        item.Price = products[i].metadata.localizedPriceString;
                        // The cast truncates the decimal localized price, so 30.99 is stored as
                        // 30. Verify later sends this value as ItemPrice.
                        item.PriceAmountMicros = (long)products[i].metadata.localizedPrice;
                        // The store-specific ID is also what ProcessPurchase puts in ProductID,
                        // which lets Verify look the entry up.
                        item.ID = products[i].definition.storeSpecificId;
                        _itemList.Add(item.ID, item);
                    }
                }
                // Success is reported only after the catalog is filled, so a GetItemList call
                // inside the callback already sees the products.
                if (_currentInitDel != null)
                {
                    _currentInitDel((int)Satellite.BillingStatus.OK, string.Empty);
                }
            }


            void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
            {
                if (_currentInitDel != null)
                {
                    Debug.LogError("[Initialize Failed]:" + error.ToString());
                    // Failure codes are offset from CantBuyEvent by the reason's enum value, so a
                    // reason whose value is 1 yields CantBuyEvent + 1. The reason's text becomes
                    // the message.
                    _currentInitDel((int)Satellite.BillingStatus.CantBuyEvent + (int)error, error.ToString());
                }
            }


            /// <summary>
            /// Unity IAP calls this for each purchase the store delivers, including ones left
            /// unfinished earlier. Complete finishes the transaction, while Pending leaves it open
            /// for Unity IAP to deliver again.
            /// </summary>
            PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e)
            {

                PurchasedItem purchasedItem = new PurchasedItem();

                var product = e.purchasedProduct;

                purchasedItem.OrderID = product.transactionID;
                purchasedItem.PackageName = Application.bundleIdentifier;
                purchasedItem.ProductID = product.definition.storeSpecificId;
                // PurchaseState is fixed at 0, and PurchaseTime comes from the device clock at
                // delivery rather than from the receipt.
                purchasedItem.PurchaseState = 0;
                purchasedItem.PurchaseTime = Utility.GetUnixTimeStep();

                // The receipt is unwrapped in three layers: the Unity receipt's Payload holds
                // Google's json and signature, and that json carries the purchaseToken the server
                // needs.
                IAPReceipt r = JsonUtility.FromJson<IAPReceipt>(product.receipt);
                IAPPayload p = JsonUtility.FromJson<IAPPayload>(r.Payload);
                IAPJson j = JsonUtility.FromJson<IAPJson>(p.json);

                purchasedItem.PurchaseToken = j.purchaseToken;

                // Verify waits for the server's reply before this method decides whether the
                // transaction is finished.
                if (Verify(purchasedItem) == true)
                {
                    if (_currentPurchaseDel != null)
                    {
                        _currentPurchaseDel(new Dictionary<string, object>()
							{
								{ "status",(int)Satellite.BillingStatus.OK},
								{ "errorMessage",string.Empty}
							});

                    }
                    return PurchaseProcessingResult.Complete;
                }

                // On failure, Verify has usually already sent its own detail through this
                // delegate, so the caller receives that report followed by this one.
                if (_currentPurchaseDel != null)
                {
                    Debug.LogError("[Purchase Failed]:Verify Failed");
                    _currentPurchaseDel(new Dictionary<string, object>()
							{
								{ "status",(int)Satellite.BillingStatus.SatelliteError},
								{ "errorMessage","Verify Failed"}
							});
                }

                // Pending keeps the consumable unconsumed, so a later ProcessPurchase call for it
                // runs verification again.
                return PurchaseProcessingResult.Pending;
            }


            void IStoreListener.OnPurchaseFailed(Product i, PurchaseFailureReason p)
            {
                if (_currentPurchaseDel != null)
                {
                    Debug.LogError("[Purchase Failed]:" + p.ToString());
                    // Store-side purchase failures use the same CantBuyEvent offset scheme as
                    // OnInitializeFailed.
                    _currentPurchaseDel(new Dictionary<string, object>()
							{
								{ "status",(int)Satellite.BillingStatus.CantBuyEvent + (int)p},
								{ "errorMessage","Purchase Failed"}
							});

                }
            }
            /// <summary>
            /// IStoreListener item end
            /// </summary>







            /// <summary>
            /// 是否有完成初始化
            /// </summary>
            public bool IsInitialize
            {
                get
                {
                    return ((_storeController != null) && (_extensionProvider != null));
                }
            }


            /// <summary>
            /// 初始化
            /// </summary>
            public void Initialize()
            {
                // Once initialized, a repeated call reports OK again without touching the store.
                if (IsInitialize == false)
                {
                    _verifyURL = SollaLiaMember.MemberUrl + "game/Payment/google.php";
                    // The product IDs come from the asset at
                    // Resources/Satellite/GooglePlayStoreData. Without it, billing is reported as
                    // NotSupported and the store is never started.
                    GooglePlayStoreData data = Resources.Load("Satellite/GooglePlayStoreData") as GooglePlayStoreData;
                    if (data == null)
                    {
                        if (_currentInitDel != null)
                        {
                            _currentInitDel((int)Satellite.BillingStatus.NotSupported, "Can't get store data");
                        }
                        return;
                    }

                    var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
                    foreach (string itemID in data.ItemList)
                    {
                        // Every ID is registered as Consumable, so an item can be bought again
                        // once its purchase completes.
                        builder.AddProduct(itemID, ProductType.Consumable);
                    }

                    // Initialization is asynchronous. Its result arrives later in OnInitialized or
                    // OnInitializeFailed, both of which call _currentInitDel.
                    UnityPurchasing.Initialize(this, builder);

                }
                else
                {
                    if (_currentInitDel != null)
                    {
                        _currentInitDel((int)Satellite.BillingStatus.OK, string.Empty);
                    }
                }
            }


            /// <summary>
            /// 取得項目列表
            /// </summary>
            /// <returns>Satellite.Item List</returns>
            public List<Item> GetItemList()
            {
                // Returns a new list on each call so callers cannot alter _itemList. The list is
                // empty until initialization succeeds.
                List<Item> items = new List<Item>();
                foreach (Item item in _itemList.Values)
                {
                    items.Add(item);
                }
                return items;
            }


            /// <summary>
            /// 購買項目
            /// </summary>
            /// <param name="itemID">項目ID</param>
            public void Purchase(string itemID)
            {

                // A successful start reports nothing here; its outcome arrives later through
                // ProcessPurchase or OnPurchaseFailed.
                if (IsInitialize == true)
                {
                    Product product = _storeController.products.WithID(itemID);
                    // An ID missing from the configured catalog, or one the store marks
                    // unavailable, is reported as InvalidParam.
                    if ((product != null) && product.availableToPurchase)
                    {
                        _storeController.InitiatePurchase(product);
                    }
                    else
                    {
                        if (_currentPurchaseDel != null)
                        {
                            _currentPurchaseDel(new Dictionary<string, object>()
							{
								{ "status",(int)Satellite.BillingStatus.InvalidParam},
								{ "errorMessage","Product is not Avaliable"}
							});

                        }
                    }

                }
                else
                {
                    if (_currentPurchaseDel != null)
                    {
                        _currentPurchaseDel(new Dictionary<string, object>()
				{
					{ "status",(int)Satellite.BillingStatus.InvalidParam},
					{ "errorMessage","Not Initialize"}
				});

                    }
                }
            }



            /// <summary>
            /// Builds a JSON packet describing the purchase, posts it synchronously to _verifyURL,
            /// and returns true only when the reply's Status is 0. Every other outcome reports
            /// SatelliteError through _currentPurchaseDel and returns false.
            /// </summary>
            private bool Verify(PurchasedItem purchasedItem)
            {
                PurchaseReceipt purchaseReceipt = new PurchaseReceipt();
                Item item = new Item();

                // Currency and price come from the catalog entry that OnInitialized stored under
                // this product ID.
                _itemList.TryGetValue(purchasedItem.ProductID, out item);

                purchaseReceipt.PlatformTransactionID = purchasedItem.OrderID;
                purchaseReceipt.PackageName = purchasedItem.PackageName;
                purchaseReceipt.PriceType = item.Currency;
                purchaseReceipt.ItemID = purchasedItem.ProductID;
                purchaseReceipt.ItemPrice = (int)item.PriceAmountMicros;
                purchaseReceipt.PurchaseTime = purchasedItem.PurchaseTime;
                purchaseReceipt.PurchaseToken = purchasedItem.PurchaseToken;

                SollaLia.POD.Utility.Transceiver transceiver = new SollaLia.POD.Utility.Transceiver();

                PurchasePacket purchasePacket = new PurchasePacket();

                // PlatformCode is always "Game" and ServerID is always 0 in these packets.
                purchasePacket.PlatformCode = "Game";
                purchasePacket.UserGuid = SollaLiaMember.MemberGuid;
                purchasePacket.GameCode = SollaLiaMember.ClientInfo.GameGuid;
                purchasePacket.ServerID = 0;
                purchasePacket.AccountID = SollaLiaMember.GameAccount;
                purchasePacket.CharID = SollaLiaMember.CharID;
                purchasePacket.CustomData = SollaLiaMember.CustomData;
                purchasePacket.Data = purchaseReceipt;
                purchasePacket.RequestTime = transceiver.GetUnixTimeStep();
                // CheckCode is computed from the same values serialized below plus
                // SollaLiaMember.HashKey. The key itself is not written into the packet.
                purchasePacket.CheckCode = transceiver.GetSHA1(
                    purchasePacket.PlatformCode,
                    purchasePacket.UserGuid,
                    purchasePacket.GameCode,
                    purchasePacket.ServerID,
                    purchasePacket.AccountID,
                    purchasePacket.CharID,
                    purchasePacket.CustomData,
                    purchasePacket.Data,
                    purchasePacket.RequestTime,
                    SollaLiaMember.HashKey);

                // The receipt is written by hand as a nested JSON object. String fields go through
                // JsonEscape, while ItemPrice and PurchaseTime are written as bare numbers.
                StringBuilder Data = new StringBuilder();
                Data.Append("{");
                Data.AppendFormat("\"{0}\":{1},", "PlatformTransactionID", '"' + JsonEscape(purchaseReceipt.PlatformTransactionID) + '"');
                Data.AppendFormat("\"{0}\":{1},", "PackageName", '"' + JsonEscape(purchaseReceipt.PackageName) + '"');
                Data.AppendFormat("\"{0}\":{1},", "PriceType", '"' + JsonEscape(purchaseReceipt.PriceType) + '"');
                Data.AppendFormat("\"{0}\":{1},", "ItemID", '"' + JsonEscape(purchaseReceipt.ItemID) + '"');
                Data.AppendFormat("\"{0}\":{1},", "ItemPrice", purchaseReceipt.ItemPrice);
                Data.AppendFormat("\"{0}\":{1},", "PurchaseTime", purchaseReceipt.PurchaseTime);
                Data.AppendFormat("\"{0}\":{1}", "PurchaseToken", '"' + JsonEscape(purchaseReceipt.PurchaseToken) + '"');
                Data.Append("}");

                StringBuilder json = new StringBuilder();
                json.Append("{");
                json.AppendFormat("\"{0}\":{1},", "PlatformCode", '"' + JsonEscape(purchasePacket.PlatformCode) + '"');
                // UserGuid and GameCode are written unquoted, as their ToString output.
                json.AppendFormat("\"{0}\":{1},", "UserGuid", purchasePacket.UserGuid);
                json.AppendFormat("\"{0}\":{1},", "GameCode", purchasePacket.GameCode);
                json.AppendFormat("\"{0}\":{1},", "ServerID", purchasePacket.ServerID);
                json.AppendFormat("\"{0}\":{1},", "AccountID", '"' + JsonEscape(purchasePacket.AccountID) + '"');
                json.AppendFormat("\"{0}\":{1},", "CharID", '"' + JsonEscape(purchasePacket.CharID) + '"');
                json.AppendFormat("\"{0}\":{1},", "CustomData", '"' + JsonEscape(purchasePacket.CustomData) + '"');
                // Data is embedded as an object, not as a quoted string.
                json.AppendFormat("\"{0}\":{1},", "Data", Data.ToString());
                json.AppendFormat("\"{0}\":{1},", "RequestTime", purchasePacket.RequestTime);
                json.AppendFormat("\"{0}\":{1}", "CheckCode", '"' + purchasePacket.CheckCode + '"');
                json.Append("}");

                string result;

                // Returns a connection status, and the response body comes back through result.
                int conn = transceiver.ConnectSync(out result, _verifyURL, json.ToString());
                if (conn == (int)SollaLia.POD.Utility.Transceiver.ConnetStatus.OK)
                {
                    try
                    {
                        JsonReader reader = new JsonReader();
                        IDictionary dictionary = reader.Deserialize(result) as IDictionary;
                        // A reply that is not an object, lacks Status or holds a non-long Status
                        // throws here and is handled by the catch below.
                        if ((long)dictionary["Status"] == 0)
                        {
                            return true;
                        }
                        else
                        {
                            // For a non-zero Status, the raw server reply is passed on as the
                            // error message.
                            if (_currentPurchaseDel != null)
                            {
                                _currentPurchaseDel(new Dictionary<string, object>()
				{
					{ "status", (int)Satellite.BillingStatus.SatelliteError },
					{ "errorMessage", result }
				});

                            }
                            return false;
                        }
                    }
                    catch
                    {
                        if (_currentPurchaseDel != null)
                        {
                            _currentPurchaseDel(new Dictionary<string, object>()
				{
					{ "status", (int)Satellite.BillingStatus.SatelliteError },
					{ "errorMessage", result }
				});

                        }
                        return false;
                    }
                }
                else
                {
                    // A failed connection reports here and then falls through to return false.
                    if (_currentPurchaseDel != null)
                    {
                        _currentPurchaseDel(new Dictionary<string, object>()
				{
					{ "status", (int)Satellite.BillingStatus.SatelliteError },
					{ "errorMessage", "Can't connect to Satellite" }
				});

                    }
                }

                return false;
            }






            private static string JsonEscape(string value)
            {
                if (value == null) return string.Empty;
                StringBuilder sb = new StringBuilder(value.Length);
                foreach (char c in value)
                {
                    switch (c)
                    {
                        case '"': sb.Append("\\\""); break;
                        case '\\': sb.Append("\\\\"); break;
                        case '\n': sb.Append("\\n"); break;
                        case '\r': sb.Append("\\r"); break;
                        case '\t': sb.Append("\\t"); break;
                        default:
                            if (c < ' ') sb.AppendFormat("\\u{0:x4}", (int)c);
                            else sb.Append(c);
                            break;
                    }
                }
                return sb.ToString();
            }

            /// <summary>
            /// Matches the keys of Google's purchase json so JsonUtility can fill it. Only
            /// purchaseToken is read.
            /// </summary>
            struct IAPJson
            {
                public string orderId;
                public string packageName;
                public string productId;
                public long purchaseTime;
                public int purchaseState;
                public string purchaseToken;
            }

            /// <summary>
            /// Google's payload layer inside the Unity receipt. Only json is read.
            /// </summary>
            struct IAPPayload
            {
                public string json;
                public string signature;
            }

            /// <summary>
            /// The outer Unity IAP receipt. Only Payload is used.
            /// </summary>
            struct IAPReceipt
            {
                public string Store;
                public string TransactionID;
                public string Payload;
            }





        }


        /// <summary>
        /// These are static so the nested listener can reach them. Each Init or Purchase call
        /// replaces the previous callback, so only the latest caller hears results.
        /// </summary>
        static ThirdBillingInitDel _currentInitDel = null;
        static ThirdBillingPurchaseDel _currentPurchaseDel;

        GooglePlayStore _instance;

        /// <summary>
        /// Unity calls this at startup, after the first scene loads by default, registering one
        /// shared GoogleBilling instance.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        static void RegistMethod()
        {
            BillingPlugins.RegisterPlugin(BillingSociety.Google, new GoogleBilling());
        }


        bool SatelliteBilling.GetProperty(string propertyName, out object value, params object[] parameters)
        {
            switch (propertyName)
            {
                // 取得道具列表
                case "ItemList":
                    // Creates the store host if needed. The list is empty until initialization has
                    // succeeded.
                    value = GetInstance().GetItemList();
                    return true;
                default:
                    value = null;
                    return false;
            }
        }


        void SatelliteBilling.Init(ThirdBillingInitDel callback, params string[] parameters)
        {
            // The callback is stored before Initialize because Initialize can report at once, when
            // the data asset is missing or the store is already initialized.
            _currentInitDel = callback;
            GetInstance().Initialize();

        }


        void SatelliteBilling.Purchase(ThirdBillingPurchaseDel callback, params string[] data)
        {
            // Only a single argument, the product ID, is accepted. Any other count is rejected
            // through the callback without replacing _currentPurchaseDel.
            if (data.Length == 1)
            {
                _currentPurchaseDel = callback;
                GetInstance().Purchase(data[0]);
            }
            else
            {
                callback((new Dictionary<string, object>()
				{
					{ "status", (int)BillingStatus.InvalidParam },
					{ "errorMessage", "parameter failed" }
				}));
            }

        }


        bool SatelliteBilling.SetProperty(string propertyName, object value, params object[] parameters)
        {
            return false;
        }



        /// <summary>
        /// 取得一個GooglePlayStore物件
        /// </summary>
        /// <returns>GooglePlayStore</returns>
        GooglePlayStore GetInstance()
        {
            // Unity's overloaded == treats a destroyed component as null, so a lost host object is
            // recreated here.
            if (_instance == null)
            {
                GameObject obj = new GameObject();
                obj.AddComponent<GooglePlayStore>();
                obj.name = "GooglePlayStore";
                _instance = obj.GetComponent<GooglePlayStore>();
                // Keeps the listener alive across scene loads, since Unity IAP keeps calling it
                // back.
                GameObject.DontDestroyOnLoad(obj);
            }
            return _instance;
        }




    }
}
