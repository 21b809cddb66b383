/*
 * Fallback billing plugin that BillingPlugins returns when a society has no registered plugin.
 * Init reports NotSupported, Purchase calls back with null, and no property can be read or set.
 */
using SollaLia.POD.Utility;
using SollaLia.POD.Network;
using SollaLia.POD.Member;

namespace SollaLia.Foundation.Satellite
{
	public class NullBilling : SatelliteBilling
	{
		bool SatelliteBilling.GetProperty(string propertyName, out object value, params object[] parameters)
		{
			value = null;
			return false;
		}

		void SatelliteBilling.Init(ThirdBillingInitDel callback, params string[] parameters)
		{
			callback((int)BillingStatus.NotSupported, "Third Party not support");
		}

		void SatelliteBilling.Purchase(ThirdBillingPurchaseDel callback, params string[] data)
		{
			// The purchase result is a null dictionary rather than a status entry.
			callback(null);
		}

		bool SatelliteBilling.SetProperty(string propertyName, object value, params object[] parameters)
		{
			return false;
		}
	}
}
