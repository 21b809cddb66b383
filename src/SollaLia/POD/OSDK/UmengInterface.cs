/*
 * Reports events to Umeng on Android. Initialize asks a Java permission plugin about
 * READ_PHONE_STATE and starts Umeng only when that check returns 0. Until then every event is
 * silently dropped. For each event, PackEvent parses the values into shared static fields and sets
 * _isFailed on missing or unparsable input. SendEvent then reads those fields to make the matching
 * Umeng call. Each call's pack and send must therefore run back to back on the same fields.
 */
using System.Collections.Generic;

using UnityEngine;

namespace SollaLia.POD.OSDK
{
	internal static class UmengInterface
	{
		public static string _appKey = "YOUR_UMENG_APP_KEY";

		static Dictionary<string, int> qq;

		static bool _isFailed = false;

		/// <summary>
		/// Scratch values written by PackEvent and read by SendEvent within a single call. They are
		/// not cleared between events.
		/// </summary>
		static string _stringParam = string.Empty;
		static int _intParam = 0;
		static double _doubleParam = 0;

		static bool _isInit = false;

		public static void Initialize()
		{
			using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

				AndroidJavaClass permission = new AndroidJavaClass("com.talrenias.permissionhandler.Permission");
				// Only a result of 0 starts Umeng and sets _isInit. Any other value leaves this
				// sender inactive for the whole session.
				var status = permission.CallStatic<int>("CheckPermission", currentActivity, "android.permission.READ_PHONE_STATE");

				if (status == 0) {
					Umeng.Analytics.StartWithAppKeyAndChannelId(_appKey, "GooglePlay");
					_isInit = true;
				}
			}
			// Runs whether or not Umeng was started.
			Umeng.Analytics.SetLogEnabled(false);
		}

		public static void PackAndSendEvent(EventCode eventCode, params string[] values)
		{
			if (_isInit) {
				_isFailed = false;

				PackEvent(eventCode, values);

				if (!_isFailed) {
					SendEvent(eventCode);
				}
			}
		}

		static void PackEvent(EventCode eventCode, params string[] values)
		{
			switch (eventCode) {
			// Needs no values. SendEvent sets the user level to 1.
			case EventCode.GameCreateChar:
				break;

			case EventCode.LevelUp://主角升級 參數:等級 int
				if (values.Length > 0) {
					// The level must be an integer string. For example, "5" passes, while "5.0"
					// sets _isFailed.
					if (!int.TryParse(values[0], out _intParam)) {
						_isFailed = true;
					}
				}
				else {
					_isFailed = true;
				}

				break;

			case EventCode.QuestStart:
			case EventCode.QuestEnd:
				if (values.Length > 0) {
					_stringParam = values[0];
				}
				else {
					_isFailed = true;
				}

				break;

			case EventCode.GamePlayStart:
			case EventCode.GamePlayEnd:
				if (values.Length > 1) {
					// Joins the first two values with '_'. For example, "a" and "b" become "a_b",
					// which is then used as the level name.
					_stringParam = values[0] + '_' + values[1];
				}
				else {
					_isFailed = true;
				}

				break;

			case EventCode.ReCharge:
				if (values.Length > 2) {
					_stringParam = values[0];

					// For ReCharge the second value is the double amount and the third is the int.
					// Both parses run, and either failure stops the send. The double is parsed
					// with the current culture.
					if (!double.TryParse(values[1], out _doubleParam)) {
						_isFailed = true;
					}

					if (!int.TryParse(values[2], out _intParam)) {
						_isFailed = true;
					}
				}
				else {
					_isFailed = true;
				}

				break;

			case EventCode.ShopItem:
				if (values.Length > 2) {
					_stringParam = values[0];

					// For ShopItem the order is the reverse of ReCharge: the second value is the
					// int and the third is the double.
					if (!int.TryParse(values[1], out _intParam)) {
						_isFailed = true;
					}

					if (!double.TryParse(values[2], out _doubleParam)) {
						_isFailed = true;
					}
				}
				else {
					_isFailed = true;
				}

				break;

			// These codes pass packing, but SendEvent makes no Umeng call for them.
			case EventCode.ShopItem1:
			case EventCode.ShopItem2:
			case EventCode.ShopItem3:
			case EventCode.ShopItem4:
				break;

			default:
				_isFailed = true;

				break;
			}
		}

		static void SendEvent(EventCode eventCode)
		{
			switch (eventCode) {
			case EventCode.GameCreateChar://角色創建完成
				Umeng.GA.SetUserLevel(1);

				break;

			case EventCode.LevelUp://主角升級 參數:等級 int
				Umeng.GA.SetUserLevel(_intParam);

				break;

			case EventCode.QuestStart:
				Umeng.GA.StartLevel(_stringParam);

				break;

			case EventCode.QuestEnd:
				Umeng.GA.FinishLevel(_stringParam);

				break;

			case EventCode.GamePlayStart:
				Umeng.GA.StartLevel(_stringParam);

				break;

			case EventCode.GamePlayEnd:
				Umeng.GA.FinishLevel(_stringParam);

				break;

			case EventCode.ReCharge:
				// Only "Google" and "Apple" map to a pay source. For example, "Google","4.99","1"
				// calls Pay(4.99, Source9, 1), and any other first value sends nothing even though
				// packing succeeded.
				switch (_stringParam) {
				case "Google":
					Umeng.GA.Pay(_doubleParam, Umeng.GA.PaySource.Source9, _intParam);

					break;

				case "Apple":
					Umeng.GA.Pay(_doubleParam, Umeng.GA.PaySource.Source10, _intParam);

					break;
				}

				break;

			case EventCode.ShopItem:
				// Sends the item name from the first value with the count and price parsed in
				// PackEvent.
				Umeng.GA.Buy(_stringParam, _intParam, _doubleParam);

				break;

			case EventCode.ShopItem1:
				break;

			case EventCode.ShopItem2:
				break;

			case EventCode.ShopItem3:
				break;

			case EventCode.ShopItem4:
				break;

			default:

				break;
			}
		}
	}
}
