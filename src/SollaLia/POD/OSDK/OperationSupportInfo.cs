using UnityEngine;

namespace SollaLia.POD.OSDK
{
	internal static class OperationSupportInfo
	{
		static UserInfo _userInfo = new UserInfo();
		static AndroidDeviceInfo _androidDeviceInfo = new AndroidDeviceInfo();
		static IOSDeviceInfo _iOSDeviceInfo = new IOSDeviceInfo();

		static string _deviceInfoJson = string.Empty;

		public static void Initialize()
		{
#if UNITY_IOS
#elif UNITY_ANDROID
			_androidDeviceInfo.Initialize();
			_deviceInfoJson = JsonUtility.ToJson(_androidDeviceInfo);
#endif
		}

		static bool _userIsDirty = true;

		public static void SetMemberGuid(int memberGuid)
		{
			_userInfo.member_guid = memberGuid;
			_userIsDirty = true;
		}

		public static void SetMemberAccount(string memberAccount)
		{
			_userInfo.member_account = memberAccount;
			_userIsDirty = true;
		}

		public static void SetGame(int game)
		{
			_userInfo.game = game;
			_userIsDirty = true;
		}

		public static void SetGameAccount(string gameAccount)
		{
			_userInfo.game_account = gameAccount;
			_userIsDirty = true;
		}

		public static void SetCharLevel(int charLevel)
		{
			_userInfo.char_level = charLevel;
			_userIsDirty = true;
		}

		public static void SetDeviceId(string deviceId)
		{
			_userInfo.device_id = deviceId;
			_userIsDirty = true;
		}

		public static void SetCharId(string charId)
		{
			_userInfo.char_id = charId;
			_userIsDirty = true;
		}

		public static void SetGameServer(string server)
		{
			_userInfo.game_server = server;
			_userIsDirty = true;
		}

		public static void SetSuffix(string suffix)
		{
			_androidDeviceInfo.SetSuffix(suffix);
			_deviceInfoJson = JsonUtility.ToJson(_androidDeviceInfo);
		}

		public static string GetApiVersion()
		{
			return _userInfo.api_version;
		}

		public static string GetGameAccount()
		{
			return _userInfo.game_account;
		}

		public static string GetGameServer()
		{
			return _userInfo.game_server;
		}

		public static string GetCharId()
		{
			return _userInfo.char_id;
		}

		public static int GetCharLevel()
		{
			return _userInfo.char_level;
		}

		static string _userInfoJson = string.Empty;

		public static string GetUserInfo()
		{
			if (_userIsDirty) {
				_userInfoJson = JsonUtility.ToJson(_userInfo);
			}

			return _userInfoJson;
		}

		public static string GetDeviceInfo()
		{
			return _deviceInfoJson;
		}
	}
}
