using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using SimpleFramework;
using SimpleFramework.Manager;

/// <summary>
/// Base of the managers: a MonoBehaviour with accessors for the facade and the other managers,
/// each fetched by its ManagerName on first use, and one-shot Lua callbacks by session number.
/// </summary>
public class View : MonoBehaviour
{
    private AppFacade m_Facade;
    private LuaScriptMgr m_LuaMgr;
    private NetworkManager m_NetMgr;
    private ThreadManager m_ThreadMgr;
    private LoadManager m_LoadMgr;
    private SceneManager m_SceneMgr;
    private ResourceManager m_ResMgr;
    private Dictionary<int, LuaCallBack> callBacks = new Dictionary<int, LuaCallBack>();
    private int lastSession;

    protected AppFacade facade
    {
        get
        {
            if (m_Facade == null) m_Facade = AppFacade.Instance;
            return m_Facade;
        }
    }

    protected LuaScriptMgr LuaManager
    {
        get
        {
            if (m_LuaMgr == null) m_LuaMgr = facade.GetManager<LuaScriptMgr>(ManagerName.Lua);
            return m_LuaMgr;
        }
        set { m_LuaMgr = value; }
    }

    protected NetworkManager NetManager
    {
        get
        {
            if (m_NetMgr == null) m_NetMgr = facade.GetManager<NetworkManager>(ManagerName.Network);
            return m_NetMgr;
        }
    }

    protected ThreadManager ThreadManager
    {
        get
        {
            if (m_ThreadMgr == null) m_ThreadMgr = facade.GetManager<ThreadManager>(ManagerName.Thread);
            return m_ThreadMgr;
        }
    }

    protected LoadManager LoadManager
    {
        get
        {
            if (m_LoadMgr == null) m_LoadMgr = facade.GetManager<LoadManager>(ManagerName.Load);
            return m_LoadMgr;
        }
    }

    protected SceneManager SceneManager
    {
        get
        {
            if (m_SceneMgr == null) m_SceneMgr = facade.GetManager<SceneManager>(ManagerName.Scene);
            return m_SceneMgr;
        }
    }

    protected ResourceManager ResourceManager
    {
        get
        {
            if (m_ResMgr == null) m_ResMgr = facade.GetManager<ResourceManager>(ManagerName.Resource);
            return m_ResMgr;
        }
    }

    /// <summary>
    /// Keeps func for one later CallBackLuaMethod and returns its session number (never -1).
    /// </summary>
    public virtual int AddCallBack(LuaFunction func)
    {
        int session = ++lastSession;
        callBacks[session] = new LuaCallBack(session, func);
        return session;
    }

    /// <summary>
    /// As AddCallBack(func); the call also passes args after the object.
    /// </summary>
    public virtual int AddCallBack(LuaFunction func, int args)
    {
        int session = ++lastSession;
        callBacks[session] = new LuaCallBack(session, func, args);
        return session;
    }

    /// <summary>
    /// Calls the session's function with go (and its args, if given) and forgets the session.
    /// </summary>
    protected void CallBackLuaMethod(GameObject go, int session)
    {
        LuaCallBack callBack;
        if (!callBacks.TryGetValue(session, out callBack))
        {
            Debuger.LogWarning(name + ": no callback for session " + session);
            return;
        }
        callBacks.Remove(session);
        if (callBack.luaFunc == null) return;
        if (callBack.args != -1) callBack.luaFunc.Call(go, callBack.args);
        else callBack.luaFunc.Call(go);
    }
}
