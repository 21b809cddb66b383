/*
 * Connects the game channel to the SollaLia member and operations SDK on Android. Init reads
 * Unity's current activity into static fields, and the permission calls and the share capture
 * depend on it. LoginInit sets the game code and hash key, Login builds the login UI under the UI
 * canvas, and LoginCallBack stores the member, device and game identifiers in
 * OperationSupportInterface before reporting success to the base class. Gameplay hooks such as
 * role creation, level-up, tutorial events, tasks and shop purchases become SDK events through
 * SendEvent. The store item list and purchases go through SollaLiaMember with Google billing, and
 * their results go back to script callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleFramework;
using SimpleFramework.Manager;
using SollaLia.POD.Member;
using SollaLia.POD.OSDK;
using SollaLia.Foundation.Satellite;

/// <summary>
/// TalreNias資料
/// </summary>
public class TalreNia : GameChannel
{
    static string JAVA_CLASS = "com.unity3d.player.UnityPlayer";
    /// <summary>
    /// These static fields are shared by all instances. They stay null until Init runs, and every
    /// later Call on androidJavaObject requires them.
    /// </summary>
    static AndroidJavaClass androidJavaClass;
    static AndroidJavaObject androidJavaObject;
    /// <summary>
    /// Holds the login UI created in Login. SetLoginLayer reads it again one frame later.
    /// </summary>
    private GameObject JFLogin;
    //遊戲代碼
    int _gameCode = 50;
    //第三方驗證
    string _hashKey = "YOUR_HASH_KEY";

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        Debuger.Log("TalreNia Init");
        //Sdk初始佔狀態設置
        androidJavaClass = new AndroidJavaClass(JAVA_CLASS);
        // The activity must be read before any Java method is called on it. initPermission is the
        // first such call.
        androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        androidJavaObject.Call("initPermission");

        // talkingCode is assigned before base.Init() is called, so the base initialisation already
        // sees this value.
        talkingCode = "YOUR_TALKINGDATA_APP_ID";
        base.Init();
    }

    /// <summary>
    /// 初始化登入資料
    /// </summary>
    /// <param name="gameCode">遊戲代碼</param>
    /// <param name="isDebug">是否Debug</param>
    public void LoginInit(int gameCode, bool isDebug)
    {
        // This replaces the default of 50. The same code is later passed to SetGame after a
        // successful login, so LoginInit must run before that callback.
        this._gameCode = gameCode;
        //SDK初始化
        OperationSupportInterface.Initialize();
        //註冊初始化
        SollaLiaMember.SetGameInfo(this._gameCode, this._hashKey, isDebug);

    }

    /// <summary>
    /// 登錄
    /// </summary>
    public override void Login()
    {
        Debuger.Log("TalreNia Login");

        UIManager uiManager = AppFacade.Instance.GetManager<UIManager>("UIManager");
        // A new login UI instance is made on each call, then placed under the "@UIPanel" root with
        // unit scale, origin position and zero size delta.
        JFLogin = uiManager.CreateUI("TalreNias");

        SceneManager sceneManager = AppFacade.Instance.GetManager<SceneManager>("SceneManager");
        GameObject canvas = sceneManager.GetUIRoot("@UIPanel");

        JFLogin.transform.SetParent(canvas.transform);
        JFLogin.transform.localScale = new Vector3(1f, 1f, 1f);
        RectTransform rectTransform = JFLogin.GetComponent<RectTransform>();
        rectTransform.position = new Vector3(0, 0, 0);
        rectTransform.sizeDelta = new Vector2(0f, 0f);
        // Moving it to the last sibling makes it draw above the other children of the canvas.
        JFLogin.transform.SetAsLastSibling();

        TELLALIALoginUIManager jfilUIManager = JFLogin.GetComponent<TELLALIALoginUIManager>();

        // The handler is attached to this new instance's LoginResultHandler, so the 4-argument
        // LoginCallBack receives its result.
        jfilUIManager.LoginResultHandler += LoginCallBack;

        jfilUIManager.OpenLoginUI(false);

        // The same move is repeated at the end of the frame, so siblings added later in this frame
        // do not cover the login UI.
        StartCoroutine(SetLoginLayer());

        base.Login();
    }

    IEnumerator SetLoginLayer()
    {

        yield return new WaitForEndOfFrame();

        JFLogin.transform.SetAsLastSibling();
    }

    /// <summary>
    /// 登出
    /// </summary>
    public override void Logout()
    {
        Debuger.Log("TalreNia Logout");

        base.Logout();
    }

    /// <summary>
    /// 建角
    /// </summary>
    /// <param name="roleName">ROLENAME</param>
    public override void CreateRole(string roleName)
    {
        Debuger.Log("TalreNia CreateRole");
        SetCharId(roleName);
        SendEvent(SollaLia.POD.OSDK.EventCode.GameCreateChar);

        base.CreateRole(roleName);
    }
    /// <summary>
    /// 開始加載頁面
    /// </summary>
    public override void LoadingStart()
    {
        Debuger.Log("TalreNia LoadingStart");

        base.LoadingStart();
    }

    /// <summary>
    /// 結束加載頁面
    /// </summary>
    public override void LoadingOver()
    {
        Debuger.Log("TalreNia LoadingOver");

        base.LoadingOver();
    }

    public override void UpdateAssetsOver()
    {
        Debuger.Log("TalreNia UpdateAssetsOver");

        base.UpdateAssetsOver();
    }

    public override void OnUpdateVersion()
    {
    }

    /// <summary>
    /// 設置玩家等級
    /// </summary>
    /// <param name="level">等級</param>
    public override void SetLevel(int level)
    {
        Debuger.Log("TalreNia SetLevel " + level);
        // The character level is set in the SDK context first, then the LevelUp event sends it as
        // text. For example, level 12 is sent as "12".
        SetCharLevel(level);
        SendEvent(SollaLia.POD.OSDK.EventCode.LevelUp, level.ToString());
        base.SetLevel(level);
    }

    public override void Share()
    {
        Debuger.Log("TalreNia ShareFacebookWithImage");
        base.Share();
    }

    /// <summary>
    /// Reads the whole screen into an RGB24 texture and encodes it as PNG, then frees the texture.
    /// The PNG is written to screencapture.png under persistentDataPath, and that path is handed to
    /// the Java side.
    /// </summary>
    IEnumerator DoCapture()
    {
        int width = Screen.width;
        int height = Screen.height;

        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0, true);
        byte[] imagebytes = tex.EncodeToPNG();
        Destroy(tex);
        string strImageInfo = System.Convert.ToBase64String(imagebytes);
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/screencapture.png", imagebytes);
        androidJavaObject.Call("facebookShareLink", Application.persistentDataPath + "/screencapture.png");
        yield return null;
    }

    /// <summary>
    /// 設置玩家信息
    /// </summary>
    /// <param name="roleID">玩家角色賬號</param>
    /// <param name="roleName">玩家角色名</param>
    /// <param name="level">玩家角色等級</param>
    /// <param name="gold">玩家角色金幣數</param>
    /// <param name="diamond">玩家角色鑽石數</param>
    public override void SetRoleInfo(string roleID, string roleName, string level, string gold, string diamond, int gender)
    {
        // Only level, gold and diamond are logged; all six values go to the base class unchanged.
        Debug.Log("TalreNia SetRoleInfo");
        Debug.Log("level: " + level);
        Debug.Log("gold: " + gold);
        Debug.Log("diamond: " + diamond);

        base.SetRoleInfo(roleID, roleName, level, gold, diamond, gender);
    }

    public override void InitGoodsInfo()
    {
        Debug.Log("InitGoodsInfo");
        // Loading runs through the SDK, and when it completes it reports back through
        // OnInitItemList.
        SollaLiaMember.Init(BillingSociety.Google, this.OnInitItemList);
    }

    public GoodsInfo[] GetItemList()
    {
        object itemListValue;
        // The SDK returns the list through an object out parameter, which is cast to a list of
        // store items.
        SollaLiaMember.GetItemList(BillingSociety.Google, out itemListValue);
        List<SollaLia.Foundation.Satellite.Item> storeItems = (List<SollaLia.Foundation.Satellite.Item>)itemListValue;
        List<GoodsInfo> itemsList = new List<GoodsInfo>();
        // Fields are copied one by one in store order. For example, 2 store items become a
        // 2-element GoodsInfo array.
        for (var i = 0; i < storeItems.Count; i++)
        {
            GoodsInfo newItem = new GoodsInfo();
            newItem.ID = storeItems[i].ID;
            newItem.Price = storeItems[i].Price;
            newItem.PriceAmountMicros = storeItems[i].PriceAmountMicros;
            newItem.Currency = storeItems[i].Currency;
            newItem.Title = storeItems[i].Title;
            newItem.Description = storeItems[i].Description;
            itemsList.Add(newItem);
        }
        return itemsList.ToArray();
    }

    /// <summary>
    /// 請求支付接口（安卓）
    /// </summary>
    /// <param name="productIndex">產品編號</param>
    /// <param name="productID">產品ID（同Google和IAPP後台當中的ID）</param>
    /// <param name="roleID">角色ID</param>
    public override void OnChargeRequest(string productIndex, string productID, string roleID)
    {
        // The role ID is placed in CustomData just before the Google purchase starts. The result
        // then arrives in OnPurchaseCallBack.
        SollaLiaMember.CustomData = roleID;
        SollaLiaMember.Purchase(BillingSociety.Google, this.OnPurchaseCallBack, productID);
    }

    private void OnPurchaseCallBack(int status, string errorMessage)
    {
        // Status and message are forwarded unchanged. If buyCallBack is unset, the result is
        // dropped.
        if (buyCallBack != null) buyCallBack.Call(status, errorMessage);
    }

    /// <summary>
    /// 遊戲載入完成，開始遊戲
    /// </summary>
    public override void OnReady()
    {
        base.OnReady();
    }

    public override void OnTutorialCompletion()
    {
        base.OnTutorialCompletion();
    }

    public override void SwitchAccount()
    {
        base.SwitchAccount();
    }

    public override void OnEvent(string eventID)
    {
        base.OnEvent(eventID);

        // Only event IDs "1000" and "1125" map to TutorialStart and TutorialEnd. Every other ID
        // reaches the base class only.
        if (eventID == "1000")
        {
            SendEvent(SollaLia.POD.OSDK.EventCode.TutorialStart, eventID);
        }
        else if (eventID == "1125")
        {
            SendEvent(SollaLia.POD.OSDK.EventCode.TutorialEnd, eventID);
        }
    }

    public override void OnTaskOver(string taskID)
    {
        base.OnTaskOver(taskID);

        // Each finished task ID is sent as an Achievement event after the base handling.
        SendEvent(SollaLia.POD.OSDK.EventCode.Achievement, taskID);
    }

    public override void OnChargeSuccess(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount)
    {
        base.OnChargeSuccess(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount);
    }

    public override void HideIcon()
    {
    }
    public override void ShowIcon()
    {
    }

    public override void GoogleUnlockAchievement(int index)
    {
    }

    public override void GoogleShowAchievements()
    {
    }

    public override void OpenRoleView()
    {
        // Calls LoadLogin on the UILoginCtrl script with an empty argument.
        Util.CallMethod("UILoginCtrl", "LoadLogin", string.Empty);
    }

    public override void IsGoogleGameServicesConnected()
    {
        base.IsGoogleGameServicesConnected();
    }

    public override void GoogleShowLeaderboard()
    {
    }

    public override void GoogleSubmitScore(int score)
    {
    }

    public override void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        // The count and price are sent as text. For example, ("gem", 3, 150.0) becomes "gem", "3",
        // "150".
        SendEvent(SollaLia.POD.OSDK.EventCode.ShopItem, item, itemNumber.ToString(), priceInVirtualCurrency.ToString());
        base.OnPurchase(item, itemNumber, priceInVirtualCurrency);
    }

    public virtual void OnShopItem(string item, int itemNumber, double priceInVirtualCurrency)
    {
        // Only the item name goes with this event, unlike OnPurchase, which also sends the count
        // and price.
        SendEvent(SollaLia.POD.OSDK.EventCode.ShopItem1, item);
        base.OnShopItem(item, itemNumber, priceInVirtualCurrency);
    }

    public override void CommentUs()
    {
        base.CommentUs();
    }

    public override void GoToStore()
    {
        // The store page opens in a web view before the base GoToStore runs.
        Helper.OpenWebView("https://play.google.com/store/apps/details?id=com.talrenias.hv");
        base.GoToStore();
    }

    #region CallBack
    /// <summary>
    /// Status 0 means success. The member GUID and account come from SollaLiaMember itself, not
    /// from the callback's arguments.
    /// </summary>
    public void LoginCallBack(int status, string deviceID, string gameAccount, string token)
    {
        // On success, the setters fill the SDK context (member, game, account, device, server "1")
        // before the base class sees the result. The result is rewritten as
        // "status=1&uid=<gameAccount>&username=" with an empty username. On failure the method
        // only logs, so the base class receives nothing.
        if (status == 0)
        {
            Debug.Log("登入成功 " + gameAccount);
            SetMemberGuid(SollaLiaMember.MemberGuid);
            SetMemberAccount(SollaLiaMember.MemberAccount);
            SetGame(_gameCode);
            SetGameAccount(gameAccount);
            SetDeviceId(deviceID);
            SetGameServer("1");
            base.LoginCallBack("status=1&uid=" + gameAccount + "&username=");
            
        }
        else
        {
            Debug.LogError("登入失敗");
        }
    }

    /// <summary>
    /// 初始化商城訂單資料
    /// </summary>
    /// <param name="status">狀態碼</param>
    /// <param name="errorMessage">錯誤訊息</param>
    public void OnInitItemList(int status, string errorMessage)
    {
        if (onInitGoodsList != null)
        {
            // Only the status is passed on, as a double. Nothing happens if onInitGoodsList is
            // unset.
            onInitGoodsList.Call((double)status);
        }
    }

    public override void LogoutCallBack(string result)
    {
        base.LogoutCallBack(result);
    }

    public override void SwitchAccountCallBack(string result)
    {
        base.SwitchAccountCallBack(result);
    }

    public override void ShowError(string result)
    {
        base.ShowError(result);
    }

    public override void OnChargeCallBack()
    {
    }

    public override void OnGoogleLoginCallBack(string result)
    {
        base.OnGoogleLoginCallBack(result);
    }

    public virtual void OnShareCallBack(string result)
    {
        base.OnShareCallBack(result);
    }

    #endregion

    #region TellaLia SDK Setting
    public void SetMemberGuid(int memberGuid)
    {
        OperationSupportInterface.SetMemberGuid(memberGuid);
    }

    public void SetMemberAccount(string memberAccount)
    {
        OperationSupportInterface.SetMemberAccount(memberAccount);
    }

    public void SetGame(int game)
    {
        OperationSupportInterface.SetGame(game);
    }

    public void SetGameAccount(string gameAccount)
    {
        OperationSupportInterface.SetGameAccount(gameAccount);
    }

    public void SetCharLevel(int charLevel)
    {
        OperationSupportInterface.SetCharLevel(charLevel);
    }

    public void SetDeviceId(string deviceId)
    {
        OperationSupportInterface.SetDeviceId(deviceId);
    }

    /// <summary>
    /// Besides the SDK context, the ID is stored in SollaLiaMember.CharID. CreateRole sets it
    /// before sending GameCreateChar.
    /// </summary>
    public void SetCharId(string charId)
    {
        OperationSupportInterface.SetCharId(charId);
        SollaLiaMember.CharID = charId;
    }

    public void SetGameServer(string server)
    {
        OperationSupportInterface.SetGameServer(server);
    }

    /// <summary>
    /// The params array lets callers pass zero or more values. CreateRole passes none, and
    /// OnPurchase passes three.
    /// </summary>
    private void SendEvent(SollaLia.POD.OSDK.EventCode eventCode, params string[] values)
    {
        OperationSupportInterface.SendEvent(eventCode, values);
    }
    #endregion

    #region Permission

    public override void GetRecordAudioPermission()
    {
        // This requires Init to have set androidJavaObject. Unlike the empty channel, nothing is
        // delegated to the base class.
        androidJavaObject.Call("getRecordAudioPermission");
    }

    public override void GetStoragePermission()
    {
        // This is also a Java call on the activity fetched in Init.
        androidJavaObject.Call("getStoragePermission");
    }
    #endregion
}
