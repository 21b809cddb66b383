/*
 * Lists the product IDs the Apple store registers as consumables.
 */
using UnityEngine;

namespace SollaLia.Foundation.Satellite
{
	public class AppleStoreData : ScriptableObject
	{
		public string[] ItemList;
	}
}
