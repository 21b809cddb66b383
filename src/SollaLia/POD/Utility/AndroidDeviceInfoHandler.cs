/*
 * Reads Android device and app identifiers through Unity's Java bridge and caches each one in a
 * static field. Every public property checks whether its field is still empty and, if so, calls
 * the matching private Get method, which writes the field; the property then returns whatever is
 * there. Lookups that need an Android context first fetch the Unity player activity and keep it in
 * a shared static field, while the Build values are read directly from the android.os.Build
 * classes. DeviceId combines two of the cached values into a hash.
 */
using System.Security.Cryptography;

namespace SollaLia.POD.Utility {
	public static class AndroidDeviceInfoHandler
	{
		/// <summary>
		/// Shared by every lookup that needs a context and filled on first use by
		/// GetCurrentActivity. While it stays null, those lookups leave their fields empty.
		/// </summary>
		private static UnityEngine.AndroidJavaObject _currentActivity = null;

		/// <summary>
		/// An empty string marks a value as not yet fetched, so a lookup that legitimately yields
		/// an empty result is repeated on every property read.
		/// </summary>
		private static string _bundleIdentifier = string.Empty;
		private static string _appVersionCode = string.Empty;
		private static string _googleAccount = string.Empty;
		private static string _deviceModel = string.Empty;
		private static string _deviceVersion = string.Empty;
		private static string _buildId = string.Empty;
		private static string _buildSerial = string.Empty;
		private static string _board = string.Empty;
		private static string _device = string.Empty;
		private static string _sdkVersion = string.Empty;
		private static string _incremental = string.Empty;
		private static string _imei = string.Empty;
		private static string _imsi = string.Empty;
		private static string _androidId = string.Empty;
		private static string _macAddress = string.Empty;
		private static string _deviceId = string.Empty;

		public static string BundleIdentifier {
			get {
				if (_bundleIdentifier.Equals (string.Empty)) {
					GetBundleIdentifier ();
				}

				return _bundleIdentifier;
			}
		}

		public static string AppVersionCode {
			get {
				if (_appVersionCode.Equals (string.Empty)) {
					GetAppVersionCode ();
				}

				return _appVersionCode;
			}
		}

		public static string GoogleAccount {
			get {
				if (_googleAccount.Equals (string.Empty)) {
					GetGoogleAccount ();
				}

				return _googleAccount;
			}
		}

		public static string DeviceModel {
			get {
				if (_deviceModel.Equals (string.Empty)) {
					GetDeviceModel ();
				}

				return _deviceModel;
			}
		}

		public static string DeviceVersion {
			get {
				if (_deviceVersion.Equals (string.Empty)) {
					GetDeviceVersion ();
				}

				return _deviceVersion;
			}
		}

		public static string BuildId {
			get {
				if (_buildId.Equals (string.Empty)) {
					GetBuildId ();
				}

				return _buildId;
			}
		}

		public static string BuildSerial {
			get {
				if (_buildSerial.Equals (string.Empty)) {
					GetBuildSerial ();
				}

				return _buildSerial;
			}
		}

		public static string Board {
			get {
				if (_board.Equals (string.Empty)) {
					GetBoard ();
				}

				return _board;
			}
		}

		public static string Device {
			get {
				if (_device.Equals (string.Empty)) {
					GetDevice ();
				}
				
				return _device;
			}
		}

		public static string SdkVersion {
			get {
				if (_sdkVersion.Equals (string.Empty)) {
					GetSdkVersion ();
				}
				
				return _sdkVersion;
			}
		}

		public static string Incremental {
			get {
				if (_incremental.Equals (string.Empty)) {
					GetIncremental ();
				}
				
				return _incremental;
			}
		}

		public static string Imei {
			get {
				if (_imei.Equals (string.Empty)) {
					GetImei ();
				}

				return _imei;
			}
		}

		public static string Imsi {
			get {
				if (_imsi.Equals (string.Empty)) {
					GetImsi ();
				}

				return _imsi;
			}
		}

