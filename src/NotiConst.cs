/// <summary>
/// 用于发送的通讯命令
/// </summary>
public class NotiConst
{
    /// <summary>
    /// 启动框架完成
    /// </summary>
    public const string START_UP = "StartUp";

    /// <summary>
    /// 分发消息
    /// </summary>
    public const string DISPATCH_MESSAGE = "DispatchMessage";

    /// <summary>
    /// 升级消息
    /// </summary>
    public const string UPDATE_MESSAGE = "UpdateMessage";

    /// <summary>
    /// 更新解压资源
    /// </summary>
    public const string UPDATE_EXTRACT = "UpdateExtract";

    /// <summary>
    /// 更新下载资源
    /// </summary>
    public const string UPDATE_DOWNLOAD = "UpdateDownload";

    /// <summary>
    /// 更新进度
    /// </summary>
    public const string UPDATE_PROGRESS = "UpdateProgress";
}
