/*
 * Carries a device-only request body that JsonUtility serializes, using the field names as JSON
 * keys. The constructor copies device id, game id as text and device info from the client info,
 * and the caller sets EventName, time and token before sending.
 */
namespace SollaLia.POD.Member
{
    internal class DevicePackage
    {
        public string EventName = string.Empty;           //事件名称
        public string device_id = string.Empty;         //装置识别码
        public string game_guid = string.Empty;         //遊戏识别码，运营提供
        public string time = string.Empty;              //时间缀记
        public string token = string.Empty;             //校正值=MD5(HashKey + device_id + game_guid + time)
        public string DeviceInfo = string.Empty;            //装置信息

        public DevicePackage(SollaLiaMemberClientInfo clientInfo)
        {
            device_id = clientInfo.DeviceID;
            game_guid = clientInfo.GameGuid.ToString();
            DeviceInfo = clientInfo.DeviceInfo;
        }
    }
}
