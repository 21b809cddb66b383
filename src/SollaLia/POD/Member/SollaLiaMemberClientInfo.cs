/*
 * Holds the device id, game id and serialized device description that every member package copies.
 * The constructor fills them from the Android device readers. SetSuffix changes the Android app id
 * and reserializes DeviceInfo, so only packages built afterwards see the new text.
 */
using UnityEngine;
using SollaLia.Foundation.Satellite;
using SollaLia.POD.OSDK;
using SollaLia.POD.Utility;

namespace SollaLia.POD.Member
{
    public class SollaLiaMemberClientInfo
    {
        #region Attributes
        public string DeviceID = string.Empty;
        /// <summary>
        /// Replaced by SetGameInfo.
        /// </summary>
        public int GameGuid = 10;
        public string DeviceInfo = string.Empty;
        #endregion
        private AndroidDeviceInfo _androidDeviceInfo = new AndroidDeviceInfo();
        private IOSDeviceInfo _iOSDeviceInfo = new IOSDeviceInfo();

        #region Constructor
        public SollaLiaMemberClientInfo()
        {
            DeviceID = AndroidDeviceInfoHandler.DeviceId;
            _androidDeviceInfo.Initialize();
            DeviceInfo = JsonUtility.ToJson(_androidDeviceInfo);
        }
        #endregion

        public void SetSuffix(string suffix)
        {
            _androidDeviceInfo.SetSuffix(suffix);
            DeviceInfo = JsonUtility.ToJson(_androidDeviceInfo);
        }
        
    }
}