		public static string AndroidId {
			get {
				if (_androidId.Equals (string.Empty)) {
					GetAndroidId ();					
				}

				return _androidId;
			}
		}

		public static string MacAddress {
			get {
				if (_macAddress.Equals (string.Empty)) {
					GetMacAddress ();					
				}

				return _macAddress;
			}
		}

		public static string DeviceId {
			get {
				if (_deviceId.Equals (string.Empty)) {										
					// MD5 of the serial followed by the Android ID, as lowercase hex from
					// Utility.GetMD5. Reading BuildSerial and AndroidId here triggers their own
					// lookups if needed. The 32-character result is never empty, so it is computed
					// once, and later changes to either input do not alter it.
					_deviceId = Utility.GetMD5 (BuildSerial + AndroidId);
				}
				
				return _deviceId;
			}
		}

		private static void GetCurrentActivity() {
			// The using block disposes the Java class handle, but the activity object it returns
			// is kept in the static field for reuse.
			using (UnityEngine.AndroidJavaClass playerClass = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				_currentActivity = playerClass.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
			}
		}

		private static void GetBundleIdentifier() {
			// Comes from Unity rather than the Java bridge, so it needs no activity.
			_bundleIdentifier = UnityEngine.Application.bundleIdentifier;
		}

		private static void GetAppVersionCode() {
			// Fetches the activity lazily. If it is still null afterwards, the field keeps its
			// empty value and the next read tries again.
			if (_currentActivity == null) {
				GetCurrentActivity();
			}
			
			if (_currentActivity != null) {
				// Calls PackageManager.getPackageInfo for this app's own package with flags 0 and
				// turns the integer versionCode into a decimal string, so 42 becomes "42". Reading
				// BundleIdentifier may itself trigger that lookup.
				_appVersionCode = _currentActivity.Call<UnityEngine.AndroidJavaObject>("getPackageManager").Call<UnityEngine.AndroidJavaObject>("getPackageInfo", BundleIdentifier, 0).Get<System.Int32>("versionCode").ToString();
			}
		}

		private static void GetGoogleAccount() {
			if (_currentActivity == null) {
				GetCurrentActivity();
			}
			
			if (_currentActivity != null) {
				// Reset first so that, when no account is found, the field ends up empty and the
				// next read queries again.
				_googleAccount = string.Empty;
				
				UnityEngine.AndroidJavaObject account = _currentActivity.Call<UnityEngine.AndroidJavaObject>("getSystemService", "account");
				// Asks the account manager for accounts of the Google type. Only the first entry's
				// name is kept.
				UnityEngine.AndroidJavaObject[] emailList = account.Call<UnityEngine.AndroidJavaObject[]>("getAccountsByType", "com.google");
				
				if (emailList.Length > 0) {
					_googleAccount = emailList[0].Get<string>("name");
				}
			}
		}

		private static void GetDeviceModel() {
			// Build fields are static, so no activity is needed. Each call creates a fresh class
			// handle.
			UnityEngine.AndroidJavaClass clazz = new UnityEngine.AndroidJavaClass("android.os.Build");
			_deviceModel = clazz.GetStatic<System.String>("MODEL");
		}

		private static void GetDeviceVersion() {
			// RELEASE is the user-visible OS version string in Build.VERSION.
			UnityEngine.AndroidJavaClass clazz = new UnityEngine.AndroidJavaClass("android.os.Build$VERSION");
			_deviceVersion = clazz.GetStatic<System.String>("RELEASE");
		}

		private static void GetBuildId() {
			UnityEngine.AndroidJavaClass clazz = new UnityEngine.AndroidJavaClass("android.os.Build");
			_buildId = clazz.GetStatic<System.String>("ID");
		}

		private static void GetBuildSerial() {
			UnityEngine.AndroidJavaClass clazz = new UnityEngine.AndroidJavaClass("android.os.Build");
			_buildSerial = clazz.GetStatic<System.String>("SERIAL");
		}

		private static void GetBoard() {
			UnityEngine.AndroidJavaClass clazz = new UnityEngine.AndroidJavaClass("android.os.Build");
			_board = clazz.GetStatic<System.String>("BOARD");
		}

