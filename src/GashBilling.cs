/*
 * Opens a payment web page inside an embedded web view and reports the page's load outcome through
 * the billing plugin interface. A plugin instance registers itself at startup. Init stores the
 * init delegate and lazily creates a persistent GameObject holding a GashStore and a
 * WebViewBehavior, and Initialize then reports success at once. Purchase stores the purchase
 * delegate, attaches the listener and posts a signed JSON request to the billing URL. The listener
 * reports through the static delegates and clears the purchase delegate after one report, while
 * SetProperty shows or hides the web view and sizes it from a panel or from two corners.
 */
using SollaLia.Foundation.Satellite;
using SollaLia.POD.Member;
using SollaLia.POD.Utility;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class GashBilling : SatelliteBilling
{
	private class GashStore : MonoBehaviour
	{
		/// <summary>
		/// Assigned by GetInstance from the same GameObject; Purchase, the callback methods and
		/// SetProperty all go through it.
		/// </summary>
		public WebViewBehavior WebView;

		private GashBilling.WebSiteEventListener _listener = new GashBilling.WebSiteEventListener();

		private int _sandbox = 1;

		private string _billingUrl = string.Empty;

		public void Initialize(int sandbox)
		{
			// The billing URL is only set here, so Initialize has to run before Purchase posts
			// anything.
			this._billingUrl = SollaLiaMember.MemberUrl + "game/Payment/gash.php";
			this._sandbox = sandbox;
			// Reports success synchronously; nothing is loaded or contacted during initialization.
			if (GashBilling._currentInitDel != null)
			{
				GashBilling._currentInitDel(0, string.Empty);
			}
		}

		public void Purchase()
		{
			// Data is a nested JSON object, e.g. sandbox 1 gives {"SandBox":1,"PayType":1}; the
			// doubled braces are format-string escapes.
			string data = string.Format("{{\"SandBox\":{0},\"PayType\":{1}}}", this._sandbox, 1);
			long unixTimeStep = Utility.GetUnixTimeStep();
			// The check code hashes the same values the request carries, in the order of the JSON
			// fields below, with Data replaced by its two numbers and the hash key appended last.
			string cs = Utility.GetSHA1(new object[]
			{
				"Game",
				SollaLiaMember.MemberGuid,
				SollaLiaMember.ClientInfo.GameGuid,
				0,
				SollaLiaMember.GameAccount,
				SollaLiaMember.CharID,
				SollaLiaMember.CustomData,
				this._sandbox,
				1,
				unixTimeStep,
				SollaLiaMember.HashKey
			});
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("{");
			// String fields are wrapped in quotes, while the GUIDs, server ID, Data object and
			// request time are written bare.
			stringBuilder.AppendFormat("\"{0}\":\"{1}\",", "PlatformCode", "Game");
			stringBuilder.AppendFormat("\"{0}\":{1},", "UserGuid", SollaLiaMember.MemberGuid);
			stringBuilder.AppendFormat("\"{0}\":{1},", "GameCode", SollaLiaMember.ClientInfo.GameGuid);
			stringBuilder.AppendFormat("\"{0}\":{1},", "ServerID", 0);
			stringBuilder.AppendFormat("\"{0}\":\"{1}\",", "AccountID", SollaLiaMember.GameAccount);
			stringBuilder.AppendFormat("\"{0}\":\"{1}\",", "CharID", SollaLiaMember.CharID);
			stringBuilder.AppendFormat("\"{0}\":\"{1}\",", "CustomData", SollaLiaMember.CustomData);
			stringBuilder.AppendFormat("\"{0}\":{1},", "Data", data);
			stringBuilder.AppendFormat("\"{0}\":{1},", "RequestTime", unixTimeStep);
			stringBuilder.AppendFormat("\"{0}\":\"{1}\"", "CheckCode", cs);
			stringBuilder.Append("}");
			// The result arrives only through the listener's load events.
			this.WebView.PostURL(this._billingUrl, stringBuilder.ToString());
		}

		public void SetCallback()
		{
			this.WebView.setCallback(this._listener);
		}

		public void RemoveCallback()
		{
			this.WebView.setCallback(null);
		}
	}

	/// <summary>
	/// Turns web view load events into purchase results through GashBilling's static delegates.
	/// </summary>
	private class WebSiteEventListener : Kogarasi.WebView.IWebViewCallback
	{
		void Kogarasi.WebView.IWebViewCallback.onLoadStart(string url)
		{
		}

		/// <summary>
		/// Status 0 here means only that the payment page loaded. The delegate is cleared so one
		/// Purchase gives one report, and the listener is detached so later page loads reach no
		/// listener.
		/// </summary>
		void Kogarasi.WebView.IWebViewCallback.onLoadFinish(string url)
		{
			if (GashBilling._currentPurchaseDel != null)
			{
				GashBilling._currentPurchaseDel(new Dictionary<string, object>
				{
					{
						"status",
						0
					},
					{
						"errorMessage",
						"Load WebSite Success"
					}
				});
				GashBilling._currentPurchaseDel = null;
			}
			GashBilling.GetInstance().RemoveCallback();
		}

		void Kogarasi.WebView.IWebViewCallback.onLoadFail(string url)
		{
			// Reports status 7 and clears the delegate.
			if (GashBilling._currentPurchaseDel != null)
			{
				GashBilling._currentPurchaseDel(new Dictionary<string, object>
				{
					{
						"status",
						7
					},
					{
						"errorMessage",
						"Load WebSite Failed"
					}
				});
				GashBilling._currentPurchaseDel = null;
			}
		}
	}

	/// <summary>
	/// Static, so the listener and every GashBilling object share one store and one web view.
	/// </summary>
	private static GashBilling.GashStore _instance = null;

	private static ThirdBillingInitDel _currentInitDel;

	private static ThirdBillingPurchaseDel _currentPurchaseDel;

	/// <summary>
	/// Unity calls this once at load, so the plugin is registered without any scene reference.
	/// </summary>
	[RuntimeInitializeOnLoadMethod]
	private static void RegistMethod()
	{
		BillingPlugins.RegisterPlugin(BillingSociety.Gash, new GashBilling());
	}

	public bool GetProperty(string propertyName, out object value, params object[] parameters)
	{
		value = null;
		return false;
	}

	public void Init(ThirdBillingInitDel callback, params string[] parameters)
	{
		GashBilling._currentInitDel = callback;
		// SatelliteBillingAPI.Init passes no parameters: the store's default sandbox (1) then.
		GashBilling.GetInstance().Initialize(parameters.Length > 0 ? int.Parse(parameters[0]) : 1);
	}

	public void Purchase(ThirdBillingPurchaseDel callback, params string[] data)
	{
		GashBilling._currentPurchaseDel = callback;
		// The listener is attached before the post so the first load events reach it; the data
		// arguments are not used.
		GashBilling.GetInstance().SetCallback();
		GashBilling.GetInstance().Purchase();
	}

	public bool SetProperty(string propertyName, object value, params object[] parameters)
	{
        if (propertyName != null)
        {
            if (propertyName == "Visible")
            {
                // Throws if value is not a bool.
                GashBilling.GetInstance().WebView.SetVisibility((bool)value);
                return true;
            }
            if (propertyName == "ReferencePanel")
            {
                // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, and these
                // are treated as screen pixels with y flipped for the top margin. E.g. on a
                // 1080×1920 screen, top-left (100,1700) and bottom-right (980,200) give margins
                // 100, 220, 100, 200.
                Vector3[] corners = new Vector3[4];
                ((RectTransform)value).GetWorldCorners(corners);
                GashBilling.GetInstance().WebView.SetMargins((int)corners[1].x, (int)(Screen.height - corners[1].y), (int)(Screen.width - corners[3].x), (int)corners[3].y);
                return true;
            }
            if (propertyName == "Corners")
            {
                // Value is the top-left and the single extra parameter the bottom-right, both with
                // y measured from the top; e.g. (50,80) and (1030,1800) on 1080×1920 give 50, 80,
                // 50, 120.
                if (parameters.Length == 1)
                {
                    Vector3 topLeft = (Vector3)value;
                    Vector3 bottomRight = (Vector3)parameters[0];
                    GashBilling.GetInstance().WebView.SetMargins((int)topLeft.x, (int)topLeft.y, (int)(Screen.width - bottomRight.x), (int)(Screen.height - bottomRight.y));
                    return true;
                }
                return false;
            }
        }
        return false;
	}

	private static GashBilling.GashStore GetInstance()
	{
		if (GashBilling._instance == null)
		{
			// DontDestroyOnLoad keeps the store and web view, and so a page still loading, across
			// scene changes.
			GameObject gameObject = new GameObject();
			gameObject.name = "GashStore";
			gameObject.AddComponent<GashBilling.GashStore>();
			gameObject.AddComponent<WebViewBehavior>();
			GashBilling._instance = gameObject.GetComponent<GashBilling.GashStore>();
			GashBilling._instance.WebView = gameObject.GetComponent<WebViewBehavior>();
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
		return GashBilling._instance;
	}
}
