/*
 * Builds one log request per event in a single shared OSDKEventPackage and posts it as JSON.
 * PackEvent names the event from its code and values and may fill EventExtra. It sets _isFailed
 * when too few values are given or the code is not handled, and in that case nothing is sent. The
 * target is MemberUrl + "log/" + api_version + "/log.php", which is MemberUrl + "log/V1/log.php"
 * with the default api_version.
 */
using System.Text;

using UnityEngine;

using SollaLia.POD.Utility;

namespace SollaLia.POD.OSDK
{
	internal static class OperationSupportSender
	{
		public static string _url = "log/";
		public static string _apiFileName = "/log.php";

		/// <summary>
		/// The package is one shared instance: each event clears EventExtra and overwrites the
		/// other fields.
		/// </summary>
		static bool _isFailed = false;
		static OSDKEventPackage _package = new OSDKEventPackage();

		#region Interface
		public static void PackAndSendEvent(EventCode eventCode, params string[] values)
		{
			// Resetting EventExtra here stops a previous event's extra data from riding along with
			// an event that sets none.
			_isFailed = false;
			_package.EventExtra = string.Empty;

			PackEvent(eventCode, values);

			if (!_isFailed) {
				// User and device JSON are read only after packing succeeds, so a rejected event
				// costs no serialization.
				_package.UserInfo = OperationSupportInfo.GetUserInfo();
				_package.DeviceInfo = OperationSupportInfo.GetDeviceInfo();

				OSDKSendEvent();
			}
		}
		#endregion

		#region OperationSupportSender - SendEvent
		static void PackEvent(EventCode eventCode, params string[] values)
		{
			switch (eventCode) {
			case EventCode.GameCreateChar://無參數
			case EventCode.Heart:
				_package.EventName = eventCode.ToString();

				break;

			case EventCode.TutorialStart:
			case EventCode.TutorialEnd:
			case EventCode.LevelUp:
			case EventCode.Achievement:
				if (values.Length > 0) {
					// For example, LevelUp with "5" becomes "LevelUp_5". Any values after the
					// first are ignored.
					_package.EventName = eventCode.ToString() + '_' + values[0];
				}
				else {
					_isFailed = true;
				}

				break;

			case EventCode.QuestStart:
			case EventCode.QuestEnd:
				if (values.Length > 0) {
					_package.EventName = eventCode.ToString() + '_' + values[0];

					if (values.Length > 1) {
						// EventExtra is only assigned when given; otherwise it stays empty.
						_package.EventExtra = values[1];
					}
				}
				else {
					_isFailed = true;
				}

				break;

			case EventCode.GamePlayStart:
			case EventCode.GamePlayEnd:
				if (values.Length > 1) {
					// For example, GamePlayStart with "a" and "b" becomes "GamePlayStart_a_b". A
					// third value, if given, becomes EventExtra.
					_package.EventName = eventCode.ToString() + '_' + values[0] + '_' + values[1];

					if (values.Length > 2) {
						_package.EventExtra = values[2];
					}
				}
				else {
					_isFailed = true;
				}

				break;

			case EventCode.ReCharge:
				if (values.Length > 2) {
					// At least three values are required, and the whole array, including the first
					// value, goes into EventExtra. For example, "Google","4.99","1" gives the name
					// "ReCharge_Google" and the extra ["Google","4.99","1"].
					_package.EventName = eventCode.ToString() + '_' + values[0];
					_package.EventExtra = StringArrayToJson(values);
				}
				else {
					_isFailed = true;
				}

				break;

			case EventCode.ShopItem:
			case EventCode.ShopItem1:
			case EventCode.ShopItem2:
			case EventCode.ShopItem3:
			case EventCode.ShopItem4:
				if (values.Length > 0) {
					_package.EventName = eventCode.ToString() + '_' + values[0];

					// With one or two values only the name is set and EventExtra stays empty.
					if (values.Length > 2) {
						_package.EventExtra = StringArrayToJson(values);
					}
				}
				else {
					_isFailed = true;
				}

				break;

			default:
				_isFailed = true;

				break;
			}
		}

		static void OSDKSendEvent()
		{
			var transceiver = new Transceiver();
			var json = JsonUtility.ToJson(_package);
            transceiver.ConnectAsync(Member.SollaLiaMember.MemberUrl + _url + OperationSupportInfo.GetApiVersion() + _apiFileName, json, null);
		}
		#endregion

		/// <summary>
		/// Wraps each value in double quotes, separates them with commas and adds brackets. For
		/// example, "a","b" gives ["a","b"], and an empty array gives [].
		/// </summary>
		static string StringArrayToJson(string[] values)
		{
			var builder = new StringBuilder();
			builder.Append('[');

			for (int i = 0; i < values.Length; ++i) {
				builder.Append('"');
				builder.Append(values[i]);
				builder.Append('"');

				if (i != values.Length - 1) {
					builder.Append(',');
				}
			}

			builder.Append(']');

			return builder.ToString();
		}
	}
}
