/*
 * Exposes iOS identifiers as lazily checked static properties in the same shape as the Android
 * handler. Each backing field starts as an empty string, and each property returns it as stored.
 * DeviceId is the only value derived here, and it is built from Idfv.
 */
using System;

namespace SollaLia.POD.Utility {
	public static class IOSDeviceInfoHandler
	{
		private static string _appVersionCode = string.Empty;
		private static string _deviceModel = string.Empty;
		private static string _deviceVersion = string.Empty;
		private static string _idfv = string.Empty;
		private static string _idfa = string.Empty;
		private static string _gameCenterId = string.Empty;
		private static string _deviceId = string.Empty;

		public static string AppVersionCode {
			get {
				if (_appVersionCode.Equals (string.Empty)) {
				}

				return _appVersionCode;
			}
		}

		public static string DeviceModel {
			get {
				if (_deviceModel.Equals (string.Empty)) {
				}

				return _deviceModel;
			}
		}

		public static string DeviceVersion {
			get {
				if (_deviceVersion.Equals (string.Empty)) {
				}

				return _deviceVersion;
			}
		}

		public static string Idfv {
			get {
				if (_idfv.Equals (string.Empty)) {
				}

				return _idfv;
			}
		}

		public static string Idfa {
			get {
				if (_idfa.Equals (string.Empty)) {
				}

				return _idfa;
			}
		}

		public static string GameCenterId {
			get {
				if (_gameCenterId.Equals (string.Empty)) {
				}

				return _gameCenterId;
			}
		}

		public static string DeviceId {
			get {
				if (_deviceId.Equals (string.Empty)) {										
					// MD5 of Idfv as lowercase hex via Utility.GetMD5. The 32-character result is
					// never empty, so it is computed on the first read and then cached.
					_deviceId = Utility.GetMD5(Idfv);
				}
				
				return _deviceId;
			}
		}

	}
}
