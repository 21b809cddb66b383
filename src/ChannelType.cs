/// <summary>
/// The publishing channels the client can be built for; each name is the class of its GameChannel.
/// Helper.GetChannelId parses a name and hands the number to Lua as the channel id, so the values
/// are explicit and must not be renumbered.
/// </summary>
public enum ChannelType
{
    // No publisher SDK: device login kept in PlayerPrefs
    NoChannel = 0,
    // The plain GameChannel behaviour, no SDK of its own
    GameBegine = 1,
    // TalreNia: SollaLia member login, Google Play billing, OSDK events
    TalreNia = 2
}
