/*
 * Signs a mobile device in to a remote login service, either as a guest or through a third-party
 * plugin, and manages which third-party accounts are bound to it. On first use the static
 * constructor builds a device ID by hashing Android identifiers, then reads the service URL,
 * platform and game codes, and hash key from a settings asset in Resources. Each request builds a
 * JSON body by string concatenation, signs its fields with SHA1 through Transceiver, and posts it
 * to an endpoint under the configured URL. Login, NewLogin and ChangeLogin run asynchronously:
 * they put the caller's callback in one shared slot, and a coroutine on a hidden GameObject waits
 * until ConnectSatelliteCallback has stored the reply, then reports it. Binding and unbinding post
 * synchronously and update a per-society cache that SearchBindingInformation reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;

namespace SollaLia.Foundation.Satellite
{
    public static class SatelliteLoginAPI
    {
        /// <summary>
        /// EnterGameAsync sends these numbers as the LoginType field and signs them, so changing a
        /// value changes the request that is sent.
        /// </summary>
        private enum LoginMethod {
            Login = 1,
            NewLogin = 2
        }

        /// <summary>
        /// Holds the last login result, filled by ParseLoginReceiveData or ConnectSatelliteCallback
        /// and read by CallbackCoroutine. deviceID, accountUID and token are passed on only when
        /// status equals Status.Successed.
        /// </summary>
        public struct AccountInfo
        {
            public Int32 status;
            public String errorMessage;
            public String deviceID;
            public String accountUID;
            public String token;
        }

        /// <summary>
        /// binding is true when the account is linked to that society; title and channel come from
        /// the login reply, or from the plugin's UserName and Channel properties after a successful
        /// bind.
        /// </summary>
        public struct BindingInfo
        {
            public Boolean binding;
            public String title;
            public String channel;
        }

        /// <summary>
        /// Login results carry the account fields, binding results carry only a status and message,
        /// and binding queries carry the cached entry for one society.
        /// </summary>
        public delegate void LoginResultDel(Int32 status, String errorMessage, String deviceID, String accountUID, String token);
        public delegate void BindingResultDel(Int32 status, String errorMessage);
        public delegate void BindingInfoDel(LoginSociety societyNumber, Boolean isBinding, String userName, String channel);

        #region Properties
        /// <summary>
        /// Loaded once in the static constructor; if the settings asset is not found they stay
        /// empty or zero. The URL is used as the prefix of every endpoint.
        /// </summary>
        private static String _platformCode = string.Empty;
        private static Int32 _gameCode = 0;
        private static String _magSatelliteURL = string.Empty;
        /// <summary>
        /// Appended as the last signed value of every request; it goes into the CheckCode only and
        /// never into a body.
        /// </summary>
        private static String _magSatellitehashKey = string.Empty;
        /// <summary>
        /// Holds the hashed device ID, or the text "Not_Login." when no Android identifier could be
        /// read; Login and NewLogin refuse to proceed on that value.
        /// </summary>
        private static String _deviceId = string.Empty;
        private static String _pid = string.Empty;
        /// <summary>
        /// Set to false when an asynchronous request starts and to true by ConnectSatelliteCallback
        /// once the reply is stored; CallbackCoroutine polls it every frame.
        /// </summary>
        private static Boolean _connectionState = false;
        /// <summary>
        /// Shared by all three asynchronous flows; each reply overwrites it.
        /// </summary>
        private static AccountInfo _accountInfo;
        /// <summary>
        /// Sized in the static constructor by the count of LoginSociety names and indexed by
        /// (int)LoginSociety, so every society value must be below that count.
        /// </summary>
        private static BindingInfo[] _bindingInfos;
        /// <summary>
        /// Holds one pending login callback at a time. A newer request overwrites it, and
        /// CallbackCoroutine clears it after invoking it so each reply is reported once.
        /// </summary>
        private static LoginResultDel _loginCallbackCache;
        /// <summary>
        /// Hidden host for CallbackCoroutine, created on first use by StartCallbackCoroutine.
        /// </summary>
        private static GameObject _unityGameObject;
        #endregion

        #region Readonly Properties
        /// <summary>
        /// Cuts the OS text at its first '/' and trims the rest, so "A / B" becomes "A". With no
        /// '/', IndexOf gives -1, Remove throws, and the full text is returned instead.
        /// </summary>
        private static String _operatingSystem {
            get {
                try {
                    return SystemInfo.operatingSystem.Remove(SystemInfo.operatingSystem.IndexOf('/')).Trim();
                } catch {
                    return SystemInfo.operatingSystem;
                }
            }
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Runs once, before the first access to the class, so the Android lookups and the asset
        /// load happen at that moment.
        /// </summary>
        static SatelliteLoginAPI()
        {
            // Get device ID.
            _deviceId = GetDeviceId();
            // This constant is sent as the OS field and is included in every signature.
            _pid = GetPid();

            // Prepare account information.
            _accountInfo = new AccountInfo();

            // Reset binding information.
            _bindingInfos = new BindingInfo[Enum.GetNames(typeof(LoginSociety)).Length];

            // Load Satellite setting.
            SatelliteData satelliteData = Resources.Load("Satellite/SatelliteSettingData") as SatelliteData;
            // If the asset is missing or of another type, the cast gives null and every
            // configuration field keeps its default, so endpoint URLs begin with the bare path.
            if (satelliteData != null)
            {
                _platformCode = satelliteData.Platform;
                _gameCode = satelliteData.GameID;
                _magSatelliteURL = satelliteData.SatelliteURL;
                _magSatellitehashKey = satelliteData.SatelliteHashKey;
            }
        }
        #endregion
        
        #region Satellite Login API
        /// <summary>
        /// 手機版登入
        /// </summary>
        /// <param name="societyNumber">第三方登入類型代號 (請參考SocietyNumber.cs)</param>
        /// <param name="callback">登入結果Callback函式</param>
        public static void Login(LoginSociety societyNumber, LoginResultDel callback)
        {
            // Login standby.
            if (_deviceId != "Not_Login.")
            {
                // A guest sign-in goes straight to the service with no plugin step. Every other
                // society first asks its plugin for credentials, which are then posted.
                if(societyNumber == LoginSociety.Guest)
                {
                    EnterGameAsync(callback, LoginMethod.Login);                    
                }
                else
                {
                    // The plugin reports asynchronously. A null dictionary means its sign-in gave
                    // nothing, and the caller gets ThirdPartyFailure without the service being
                    // contacted.
                    LoginPlugins.GetInstance(societyNumber).Login((Dictionary<string, object> extraData) =>
                    {
                        if(extraData != null)
                        {
                            ThirdPartyLoginAsync(callback, extraData, societyNumber);
                        }
                        else
                        {
                            callback.Invoke((int)ConnectMagSatelliteState.ThirdPartyFailure, "Third Party Failure", string.Empty, string.Empty, string.Empty);
                        }
                    });
                }
            }
            else            
            {
                // Return login error.
                callback.Invoke((Int32)ConnectMagSatelliteState.DeviceIdError, "Not_Login.", string.Empty, string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// 手機版登入(強制發放新帳號)
        /// </summary>
        /// <param name="callback">登入結果Callback函式</param>
        public static void NewLogin(LoginResultDel callback)
        {
            // Login standby.
            if (_deviceId != "Not_Login.") {
                // Same as a guest Login, but with LoginMethod.NewLogin sent as LoginType and
                // included in the signature.
                EnterGameAsync(callback, LoginMethod.NewLogin);
            }
            else            
            {
                // Return login error.
                callback.Invoke((Int32)ConnectMagSatelliteState.DeviceIdError, "Not_Login.", string.Empty, string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// 手機版登入切換(強制登入指定帳號)
        /// </summary>
        /// <param name="societyNumber">第三方登入類型代號</param>
        /// <param name="callback">登入結果Callback函式</param>
        public static void ChangeLogin(LoginSociety societyNumber, LoginResultDel callback)
        {
            // Uses the same plugin step as Login, then posts to the SwitchAccount endpoint through
            // SwitchAccountAsync.
            if(societyNumber != LoginSociety.Guest)
            {
                LoginPlugins.GetInstance(societyNumber).Login((Dictionary<string, object> extraData) =>
                {
                    // As in Login: a null result is a third-party sign-in that gave nothing.
                    if (extraData != null) SwitchAccountAsync(callback, extraData, societyNumber);
                    else callback.Invoke((int)ConnectMagSatelliteState.ThirdPartyFailure, "Third Party Failure", string.Empty, string.Empty, string.Empty);
                });
            }else{
                // Guest is rejected with InputDataError and no request is made; Binding and
                // UnBinding do the same.
                callback.Invoke((Int32)ConnectMagSatelliteState.InputDataError, "ChangeLogin can not use Guest", string.Empty, string.Empty, string.Empty);
            }
        }

        
        /// <summary>
        /// 綁定
        /// </summary>
        /// <param name="societyNumber">第三方登入類型代號</param>
        /// <param name="callback">登入結果Callback函式</param>
        public static void Binding(LoginSociety societyNumber, BindingResultDel callback)
        {
            if(societyNumber != LoginSociety.Guest)
            {
                // BindAccount answers through the callback once the plugin's sign-in finishes.
                BindAccount(societyNumber, callback);
            }
            else
            {
                callback.Invoke((Int32)ConnectMagSatelliteState.InputDataError, "Binding can not use Guest");
            }
        }    

        /// <summary>
        /// 解除綁定
        /// </summary>
        /// <param name="societyNumber">第三方登入類型代號</param>
        /// <param name="callback">登入結果Callback函式</param>
        public static void UnBinding(LoginSociety societyNumber, BindingResultDel callback)
        {
            if(societyNumber != LoginSociety.Guest)
            {
                // UnBindAccount posts synchronously, so the callback runs before UnBinding
                // returns. receiveData is the server's message or the transport text.
                string receiveData = string.Empty;
                Int32 state = UnBindAccount(out receiveData, societyNumber);
                callback.Invoke(state, receiveData);
            }else{
                callback.Invoke((Int32)ConnectMagSatelliteState.InputDataError, "UnBinding can not use Guest");
            }
        }

        /// <summary>
        /// 查詢綁定資訊
        /// </summary>
        /// <param name="societyNumber">第三方登入類型代號</param>
        /// <param name="callback">登入結果Callback函式</param>
        public static void SearchBindingInformation(LoginSociety societyNumber, BindingInfoDel callback)
        {
            // Reads only the cache. Before any login reply or bind call the entry holds false and
            // null strings, and a society value outside the array's range throws.
            callback.Invoke(societyNumber, _bindingInfos[(int)societyNumber].binding, _bindingInfos[(int)societyNumber].title, _bindingInfos[(int)societyNumber].channel);
        }
        #endregion

        #region Setting Property
        /// <summary>
        /// 取得特定屬性
        /// </summary>
        /// <param name="propertyName">屬性名稱</param>
        /// <param name="parameter">參數集合</param>
        /// <returns>指定屬性</returns>
        public static object GetProperty(LoginSociety societyNumber, String propertyName, params object[] parameter)
        {
            object value;
            // Delegates to this society's plugin and returns whatever the plugin wrote to value,
            // which may be null.
            LoginPlugins.GetInstance(societyNumber).GetProperty(propertyName, out value, parameter);            
            return value;
        }
        
        /// <summary>
        /// 設定特定屬性
        /// </summary>
        /// <param name="propertyName">屬性名稱</param>
        /// <param name="value">屬性值</param>
        /// <param name="parameters">參數集合</param>
        public static Boolean SetProperty(LoginSociety societyNumber, String propertyName, object value, params object[] parameters) {
            // Returns the plugin's own result.
            return LoginPlugins.GetInstance(societyNumber).SetProperty(propertyName, value, parameters);
        }        
        #endregion

        #region Private Methods
        private static String GetPid()
        {
            // Sent as the OS field of every request and signed with it.
            return "A";
        }

        /// <summary>
        /// 取得MD5
        /// </summary>
        /// <param name="data">原始字串</param>
        /// <returns>相符字串</returns>
        private static String GetMD5(String data)
        {
            // Creates a new MD5 instance on each call; GetMd5Hash does the hashing and formatting.
            MD5 md5 = MD5.Create();
            return GetMd5Hash(md5, data);
        }

        /// <summary>
        /// Hashes the UTF-8 bytes and writes each byte as two lowercase hex digits, so the result
        /// is always 32 characters; the byte 0x0A becomes "0a", not "a".
        /// </summary>
        private static String GetMd5Hash(MD5 md5Hash, String input)
        {
           // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// 取得裝置ID
        /// </summary>
        /// <returns>Device ID</returns>
        private static String GetDeviceId()
        {
            String serialID = GetSerialID();
            String androidID = GetAndroidID();
            String imei = GetIMEI();
            String macAddress = GetMacAddress();
            // Priority order: serial plus Android ID, but only when both are present; otherwise
            // IMEI; otherwise MAC address. The first source available is hashed. The IMEI and
            // MAC calls may give null (a device without telephony, Wi-Fi off).
            if( serialID != String.Empty && androidID != String.Empty)
            {
                // The serial and the Android ID are joined with no separator before hashing.
                return GetMD5(serialID+androidID);
            }
            else if(!String.IsNullOrEmpty(imei))
            {
                // IMEI and MAC address are each hashed alone when they are the source used.
                return GetMD5(imei);
            }
            else if(!String.IsNullOrEmpty(macAddress))
            {
                return GetMD5(macAddress);
            }

            // Login and NewLogin check for this value and report DeviceIdError.
            return "Not_Login.";
        }

        /// <summary>
        /// Reads Build.SERIAL through JNI. The value "unknown" and any exception both give an empty
        /// string.
        /// </summary>
        private static String GetSerialID()
        {
            String serialID = String.Empty;
            try
            {
                AndroidJavaClass AJCBuild = new AndroidJavaClass("android.os.Build");
                serialID = AJCBuild.GetStatic<String>("SERIAL");
                if (serialID == "unknown")
                {
                    serialID = String.Empty;
                }
                return serialID;
            }
            catch
            {
                serialID = String.Empty;
                return serialID;
            }
        }
        /// <summary>
        /// Reads the Android ID from Settings.Secure through the current activity's content
        /// resolver. The fixed value tested below and any exception both give an empty string.
        /// </summary>
        private static String GetAndroidID()
        {
            String androidID;
            try
            {
                AndroidJavaClass androidIDClass = new AndroidJavaClass("android.provider.Settings$Secure");
                AndroidJavaClass JCUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                using (AndroidJavaObject JOCurrentActivity = JCUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    androidID = androidIDClass.CallStatic<string>("getString", JOCurrentActivity.Call<AndroidJavaObject>("getContentResolver"), "android_id");
                }
                // This one value is treated as no ID.
                if (androidID == "9774d56d682e549c")
                {
                    androidID = String.Empty;
                }
                return androidID;
            }
            catch
            {
                androidID = String.Empty;
                return androidID;
            }
        }

        /// <summary>
        /// Asks the Wi-Fi system service for the current connection's MAC address. The fixed value
        /// tested below and any exception both give an empty string.
        /// </summary>
        private static String GetMacAddress()
        {
            String macAddress;
            try
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = null;
                AndroidJavaObject wifiManager = null;
                using (AndroidJavaObject ajo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    currentActivity = ajo;
                    AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
                    wifiManager = context.Call<AndroidJavaObject>("getSystemService", new string[] { "wifi" });
                    macAddress = wifiManager.Call<AndroidJavaObject>("getConnectionInfo").Call<string>("getMacAddress");
                }
                if (macAddress == "02:00:00:00:00:00")
                {
                    macAddress = String.Empty;
                }
                return macAddress;
            }
            catch
            {
                macAddress = String.Empty;
                return macAddress;
            }
        }

        /// <summary>
        /// Asks the telephony system service for its device ID and turns any exception into an
        /// empty string. A null result from the call is returned as null, which GetDeviceId handles
        /// with IsNullOrEmpty.
        /// </summary>
        private static String GetIMEI()
        {
            String imei = String.Empty;
            try
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = null;
                AndroidJavaObject telephonyManager = null;
                using (AndroidJavaObject ajo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    currentActivity = ajo;
                    AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
                    telephonyManager = context.Call<AndroidJavaObject>("getSystemService", new string[] { "phone" });
                    imei = telephonyManager.Call<string>("getDeviceId");
                }
            }
            catch
            {
                imei = String.Empty;
            }
            return imei;
        }

        /// <summary>
        /// 登入遊戲(匿名登入)
        /// </summary>
        /// <param name="receiveData">接收Satellite訊息字串</param>
        /// <param name="data"> 夥伴專案資訊</param>
        /// <returns>連線狀態</returns>
        [Obsolete]
        private static Int32 EnterGame(out String receiveData, Dictionary<string, object> data)
        {
            // Synchronous form that sends an arbitrary dictionary instead of LoginType; the
            // envelope around Data is the same as in the asynchronous calls.
            String postURL = _magSatelliteURL + "Login/Login.php/GameLogin/EnterGame";
            Transceiver transceiver = new Transceiver();
            Int64 timeStep = transceiver.GetUnixTimeStep();

            // 動態產生data和checkCode
            Int32 dataCount = 0;    // 第幾次迴圈
            String data2Send = string.Empty;
            String checkCode = string.Empty;    // 字串總和        
            // Turns each entry into a JSON member: int, bool, long, float and double values are
            // written bare and all others quoted. checkCode joins only the values, in enumeration
            // order, so entries a=1 and b="x" give "a":1,"b":"x" and checkCode "1x".
            foreach (KeyValuePair<string, object> kp in data)
            {
                dataCount++;

                if (kp.Value is int || kp.Value is bool || kp.Value is long || kp.Value is float || kp.Value is double)
                {
                    data2Send += "\"" + kp.Key + "\":" + kp.Value;
                }
                else
                {
                    data2Send += "\"" + kp.Key + "\":\"" + kp.Value + "\"";
                }

                checkCode += kp.Value;

                // A comma follows every entry except the last; dataCount is compared against
                // data.Count to find the last one.
                if (dataCount != data.Count)
                {
                    data2Send += ",";
                }
            }
            // The values are signed in a fixed order that ends with the hash key; changing the
            // order or any value changes CheckCode.
            String sha1 = transceiver.GetSHA1(new object[] { _platformCode, _gameCode, _deviceId, checkCode, _pid, _operatingSystem, timeStep, _magSatellitehashKey });
            
            String sendData = "{\"PlatformCode\":\"" + _platformCode + "\",\"GameCode\":" + _gameCode + ",\"ID\":\"" + _deviceId + "\",\"Data\":{" + data2Send + ","
            + "\"OS\":\"" + _pid + "\",\"OSVersion\":\"" + _operatingSystem + "\"},\"RequestTime\":" + timeStep + ",\"CheckCode\":\"" + sha1 + "\"}";

            // Connect to Satellite.
            Int32 status = transceiver.ConnectMagSatellite(out receiveData, postURL, sendData);

            return status;
        }

        /// <summary>
        /// 登入遊戲(匿名登入)(observer)
        /// </summary>
        /// <param name="callback">登入結果Callback函式</param>
        /// <param name="loginType">登入方式</param>
        private static void EnterGameAsync(LoginResultDel callback, LoginMethod loginType)
        {
            String postURL = _magSatelliteURL + "Login/Login.php/GameLogin/EnterGame";
            Transceiver transceiver = new Transceiver();
            Int64 timeStep = transceiver.GetUnixTimeStep();

            // 動態產生data和checkCode
            String sha1 = transceiver.GetSHA1(new object[] { _platformCode, _gameCode, _deviceId, (Int32)loginType, _pid, _operatingSystem, timeStep, _magSatellitehashKey });
            
            // The body mirrors the signed values: LoginType is sent as its integer, _pid as OS,
            // and the Unix time as RequestTime.
            String sendData = "{\"PlatformCode\":\"" + _platformCode + "\",\"GameCode\":" + _gameCode + ",\"ID\":\"" + _deviceId + "\",\"Data\":{\"LoginType\":" + (Int32)loginType + ","
            + "\"OS\":\"" + _pid + "\",\"OSVersion\":\"" + _operatingSystem + "\"},\"RequestTime\":" + timeStep + ",\"CheckCode\":\"" + sha1 + "\"}";

            // Connect to Satellite.
            _loginCallbackCache = callback;
            // Cleared before the coroutine starts, because StartCoroutine runs it at once up to
            // its first yield. A true left over from an earlier reply would let it report that old
            // result immediately.
            _connectionState = false;
            // The coroutine must exist before the send, because it is what passes the reply on to
            // the stored callback.
            StartCallbackCoroutine();
            // ConnectSatelliteCallback only stores the reply and sets _connectionState; the
            // caller's callback is invoked later by CallbackCoroutine.
            transceiver.ConnectMagSatelliteAsync(postURL, sendData, ConnectSatelliteCallback);
        }

        /// <summary>
        /// 登入遊戲(第三方登入)
        /// </summary>
        /// <param name="receiveData">接收Satellite訊息字串</param>
        /// <param name="data">第三方屬性資訊</param>
        /// <returns>連線狀態</returns>
        [Obsolete]
        private static Int32 ThirdPartyLogin(out String receiveData, Dictionary<string, object> data, LoginSociety societyNumber)
        {
            // Synchronous third-party login. Unlike EnterGame, it also sends the society number as
            // SID and signs it.
            String postURL = _magSatelliteURL + "Login/Login.php/GameLogin/ThirdPartyLogin";
            // 動態產生data和checkCode
            Int32 dataCount = 0;    // 第幾次迴圈
            String data2Send = string.Empty;
            String checkCode = string.Empty;    // 字串總和        

            foreach (KeyValuePair<string, object> kp in data)
            {
                dataCount++;

                if (kp.Value is int || kp.Value is bool || kp.Value is long || kp.Value is float || kp.Value is double)
                {
                    data2Send += "\"" + kp.Key + "\":" + kp.Value;
                }
                else
                {
                    data2Send += "\"" + kp.Key + "\":\"" + kp.Value + "\"";
                }

                checkCode += kp.Value;

                if (dataCount != data.Count)
                {
                    data2Send += ",";
                }
            }

            Transceiver transceiver = new Transceiver();
            Int64 timeStep = transceiver.GetUnixTimeStep();

            // SID is signed right after the device ID and before the joined credential values;
            // SwitchAccount and BindAccount use the same order.
            String sha1 = transceiver.GetSHA1(new object[] { _platformCode, _gameCode, _deviceId, (Int32)societyNumber, checkCode, GetPid(), _operatingSystem, timeStep, _magSatellitehashKey });
            
            // SID comes first in the Data object, followed by the plugin's entries and then OS and
            // OSVersion.
            String sendData = "{\"PlatformCode\":\"" + _platformCode + "\",\"GameCode\":" + _gameCode + ",\"ID\":\"" + _deviceId + "\",\"Data\":{\"SID\":" + (Int32)societyNumber + "," + data2Send + ","
                + "\"OS\":\"" + GetPid() + "\",\"OSVersion\":\"" + _operatingSystem + "\"},\"RequestTime\":" + timeStep + ",\"CheckCode\":\"" + sha1 + "\"}";

            // Connect to Satellite.
            Int32 status = transceiver.ConnectMagSatellite(out receiveData, postURL, sendData);

            return status;
        }

        /// <summary>
        /// 登入遊戲(第三方登入)(observer)
        /// </summary>
        ///  <param name="callback">登入結果Callback函式</param>
        /// <param name="data">第三方屬性資訊</param>
        private static void ThirdPartyLoginAsync(LoginResultDel callback, Dictionary<string, object> data, LoginSociety societyNumber)
        {
            // Builds the same body and signature as ThirdPartyLogin from the plugin's credential
            // dictionary, then follows the asynchronous sequence of EnterGameAsync.
            String postURL = _magSatelliteURL + "Login/Login.php/GameLogin/ThirdPartyLogin";
            // 動態產生data和checkCode
            Int32 dataCount = 0;    // 第幾次迴圈
            String data2Send = string.Empty;
            String checkCode = string.Empty;    // 字串總和        

            foreach (KeyValuePair<string, object> kp in data)
            {
                dataCount++;

                // Same encoding as EnterGame: numbers and bools are written bare and everything
                // else is quoted.
                if (kp.Value is int || kp.Value is bool || kp.Value is long || kp.Value is float || kp.Value is double)
                {
                    data2Send += "\"" + kp.Key + "\":" + kp.Value;
                }
                else
                {
                    data2Send += "\"" + kp.Key + "\":\"" + kp.Value + "\"";
                }

                checkCode += kp.Value;

                if (dataCount != data.Count)
                {
                    data2Send += ",";
                }
            }

            Transceiver transceiver = new Transceiver();
            Int64 timeStep = transceiver.GetUnixTimeStep();

            String sha1 = transceiver.GetSHA1(new object[] { _platformCode, _gameCode, _deviceId, (Int32)societyNumber, checkCode, GetPid(), _operatingSystem, timeStep, _magSatellitehashKey });
            
            String sendData = "{\"PlatformCode\":\"" + _platformCode + "\",\"GameCode\":" + _gameCode + ",\"ID\":\"" + _deviceId + "\",\"Data\":{\"SID\":" + (Int32)societyNumber + "," + data2Send + ","
                + "\"OS\":\"" + GetPid() + "\",\"OSVersion\":\"" + _operatingSystem + "\"},\"RequestTime\":" + timeStep + ",\"CheckCode\":\"" + sha1 + "\"}";

            // Connect to Satellite.
            _loginCallbackCache = callback;
            // Same order as EnterGameAsync: store the callback, clear the flag, start the waiting
            // coroutine, then send.
            _connectionState = false;
            StartCallbackCoroutine();
            // The reply arrives at ConnectSatelliteCallback just as a guest login's does, so all
            // asynchronous flows share one result slot and one flag.
            transceiver.ConnectMagSatelliteAsync(postURL, sendData, ConnectSatelliteCallback);
        }

        /// <summary>
        /// 解析要回傳的帳號資訊
        /// </summary>
        /// <param name="receiveData">要解析的訊息字串</param>
        private static void ParseLoginReceiveData(String receiveData)
        {
            try {
                // Any failure here is caught and reported as ParseDataFailed with the exception's
                // message. Examples are a body that is not a JSON object, where the cast gives
                // null, or a missing key.
                IDictionary result = new JsonReader().Deserialize(receiveData) as IDictionary;

                // Status and ErrorMessage are read from every reply; the account fields are read
                // only on success.
                _accountInfo.status = Int32.Parse(result["Status"].ToString());
                _accountInfo.errorMessage = result["ErrorMessage"].ToString();
                if(_accountInfo.status == (Int32)Status.Successed) {                    
                    // The device ID reported back is the local one, not a value taken from the
                    // reply.
                    _accountInfo.deviceID = _deviceId;
                    _accountInfo.accountUID = result["AccountUID"].ToString();
                    _accountInfo.token = result["Token"].ToString();
                    
                    // Each BindingInfo entry is matched by comparing its ThirdPartyName with the
                    // LoginSociety names. Names with no match are ignored, and societies the reply
                    // leaves out keep their earlier state.
                    List<object> bindingInfo = result["BindingInfo"] as List<object>;
                    String[] societyArray = Enum.GetNames(typeof(LoginSociety));
                    for(int i = 0; i < bindingInfo.Count; i++) {
                        // Starts at 1, so the name at index 0 is never matched.
                        for(int j = 1; j < societyArray.Length; j++) {
                            if(societyArray[j] == ((IDictionary)bindingInfo[i])["ThirdPartyName"].ToString())
                            {
                                // Only a Binding value of exactly 1 counts as bound.
                                _bindingInfos[j].binding = Int32.Parse(((IDictionary)bindingInfo[i])["Binding"].ToString()) == 1;
                                _bindingInfos[j].title = ((IDictionary)bindingInfo[i])["Title"].ToString();
                                _bindingInfos[j].channel = ((IDictionary)bindingInfo[i])["Channel"].ToString();
                                break;
                            }
                        }                        
                    }
                }
            }catch(Exception e) {
                _accountInfo.status = (Int32)ConnectMagSatelliteState.ParseDataFailed;
                _accountInfo.errorMessage = e.Message;
            }
        }

        /// <summary>
        /// 連線Satellite返回(Observer)
        /// </summary>
        /// <param name="status">MagSatellite狀態</param>
        /// <param name="message">MagSatellite返回訊息</param>
        private static void ConnectSatelliteCallback(Int32 status, String message)
        {
            // On a transport-level failure the raw status and message become the account result,
            // with no parsing.
            if(status == (Int32)ConnectMagSatelliteState.Successed) {
                ParseLoginReceiveData(message);
            }else {
                _accountInfo.status = status;
                _accountInfo.errorMessage = message;
            }
            // Set only after _accountInfo is filled, so the waiting coroutine reads the finished
            // result.
            _connectionState = true;
        }

        /// <summary>
        /// 啟動CallbackCoroutine
        /// </summary>
        private static void StartCallbackCoroutine()
        {
            // Unity's null test is also true for a destroyed GameObject, so the host is rebuilt if
            // it was destroyed.
            if(_unityGameObject == null)
            {
                _unityGameObject = new GameObject();
                _unityGameObject.name = "Satellite";
                _unityGameObject.AddComponent<SatelliteObject>();
            }

            // Every request starts its own coroutine on the same component.
            _unityGameObject.GetComponent<SatelliteObject>().StartCoroutine(CallbackCoroutine());
        }

        /// <summary>
        /// Callback Coroutine
        /// </summary>
        /// <returns>Enumerator</returns>
        static System.Collections.IEnumerator CallbackCoroutine()
        {
            // Polls once per frame until ConnectSatelliteCallback sets the flag.
            while(!_connectionState)
            {
                yield return null;
            }
            // An earlier login's coroutine has already reported this reply and cleared the slot.
            if (_loginCallbackCache == null)
            {
                yield break;
            }

            // On failure the device ID, UID and token are replaced by empty strings.
            if (_accountInfo.status == (Int32)Status.Successed)
            {                
                _loginCallbackCache.Invoke(_accountInfo.status, _accountInfo.errorMessage, _accountInfo.deviceID, _accountInfo.accountUID, _accountInfo.token);
            }else{
                _loginCallbackCache.Invoke(_accountInfo.status, _accountInfo.errorMessage, string.Empty, string.Empty, string.Empty);
            }
            // Clearing the slot makes any other coroutine that wakes on the same reply exit
            // without calling back.
            _loginCallbackCache = null;
        }
        /// <summary>
        /// 切換帳號
        /// </summary>
        /// <param name="receiveData">接收Satellite訊息字串</param>
        /// <param name="data">第三方屬性資訊</param>
        /// <returns>連線狀態</returns>
        [Obsolete]
        private static Int32 SwitchAccount(out String receiveData, Dictionary<string, object> data, LoginSociety societyNumber)
        {
            // Same request format as ThirdPartyLogin, posted to the SwitchAccount endpoint.
            String postURL = _magSatelliteURL + "Login/Login.php/GameLogin/SwitchAccount";

            // 動態產生data和checkCode
            Int32 dataCount = 0;    // 第幾次迴圈
            String data2Send = string.Empty;
            String checkCode = string.Empty;    // 字串總和        

            foreach (KeyValuePair<string, object> kp in data)
            {
                dataCount++;

                if (kp.Value is int || kp.Value is bool || kp.Value is long || kp.Value is float || kp.Value is double)
                {
                    data2Send += "\"" + kp.Key + "\":" + kp.Value;
                }
                else
                {
                    data2Send += "\"" + kp.Key + "\":\"" + kp.Value + "\"";
                }

                checkCode += kp.Value;

                if (dataCount != data.Count)
                {
                    data2Send += ",";
                }
            }

            Transceiver transceiver = new Transceiver();
            Int64 timeStep = transceiver.GetUnixTimeStep();

            String sha1 = transceiver.GetSHA1(new object[] { _platformCode, _gameCode, _deviceId, (Int32)societyNumber, checkCode, GetPid(), _operatingSystem, timeStep, _magSatellitehashKey });
            
            String sendData = "{\"PlatformCode\":\"" + _platformCode + "\",\"GameCode\":" + _gameCode + ",\"ID\":\"" + _deviceId + "\",\"Data\":{\"SID\":" + (Int32)societyNumber + "," + data2Send + ","
                + "\"OS\":\"" + GetPid() + "\",\"OSVersion\":\"" + _operatingSystem + "\"},\"RequestTime\":" + timeStep + ",\"CheckCode\":\"" + sha1 + "\"}";

            // Connect to Satellite.
            Int32 status = transceiver.ConnectMagSatellite(out receiveData, postURL, sendData);

            return status;
        }

        /// <summary>
        /// 切換帳號(observer)
        /// </summary>
        /// <param name="data">第三方屬性資訊</param>
        private static void SwitchAccountAsync(LoginResultDel callback, Dictionary<string, object> data, LoginSociety societyNumber)
        {
            // Asynchronous account switch with the same body and signature as
            // ThirdPartyLoginAsync, posted to SwitchAccount. The reply is reported like a login's,
            // through the shared callback slot and CallbackCoroutine.
            String postURL = _magSatelliteURL + "Login/Login.php/GameLogin/SwitchAccount";

            // 動態產生data和checkCode
            Int32 dataCount = 0;    // 第幾次迴圈
            String data2Send = string.Empty;
            String checkCode = string.Empty;    // 字串總和        

            foreach (KeyValuePair<string, object> kp in data)
            {
                dataCount++;

                if (kp.Value is int || kp.Value is bool || kp.Value is long || kp.Value is float || kp.Value is double)
                {
                    data2Send += "\"" + kp.Key + "\":" + kp.Value;
                }
                else
                {
                    data2Send += "\"" + kp.Key + "\":\"" + kp.Value + "\"";
                }

                checkCode += kp.Value;

                if (dataCount != data.Count)
                {
                    data2Send += ",";
                }
            }

            Transceiver transceiver = new Transceiver();
            Int64 timeStep = transceiver.GetUnixTimeStep();

            String sha1 = transceiver.GetSHA1(new object[] { _platformCode, _gameCode, _deviceId, (Int32)societyNumber, checkCode, GetPid(), _operatingSystem, timeStep, _magSatellitehashKey });
            
            String sendData = "{\"PlatformCode\":\"" + _platformCode + "\",\"GameCode\":" + _gameCode + ",\"ID\":\"" + _deviceId + "\",\"Data\":{\"SID\":" + (Int32)societyNumber + "," + data2Send + ","
                + "\"OS\":\"" + GetPid() + "\",\"OSVersion\":\"" + _operatingSystem + "\"},\"RequestTime\":" + timeStep + ",\"CheckCode\":\"" + sha1 + "\"}";

            // Connect to Satellite.
            _loginCallbackCache = callback;
            // Must be cleared before StartCallbackCoroutine, for the same reason as in
            // EnterGameAsync.
            _connectionState = false;
            StartCallbackCoroutine();
            transceiver.ConnectMagSatelliteAsync(postURL, sendData, ConnectSatelliteCallback);
        }

        /// <summary>
        /// 綁定帳號
        /// </summary>
        /// <param name="societyNumber">第三方登入類型代號</param>
        /// <param name="callback">綁定結果Callback函式</param>
        private static void BindAccount(LoginSociety societyNumber, BindingResultDel callback)
        {
            // Everything after the plugin's sign-in runs inside the plugin's callback, including a
            // synchronous post, so the binding callback is called from there.
            String postURL = _magSatelliteURL + "Login/Login.php/GameLogin/BindAccount";

            LoginPlugins.GetInstance(societyNumber).Login((Dictionary<string, object> extraData) =>
            {
                if(extraData != null)
                {            
                    // 動態產生data和checkCode
                    Int32 dataCount = 0;    // 第幾次迴圈
                    String data2Send = string.Empty;
                    String checkCode = string.Empty;    // 字串總和        

                    foreach (KeyValuePair<string, object> kp in extraData)
                    {
                        dataCount++;

                        if (kp.Value is int || kp.Value is bool || kp.Value is long || kp.Value is float || kp.Value is double)
                        {
                            data2Send += "\"" + kp.Key + "\":" + kp.Value;
                        }
                        else
                        {
                            data2Send += "\"" + kp.Key + "\":\"" + kp.Value + "\"";
                        }

                        checkCode += kp.Value;

                        if (dataCount != extraData.Count)
                        {
                            data2Send += ",";
                        }
                    }

                    Transceiver transceiver = new Transceiver();
                    Int64 timeStep = transceiver.GetUnixTimeStep();

                    // Same signed order as ThirdPartyLogin, with the plugin's values joined as
                    // checkCode.
                    String sha1 = transceiver.GetSHA1(new object[] { _platformCode, _gameCode, _deviceId, (Int32)societyNumber, checkCode, GetPid(), _operatingSystem, timeStep, _magSatellitehashKey });
                    
                    String sendData = "{\"PlatformCode\":\"" + _platformCode + "\",\"GameCode\":" + _gameCode + ",\"ID\":\"" + _deviceId + "\",\"Data\":{\"SID\":" + (Int32)societyNumber + "," + data2Send + ","
                        + "\"OS\":\"" + GetPid() + "\",\"OSVersion\":\"" + _operatingSystem + "\"},\"RequestTime\":" + timeStep + ",\"CheckCode\":\"" + sha1 + "\"}";

                    String receiveData = string.Empty;

                    // Connect to Satellite.
                    Int32 state = transceiver.ConnectMagSatellite(out receiveData, postURL, sendData);
                    // A transport state of 0 means the service answered; only then is the reply
                    // parsed, and its Status replaces state.
                    if(state == 0)    // 連線到Mag後有正常完成動作
                    {
                        IDictionary result = new JsonReader().Deserialize(receiveData) as IDictionary;

                        state = Int32.Parse(result["Status"].ToString());
                        string message = result["ErrorMessage"].ToString();
                        if(state == 0)
                        {   
                            // On success the cache entry is updated from the plugin, not from the
                            // reply: title comes from UserName and channel from Channel, each only
                            // when the plugin returns true for that property.
                            _bindingInfos[(int)societyNumber].binding = true;
                            object property;
                            if (LoginPlugins.GetInstance(societyNumber).GetProperty("UserName", out property))
                            {
                                _bindingInfos[(int)societyNumber].title = Convert.ToString(property);   // Google reports no name (null)
                            }
                            if (LoginPlugins.GetInstance(societyNumber).GetProperty("Channel", out property))
                            {
                                _bindingInfos[(int)societyNumber].channel = property.ToString();
                            }
                        }
                        // The callback gets the server's ErrorMessage for any parsed reply,
                        // whether it succeeded or not.
                        receiveData = message;
                    }else{  // 連線Server失敗
                        // The transport state is kept as the status; only the message is replaced.
                        receiveData = "Send to Satellite failed";
                    }

                    callback.Invoke(state, receiveData);
                }else{
                    // A null credential dictionary means the plugin's sign-in failed, and no
                    // request is sent.
                    callback.Invoke((Int32)ConnectMagSatelliteState.ThirdPartyFailure, "Third party error");
                }                  
            });
        }

        /// <summary>
        /// 解除帳號綁定
        /// </summary>
        /// <param name="receiveData">接收Satellite訊息字串</param>
        /// <param name="societyNumber">第三方登入類型代號</param>
        /// <returns>連線狀態</returns>
        private static Int32 UnBindAccount(out String receiveData, LoginSociety societyNumber)
        {
            // Needs no plugin sign-in. Only the Channel property is read, and only the Quick
            // branch uses it.
            String postURL = _magSatelliteURL + "Login/Login.php/GameLogin/UnBindAccount";
            Transceiver transceiver = new Transceiver();
            Int64 timeStep = transceiver.GetUnixTimeStep();

            object property;
            // The return value of GetProperty is not checked; if property stays null,
            // Convert.ToString turns it into an empty string.
            LoginPlugins.GetInstance(societyNumber).GetProperty("Channel", out property);

            String sha1 = string.Empty;
            // Only Quick sends a Channel, and it appears in both the signature and the body at the
            // same position. The other societies omit it from both. Without a Quick plugin it is empty.
            if(societyNumber == LoginSociety.Quick) {
                sha1 = transceiver.GetSHA1(new object[] { _platformCode, _gameCode, _deviceId, (Int32)societyNumber, Convert.ToString(property), GetPid(), _operatingSystem, timeStep, _magSatellitehashKey });
            }else{
                sha1 = transceiver.GetSHA1(new object[] { _platformCode, _gameCode, _deviceId, (Int32)societyNumber, GetPid(), _operatingSystem, timeStep, _magSatellitehashKey });
            }
            
            String sendData = string.Empty;
            if(societyNumber == LoginSociety.Quick) {
                sendData = "{\"PlatformCode\":\"" + _platformCode + "\",\"GameCode\":" + _gameCode + ",\"ID\":\"" + _deviceId + "\",\"Data\":{\"SID\":" + (Int32)societyNumber + ",\"Channel\":\"" + Convert.ToString(property) + "\","
                + "\"OS\":\"" + GetPid() + "\",\"OSVersion\":\"" + _operatingSystem + "\"},\"RequestTime\":" + timeStep + ",\"CheckCode\":\"" + sha1 + "\"}";
            }else{
                sendData = "{\"PlatformCode\":\"" + _platformCode + "\",\"GameCode\":" + _gameCode + ",\"ID\":\"" + _deviceId + "\",\"Data\":{\"SID\":" + (Int32)societyNumber + ","
                + "\"OS\":\"" + GetPid() + "\",\"OSVersion\":\"" + _operatingSystem + "\"},\"RequestTime\":" + timeStep + ",\"CheckCode\":\"" + sha1 + "\"}";
            }

            Int32 status = transceiver.ConnectMagSatellite(out receiveData, postURL, sendData);
            // Parsing happens only when the service answered. Its Status replaces the transport
            // state, and a successful unbind clears the cached flag while leaving title and
            // channel unchanged.
            if(status == 0)    // 連線到Mag後有正常完成動作
            {
                try {
                    IDictionary result = new JsonReader().Deserialize(receiveData) as IDictionary;

                    status = Int32.Parse(result["Status"].ToString());
                    string message = result["ErrorMessage"].ToString();
                    if(status == 0) {                            
                        _bindingInfos[(int)societyNumber].binding = false;
                    }
                    receiveData = message;
                }catch(Exception e) {
                    // A reply that cannot be parsed becomes ParseDataFailed with the exception's
                    // message.
                    status = (Int32)ConnectMagSatelliteState.ParseDataFailed;
                    receiveData = e.Message;
                }                
            }
            return status;
        }
        #endregion

        #region Satellite Object for Coroutine
        /// <summary>
        /// Empty component that gives the static class a MonoBehaviour on which StartCoroutine can
        /// run CallbackCoroutine.
        /// </summary>
        class SatelliteObject : MonoBehaviour
        {

        }
        #endregion
    }
}
