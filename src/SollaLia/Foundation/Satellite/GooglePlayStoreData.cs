/*
 * Asset listing the product IDs GoogleBilling registers with Unity IAP.
 */
using UnityEngine;

namespace SollaLia.Foundation.Satellite
{
	public class GooglePlayStoreData : ScriptableObject
	{
		public string Key;
		public string[] ItemList;

		public GooglePlayStoreData ()
		{

		}
	}
}
