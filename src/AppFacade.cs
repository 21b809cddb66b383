/*
 * Lazily creates a single facade whose framework setup registers StartUpCommand for START_UP.
 * StartUp sends that message once and then unregisters it, and RestartGame clears the managers and
 * registers it again so that StartUp can run anew.
 */
using LuaInterface;
using UnityEngine;


public class AppFacade : Facade
{
    /// <summary>
    /// 单例Facade
    /// </summary>
    private static AppFacade _instance;
    public AppFacade() : base()
    { }

    /// <summary>
    /// 获得单例
    /// </summary>
    public static AppFacade Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AppFacade();
            }
            return _instance;
        }
    }

    protected override void InitFramework()
    {
        base.InitFramework();
        RegisterCommand(NotiConst.START_UP, typeof(StartUpCommand));
    }
    public void StartUp()
    {
        SendMessageCommand(NotiConst.START_UP, null);
        RemoveMultiCommand(new string[] { NotiConst.START_UP });
    }

    public void RestartGame()
    {
        m_Managers.Clear();
        RegisterCommand(NotiConst.START_UP, typeof(StartUpCommand));
    }
}
