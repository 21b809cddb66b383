/*
 * Collects Android app and device details into public fields that JsonUtility serializes, with the
 * field names as JSON keys. Initialize fills every field in one pass, mostly by copying values
 * from AndroidDeviceInfoHandler and from Unity's Application and Screen, while SetSuffix
 * recomputes only the app id. Serialization should follow Initialize. Because the advertising id
 * is set from an asynchronous callback, a snapshot taken before that callback runs holds it empty.
 */
using System;
using UnityEngine;
using SollaLia.POD.Utility;

namespace SollaLia.POD.OSDK
{
    public class AndroidDeviceInfo
    {
        public string device_type = string.Empty;                   //用户装置的作业系统
        public string app_id = string.Empty;                        //游戏项目ID
        public string app_version_name = string.Empty;              //version name, set by developer
        public string app_version_code = string.Empty;              //version code, set by developer
        public string google_advertising_id = string.Empty;         //Device Google Advertising ID
        public string google_account = string.Empty;                //The account on device
        public string device_model = string.Empty;                  //Device Manual Name
        public string device_version = string.Empty;                //Android OS Version
        public string build_id = string.Empty;                      //Device Build ID
        public string build_serial = string.Empty;                  //Device Build Serial
        public string board = string.Empty;                         //The name of the underlying board, like "goldfish". 
        public string screensize = string.Empty;                    //Device Screen Size
        public string device = string.Empty;                        //手机型号
        public string sdk_version = string.Empty;                   //Android OS Version编码
        public string incremental = string.Empty;                   //底层源代码
        public string network_type = string.Empty;                  //网络连接型态（wifi,3G,4G）
        public string imei = string.Empty;                          //Device IMEI
        public string imsi = string.Empty;                          //Device Network Operator
        public string android_id = string.Empty;                    //Device Android ID
        public string mac_addr = string.Empty;                      //Device MAC Address

        /// <summary>
        /// Private and without SerializeField, so JsonUtility leaves it out of the JSON; its only
        /// effect is on app_id.
        /// </summary>
        private string _suffix = string.Empty;

        #region Constructors
        public AndroidDeviceInfo()
        {

        }
       #endregion 

        /// <summary>
        /// Each call overwrites the fields with current values, so calling it again refreshes
        /// values that can change, such as network_type.
        /// </summary>
        public void Initialize()
        {
            device_type = "Android";
            GetAppId();
            GetAppVersionName();
            GetAppVersionCode();
            GetGoogleAdvertisingId();
            GetGoogleAccount();
            GetDeviceModel();
            GetDeviceVersion();
            GetBuildId();
            GetBuildSerial();
            GetBoard();
            GetScreenSize();
            GetDevice();
            GetSdkVersion();
            GetIncremental();
            GetNetworkType();
            GetImei();
            GetImsi();
            GetAndroidId();
            GetMacAddress();
        }
        /// <summary>
        /// Only app_id changes, and the caller must reserialize to pass the new value on, as
        /// SollaLiaMemberClientInfo.SetSuffix does.
        /// </summary>
        public void SetSuffix(string suffix)
        {
            _suffix = suffix;
            GetAppId();
        }
        private void GetAppId()
        {
            // An empty suffix gives the bare bundle identifier; otherwise the suffix is appended
            // after a dot, so bundle "a.b" with suffix "x" gives "a.b.x".
            if (_suffix.Equals(string.Empty))
            {
                app_id = Application.bundleIdentifier;
            }
            else
            {
                app_id = string.Format("{0}.{1}",Application.bundleIdentifier,_suffix);
            }
        }
        private void GetAppVersionName()
        {
            app_version_name = UnityEngine.Application.version; 
        }
        private void GetAppVersionCode()
        {
            app_version_code = AndroidDeviceInfoHandler.AppVersionCode;
        }
        private void GetGoogleAdvertisingId()
        {
            // The field is set only when Unity invokes this lambda, which may be after Initialize
            // has returned and after a JSON snapshot was taken.
            Application.RequestAdvertisingIdentifierAsync((advertisingID, trackingEnabled, error) => {
                google_advertising_id = advertisingID;
            });
        }
        private void GetGoogleAccount()
        {
            google_account = AndroidDeviceInfoHandler.GoogleAccount;
        }
        private void GetDeviceModel()
        {
            device_model = AndroidDeviceInfoHandler.DeviceModel;
        }
        private void GetDeviceVersion()
        {
            device_version = AndroidDeviceInfoHandler.DeviceVersion;
        }
        private void GetBuildId()
        {
            build_id = AndroidDeviceInfoHandler.BuildId;
        }
        private void GetBuildSerial()
        {
            build_serial = AndroidDeviceInfoHandler.BuildSerial;
        }
        private void GetBoard()
        {
            board = AndroidDeviceInfoHandler.Board;
        }
        private void GetScreenSize()
        {
           int width =  Screen.width;
           int height = Screen.height;

           // Larger side first whatever the orientation: 720 wide by 1280 high and 1280 by 720
           // both give "1280*720", and equal sides take the else branch with the same result.
           screensize = width > height ? width.ToString() + '*' + height.ToString() : height.ToString() + '*' + width.ToString();

        }
        private void GetDevice()
        {
            device = AndroidDeviceInfoHandler.Device;
        }

        private void GetSdkVersion()
        {
            sdk_version = AndroidDeviceInfoHandler.SdkVersion;
        }
        private void GetIncremental()
        {
            incremental = AndroidDeviceInfoHandler.Incremental;
        }
        private void GetNetworkType()
        {
            // Unity's three reachability states map to fixed labels; a value that matches none of
            // them leaves network_type unchanged.
            switch (Application.internetReachability)
            {
                case NetworkReachability.NotReachable:
                    network_type = "None";
                    break;
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    network_type = "WiFi/Cable";
                    break;
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    network_type = "3G/4G";
                    break;
            }
        }
        private void GetImei()
        {
            imei = AndroidDeviceInfoHandler.Imei;
        }
        private void GetImsi()
        {
            imsi = AndroidDeviceInfoHandler.Imsi;
        }
        private void GetAndroidId()
        {
            android_id = AndroidDeviceInfoHandler.AndroidId;
        }
        private void GetMacAddress()
        {
            mac_addr = AndroidDeviceInfoHandler.MacAddress;
        }
    }
}
