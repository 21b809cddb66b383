/*
 * Static entry point for member requests. Each API call builds a package, signs it with an MD5
 * token, posts it as JSON through a new Transceiver and hands the reply to a coroutine, which
 * parses it and calls the caller's MemberActionResult. The parsed result goes into static fields
 * shared by every request, and the coroutine reads them in the same step in which it parses, with
 * no yield in between. SetGameInfo should run first, because each package copies ClientInfo and
 * each token uses HashKey at the moment the request is built. The billing region only forwards
 * calls to the chosen billing plugin.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SollaLia.Foundation.Satellite;
using SollaLia.POD.OSDK;
using SollaLia.POD.Utility;
using Transceiver = SollaLia.POD.Utility.Transceiver;

namespace SollaLia.POD.Member
{
    public static class SollaLiaMember
    {
        /// <summary>
        /// Callback shape for every member request: status and message always arrive, while the
        /// member guid, accounts, time and token are filled only when the reply carried UserInfo
        /// and are otherwise 0 or empty.
        /// </summary>
        public delegate void MemberActionResult(int status, string message, int memberGuid, string memberAccount, string gameAccount, long time, string token);

        /// <summary>
        /// Built when the class is first used, and its constructor reads the Android device info;
        /// packages copy DeviceID, GameGuid and DeviceInfo when they are constructed, so later
        /// changes reach only later requests.
        /// </summary>
        public static SollaLiaMemberClientInfo ClientInfo = new SollaLiaMemberClientInfo();
        /// <summary>
        /// Prepended to every token input; SetGameInfo replaces it.
        /// </summary>
        public static string HashKey = "YOUR_HASH_KEY";
        public static string MemberUrl = "http://127.0.0.1:8090/";
        /// <summary>
        /// Written by ParseLoginReceiveData only from a reply that carried UserInfo; a failed reply
        /// leaves the previous values in place.
        /// </summary>
        public static int MemberGuid = 0;
        public static string MemberAccount = string.Empty;
        public static string GameAccount = string.Empty;
        public static string CharID = string.Empty;
        public static string CustomData = string.Empty;

        /// <summary>
        /// Set to true only when a reply's is_bind is non-zero; an is_bind of zero leaves this and
        /// Platform as they were.
        /// </summary>
        public static bool IsBind = false;  //openid专用－－是否已绑过登入，格式取整
        public static int Platform = 0; //openid专用－－平台gamecenter

        /// <summary>
        /// Written only from a status -8 reply.
        /// </summary>
        public static string BindedgameAccount = string.Empty;//openid专用－－已绑定过的游戏账号


        /// <summary>
        /// Rebuilt from MemberUrl at the start of each request.
        /// </summary>
        private static   string LoginUrl = string.Empty;

        /// <summary>
        /// Result slots shared by all requests; ConnectSatelliteCallback writes them and
        /// CallbackCoroutine reads them straight after, so they only ever describe the latest
        /// reply.
        /// </summary>
        private static int _status = 0;
        private static string _message = string.Empty;
        private static long _time = 0;
        private static string _token = string.Empty;
        private static bool _hasUserInfo = false;                               //这次回应带有用户资料

        /// <summary>
        /// Turns the reply body into status, message and, when status is non-negative, the member
        /// fields. The (int)(long) casts unbox, so a number stored as anything but a long, or a
        /// missing or non-object UserInfo, throws and ends in the catch with status 22 and the
        /// exception text.
        /// </summary>
        private static void ParseLoginReceiveData(string receiveData)
        {
            try
            {
                var reader = new JsonReader();
                var resultPackage = reader.Deserialize(receiveData) as IDictionary;
                if (resultPackage != null)
                {
                    _status = (int)(long)resultPackage["Status"];
                    // A null Msg becomes an empty string, so the caller never receives null from
                    // here.
                    if (resultPackage["Msg"] != null)
                    {
                        _message = resultPackage["Msg"].ToString();
                    }
                    else
                    {
                        _message = string.Empty;
                    }

                    // Any non-negative status counts as success and needs UserInfo to carry
                    // user_guid, user_account, game_account, time, token and is_bind, with the
                    // string values non-null.
                    if (_status >= 0)
                    {
                        IDictionary userInfo = resultPackage["UserInfo"] as IDictionary;
                        // Each of these copies its value unchanged; an empty string or 0 from the
                        // server stays empty or 0.
                        MemberGuid = ((int)(long)userInfo["user_guid"] != 0) ? (int)(long)userInfo["user_guid"] : 0;
                        MemberAccount = !userInfo["user_account"].ToString().Equals(string.Empty) ? userInfo["user_account"].ToString() : string.Empty;
                        GameAccount = !userInfo["game_account"].ToString().Equals(string.Empty) ? userInfo["game_account"].ToString() : string.Empty;
                        _time = ((long)userInfo["time"] != 0) ? (long)userInfo["time"] : 0;
                        _token = !userInfo["token"].ToString().Equals(string.Empty) ? userInfo["token"].ToString() : string.Empty;

                        // platform is read only when is_bind is non-zero, so an unbound reply may
                        // leave it out.
                        if ((long)userInfo["is_bind"] != 0)
                        {
                            IsBind = true;
                            Platform = (int)(long)userInfo["platform"];//1(已登入游戏)
                        }
                        // Tells CallbackCoroutine to pass the member values to the caller.
                        _hasUserInfo = true;
                    }
                    else if (_status == -8)
                    {
                        // For status -8 only the already-bound game account is kept; _hasUserInfo
                        // stays false, so the caller gets -8 with zero member values and reads
                        // BindedgameAccount instead.
                        IDictionary userInfo = resultPackage["UserInfo"] as IDictionary;
                        BindedgameAccount = !userInfo["game_account"].ToString().Equals(string.Empty) ? userInfo["game_account"].ToString() : string.Empty;

                    }
                }
                else
                {
                    // A body that does not parse into a JSON object gives status -2, with the raw
                    // body passed back as the message.
                    _status = -2;
                    _message = receiveData;
                }
            }
            catch (Exception e)
            {
                _status = 22;
                _message = e.Message;
            }

        }

        /// <summary>
        /// Entry point for every raw reply: transport status 0 means message is the body to parse,
        /// and any other status is passed to the caller unchanged together with its message.
        /// </summary>
        private static void ConnectSatelliteCallback(int status, string message)
        {
            // Cleared first so that an earlier reply which carried UserInfo cannot make this one
            // look as if it did.
            _hasUserInfo = false;
            if (status == 0)
            {
                ParseLoginReceiveData(message);
            }
            else
            {
                // A transport failure keeps the transport's own status and message, so callers can
                // receive codes here that did not come from the server.
                _status = status;
                _message = message;
            }
        }

        // Each request waits for its own reply, read here on the main thread; only a reply that
        // carried UserInfo hands on the member values.
        private static IEnumerator CallbackCoroutine(MemberActionResult callback, Tuple<int, string>[] reply)
        {
             

            // reply[0] is filled by the transport callback; the coroutine checks once per frame
            // with no timeout, so it finishes only after a reply arrives.
            while (reply[0] == null)
            {
                yield return null;
            }
            // Parsing and the callback run in the same step, so another request's reply cannot
            // overwrite the shared result fields between them.
            ConnectSatelliteCallback(reply[0].Item1, reply[0].Item2);
            // A null callback is accepted: the reply is still parsed and the static member fields
            // still update.
            if (callback != null && _hasUserInfo) callback(_status, _message, MemberGuid, MemberAccount, GameAccount, _time, _token);
            else if (callback != null) callback(_status, _message, 0, string.Empty, string.Empty, 0, string.Empty);
        }


        #region API
        /// <summary>
        /// 设置会员系统游戏参数
        /// </summary>
        /// <param name="gameCode">游戏代码（由JFun单位统一提供）</param>
        /// <param name="hashkey">密钥（由JFun单位统一提供）</param>
        /// <param name="isDebug">是否测试专用API接口</param>
        public static void SetGameInfo(int gameCode, string hashkey, bool isDebug)
        {
            OperationSupportInterface.SetGame(gameCode);
            // Stored in ClientInfo so that every package built afterwards sends it as game_guid,
            // and also passed to OperationSupportInterface above.
            SollaLiaMember.ClientInfo.GameGuid = gameCode;
            // Every later token starts with this key.
            SollaLiaMember.HashKey = hashkey;
            if (isDebug)
            {
                SollaLiaMember.MemberUrl = "http://127.0.0.1:8090/";
            }
            else
            {
                SollaLiaMember.MemberUrl = "http://127.0.0.1:8090/";
            }

        }
        /// <summary>
        /// Sends the AppBoot event with the same device fields and token layout as DeviceLogin;
        /// only EventName differs.
        /// </summary>
        public static void AppBoot(MemberActionResult callback)
        {
            // Rebuilt on every call, so a MemberUrl change made by SetGameInfo applies from the
            // next request.
            LoginUrl = SollaLiaMember.MemberUrl + "member/V1/MemberAction.php";
            var loginInfo = new DevicePackage(SollaLiaMember.ClientInfo);
            loginInfo.EventName = "AppBoot";
            loginInfo.time = Utility.Utility.GetUnixTimeStep().ToString();
            // MD5 of a plain concatenation with no separators; for example HashKey "k", device_id
            // "d", game_guid "10" and time "123" hash the string "kd10123", so reordering or
            // adding a part changes the token.
            loginInfo.token = Utility.Utility.GetMD5(SollaLiaMember.HashKey + loginInfo.device_id + loginInfo.game_guid + loginInfo.time);

            // A one-element array shared by the transport lambda and the coroutine; it exists
            // before either starts, so the reply is seen whichever side runs first.
            var reply = new Tuple<int, string>[1];
            SimpleRoutineObject.StartCoroutine(CallbackCoroutine(callback, reply));
            // JsonUtility serializes the package's public fields, so their names become the JSON
            // keys.
            new Transceiver().ConnectAsync(LoginUrl, JsonUtility.ToJson(loginInfo), (status, message) => reply[0] = Tuple.Create(status, message));
        }
        #region 裝置金鑰
        /// <summary>
        /// 以设备认证方式登录会员
        /// </summary>
        /// <param name="callback">回调结果</param>
        ///  Status = 1 新增用户成功 or 登入成功（需要进一步跟进操作游戏的登入）
        /// Return Status 值说明：请注意：
        /// -8 绑定 openid用户专用－－同一个家用户检查用户，提示用户是否以释放绑定
        public static void DeviceLogin(MemberActionResult callback)
        {
            LoginUrl = SollaLiaMember.MemberUrl + "member/V1/MemberAction.php";
            var loginInfo = new DevicePackage(SollaLiaMember.ClientInfo);
            // Same package and token as AppBoot; the event name alone selects the action.
            loginInfo.EventName = "DeviceLogin";
            loginInfo.time = Utility.Utility.GetUnixTimeStep().ToString();
            loginInfo.token = Utility.Utility.GetMD5(SollaLiaMember.HashKey + loginInfo.device_id + loginInfo.game_guid + loginInfo.time);

            var reply = new Tuple<int, string>[1];
            SimpleRoutineObject.StartCoroutine(CallbackCoroutine(callback, reply));
            new Transceiver().ConnectAsync(LoginUrl, JsonUtility.ToJson(loginInfo), (status, message) => reply[0] = Tuple.Create(status, message));
        }
        #endregion
        #region 密碼帳號認證
        /// <summary>
        /// 以密碼帳號認證方式註冊會員
        /// </summary>
        /// <param name="account">會員帳號，6-20個英數字</param>
        /// <param name="password">會員密碼，6-20個英數字</param>
        /// <param name="callback">回調結果</param>
        /// Return Status 值說明：請注意：
        /// -8 绑定 openid用户专用－－同一个家用户检查用户，提示用户是否以释放绑定

        public static void RegAccPass(string account, string password, MemberActionResult callback)
        {
            LoginUrl = SollaLiaMember.MemberUrl + "member/V1/MemberAction.php";
            var loginInfo = new AccPassPackage(SollaLiaMember.ClientInfo);
            loginInfo.EventName = "Reg";
            // Reg and Login use the same package and token layout and are told apart only by
            // EventName.
            loginInfo.user_account = account;
            loginInfo.user_passwd = password;
            loginInfo.time = Utility.Utility.GetUnixTimeStep().ToString();
            // Account and password go between device_id and game_guid: HashKey + device_id +
            // user_account + user_passwd + game_guid + time, with no separators.
            loginInfo.token = Utility.Utility.GetMD5(SollaLiaMember.HashKey + loginInfo.device_id +loginInfo.user_account   + loginInfo.user_passwd + loginInfo.game_guid + loginInfo.time);

            var reply = new Tuple<int, string>[1];
            SimpleRoutineObject.StartCoroutine(CallbackCoroutine(callback, reply));
            new Transceiver().ConnectAsync(LoginUrl, JsonUtility.ToJson(loginInfo), (status, message) => reply[0] = Tuple.Create(status, message));

        }
        /// <summary>
        /// 以密碼帳號認證方式登入會員
        /// </summary>
        /// <param name="account">會員帳號，6-20個英數字</param>
        /// <param name="password">會員密碼，6-20個英數字</param>
        /// <param name="callback">回調結果</param>
        /// Return Status 值說明：请注意：
        /// -8 绑定 openid用户专用－－同一个家用户检查用户，提示用户是否以释放绑定
        public static void AccPassLogin(string account, string password, MemberActionResult callback)
        {
            LoginUrl = SollaLiaMember.MemberUrl + "member/V1/MemberAction.php";
            var loginInfo = new AccPassPackage(SollaLiaMember.ClientInfo);
            loginInfo.EventName = "Login";
            loginInfo.user_account = account;
            loginInfo.user_passwd = password;
            loginInfo.time = Utility.Utility.GetUnixTimeStep().ToString();
            loginInfo.token = Utility.Utility.GetMD5(SollaLiaMember.HashKey + loginInfo.device_id + loginInfo.user_account + loginInfo.user_passwd + loginInfo.game_guid + loginInfo.time);

            var reply = new Tuple<int, string>[1];
            SimpleRoutineObject.StartCoroutine(CallbackCoroutine(callback, reply));
            new Transceiver().ConnectAsync(LoginUrl, JsonUtility.ToJson(loginInfo), (status, message) => reply[0] = Tuple.Create(status, message));
        }
        #endregion
        #region OPEN-ID认证
        /// <summary>
        /// 以第三方平台账号登录会员
        /// </summary>
        /// <param name="platform">第三方平台</param>
        /// <param name="callback">回调结果</param>
        /// <returns></returns>
        /// <remarks>
        /// Return Status 值说明：请注意：
        /// -6 绑定 openid用户专用
        /// -8 绑定 openid用户专用－－同一个家用户检查用户，提示用户是否以释放绑定
        /// </remarks>
        public static void OpenidLogin(LoginSociety platform,MemberActionResult callback)
        {
            LoginUrl = SollaLiaMember.MemberUrl + "member/V1/MemberAction.php";
            // The plugin login runs first, and the member request is sent only from its callback,
            // once the third-party id is known.
            LoginPlugins.GetInstance(platform).Login(data => {
                if (data != null)
                {
                    string open_id = string.Empty;
                    // Each listed platform reads the UID entry; any other platform leaves open_id
                    // empty and ends with status -3.
                    switch (platform)
                    {
                        case LoginSociety.Facebook:
                            open_id = data["UID"] as string;
                            break;
                        case LoginSociety.Google:
                            open_id = data["UID"] as string;
                            break;
                        case LoginSociety.GameCenter:
                            open_id = data["UID"] as string;
                            break;
                        default:
                            break;
                    }

                    if (!open_id.Equals(string.Empty))
                    {
                        var loginInfo = new OpenIDPackage(SollaLiaMember.ClientInfo);
                        loginInfo.EventName = "OpenidLogin";
                        loginInfo.openid               = open_id;
                        // The enum name becomes the platform text, both in the JSON and in the
                        // token.
                        loginInfo.platform             = platform.ToString();
                        loginInfo.time                 = Utility.Utility.GetUnixTimeStep().ToString();
                        // Token order is HashKey + device_id + openid + platform + game_guid +
                        // time, with no separators.
                        loginInfo.token                = Utility.Utility.GetMD5(SollaLiaMember.HashKey + loginInfo.device_id + loginInfo.openid +  loginInfo.platform + loginInfo.game_guid + loginInfo.time);

                        var reply = new Tuple<int, string>[1];
                        SimpleRoutineObject.StartCoroutine(CallbackCoroutine(callback, reply));
                        new Transceiver().ConnectAsync(LoginUrl, JsonUtility.ToJson(loginInfo), (status, message) => reply[0] = Tuple.Create(status, message));
                    }
                    else
                    {
                        // These failures call back directly, without the coroutine, with status -3
                        // and empty member values, and leave the shared result fields untouched.
                        callback(-3, "openid is empty", 0, string.Empty, string.Empty, 0, string.Empty);
                    }

                }
                else
                {
                    callback(-3, "openid is empty", 0, string.Empty, string.Empty, 0, string.Empty);
                }

            });
        }
        /// <summary>
        /// 以第三方平台账号绑定会员
        /// </summary>
        /// <param name="platform">第三方平台</param>
        /// <param name="callback">回调结果</param> 
        /// <remarks>若绑定没有成功会有回调通知 成功绑定 or 失败绑定</remarks>
        /// Return Status 值说明：请注意：
        /// -6 绑定 openid用户专用
        public static void OpenidBind(LoginSociety platform, MemberActionResult callback)
        {
            LoginUrl = SollaLiaMember.MemberUrl + "member/V1/MemberAction.php";
            LoginPlugins.GetInstance(platform).Login(data => {
                if (data != null)
                {
                    string open_id          = string.Empty;
                    switch (platform)
                    {
                        case LoginSociety.Facebook:
                            open_id = data["UID"] as string;
                            break;
                        case LoginSociety.Google:
                            open_id = data["UID"] as string;
                            break;
                        case LoginSociety.GameCenter:
                            open_id = data["UID"] as string;
                            break;
                        default:
                            break;
                    }

                    if (!open_id.Equals(string.Empty))
                    {
                        var loginInfo = new OpenIDPackage(SollaLiaMember.ClientInfo);
                        // Same flow and token as OpenidLogin; only the event name sent differs.
                        loginInfo.EventName = "OpenidBind";
                        loginInfo.openid               = open_id;
                        loginInfo.platform             = platform.ToString();
                        loginInfo.time                 = Utility.Utility.GetUnixTimeStep().ToString();
                        loginInfo.token                = Utility.Utility.GetMD5(SollaLiaMember.HashKey + loginInfo.device_id + loginInfo.openid +  loginInfo.platform + loginInfo.game_guid + loginInfo.time);

                        var reply = new Tuple<int, string>[1];
                        SimpleRoutineObject.StartCoroutine(CallbackCoroutine(callback, reply));
                        new Transceiver().ConnectAsync(LoginUrl, JsonUtility.ToJson(loginInfo), (status, message) => reply[0] = Tuple.Create(status, message));
                    }
                    else
                    {
                        callback(-3, "openid is empty", 0, string.Empty, string.Empty, 0, string.Empty);
                    }

                }
                else
                {
                    callback(-3, "openid is empty", 0, string.Empty, string.Empty, 0, string.Empty);
                }

            });
        }
        #endregion
        #endregion
        #region billing
        public static void Init(BillingSociety societyNumber, System.Action<int, string> callback, params string[] parameters)
        {
            // Relays the billing plugin's error code and message unchanged.
            BillingPlugins.GetInstance(societyNumber).Init((errorCode, errorMessage) => {
                callback(errorCode, errorMessage);
            }, parameters);
        }
        public static void GetItemList(BillingSociety societyNumber, out object value, params object[] parameter)
        {
            // Reads the plugin's ItemList property into value; what value holds depends on the
            // plugin.
            BillingPlugins.GetInstance(societyNumber).GetProperty("ItemList",out value, parameter);
        }

        public static void Purchase(BillingSociety societyNumber, System.Action<int, string> callback, params string[] parameters)
        {
            BillingPlugins.GetInstance(societyNumber).Purchase(data =>
            {
                // These casts unbox, so the plugin data must hold a boxed int under status and a
                // string or null under errorMessage, or this throws inside the plugin callback.
                callback((int)data["status"], (string)data["errorMessage"]);
            }, parameters);
        }
        #endregion
    }
}