		private static void GetDevice() {
			UnityEngine.AndroidJavaClass clazz = new UnityEngine.AndroidJavaClass("android.os.Build");
			_device = clazz.GetStatic<System.String>("DEVICE");
		}

		private static void GetSdkVersion() {
			UnityEngine.AndroidJavaClass clazz = new UnityEngine.AndroidJavaClass("android.os.Build$VERSION");
			// SDK is read as a string field of Build.VERSION.
			_sdkVersion = clazz.GetStatic<System.String>("SDK");
		}

		private static void GetIncremental() {
			UnityEngine.AndroidJavaClass clazz = new UnityEngine.AndroidJavaClass("android.os.Build$VERSION");
			_incremental = clazz.GetStatic<System.String>("INCREMENTAL");
		}

		private static void GetImei() {
			if (_currentActivity == null) {
				GetCurrentActivity();
			}
			
			if (_currentActivity != null) {			
				UnityEngine.AndroidJavaObject telephonyManager = _currentActivity.Call<UnityEngine.AndroidJavaObject>("getSystemService", "phone");
				
				// The permission is checked through a Java helper class. The code treats a return
				// of 0 as granted; any other value leaves the field as it was.
				UnityEngine.AndroidJavaClass javaClass = new UnityEngine.AndroidJavaClass("com.talrenias.permissionhandler.Permission");
				int permissionState = javaClass.CallStatic<System.Int32>("CheckPermission", _currentActivity, "android.permission.READ_PHONE_STATE");
				if (permissionState == 0) {
					_imei = telephonyManager.Call<System.String>("getDeviceId");
				}
				
				// getDeviceId may return null. Mapping null back to empty keeps the Equals check
				// in the property from throwing on the next read.
				if (_imei == null) {
					_imei = string.Empty;
				}
			}
		}

		private static void GetImsi() {
			if (_currentActivity == null) {
				GetCurrentActivity();
			}
			
			if (_currentActivity != null) {
				UnityEngine.AndroidJavaObject telephonyManager = _currentActivity.Call<UnityEngine.AndroidJavaObject>("getSystemService", "phone");
				
				UnityEngine.AndroidJavaClass javaClass = new UnityEngine.AndroidJavaClass("com.talrenias.permissionhandler.Permission");
				int permissionState = javaClass.CallStatic<System.Int32>("CheckPermission", _currentActivity, "android.permission.READ_PHONE_STATE");
				if (permissionState == 0) {
					_imsi = telephonyManager.Call<System.String>("getSubscriberId");
				}
				
				// As with the IMEI, null becomes empty so that the property's next Equals call
				// still works.
				if (_imsi == null) {
					_imsi = string.Empty;
				}
			}
		}

		private static void GetAndroidId() {
			if (_currentActivity == null) {
				GetCurrentActivity();
			}
			
			if (_currentActivity != null) {
				UnityEngine.AndroidJavaClass androidSecure = new UnityEngine.AndroidJavaClass("android.provider.Settings$Secure");
				// Reads the android_id secure setting through the activity's content resolver.
				_androidId = androidSecure.CallStatic<System.String>("getString", _currentActivity.Call<UnityEngine.AndroidJavaObject>("getContentResolver"), "android_id");
			}
		}
		
		private static void GetMacAddress() {
			if (_currentActivity == null) {
				GetCurrentActivity();
			}
			
			if (_currentActivity != null) {
				// The Wi-Fi service comes from the application context rather than the activity.
				// The address is read from the current connection info.
				UnityEngine.AndroidJavaObject context = _currentActivity.Call<UnityEngine.AndroidJavaObject>("getApplicationContext");
				UnityEngine.AndroidJavaObject wifiManager = context.Call<UnityEngine.AndroidJavaObject>("getSystemService", "wifi");
				UnityEngine.AndroidJavaObject wifiInfo = wifiManager.Call<UnityEngine.AndroidJavaObject>("getConnectionInfo");
				_macAddress = wifiInfo.Call<System.String>("getMacAddress");
			}
		}
	}
}
