using UnityEngine;
using KochavaUnity;

namespace SollaLia.POD.OSDK
{
	internal static class KochavaInterface
	{
		public static string _kochavaAppGuid_iOS = "YOUR_KOCHAVA_IOS_APP_GUID";
		public static string _kochavaAppGuid_Android = "YOUR_KOCHAVA_ANDROID_APP_GUID";
		public static string _kochavaAppGuid_Kindle = string.Empty;
		public static bool _requestAttribuionCallback = false;
		public static bool _addAdLimitTracking = false;
		public static int _logLevel = 0;

		static string _kochavaAppid = string.Empty;
		static KochavaEvent _kochavaEvent;

		class KochavaPackage
		{
			public string hours_played = string.Empty;
			public string achievement_name = string.Empty;
			public string sessions_played = string.Empty;
			public string item_name = string.Empty;
			public string item_quantity = string.Empty;
			public string items_in_basket = string.Empty;
			public string item_added_from = string.Empty;
			public string currency = string.Empty;
			public string duration = string.Empty;
			public string level_name = string.Empty;
			public string level_number = string.Empty;
			public string referral_from = string.Empty;
		}
		static KochavaPackage _package;

		static bool _isFailed = false;

		static string _eventName = string.Empty;

		public static void Initialize()
		{
#if UNITY_IOS
			_kochavaAppid = _kochavaAppGuid_iOS;
#elif UNITY_ANDROID
			_kochavaAppid = _kochavaAppGuid_Android;

			if (_kochavaAppGuid_Kindle.Length > 0 && Tracker.Android.isKindle()) {
				_kochavaAppid = _kochavaAppGuid_Kindle;
			}
#endif

			if (_requestAttribuionCallback) {

			}

			Tracker.Config.setAppGuid(_kochavaAppid);
			Tracker.Config.setLogLevel(_logLevel);
			Tracker.Config.setRetrieveAttribution(_requestAttribuionCallback);
			Tracker.Config.setAppLimitAdTracking(_addAdLimitTracking);

			Tracker.Initialize();
		}

		public static void PackAndSendEvent(EventCode eventCode, params string[] values)
		{
			_isFailed = false;

			PackEvent(eventCode, values);

			if (!_isFailed) {
				SendEvent(eventCode);
			}
		}

		static void PackEvent(EventCode eventCode, params string[] values)
		{
			switch (eventCode) {
			case EventCode.Reg:
				_kochavaEvent = new KochavaEvent(KochavaEventType.RegistrationComplete);
				_kochavaEvent.userId = OperationSupportInfo.GetGameAccount();
				_kochavaEvent.userName = string.Empty;
				_kochavaEvent.referralFrom = string.Empty;

				break;

			case EventCode.GameCreateChar:
				_kochavaEvent = new KochavaEvent(KochavaEventType.LevelComplete);
				_kochavaEvent.userId = OperationSupportInfo.GetGameAccount();
				_kochavaEvent.level = OperationSupportInfo.GetCharLevel().ToString();

				break;

			case EventCode.TutorialEnd:
				if (values.Length > 0) {
					_kochavaEvent = new KochavaEvent(KochavaEventType.TutorialComplete);
					_kochavaEvent.userId = OperationSupportInfo.GetGameAccount();

					float time = 0;

					if (float.TryParse(values[0], out time)) {
						_kochavaEvent.duration = time;
					}
					else {
						_kochavaEvent.duration = 0;
					}
				}
				else {
					_isFailed = true;
				}

				break;

			case EventCode.Achievement:
				if (values.Length > 0) {
					_eventName = "Achievement";

					_package = new KochavaPackage();
					_package.achievement_name = values[0];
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

		static void SendEvent(EventCode eventCode)
		{
			switch (eventCode) {
			case EventCode.Reg:
			case EventCode.GameCreateChar:
			case EventCode.TutorialEnd:
				Tracker.SendEvent(_kochavaEvent);

				break;

			case EventCode.Achievement:
				Tracker.SendEvent(_eventName, JsonUtility.ToJson(_package));

				break;

			default:

				break;
			}
		}
	}
}
