/*
 * Wraps the TalkingData game analytics calls: it starts a session on device builds, records
 * account, charge, mission, item and custom events, and ends the session on destroy.
 * TalkingDataInit must run first for OnDestroy to end anything, because only a non-editor start
 * sets started.
 */
using UnityEngine;
using System.Collections.Generic;

public class TalkingData : MonoBehaviour 
{    
    private TDGAAccount account = null;
    private bool started = false;
    public void TalkingDataInit(string talkingCode)
    {
        // Editor platforms skip the start, so started stays false and OnDestroy does not call
        // OnEnd.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            return;
        }
        else
        {
            // The platform argument is always "android", whatever platform is actually running.
            TalkingDataGA.OnStart(talkingCode, "android");
            started = true;
        }
    }
    /// <summary>
    /// 登录账号统
    /// </summary>
    public void SetAccount(string accountID,string accountName,int gender)
    {
        // Until this runs, account is null and SetLevel does nothing.
        account = TDGAAccount.SetAccount(accountID);
        account.SetAccountName(accountName);
        // Only 1 maps to male; any other value, such as 0 or 2, is recorded as female.
        if(gender==1)
        {
            account.SetGender(Gender.MALE);
        }
        else
        {
            account.SetGender(Gender.FEMALE);
        }
    }

    /// <summary>
    /// 发起订单
    /// </summary>
    public void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
		TDGAVirtualCurrency.OnChargeRequest(orderId,iapId,currencyAmount,currencyType,virtualCurrencyAmount,paymentType);       
    }
    /// <summary>
    /// 订单完成
    /// </summary>
    public void OnChargeSuccess(string orderId)
    {
        TDGAVirtualCurrency.OnChargeSuccess(orderId);
    }

    /// <summary>
    /// 活动开始
    /// </summary>
    public void MissionStart(string missionID)
    {
         TDGAMission.OnBegin(missionID);
    }

    /// <summary>
    /// 活动完成
    /// </summary>
    public void MissionCompleted(string missionID)
    {
        TDGAMission.OnCompleted(missionID);
    }
    /// <summary>
    /// 道具统计
    /// </summary>
    public void OnPurchase(string item,int itemNumber,double priceInVirtualCurrency)
    {
        TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
    }
    public void OnEvent(string eventName)
    {
        // Passes an empty label, so the sent dictionary maps eventName to an empty string.
        OnEvent(eventName,string.Empty);
    }
    public void SetLevel(int level)
    {
        if (account != null)
        {
            account.SetLevel(level);
        }
    }

    /// <summary>
    /// 事件统计
    /// </summary>
    public void OnEvent(string eventName, string label)
    {
        // The single entry is keyed by the event name itself, e.g. OnEvent("Login", "vip") sends
        // "Login" mapped to "vip".
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(eventName, label);
        TalkingDataGA.OnEvent(eventName, dic);
    }
    

	// Update is called once per frame
	void Update ()
    {

        if (account != null)
        {
        }
    }
    void OnDestroy()
    {
        if (started)
        {
            TalkingDataGA.OnEnd();
        }
    }
}
