using LuaInterface;
using SollaLia.Foundation.Satellite;
using UnityEngine;

/// <summary>
/// Base of the publishing channels (TalreNia, NoChannel, GameBegine), living on the "GameChannel"
/// object. Lua drives it through GameChannelWrap and sets the callback functions below; a channel
/// SDK reports back through the *CallBack methods, which hand the result on to those functions.
/// The base keeps the analytics (TalkingData) and answers for what has no SDK behind it; a
/// subclass overrides what its SDK does and calls the base where the analytics should still see it.
/// </summary>
public class GameChannel : MonoBehaviour
{
    // Lua functions that receive the channel's results
    public LuaFunction loginCallBack;
    public LuaFunction logoutCallBack;
    public LuaFunction buyCallBack;
    public LuaFunction shareCallBack;
    public LuaFunction googleLoginCallBack;
    public LuaFunction onInitGoodsList;

    // TalkingData app ID; a subclass sets it before base.Init, empty means no analytics
    protected string talkingCode = string.Empty;
    protected TalkingData talkingData;

    public virtual void Init()
    {
        if (!string.IsNullOrEmpty(talkingCode))
        {
            talkingData = gameObject.GetComponent<TalkingData>();
            if (talkingData == null)
            {
                talkingData = gameObject.AddComponent<TalkingData>();
            }
            talkingData.TalkingDataInit(talkingCode);
        }
    }

    public virtual void Login()
    {
    }

    /// <summary>
    /// No SDK session to end here, so the logout is confirmed to Lua at once.
    /// </summary>
    public virtual void Logout()
    {
        LogoutCallBack("status=1");
    }

    /// <summary>
    /// Without an SDK account switcher the base logs out, and Lua's logout handler goes back to
    /// the sign-in.
    /// </summary>
    public virtual void SwitchAccount()
    {
        Logout();
    }

    public virtual void CreateRole(string roleName)
    {
    }

    public virtual void LoadingStart()
    {
    }

    public virtual void LoadingOver()
    {
    }

    public virtual void UpdateAssetsOver()
    {
    }

    public virtual void OnUpdateVersion()
    {
    }

    public virtual void SetLevel(int level)
    {
        if (talkingData != null)
        {
            talkingData.SetLevel(level);
        }
    }

    public virtual void Share()
    {
    }

    /// <summary>
    /// The role becomes the analytics account (gender 1 is male).
    /// </summary>
    public virtual void SetRoleInfo(string roleID, string roleName, string level, string gold, string diamond, int gender)
    {
        if (talkingData != null)
        {
            talkingData.SetAccount(roleID, roleName, gender);
        }
    }

    /// <summary>
    /// A channel without a store answers at once that it has none.
    /// </summary>
    public virtual void InitGoodsInfo()
    {
        if (onInitGoodsList != null)
        {
            onInitGoodsList.Call((double)BillingStatus.NotSupported);
        }
    }

    public virtual void OnChargeRequest(string productIndex, string productID, string roleID)
    {
    }

    public virtual void OnReady()
    {
    }

    public virtual void OnTutorialCompletion()
    {
    }

    public virtual void OnEvent(string eventID)
    {
        if (talkingData != null)
        {
            talkingData.OnEvent(eventID);
        }
    }

    public virtual void OnTaskOver(string taskID)
    {
        if (talkingData != null)
        {
            talkingData.MissionCompleted(taskID);
        }
    }

    /// <summary>
    /// A paid order is recorded as requested and completed; its payment type is the channel's name.
    /// </summary>
    public virtual void OnChargeSuccess(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount)
    {
        if (talkingData != null)
        {
            talkingData.OnChargeRequest(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, GetType().Name);
            talkingData.OnChargeSuccess(orderId);
        }
    }

    public virtual void HideIcon()
    {
    }

    public virtual void ShowIcon()
    {
    }

    public virtual void GoogleUnlockAchievement(int index)
    {
    }

    public virtual void GoogleShowAchievements()
    {
    }

    public virtual void OpenRoleView()
    {
    }

    /// <summary>
    /// The answer goes to Lua's googleLoginCallBack ("status=1" signed in, "status=0" not), since
    /// the Lua binding returns nothing.
    /// </summary>
    public virtual void IsGoogleGameServicesConnected()
    {
        OnGoogleLoginCallBack(Social.localUser.authenticated ? "status=1" : "status=0");
    }

    public virtual void GoogleShowLeaderboard()
    {
    }

    public virtual void GoogleSubmitScore(int score)
    {
    }

    /// <summary>
    /// Virtual-currency spending on an item, for the analytics.
    /// </summary>
    public virtual void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        if (talkingData != null)
        {
            talkingData.OnPurchase(item, itemNumber, priceInVirtualCurrency);
        }
    }

    public virtual void OnShopItem(string item, int itemNumber, double priceInVirtualCurrency)
    {
    }

    public virtual void CommentUs()
    {
    }

    public virtual void GoToStore()
    {
    }

    public virtual void FBInviteFriends()
    {
    }

    #region CallBack
    /// <summary>
    /// result is a query string, "status=1&amp;uid=...&amp;username=..." (status 1 is success);
    /// Lua's loginCallBack gets it as it is and reads the fields.
    /// </summary>
    public virtual void LoginCallBack(string result)
    {
        CallLua(loginCallBack, "loginCallBack", result);
    }

    public virtual void LogoutCallBack(string result)
    {
        CallLua(logoutCallBack, "logoutCallBack", result);
    }

    /// <summary>
    /// The switched-to account arrives like a sign-in, so Lua's loginCallBack gets it.
    /// </summary>
    public virtual void SwitchAccountCallBack(string result)
    {
        CallLua(loginCallBack, "loginCallBack", result);
    }

    public virtual void OnOpenLogin(string result)
    {
    }

    public virtual void ShowError(string result)
    {
        Debug.LogError(result);
    }

    public virtual void OnChargeCallBack()
    {
        if (buyCallBack != null)
        {
            buyCallBack.Call();
        }
    }

    public virtual void OnShareCallBack(string result)
    {
        CallLua(shareCallBack, "shareCallBack", result);
    }

    public virtual void OnGoogleLoginCallBack(string result)
    {
        CallLua(googleLoginCallBack, "googleLoginCallBack", result);
    }
    #endregion

    #region Permission
    // The stand-in platform asks no runtime permissions; an Android channel overrides these.
    public virtual void GetRecordAudioPermission()
    {
    }

    public virtual void GetStoragePermission()
    {
    }
    #endregion

    void CallLua(LuaFunction func, string name, string result)
    {
        if (func != null)
        {
            func.Call(result);
        }
        else
        {
            Debug.LogWarning("GameChannel: " + name + " is not set, result dropped: " + result);
        }
    }
}
