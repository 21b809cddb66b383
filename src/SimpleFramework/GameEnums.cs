namespace SimpleFramework
{
    /// <summary>
    /// The "IsRestart" PlayerPrefs value: END makes a new GlobalGenerator remove itself (the
    /// running game restarts in place) and resets the value to NONE.
    /// </summary>
    public enum ReStartState
    {
        NONE = 0,
        END = 1,
    }

    /// <summary>
    /// What the update dialog (UIUpdateWarn) asks: to download the resource update, to get the
    /// new app from the store, or that the update failed.
    /// </summary>
    public enum UpdateWarnType
    {
        WarnUpdate,
        WarnDownload,
        UpdateFail,
    }

    /// <summary>
    /// The update dialog's buttons: Yes and No for a question, Sure for a notice.
    /// </summary>
    public enum UpdateClickInfo
    {
        Yes,
        No,
        Sure,
    }

    public delegate void OnUpdateWarnClick(UpdateClickInfo clickInfo);

    /// <summary>
    /// The device system that Helper.GetDeviceSysten reports.
    /// </summary>
    public enum OSType
    {
        ANDROID = 1,
        APPLE = 2,
    }
}

/// <summary>
/// What an Audio belongs to: MusicManager.PlayAudio's int type (3 is the background music,
/// 5 its default, an ordinary sound), and the manager that recycles a Model or Skill sound.
/// </summary>
public enum GameAudioType
{
    Model = 1,
    Skill = 2,
    BgMusic = 3,
    Guide = 4,
}
