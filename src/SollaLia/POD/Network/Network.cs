// The SollaLia.POD.Network namespace: PurchaseReceipt, SatelliteBillingAPI, NullBilling and
// YoeBilling import it, but none of them uses a type from it (their transport is
// SollaLia.POD.Utility.Transceiver), so it is declared empty.
namespace SollaLia.POD.Network
{
}
