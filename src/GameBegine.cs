/// <summary>
/// A channel without an SDK of its own: everything it does is GameChannel's (analytics through
/// TalkingData, answers to Lua through the callbacks). Lua reaches it through GameBegineWrap.
/// </summary>
public class GameBegine : GameChannel
{
}
