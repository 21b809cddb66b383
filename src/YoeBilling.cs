/*
 * Card-based billing plugin. Purchase sends a card number and password to a payment endpoint
 * asynchronously. Both Init and Purchase report from a coroutine that waits for a shared done
 * flag. Init must run first, since it sets the URL that Purchase posts to. Both methods use the
 * same flag, status and message fields, so a request started while another is pending resets the
 * flag that both coroutines wait on.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using SollaLia.POD.Network;
using SollaLia.POD.Utility;
using SollaLia.POD.Member;
using SollaLia.Foundation.Satellite;
using Transceiver = SollaLia.POD.Utility.Transceiver;


public class YoeBilling : SatelliteBilling
{

    ThirdBillingInitDel _currentInitCallback;
    ThirdBillingPurchaseDel _currentBillingCallback;

    /// <summary>
    /// InitCallback and PurchaseCallback poll this every frame. Setting it to true, after _status
    /// and _message, releases the waiting coroutine.
    /// </summary>
    bool _getResult = false;
    int _status;
    string _message;

    string _billingUrl = string.Empty;

    [RuntimeInitializeOnLoadMethod]
    static void RegistMethod()
    {
        BillingPlugins.RegisterPlugin(SollaLia.Foundation.Satellite.BillingSociety.Yoe, new YoeBilling());
    }

    // 取得彈性參數
    public bool GetProperty(string propertyName, out object value, params object[] parameters)
    {
        value = null;
        return false;
    }


    //初始化
    public void Init(ThirdBillingInitDel callback, params string[] parameters)
    {
        _currentInitCallback = callback;
        _currentBillingCallback = null;
        // The flag is cleared before the coroutine starts so that a true left from an earlier call
        // cannot release it with stale values.
        _getResult = false;
        SimpleRoutineObject.StartCoroutine(InitCallback());
        _billingUrl = SollaLiaMember.MemberUrl + "game/Payment/yoe.php";

        // Init does no network work: it always succeeds with OK and an empty message, which the
        // coroutine delivers on a later poll.
        _status = (int)BillingStatus.OK;
        _message = string.Empty;

        _getResult = true;
    }

    //購買 data[0]=卡號 , data[1]=密碼
    public void Purchase(ThirdBillingPurchaseDel callback, params string[] data)
    {
        _currentBillingCallback = callback;
        _getResult = false;
        SimpleRoutineObject.StartCoroutine(PurchaseCallback());

        // With fewer than two values, the call fails at once with InvalidParam, and the already
        // started coroutine delivers that result.
        if (data.Length < 2)
        {
            _status = (int)BillingStatus.InvalidParam;
            _message = "parameter failed";
            _getResult = true;
            return;
        }

        Transceiver transceiver = new Transceiver();

        // The card data is a nested JSON object holding the escaped bundle ID, card number and
        // password.
        string yoe_data = string.Format("{{\"PackageName\":\"{0}\",\"CardID\":\"{1}\",\"CardPwd\":\"{2}\"}}",
            JsonEscape(AndroidDeviceInfoHandler.BundleIdentifier), JsonEscape(data[0]), JsonEscape(data[1]));
        long requestTime = Utility.GetUnixTimeStep();
        // CheckCode covers the raw, unescaped card values and bundle ID plus
        // SollaLiaMember.HashKey, which is not sent. The "Game" and 0 passed here match the
        // PlatformCode and ServerID written below.
        string Code = Utility.GetSHA1("Game",
            SollaLiaMember.MemberGuid,
            SollaLiaMember.ClientInfo.GameGuid,
            0,
            SollaLiaMember.GameAccount,
            SollaLiaMember.CharID,
            SollaLiaMember.CustomData,
            AndroidDeviceInfoHandler.BundleIdentifier,
            data[0],
            data[1],
            requestTime,
            SollaLiaMember.HashKey);

        StringBuilder json = new StringBuilder();
        json.Append("{");
        json.AppendFormat("\"{0}\":\"{1}\",", "PlatformCode", "Game");
        // UserGuid and GameCode are written unquoted.
        json.AppendFormat("\"{0}\":{1},", "UserGuid", SollaLiaMember.MemberGuid);
        json.AppendFormat("\"{0}\":{1},", "GameCode", SollaLiaMember.ClientInfo.GameGuid);
        json.AppendFormat("\"{0}\":{1},", "ServerID", 0);
        json.AppendFormat("\"{0}\":\"{1}\",", "AccountID", JsonEscape(SollaLiaMember.GameAccount));
        json.AppendFormat("\"{0}\":\"{1}\",", "CharID", JsonEscape(SollaLiaMember.CharID));
        json.AppendFormat("\"{0}\":\"{1}\",", "CustomData", JsonEscape(SollaLiaMember.CustomData));
        json.AppendFormat("\"{0}\":{1},", "Data", yoe_data);
        json.AppendFormat("\"{0}\":{1},", "RequestTime", requestTime);
        json.AppendFormat("\"{0}\":\"{1}\"", "CheckCode", Code);
        json.Append("}");

        // The reply arrives later through this delegate, which fills the result fields and then
        // sets the flag PurchaseCallback waits on.
        transceiver.ConnectAsync(_billingUrl, json.ToString(), delegate(int status, string response)
                                              {

                                                  if (status == (int)Transceiver.ConnetStatus.OK)
                                                  {
                                                      JsonReader reader = new JsonReader();
                                                      IDictionary dictionary = reader.Deserialize(response) as IDictionary;
                                                      if (dictionary != null)
                                                      {
                                                          // Status arrives as a long and is narrowed to int,
                                                          // and the server's ErrorMessage becomes the message.
                                                          _status = (int)(long)dictionary["Status"];
                                                          _message = dictionary["ErrorMessage"].ToString();
                                                      }
                                                      else
                                                      {
                                                          // A reply that is not a JSON object is reported as
                                                          // InvalidParam.
                                                          _status = (int)BillingStatus.InvalidParam;
                                                          _message = "parameter failed";
                                                      }
                                                  }
                                                  else
                                                  {
                                                      // On a connection failure, the transceiver's own
                                                      // status code and response text are passed on.
                                                      _status = status;
                                                      _message = response;
                                                  }

                                                  _getResult = true;
                                              });
        return;
    }


    private static string JsonEscape(string value)
    {
        if (value == null) return string.Empty;
        StringBuilder sb = new StringBuilder(value.Length);
        foreach (char c in value)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < ' ') sb.AppendFormat("\\u{0:x4}", (int)c);
                    else sb.Append(c);
                    break;
            }
        }
        return sb.ToString();
    }


    // 設定彈性參數
    public bool SetProperty(string propertyName, object value, params object[] parameters)
    {
        return false;
    }


    /// <summary>
    /// Waits until the flag is set, calls the init callback once, then clears the callback.
    /// </summary>
    IEnumerator InitCallback()
    {
        while (_getResult == false)
        {
            yield return null;
        }
        _currentInitCallback(_status, _message);
        _currentInitCallback = null;
        yield return null;
    }

    IEnumerator PurchaseCallback()
    {
        while (_getResult == false)
        {
            yield return null;
        }

        // Reports the shared status and message in the dictionary shape that
        // SatelliteBillingAPI.Purchase unpacks.
        _currentBillingCallback(new Dictionary<string, object>()
				{
					{ "status", _status },
					{ "errorMessage", _message }
				});

        _currentBillingCallback = null;
        yield return null;
    }



}
