/*
 * Collects iOS app and device details into public fields for JsonUtility, following the Android
 * collector's pattern. Initialize sets device_type to "iOS" and copies each value from
 * IOSDeviceInfoHandler or from Unity's Application and Screen. The app id is always the bare
 * bundle identifier, since there is no suffix step here.
 */
using UnityEngine;
using SollaLia.POD.Utility;

namespace SollaLia.POD.OSDK
{
    public class IOSDeviceInfo
    {

        public string device_type = string.Empty;                   //用户装置的作业系统
        public string app_id = string.Empty;                        //游戏项目ID
        public string app_version_name = string.Empty;              //version name, set by developer
        public string app_version_code = string.Empty;              //version code, set by developer
        public string device_model = string.Empty;                  //Device Manual Name
        public string device_version = string.Empty;                //iOS OS Version
        public string screensize = string.Empty;                    //Device Screen Size

        public string idfv = string.Empty;                          //Identifier for Vendor
        public string idfa = string.Empty;                          //Identifier for Advertising
        public string game_center_id = string.Empty;                //Game Center ID

        public string network_type = string.Empty;                  //网络连接型态（wifi,3G,4G）

        #region Constructors
        public IOSDeviceInfo()
        { }
        #endregion
        /// <summary>
        /// Every call rewrites all fields with current values; nothing here serializes them, so the
        /// caller must do that afterwards.
        /// </summary>
        public void Initialize()
        {
            device_type = "iOS";
            GetAppId();
            GetAppVersionName();
            GetAppVersionCode();
            GetDeviceModel();
            GetDeviceVersion();
            GetScreenSize();

            // The vendor, advertising and Game Center ids are read from IOSDeviceInfoHandler only
            // when Initialize runs, and keep those values until it is called again.
            GetIdfv();
            GetIdfa();
            GetGameCenterId();

            GetNetworkType();
        }
        private void GetAppId()
        {
            app_id = Application.bundleIdentifier;
        }
        private void GetAppVersionName()
        {
            app_version_name = UnityEngine.Application.version;
        }
        private void GetAppVersionCode()
        {
            app_version_code = IOSDeviceInfoHandler.AppVersionCode;
        }
        private void GetDeviceModel()
        {
            device_model = IOSDeviceInfoHandler.DeviceModel;
        }

        private void GetDeviceVersion()
        {
            device_version = IOSDeviceInfoHandler.DeviceVersion;
        }
        private void GetScreenSize()
        {
            int width = Screen.width;
            int height = Screen.height;

            // Larger side first, so a 750 by 1334 screen gives "1334*750" in either orientation.
            screensize = width > height ? width.ToString() + '*' + height.ToString() : height.ToString() + '*' + width.ToString();

        }

        private void GetIdfv()
        {
            idfv = IOSDeviceInfoHandler.Idfv;
        }
        private void GetIdfa()
        {
            idfa = IOSDeviceInfoHandler.Idfa;
        }
        private void GetGameCenterId()
        {
            game_center_id = IOSDeviceInfoHandler.GameCenterId;
        }

        private void GetNetworkType()
        {
            // Only Unity's three reachability states are mapped; any other value leaves
            // network_type as it was.
            switch(Application.internetReachability)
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
    }
   

 
}
