/*
 * Defines the contracts for pluggable payment and login providers: status enums, item and purchase
 * records, and two interfaces. A billing provider is set up with Init, which reports an int status
 * and error text through ThirdBillingInitDel, and Purchase reports its result as a string-keyed
 * dictionary; login likewise returns its result as a dictionary. Both interfaces expose extra
 * settings through named GetProperty and SetProperty calls with open-ended parameters.
 */
namespace SollaLia.Foundation.Satellite
{
    /// <summary>
    /// Values 0 and 1 report success; every value from 2 up names a failure.
    /// </summary>
    public enum BillingCode : int
    {
        // 初始化成功
        InitializeSuccess = 0,
        // 读取网站信息成功
        LoadWebSiteSuccess = 1,
        // 下载资源文件失败
        LoadResourceError = 2,
        // 状态错误
        StateError = 3,
        // 初始化失败
        InitializeFailedError = 4,
        // 验证购买失败
        VerifyFailedError = 5,
        // 消耗购买失败
        ConsumeFailedError = 6,
        // 连接服务器失败
        ConnectionFailedError = 7
    }

    public enum BillingSociety : int
    {
        // 智冠
        MyCard = 0,
        // 游戏橘子
        Gash = 1,
        // GooglePlay
        Google = 2,
        // AppStore
        Apple = 3,
        // QuickSDK
        Quick = 4,
        // YOE计费
        Yoe = 5
    }

    /// <summary>
    /// Names and values 0 through 20 match System.Net.WebExceptionStatus member for member, so an
    /// integer cast carries a web error status across; 21 and 22 are additions for login and JSON
    /// parsing.
    /// </summary>
    public enum ClientStatus : int
    {
        // 正常
        Success = 0,
        // 解析网址失败
        NameResolutionFailure = 1,
        // 连接失败
        ConnectFailure = 2,
        // 传输失败
        ReceiveFailure = 3,
        // 发送失败
        SendFailure = 4,
        // 管线错误
        PipelineFailure = 5,
        // 请求被取消
        RequestCanceled = 6,
        // 协议错误,接收到了无效的内容
        ProtocolError = 7,
        // 连接已关闭
        ConnectionClosed = 8,
        // 信任错误
        TrustFailure = 9,
        // 安全频道错误
        SecureChannelFailure = 10,
        // 服务器协议违规
        ServerProtocolViolation = 11,
        // 保持连接失败
        KeepAliveFailure = 12,
        // 请求挂起
        Pending = 13,
        // 请求超时
        Timeout = 14,
        // 代理服务器地址解析失败
        ProxyNameResolutionFailure = 15,
        // 未知错误
        UnknownError = 16,
        // 内容超出长度限制
        MessageLengthLimitExceeded = 17,
        // 缓存未命中
        CacheEntryNotFound = 18,
        // 不允许缓存
        RequestProhibitedByCachePolicy = 19,
        // 不允许代理
        RequestProhibitedByProxy = 20,
        // 未登入
        NotLogin = 21,
        // json解析错误
        JsonError = 22
    }

    public struct Company
    {
        public string ProductServiceID;
        public string ProductServiceName;
    }

    public struct Item
    {
        public string ID;
        public string Price;
        public long PriceAmountMicros;
        public string Currency;
        public string Title;
        public string Description;
    }

    public enum LoginSociety : int
    {
        // 快速登入
        Guest = 0,
        // Facebook
        Facebook = 1,
        // Google
        Google = 2,
        // GameCenter
        GameCenter = 3,
        // QuickSDK渠道登入
        Quick = 4
    }

    public struct PurchasePacket
    {
        public string PlatformCode;
        public int UserGuid;
        public int GameCode;
        public int ServerID;
        public string AccountID;
        public string CharID;
        // 交易代码(自定义验证码)
        public string CustomData;
        // 交易订单资料
        public PurchaseReceipt Data;
        public long RequestTime;
        public string CheckCode;
    }

    public struct PurchasedItem
    {
        public string OrderID;
        public string PackageName;
        public string ProductID;
        public int PurchaseState;
        public long PurchaseTime;
        public string PurchaseToken;
    }

    public interface SatelliteBilling
    {
        void Init(ThirdBillingInitDel callback, params string[] parameters);
        void Purchase(ThirdBillingPurchaseDel callback, params string[] data);
        /// <summary>
        /// The bool return with an out value follows the usual try-pattern; property names are
        /// plain strings, so a misspelt name is not caught at compile time.
        /// </summary>
        bool GetProperty(string propertyName, out object value, params object[] parameters);
        bool SetProperty(string propertyName, object value, params object[] parameters);
    }

    public interface SatelliteLogin
    {
        void Login(ThirdLoginResultDel callback, params object[] parameters);
        bool GetProperty(string propertyName, out object value, params object[] parameters);
        bool SetProperty(string propertyName, object value, params object[] parameters);
    }

    /// <summary>
    /// Values are explicit, so reordering members does not change numbers stored or compared
    /// elsewhere.
    /// </summary>
    public enum StoreState : int
    {
        // 未初始化
        UnInitialized = 0,
        // 读取远端资源
        GetResource = 1,
        // 取得商品资讯
        GetItemInformation = 2,
        // 消耗购买
        ConsumePurchase = 3,
        // 购买
        Purchase = 4
    }

    /// <summary>
    /// Status is typed as a plain int rather than one of the enums declared here.
    /// </summary>
    public delegate void ThirdBillingInitDel(int status, string errorMessage);

    /// <summary>
    /// Purchase results arrive as an untyped dictionary, so keys and value types must be agreed
    /// between provider and caller.
    /// </summary>
    public delegate void ThirdBillingPurchaseDel(System.Collections.Generic.Dictionary<string, object> data);

    public delegate void ThirdLoginResultDel(System.Collections.Generic.Dictionary<string, object> data);
}
