/*
 * Static entry point for billing. Each call looks up the society's plugin in BillingPlugins and
 * forwards to it, adapting the plugin's callback to a single status-and-message delegate. Settings
 * are loaded once, from a Resources asset, when the class is first used.
 */
using System.Collections.Generic;
using UnityEngine;
using SollaLia.POD.Utility;
using SollaLia.POD.Network;
using SollaLia.POD.Member;

namespace SollaLia.Foundation.Satellite
{
	public static class SatelliteBillingAPI
	{
		public readonly static string PlatformCode;
		public readonly static int GameCode;
		public readonly static string MagSatelliteURL;
		public readonly static string MagSatellitehashKey;
		public static int ServerID;
		public static string AccountID;
		public static string CustomData;

		public delegate void BillingResultDel(int status, string errorMessage);

		/// <summary>
		/// If Resources/Satellite/SatelliteSettingData is absent, the empty strings, GameCode 0 and
		/// ServerID -1 remain.
		/// </summary>
		static SatelliteBillingAPI()
		{
			PlatformCode = string.Empty;
			GameCode = 0;
			MagSatelliteURL = string.Empty;
			MagSatellitehashKey = string.Empty;
			ServerID = -1;
			AccountID = string.Empty;
			CustomData = string.Empty;

			SatelliteData satelliteData = Resources.Load("Satellite/SatelliteSettingData") as SatelliteData;
			if (satelliteData != null)
			{
				PlatformCode = satelliteData.Platform;
				GameCode = satelliteData.GameID;
				MagSatelliteURL = satelliteData.SatelliteURL;
				MagSatellitehashKey = satelliteData.SatelliteHashKey;
			}
		}

		public static void Init(BillingSociety societyNumber, BillingResultDel callback)
		{
			// The plugin is looked up on every call, so a plugin registered later is used from
			// then on.
			BillingPlugins.GetInstance(societyNumber).Init(delegate(int status, string errorMessage)
				{
					callback(status, errorMessage);
				}
			);
		}

		public static void Purchase(BillingSociety societyNumber, BillingResultDel callback, params string[] parameters)
		{
			BillingPlugins.GetInstance(societyNumber).Purchase(delegate(Dictionary<string, object> data)
				{
					// Unpacks the plugin's result dictionary, whose status and errorMessage
					// entries must be an int and a string.
					callback((int)data["status"], (string)data["errorMessage"]);
				},
			parameters);
		}


		/// <summary>
		/// Returns the plugin's bool boxed as an object, and the property itself comes back through
		/// value.
		/// </summary>
		public static object GetProperty(BillingSociety societyNumber, string propertyName, out object value, params object[] parameter)
		{

			return BillingPlugins.GetInstance(societyNumber).GetProperty(propertyName, out value, parameter);
		}

		public static bool SetProperty(BillingSociety societyNumber, string propertyName, object value, params object[] parameters)
		{

			return BillingPlugins.GetInstance(societyNumber).SetProperty(propertyName, value, parameters);
		}

	}
}
