/*
 * Fields for one log request, turned into JSON by OperationSupportSender.
 */
namespace SollaLia.POD.OSDK
{
	internal class OSDKEventPackage
	{
		public string EventName = string.Empty;

		public string EventExtra = string.Empty;

		public string UserInfo = string.Empty;

		public string DeviceInfo = string.Empty;
	}
}
