/*
 * Exposes a UIManager instance to Lua scripts through LuaInterface. Register builds one table of
 * method bindings and one of field accessors, then hands both to LuaScriptMgr.RegisterLib under
 * the name SimpleFramework.Manager.UIManager. Each binding is a static callback that reads its
 * arguments from the Lua stack, with the UIManager itself in slot 1. It converts those arguments
 * to C# types, calls the matching UIManager member, pushes any result back and returns how many
 * values it pushed. Field getters and setters check slot 1 first and raise a Lua error naming the
 * member when that slot holds no UIManager.
 */
using UnityEngine;
using System;
using System.Collections;
using LuaInterface;
using SimpleFramework;
using SimpleFramework.Manager;

/// <summary>
/// Holds only static members and keeps no per-call state, so every callback works purely from the
/// Lua stack it is given.
/// </summary>
public class SimpleFramework_Manager_UIManagerWrap
{
    /// <summary>
    /// Cached once and pushed by GetClassType, so Lua scripts can obtain the C# Type of UIManager.
    /// </summary>
    private static Type classType = typeof(UIManager);

    /// <summary>
    /// Called once per Lua state handle L; the method and field names listed below are the exact
    /// names Lua code must use.
    /// </summary>
    public static void Register(IntPtr L)
    {
        // Maps each Lua-visible name to its callback. New is bound to a callback that only raises
        // an error, and __eq is installed as the equality metamethod, so == between two wrapped
        // values in Lua goes through Lua_Eq.
        LuaMethod[] regs = new LuaMethod[]
        {
            new LuaMethod("LoadUI", LoadUI),
            new LuaMethod("LoadPreloadAbs", LoadPreloadAbs),
            new LuaMethod("LoadPreloadAbsAsync", LoadPreloadAbsAsync),
            new LuaMethod("CreateUI", CreateUI),
            new LuaMethod("GetAsset", GetAsset),
            new LuaMethod("AddCallBack", AddCallBack),
            new LuaMethod("CreatePanel", CreatePanel),
            new LuaMethod("LoadOrUnloadBattleUI", LoadOrUnloadBattleUI),
            new LuaMethod("OnPanelLoaded", OnPanelLoaded),
            new LuaMethod("OnOpenUIFinish", OnOpenUIFinish),
            new LuaMethod("AddOpenPanel", AddOpenPanel),
            new LuaMethod("HideSceneObject", HideSceneObject),
            new LuaMethod("GetPanel", GetPanel),
            new LuaMethod("OpenHomePanel", OpenHomePanel),
            new LuaMethod("UnLoadAssetBundles", UnLoadAssetBundles),
            new LuaMethod("CloseOtherPanel", CloseOtherPanel),
            new LuaMethod("CloseAllPanel", CloseAllPanel),
            new LuaMethod("AddPanelInfo", AddPanelInfo),
            new LuaMethod("IsPanelOpen", IsPanelOpen),
            new LuaMethod("GetCurrentPanelCount", GetCurrentPanelCount),
            new LuaMethod("ClearOpenHistoryCallBack", ClearOpenHistoryCallBack),
            new LuaMethod("ClearOpenHistory", ClearOpenHistory),
            new LuaMethod("GetUIPoolRoot", GetUIPoolRoot),
            new LuaMethod("ClearOpenPanelEvent", ClearOpenPanelEvent),
            new LuaMethod("GetOpenedPanelCount", GetOpenedPanelCount),
            new LuaMethod("DestroyUI", DestroyUI),
            new LuaMethod("ReturnBackUI", ReturnBackUI),
            new LuaMethod("New", _CreateSimpleFramework_Manager_UIManager),
            new LuaMethod("GetClassType", GetClassType),
            new LuaMethod("__eq", Lua_Eq),
        };

        // Each entry pairs a getter with a setter. The last three pass null as the getter, so Lua
        // can assign CullDespawned, LimitInstances and LimitFIFO but has no registered way to read
        // them back.
        LuaField[] fields = new LuaField[]
        {
            new LuaField("OnStartCreatePanel", get_OnStartCreatePanel, set_OnStartCreatePanel),
            new LuaField("preloadAmount", get_preloadAmount, set_preloadAmount),
            new LuaField("cullAbove", get_cullAbove, set_cullAbove),
            new LuaField("cullDelay", get_cullDelay, set_cullDelay),
            new LuaField("limitAmount", get_limitAmount, set_limitAmount),
            new LuaField("preload", get_preload, set_preload),
            new LuaField("CullDespawned", null, set_CullDespawned),
            new LuaField("LimitInstances", null, set_LimitInstances),
            new LuaField("LimitFIFO", null, set_LimitFIFO),
        };

        // The Lua-side name given here is the same string every method binding passes to
        // GetUnityObjectSelf and uses in its error texts. typeof(View) is passed as the final
        // argument after the field table.
        LuaScriptMgr.RegisterLib(L, "SimpleFramework.Manager.UIManager", typeof(UIManager), regs, fields, typeof(View));
    }

