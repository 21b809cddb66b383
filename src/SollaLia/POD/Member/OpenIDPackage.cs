/*
 * Carries a third-party login or bind request body that JsonUtility serializes, using the field
 * names as JSON keys. The constructor fills device id, game id and device info from the client
 * info, and the caller adds the event name, third-party id, platform name, time and token.
 */
namespace SollaLia.POD.Member
{
    internal class OpenIDPackage
    {
        public string EventName = string.Empty;           //事件名称
        public string device_id = string.Empty;         //装置识别码
        public string openid = string.Empty;            //从第三方拿到的ID
        public string platform = string.Empty;          //SDK名称
        public string game_guid = string.Empty;         //遊戏识别码，运营提供
        public string time = string.Empty;              //时间缀记
        public string token = string.Empty;             //校正值=MD5(HashKey + device_id + openID + platform + game_guid + time)
        public string DeviceInfo = string.Empty;            //装置信息

        public OpenIDPackage(SollaLiaMemberClientInfo clientInfo)
        {
            device_id = clientInfo.DeviceID;
            game_guid = clientInfo.GameGuid.ToString();
            DeviceInfo = clientInfo.DeviceInfo;
        }
    }
}
