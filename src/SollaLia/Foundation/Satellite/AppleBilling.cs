/*
 * Sells consumable products through Unity IAP and confirms each purchase only after a server
 * accepts its receipt. Init loads product IDs from a resource asset and starts Unity IAP, which
 * answers through the IStoreListener methods; these cache purchasable products and report to the
 * static init delegate. Purchase starts a store purchase for one product ID, and ProcessPurchase
 * turns the store result into a receipt, returns Pending and hands it to Verify, which posts a
 * signed JSON packet. A coroutine waits for the server answer and reports to the static purchase
 * delegate, and only an accepted answer confirms the pending purchase.
 */
using SollaLia.POD.Member;
using SollaLia.POD.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace SollaLia.Foundation.Satellite
{
	public class AppleBilling : SatelliteBilling
	{
		private class AppleStore : MonoBehaviour, IStoreListener
		{
			/// <summary>
			/// Set only by OnInitialized, together with the extension provider; IsInitialize checks
			/// both.
			/// </summary>
			private IStoreController _storeController;

			private IExtensionProvider _extensionProvider;

			private string _verifyURL;

			private AppleStoreData _storeData;

			/// <summary>
			/// Purchasable products keyed by store-specific ID; Verify reads currency and price
			/// from here.
			/// </summary>
			private Dictionary<string, Item> _itemList = new Dictionary<string, Item>();

			/// <summary>
			/// Set false before each verification request and true when its server callback
			/// finishes; CallbackCoroutine polls it.
			/// </summary>
			private bool _connectionState;

			/// <summary>
			/// Outcome of the latest verification, read by CallbackCoroutine once _connectionState
			/// is true.
			/// </summary>
			private bool _verifyState;

			void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
			{
				this._storeController = controller;
				this._extensionProvider = extensions;
				// Only products the store reports as purchasable are cached, so GetItemList and
				// Verify never see the rest.
				Product[] all = controller.products.all;
				for (int i = 0; i < all.Length; i++)
				{
					Product product = all[i];
					if (product.availableToPurchase)
					{
						Item item = new Item();
						item.Description = product.metadata.localizedDescription;
						item.Title = product.metadata.localizedTitle;
						item.Currency = product.metadata.isoCurrencyCode;
						item.Price = product.metadata.localizedPriceString;
						item.PriceAmountMicros = (long)product.metadata.localizedPrice;
						item.ID = product.definition.storeSpecificId;
						this._itemList.Add(item.ID, item);
					}
				}
				if (AppleBilling._currentInitDel != null)
				{
					AppleBilling._currentInitDel(0, string.Empty);
				}
			}

			void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
			{
				if (AppleBilling._currentInitDel != null)
				{
					Debug.LogError("[Initialize Failed]:" + error.ToString());
					// The failure reason is offset by 10, so an enum value of 2 becomes status 12,
					// keeping it apart from this plugin's own codes 0, 3, 4 and 5.
					AppleBilling._currentInitDel(10 + (int)error, error.ToString());
				}
			}

			PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e)
			{
				PurchasedItem purchasedItem = new PurchasedItem();
				Product purchasedProduct = e.purchasedProduct;
				purchasedItem.OrderID = purchasedProduct.transactionID;
				purchasedItem.PackageName = Application.bundleIdentifier;
				purchasedItem.ProductID = purchasedProduct.definition.storeSpecificId;
				purchasedItem.PurchaseState = 0;
				purchasedItem.PurchaseTime = Utility.GetUnixTimeStep();
				// The receipt is JSON whose Payload field becomes the purchase token; FromJson
				// fills IAPReceipt by field name.
				purchasedItem.PurchaseToken = JsonUtility.FromJson<AppleBilling.AppleStore.IAPReceipt>(purchasedProduct.receipt).Payload;
				this.Verify(purchasedItem);
				// Pending keeps the transaction open in the store until Verify's server answer
				// leads to ConfirmPendingPurchase.
				return PurchaseProcessingResult.Pending;
			}

			void IStoreListener.OnPurchaseFailed(Product i, PurchaseFailureReason p)
			{
				if (AppleBilling._currentPurchaseDel != null)
				{
					Debug.LogError("[Purchase Failed]:" + p.ToString());
					// Status is 10 plus the failure reason, as in OnInitializeFailed.
					AppleBilling._currentPurchaseDel(new Dictionary<string, object>
					{
						{
							"status",
							10 + (int)p
						},
						{
							"errorMessage",
							"Purchase Failed"
						}
					});
				}
			}

			public bool IsInitialize
			{
				get
				{
					return this._storeController != null && this._extensionProvider != null;
				}
			}

			public void Initialize()
			{
				// A second Initialize after success skips setup and reports success again.
				if (!this.IsInitialize)
				{
					this._verifyURL = SollaLiaMember.MemberUrl + "game/Payment/apple.php";
					// The asset is loaded from Resources/Satellite/AppleStoreData; when it is not
					// found, status 4 is reported and Unity IAP is not started.
					this._storeData = (Resources.Load("Satellite/AppleStoreData") as AppleStoreData);
					if (this._storeData == null)
					{
						if (AppleBilling._currentInitDel != null)
						{
							Debug.LogError("[Initialize Failed]:Can't get store data");
							AppleBilling._currentInitDel(4, "Can't get store data");
						}
						return;
					}
					ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance(), new IPurchasingModule[0]);
					string[] itemList = this._storeData.ItemList;
					for (int i = 0; i < itemList.Length; i++)
					{
						string productId = itemList[i];
						// Each listed ID is registered as a consumable product.
						configurationBuilder.AddProduct(productId, ProductType.Consumable);
					}
					// Asynchronous: the result arrives later through OnInitialized or
					// OnInitializeFailed.
					UnityPurchasing.Initialize(this, configurationBuilder);
					return;
				}
				if (AppleBilling._currentInitDel != null)
				{
					AppleBilling._currentInitDel(0, string.Empty);
				}
			}

			public List<Item> GetItemList()
			{
				// Returns a new list, so callers can change it without touching the cache.
				List<Item> list = new List<Item>();
				foreach (Item current in this._itemList.Values)
				{
					list.Add(current);
				}
				return list;
			}

			public void Purchase(string itemID)
			{
				if (this.IsInitialize)
				{
					// An unknown or unpurchasable ID reports status 3 without contacting the
					// store.
					Product product = this._storeController.products.WithID(itemID);
					if (product != null && product.availableToPurchase)
					{
						// The result arrives later through ProcessPurchase or OnPurchaseFailed.
						this._storeController.InitiatePurchase(product);
						return;
					}
					if (AppleBilling._currentPurchaseDel != null)
					{
						Debug.LogError("[Purchase Failed]:Product is not Avaliable");
						AppleBilling._currentPurchaseDel(new Dictionary<string, object>
						{
							{
								"status",
								3
							},
							{
								"errorMessage",
								"Product is not Avaliable"
							}
						});
						return;
					}
				}
				else if (AppleBilling._currentPurchaseDel != null)
				{
					Debug.LogError("[Purchase Failed]:System is not Initialize");
					AppleBilling._currentPurchaseDel(new Dictionary<string, object>
					{
						{
							"status",
							3
						},
						{
							"errorMessage",
							"Not Initialize"
						}
					});
				}
			}

			/// <summary>
			/// Runs in Unity's frame loop and checks once per frame until the server callback sets
			/// _connectionState, so the purchase delegate is called from here rather than from the
			/// transceiver callback.
			/// </summary>
			private IEnumerator CallbackCoroutine()
			{
                while (!this._connectionState)
                {
                    yield return null;
                }
                if (this._verifyState)
                {
                    if (AppleBilling._currentPurchaseDel != null)
                    {
                        AppleBilling._currentPurchaseDel(new Dictionary<string, object>
						{
							{
								"status",
								0
							},
							{
								"errorMessage",
								string.Empty
							}
						});
                    }
                }
                else if (AppleBilling._currentPurchaseDel != null)
                {
                    Debug.LogError("[Purchase Failed]:Verify Failed");
                    // Status 5 covers both a failed connection and a server status that is not
                    // accepted, since both leave _verifyState false.
                    AppleBilling._currentPurchaseDel(new Dictionary<string, object>
					{
						{
							"status",
							5
						},
						{
							"errorMessage",
							"Verify Failed"
						}
					});
                }
			}

			private void Verify(PurchasedItem purchasedItem)
			{
				PurchaseReceipt purchaseReceipt = new PurchaseReceipt();
				Item item = new Item();
				// Price and currency come from the cached product metadata.
				this._itemList.TryGetValue(purchasedItem.ProductID, out item);
				purchaseReceipt.PlatformTransactionID = purchasedItem.OrderID;
				purchaseReceipt.PackageName = purchasedItem.PackageName;
				purchaseReceipt.PriceType = item.Currency;
				purchaseReceipt.ItemID = purchasedItem.ProductID;
				purchaseReceipt.ItemPrice = (int)item.PriceAmountMicros;
				purchaseReceipt.PurchaseTime = purchasedItem.PurchaseTime;
				purchaseReceipt.PurchaseToken = purchasedItem.PurchaseToken;
				SollaLia.POD.Utility.Transceiver transceiver = new SollaLia.POD.Utility.Transceiver();
				PurchasePacket purchasePacket = new PurchasePacket();
				purchasePacket.PlatformCode = "Game";
				purchasePacket.UserGuid = SollaLiaMember.MemberGuid;
				purchasePacket.GameCode = SollaLiaMember.ClientInfo.GameGuid;
				purchasePacket.ServerID = 0;
				purchasePacket.AccountID = SollaLiaMember.GameAccount;
				purchasePacket.CharID = SollaLiaMember.CharID;
				purchasePacket.CustomData = SollaLiaMember.CustomData;
				purchasePacket.Data = purchaseReceipt;
				purchasePacket.RequestTime = transceiver.GetUnixTimeStep();
				// The check code hashes the packet fields in the order they are serialized below,
				// with the hash key appended last.
				purchasePacket.CheckCode = transceiver.GetSHA1(new object[]
				{
					purchasePacket.PlatformCode,
					purchasePacket.UserGuid,
					purchasePacket.GameCode,
					purchasePacket.ServerID,
					purchasePacket.AccountID,
					purchasePacket.CharID,
					purchasePacket.CustomData,
					purchasePacket.Data,
					purchasePacket.RequestTime,
					SollaLiaMember.HashKey
				});
				// Inner Data object: strings are wrapped in quotes, while price and time are
				// written as bare numbers.
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append("{");
				stringBuilder.AppendFormat("\"{0}\":{1},", "PlatformTransactionID", "\"" + purchaseReceipt.PlatformTransactionID + "\"");
				stringBuilder.AppendFormat("\"{0}\":{1},", "PackageName", "\"" + purchaseReceipt.PackageName + "\"");
				stringBuilder.AppendFormat("\"{0}\":{1},", "PriceType", "\"" + purchaseReceipt.PriceType + "\"");
				stringBuilder.AppendFormat("\"{0}\":{1},", "ItemID", "\"" + purchaseReceipt.ItemID + "\"");
				stringBuilder.AppendFormat("\"{0}\":{1},", "ItemPrice", purchaseReceipt.ItemPrice);
				stringBuilder.AppendFormat("\"{0}\":{1},", "PurchaseTime", purchaseReceipt.PurchaseTime);
				stringBuilder.AppendFormat("\"{0}\":{1}", "PurchaseToken", "\"" + purchaseReceipt.PurchaseToken + "\"");
				stringBuilder.Append("}");
				// Outer packet: GUIDs, server ID and time are bare, and Data embeds the inner text
				// as a nested JSON object, not as a string.
				StringBuilder stringBuilder2 = new StringBuilder();
				stringBuilder2.Append("{");
				stringBuilder2.AppendFormat("\"{0}\":{1},", "PlatformCode", "\"" + purchasePacket.PlatformCode + "\"");
				stringBuilder2.AppendFormat("\"{0}\":{1},", "UserGuid", purchasePacket.UserGuid);
				stringBuilder2.AppendFormat("\"{0}\":{1},", "GameCode", purchasePacket.GameCode);
				stringBuilder2.AppendFormat("\"{0}\":{1},", "ServerID", purchasePacket.ServerID);
				stringBuilder2.AppendFormat("\"{0}\":{1},", "AccountID", "\"" + purchasePacket.AccountID + "\"");
				stringBuilder2.AppendFormat("\"{0}\":{1},", "CharID", "\"" + purchasePacket.CharID + "\"");
				stringBuilder2.AppendFormat("\"{0}\":{1},", "CustomData", "\"" + purchasePacket.CustomData + "\"");
				stringBuilder2.AppendFormat("\"{0}\":{1},", "Data", stringBuilder.ToString());
				stringBuilder2.AppendFormat("\"{0}\":{1},", "RequestTime", purchasePacket.RequestTime);
				stringBuilder2.AppendFormat("\"{0}\":{1}", "CheckCode", "\"" + purchasePacket.CheckCode + "\"");
				stringBuilder2.Append("}");
				// Reset before the coroutine starts, so it waits for this request's answer.
				this._connectionState = false;
				base.StartCoroutine(this.CallbackCoroutine());
				transceiver.ConnectAsync(this._verifyURL, stringBuilder2.ToString(), delegate(int status, string message)
				{
                    if (status == 0)
                    {
                        // The Status value is unboxed as long, so it has to arrive as a 64-bit
                        // integer; 0, -1 and -2 count as accepted.
                        IDictionary dictionary = new JsonReader().Deserialize(message) as IDictionary;
                        if ((long)dictionary["Status"] == 0L || (long)dictionary["Status"] == -1L || (long)dictionary["Status"] == -2L)
                        {
                            // Only an accepted answer confirms the pending purchase, found again
                            // by its store-specific ID; any other outcome leaves it pending.
                            this._storeController.ConfirmPendingPurchase(this._storeController.products.WithStoreSpecificID(purchasedItem.ProductID));
                            this._verifyState = true;
                        }
                        else
                        {
                            this._verifyState = false;
                        }
                    }
                    else
                    {
                        this._verifyState = false;
                    }
                    // Set last, so the coroutine reads the final _verifyState.
                    this._connectionState = true;
				});
			}

			/// <summary>
			/// Field names match the receipt JSON keys so FromJson can fill them; only Payload is
			/// read.
			/// </summary>
			private struct IAPReceipt
			{
				public string Store;

				public string TransactionID;

				public string Payload;
			}
		}

		/// <summary>
		/// Created on first use by GetInstance.
		/// </summary>
		private AppleBilling.AppleStore _instance;

		private static ThirdBillingInitDel _currentInitDel = null;

		private static ThirdBillingPurchaseDel _currentPurchaseDel;

		[RuntimeInitializeOnLoadMethod]
		private static void RegistMethod()
		{
			BillingPlugins.RegisterPlugin(BillingSociety.Apple, new AppleBilling());
		}

		bool SatelliteBilling.GetProperty(string propertyName, out object value, params object[] parameters)
		{
            if (propertyName != null)
            {
                if (propertyName == "ItemList")
                {
                    // Empty until OnInitialized has run.
                    value = this.GetInstance().GetItemList();
                    return true;
                }
            }
            value = null;
            return false;
		}

		void SatelliteBilling.Init(ThirdBillingInitDel callback, params string[] parameters)
		{
			AppleBilling._currentInitDel = callback;
			this.GetInstance().Initialize();
		}

		void SatelliteBilling.Purchase(ThirdBillingPurchaseDel callback, params string[] data)
		{
            // Exactly one argument, the product ID, is expected; anything else answers status 3
            // through the given callback without storing it.
            if (data.Length == 1)
            {
                AppleBilling._currentPurchaseDel = callback;
                this.GetInstance().Purchase(data[0]);
            }
            else
            {
                callback(new Dictionary<string, object>
				{
					{
						"status",
						3
					},
					{
						"errorMessage",
						"parameter failed"
					}
				});
            }
		}

		bool SatelliteBilling.SetProperty(string propertyName, object value, params object[] parameters)
		{
			return false;
		}

		private AppleBilling.AppleStore GetInstance()
		{
			// DontDestroyOnLoad keeps the store listener and any waiting coroutine alive across
			// scene changes.
			if (this._instance == null)
			{
				GameObject gameObject = new GameObject();
				gameObject.AddComponent<AppleBilling.AppleStore>();
				gameObject.name = "AppleStore";
				this._instance = gameObject.GetComponent<AppleBilling.AppleStore>();
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
			}
			return this._instance;
		}
	}
}
