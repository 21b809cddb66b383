/*
 * Serializable record of a purchase for the payment server.
 */
using System;
using SollaLia.POD.Utility;
using SollaLia.POD.Network;


namespace SollaLia.Foundation.Satellite
{
	[Serializable]
	public struct PurchaseReceipt
	{
		public string PlatformTransactionID;
		public string PackageName;
		public string PriceType;
		public string ItemID;
		public int ItemPrice;
		public long PurchaseTime;
		public string PurchaseToken;

		public override string ToString()
		{
			// Concatenates every field with no separators, writing PurchaseToken before
			// PurchaseTime.
			return PlatformTransactionID.ToString() + PackageName.ToString() + PriceType.ToString() + ItemID.ToString() + ItemPrice.ToString() + PurchaseToken.ToString() + PurchaseTime.ToString();
		}
	}
}