    /// <summary>
    /// Bound to New. It raises a Lua error on every call, so Lua cannot construct a UIManager and
    /// must receive an instance from the C# side. The returned 0 reports that no values were
    /// pushed.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreateSimpleFramework_Manager_UIManager(IntPtr L)
    {
        LuaDLL.luaL_error(L, "SimpleFramework.Manager.UIManager class does not have a constructor function");
        return 0;
    }

    /// <summary>
    /// Pushes exactly one value, the cached Type, so it returns 1.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L)
    {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    /// <summary>
    /// Getter for OnStartCreatePanel. Slot 1 is the value being indexed. When it does not resolve
    /// to a UIManager, the error text depends on its Lua type: a table gets "unknown member name",
    /// and anything else, such as nil, gets "attempt to index ... on a nil value".
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_OnStartCreatePanel(IntPtr L)
    {
        // GetLuaObject returns the C# object behind slot 1. The direct cast then throws an
        // InvalidCastException if that object is some other non-null C# type, so the null check
        // below only sees real UIManagers or null.
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UIManager obj = (UIManager)o;

        if (obj == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);

            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name OnStartCreatePanel");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index OnStartCreatePanel on a nil value");
            }
        }

        // Pushes the field's current value. That single pushed value is why the method returns 1.
        LuaScriptMgr.Push(L, obj.OnStartCreatePanel);
        return 1;
    }

    /// <summary>
    /// Same null check and error texts as get_OnStartCreatePanel, with preloadAmount named in the
    /// messages; the int value is pushed as a Lua number.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_preloadAmount(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UIManager obj = (UIManager)o;

        if (obj == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);

            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name preloadAmount");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index preloadAmount on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.preloadAmount);
        return 1;
    }

    /// <summary>
    /// Reads cullAbove with the same slot-1 check; error texts name cullAbove so a Lua stack trace
    /// points at the right member.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_cullAbove(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UIManager obj = (UIManager)o;

        if (obj == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);

            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name cullAbove");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index cullAbove on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.cullAbove);
        return 1;
    }

    /// <summary>
    /// Reads cullDelay with the same slot-1 check and pushes it as one value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_cullDelay(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UIManager obj = (UIManager)o;

        if (obj == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);

            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name cullDelay");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index cullDelay on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.cullDelay);
        return 1;
    }

    /// <summary>
    /// Reads limitAmount with the same slot-1 check and pushes it as one value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_limitAmount(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UIManager obj = (UIManager)o;

        if (obj == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);

            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name limitAmount");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index limitAmount on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.limitAmount);
        return 1;
    }

    /// <summary>
    /// Reads preload with the same slot-1 check; it is the only readable string field in the table.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_preload(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UIManager obj = (UIManager)o;

        if (obj == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);

            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name preload");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index preload on a nil value");
            }
        }

        LuaScriptMgr.Push(L, obj.preload);
        return 1;
    }

    /// <summary>
    /// Setter for OnStartCreatePanel. The target object is checked in slot 1 and the new value is
    /// read from slot 3; slot 2 is not read here. It pushes nothing and so returns 0.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_OnStartCreatePanel(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UIManager obj = (UIManager)o;

        if (obj == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);

            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name OnStartCreatePanel");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index OnStartCreatePanel on a nil value");
            }
        }

        // Stores the LuaFunction obtained from slot 3, replacing whatever the field held before.
        obj.OnStartCreatePanel = LuaScriptMgr.GetLuaFunction(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_preloadAmount(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UIManager obj = (UIManager)o;

        if (obj == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);

            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name preloadAmount");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index preloadAmount on a nil value");
            }
        }

        // GetNumber yields a double and the cast truncates toward zero, so assigning 4.7 from Lua
        // stores 4 and assigning -1.5 stores -1.
        obj.preloadAmount = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_cullAbove(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UIManager obj = (UIManager)o;

        if (obj == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);

            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name cullAbove");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index cullAbove on a nil value");
            }
        }

        // Same truncation as preloadAmount: assigning 10.99 to cullAbove stores 10.
        obj.cullAbove = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_cullDelay(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UIManager obj = (UIManager)o;

        if (obj == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);

            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name cullDelay");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index cullDelay on a nil value");
            }
        }

        // cullDelay is truncated the same way, so a fractional delay such as 0.5 from Lua becomes
        // 0 on the C# side.
        obj.cullDelay = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_limitAmount(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UIManager obj = (UIManager)o;

        if (obj == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);

            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name limitAmount");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index limitAmount on a nil value");
            }
        }

        // limitAmount is truncated like the other numeric fields; 3.2 stores 3.
        obj.limitAmount = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_preload(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UIManager obj = (UIManager)o;

        if (obj == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);

            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name preload");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index preload on a nil value");
            }
        }

        // preload is read with GetString, unlike the numeric fields above, which go through
        // GetNumber and a cast.
        obj.preload = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    /// <summary>
    /// Write-only from Lua, because the field table registers no getter for this name. It keeps the
    /// same slot-1 check as the readable fields.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_CullDespawned(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UIManager obj = (UIManager)o;

        if (obj == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);

            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name CullDespawned");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index CullDespawned on a nil value");
            }
        }

        // The value for CullDespawned is taken from slot 3 as a string.
        obj.CullDespawned = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    /// <summary>
    /// Write-only like CullDespawned; the assigned value is read from slot 3 as a string.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_LimitInstances(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UIManager obj = (UIManager)o;

        if (obj == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);

            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name LimitInstances");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index LimitInstances on a nil value");
            }
        }

        obj.LimitInstances = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    /// <summary>
    /// Write-only like CullDespawned; the assigned value is read from slot 3 as a string.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_LimitFIFO(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UIManager obj = (UIManager)o;

        if (obj == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);

            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name LimitFIFO");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index LimitFIFO on a nil value");
            }
        }

        obj.LimitFIFO = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    /// <summary>
    /// Takes exactly two slots, self and a UI name. UIManager.LoadUI returns an IEnumerator, which
    /// is pushed to Lua as an object; this wrapper neither iterates nor starts it.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int LoadUI(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // GetUnityObjectSelf resolves slot 1 as the UIManager instance; the string names the type
        // expected in that slot.
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        string uiName = LuaScriptMgr.GetLuaString(L, 2);
        IEnumerator o = obj.LoadUI(uiName);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    /// <summary>
    /// Accepts only self and calls LoadPreloadAbs directly, returning nothing to Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int LoadPreloadAbs(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        obj.LoadPreloadAbs();
        return 0;
    }

    /// <summary>
    /// Like LoadUI, pushes the IEnumerator from LoadPreloadAbsAsync without iterating it; only self
    /// is accepted.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int LoadPreloadAbsAsync(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        IEnumerator o = obj.LoadPreloadAbsAsync();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    /// <summary>
    /// Dispatches on the number of stack slots, self included. Two slots call CreateUI(uiName),
    /// three add a Lua function from slot 3, and four also add an int from slot 4. For example,
    /// four slots with 2.9 in the last one call the three-argument overload with 2. Any other count
    /// raises a Lua error.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CreateUI(IntPtr L)
    {
        // lua_gettop gives the number of values on the stack, which here is the argument count
        // including self.
        int count = LuaDLL.lua_gettop(L);

        if (count == 2)
        {
            UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
            string uiName = LuaScriptMgr.GetLuaString(L, 2);
            GameObject o = obj.CreateUI(uiName);
            LuaScriptMgr.Push(L, o);
            return 1;
        }
        else if (count == 3)
        {
            UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
            string uiName = LuaScriptMgr.GetLuaString(L, 2);
            LuaFunction function = LuaScriptMgr.GetLuaFunction(L, 3);
            GameObject o = obj.CreateUI(uiName, function);
            LuaScriptMgr.Push(L, o);
            return 1;
        }
        else if (count == 4)
        {
            UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
            string uiName = LuaScriptMgr.GetLuaString(L, 2);
            LuaFunction function = LuaScriptMgr.GetLuaFunction(L, 3);
            int args = (int)LuaScriptMgr.GetNumber(L, 4);
            GameObject o = obj.CreateUI(uiName, function, args);
            LuaScriptMgr.Push(L, o);
            return 1;
        }
        else
        {
            // Counts of 0, 1 or 5 and above all land here, because no overload matches them.
            LuaDLL.luaL_error(L, "invalid arguments to method: SimpleFramework.Manager.UIManager.CreateUI");
        }

        // The error branch falls through to here and reports zero pushed values.
        return 0;
    }

    /// <summary>
    /// Takes self and a name, and pushes the Transform that UIManager.GetAsset returns for that
    /// name.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetAsset(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        string uiName = LuaScriptMgr.GetLuaString(L, 2);
        Transform o = obj.GetAsset(uiName);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    /// <summary>
    /// Same count-based dispatch as CreateUI. Two slots pass only the Lua function from slot 2, and
    /// three slots add an int truncated from slot 3. The int returned by UIManager.AddCallBack is
    /// pushed back to Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AddCallBack(IntPtr L)
    {
        int count = LuaDLL.lua_gettop(L);

        if (count == 2)
        {
            UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
            LuaFunction function = LuaScriptMgr.GetLuaFunction(L, 2);
            int o = obj.AddCallBack(function);
            LuaScriptMgr.Push(L, o);
            return 1;
        }
        else if (count == 3)
        {
            UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
            LuaFunction function = LuaScriptMgr.GetLuaFunction(L, 2);
            int args = (int)LuaScriptMgr.GetNumber(L, 3);
            int o = obj.AddCallBack(function, args);
            LuaScriptMgr.Push(L, o);
            return 1;
        }
        else
        {
            // Any count other than 2 or 3 is rejected here, including a call that passes self
            // alone.
            LuaDLL.luaL_error(L, "invalid arguments to method: SimpleFramework.Manager.UIManager.AddCallBack");
        }

        return 0;
    }

    /// <summary>
    /// Requires exactly three slots: self, a panel name and a session number truncated to int.
    /// OnPanelLoaded takes the same name-and-session pair in the same slot order.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CreatePanel(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        string name = LuaScriptMgr.GetLuaString(L, 2);
        int session = (int)LuaScriptMgr.GetNumber(L, 3);
        obj.CreatePanel(name, session);
        return 0;
    }

    /// <summary>
    /// Argument order is flag first, then name: slot 2 is read as a boolean and slot 3 as the UI
    /// name.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int LoadOrUnloadBattleUI(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        bool isLoad = LuaScriptMgr.GetBoolean(L, 2);
        string uiName = LuaScriptMgr.GetLuaString(L, 3);
        obj.LoadOrUnloadBattleUI(isLoad, uiName);
        return 0;
    }

    /// <summary>
    /// Takes self, a UI name and a session number; 7.0 and 7.9 from Lua both arrive as session 7.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int OnPanelLoaded(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        string uiName = LuaScriptMgr.GetLuaString(L, 2);
        int session = (int)LuaScriptMgr.GetNumber(L, 3);
        obj.OnPanelLoaded(uiName, session);
        return 0;
    }

    /// <summary>
    /// Forwards with no arguments beyond self and pushes nothing.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int OnOpenUIFinish(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        obj.OnOpenUIFinish();
        return 0;
    }

    /// <summary>
    /// Takes self and a UI name and passes the name on unchanged.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AddOpenPanel(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        string uiName = LuaScriptMgr.GetLuaString(L, 2);
        obj.AddOpenPanel(uiName);
        return 0;
    }

    /// <summary>
    /// Reads slot 2 with GetBoolean and passes the flag straight to HideSceneObject.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int HideSceneObject(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        bool hide = LuaScriptMgr.GetBoolean(L, 2);
        obj.HideSceneObject(hide);
        return 0;
    }

    /// <summary>
    /// Pushes whatever GameObject GetPanel returns for the name, including a null result, as one
    /// value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetPanel(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        string name = LuaScriptMgr.GetLuaString(L, 2);
        GameObject o = obj.GetPanel(name);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    /// <summary>
    /// Accepts only self; CheckArgsCount rejects any extra argument before the call is made.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int OpenHomePanel(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        obj.OpenHomePanel();
        return 0;
    }

    /// <summary>
    /// Accepts only self and calls UnLoadAssetBundles, returning nothing to Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UnLoadAssetBundles(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        obj.UnLoadAssetBundles();
        return 0;
    }

    /// <summary>
    /// Takes self and one UI name, which is passed unchanged to CloseOtherPanel.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CloseOtherPanel(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        string uiName = LuaScriptMgr.GetLuaString(L, 2);
        obj.CloseOtherPanel(uiName);
        return 0;
    }

    /// <summary>
    /// Accepts only self and calls CloseAllPanel, returning nothing to Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CloseAllPanel(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        obj.CloseAllPanel();
        return 0;
    }

    /// <summary>
    /// Takes six slots in this order: self, id, name, type, sceneHide, openType. All three
    /// numbers are truncated to int.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AddPanelInfo(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 6);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        string id = LuaScriptMgr.GetLuaString(L, 2);
        string name = LuaScriptMgr.GetLuaString(L, 3);
        int type = (int)LuaScriptMgr.GetNumber(L, 4);
        int sceneHide = (int)LuaScriptMgr.GetNumber(L, 5);
        // openType is read with GetNumber like type and sceneHide, not with GetBoolean as isLoad
        // and hide are.
        int openType = (int)LuaScriptMgr.GetNumber(L, 6);
        obj.AddPanelInfo(id, name, type, sceneHide, openType);
        return 0;
    }

    /// <summary>
    /// Takes self and a panel name and pushes the bool from IsPanelOpen as one Lua value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int IsPanelOpen(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        string name = LuaScriptMgr.GetLuaString(L, 2);
        bool o = obj.IsPanelOpen(name);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    /// <summary>
    /// Pushes the int from GetCurrentPanelCount. This is a separate UIManager method from the one
    /// GetOpenedPanelCount calls.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetCurrentPanelCount(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        int o = obj.GetCurrentPanelCount();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    /// <summary>
    /// Accepts only self; it calls ClearOpenHistoryCallBack, which is a distinct method from
    /// ClearOpenHistory below.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ClearOpenHistoryCallBack(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        obj.ClearOpenHistoryCallBack();
        return 0;
    }

    /// <summary>
    /// Accepts only self and calls ClearOpenHistory, pushing nothing.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ClearOpenHistory(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        obj.ClearOpenHistory();
        return 0;
    }

    /// <summary>
    /// Pushes the GameObject returned by GetUIPoolRoot as one value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetUIPoolRoot(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        GameObject o = obj.GetUIPoolRoot();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    /// <summary>
    /// Accepts only self and calls ClearOpenPanelEvent, pushing nothing.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ClearOpenPanelEvent(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        obj.ClearOpenPanelEvent();
        return 0;
    }

    /// <summary>
    /// Pushes the int from GetOpenedPanelCount as one value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetOpenedPanelCount(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        int o = obj.GetOpenedPanelCount();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    /// <summary>
    /// Slot 2 must hold a GameObject. GetUnityObject is told the expected type, its result is cast
    /// to GameObject, and that GameObject is passed to DestroyUI.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DestroyUI(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        GameObject panel = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
        obj.DestroyUI(panel);
        return 0;
    }

    /// <summary>
    /// Accepts only self and calls ReturnBackUI, pushing nothing.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ReturnBackUI(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        UIManager obj = (UIManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.UIManager");
        obj.ReturnBackUI();
        return 0;
    }

    /// <summary>
    /// Backs the __eq metamethod. Both slots are read with as, so any value that is not a
    /// UnityEngine.Object becomes null, and two such values compare equal.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_Eq(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        // This uses UnityEngine.Object's overloaded == operator, under which a destroyed Unity
        // object also compares equal to null.
        bool o = obj1 == obj2;
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
