/*
 * Maps each BillingSociety to one billing plugin. Plugins register themselves at startup, and
 * callers fetch them by society; a NullBilling is returned when none is registered.
 */
using System.Collections.Generic;

namespace SollaLia.Foundation.Satellite
{
	public static class BillingPlugins
	{

		static Dictionary<int, SatelliteBilling> _plugins = new Dictionary<int, SatelliteBilling>();


		public static SatelliteBilling GetInstance(BillingSociety societyNumber)
		{
			SatelliteBilling billing;
			if (_plugins.TryGetValue((int)societyNumber, out billing) == true)
			{
				return billing;
			}
			return new NullBilling();
		}

		public static void RegisterPlugin(BillingSociety societyNumber, SatelliteBilling plugin)
		{

			// The first registration wins, so a second plugin for the same society is ignored.
			if (_plugins.ContainsKey((int)societyNumber) == false)
			{
				_plugins.Add((int)societyNumber, plugin);
			}
		}


	}
}
