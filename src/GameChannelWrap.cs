/// <summary>
/// Exposes a GameChannel component to Lua. Register builds an array of named static handlers and
/// field accessors and passes them to LuaScriptMgr.RegisterLib under the library name GameChannel.
/// Each method handler checks the argument count, takes the component from stack slot 1, converts
/// the later slots in order to strings, ints or doubles, and forwards them to the instance method
/// of the same name. The six field accessors read or replace function references stored on the
/// instance. The cached classType is the only shared state; every handler reads everything else
/// from the Lua stack it receives.
/// </summary>
public class GameChannelWrap {
    public GameChannelWrap() {
    }
    /// <summary>
    /// Set once when the wrapper type is initialized. GetClassType pushes this same Type object on
    /// every call instead of evaluating typeof again.
    /// </summary>
    private static System.Type classType = typeof(GameChannel);
    public static void Register(System.IntPtr L) {
        // Each entry pairs the name that Lua code calls with the static function that handles it,
        // so renaming an entry changes only the Lua-visible name. "New" is bound to a handler that
        // only raises an error. "__eq" installs Lua_Eq as the equality metamethod, so == between
        // two wrapped values compares the underlying Unity objects instead of Lua identity. The
        // order of entries doesn't affect lookup; each name is registered independently.
        LuaMethod[] methods = new LuaMethod[]{new LuaMethod("Init", new LuaInterface.LuaCSFunction(Init)), new LuaMethod("Login", new LuaInterface.LuaCSFunction(Login)), new LuaMethod("Logout", new LuaInterface.LuaCSFunction(Logout)), new LuaMethod("SwitchAccount", new LuaInterface.LuaCSFunction(SwitchAccount)), new LuaMethod("SetLevel", new LuaInterface.LuaCSFunction(SetLevel)), new LuaMethod("Share", new LuaInterface.LuaCSFunction(Share)), new LuaMethod("LoadingStart", new LuaInterface.LuaCSFunction(LoadingStart)), new LuaMethod("LoadingOver", new LuaInterface.LuaCSFunction(LoadingOver)), new LuaMethod("UpdateAssetsOver", new LuaInterface.LuaCSFunction(UpdateAssetsOver)), new LuaMethod("InitGoodsInfo", new LuaInterface.LuaCSFunction(InitGoodsInfo)), new LuaMethod("OnChargeRequest", new LuaInterface.LuaCSFunction(OnChargeRequest)), new LuaMethod("OnEvent", new LuaInterface.LuaCSFunction(OnEvent)), new LuaMethod("CreateRole", new LuaInterface.LuaCSFunction(CreateRole)), new LuaMethod("SetRoleInfo", new LuaInterface.LuaCSFunction(SetRoleInfo)), new LuaMethod("OnReady", new LuaInterface.LuaCSFunction(OnReady)), new LuaMethod("OnUpdateVersion", new LuaInterface.LuaCSFunction(OnUpdateVersion)), new LuaMethod("OnTutorialCompletion", new LuaInterface.LuaCSFunction(OnTutorialCompletion)), new LuaMethod("GoogleUnlockAchievement", new LuaInterface.LuaCSFunction(GoogleUnlockAchievement)), new LuaMethod("GoogleShowAchievements", new LuaInterface.LuaCSFunction(GoogleShowAchievements)), new LuaMethod("IsGoogleGameServicesConnected", new LuaInterface.LuaCSFunction(IsGoogleGameServicesConnected)), new LuaMethod("GoogleShowLeaderboard", new LuaInterface.LuaCSFunction(GoogleShowLeaderboard)), new LuaMethod("OpenRoleView", new LuaInterface.LuaCSFunction(OpenRoleView)), new LuaMethod("GoogleSubmitScore", new LuaInterface.LuaCSFunction(GoogleSubmitScore)), new LuaMethod("OnChargeSuccess", new LuaInterface.LuaCSFunction(OnChargeSuccess)), new LuaMethod("HideIcon", new LuaInterface.LuaCSFunction(HideIcon)), new LuaMethod("ShowIcon", new LuaInterface.LuaCSFunction(ShowIcon)), new LuaMethod("OnPurchase", new LuaInterface.LuaCSFunction(OnPurchase)), new LuaMethod("OnShopItem", new LuaInterface.LuaCSFunction(OnShopItem)), new LuaMethod("OnTaskOver", new LuaInterface.LuaCSFunction(OnTaskOver)), new LuaMethod("CommentUs", new LuaInterface.LuaCSFunction(CommentUs)), new LuaMethod("FBInviteFriends", new LuaInterface.LuaCSFunction(FBInviteFriends)), new LuaMethod("LoginCallBack", new LuaInterface.LuaCSFunction(LoginCallBack)), new LuaMethod("LogoutCallBack", new LuaInterface.LuaCSFunction(LogoutCallBack)), new LuaMethod("SwitchAccountCallBack", new LuaInterface.LuaCSFunction(SwitchAccountCallBack)), new LuaMethod("OnOpenLogin", new LuaInterface.LuaCSFunction(OnOpenLogin)), new LuaMethod("ShowError", new LuaInterface.LuaCSFunction(ShowError)), new LuaMethod("OnChargeCallBack", new LuaInterface.LuaCSFunction(OnChargeCallBack)), new LuaMethod("OnShareCallBack", new LuaInterface.LuaCSFunction(OnShareCallBack)), new LuaMethod("OnGoogleLoginCallBack", new LuaInterface.LuaCSFunction(OnGoogleLoginCallBack)), new LuaMethod("GoToStore", new LuaInterface.LuaCSFunction(GoToStore)), new LuaMethod("GetRecordAudioPermission", new LuaInterface.LuaCSFunction(GetRecordAudioPermission)), new LuaMethod("GetStoragePermission", new LuaInterface.LuaCSFunction(GetStoragePermission)), new LuaMethod("New", new LuaInterface.LuaCSFunction(_CreateGameChannel)), new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(GetClassType)), new LuaMethod("__eq", new LuaInterface.LuaCSFunction(Lua_Eq))};
        // Every one of the six entries supplies both a getter and a setter, so each listed field
        // can be read and assigned from Lua. A read such as channel.loginCallBack is routed to
        // get_loginCallBack, and an assignment is routed to set_loginCallBack.
        LuaField[] fields = new LuaField[]{new LuaField("loginCallBack", new LuaInterface.LuaCSFunction(get_loginCallBack), new LuaInterface.LuaCSFunction(set_loginCallBack)), new LuaField("logoutCallBack", new LuaInterface.LuaCSFunction(get_logoutCallBack), new LuaInterface.LuaCSFunction(set_logoutCallBack)), new LuaField("buyCallBack", new LuaInterface.LuaCSFunction(get_buyCallBack), new LuaInterface.LuaCSFunction(set_buyCallBack)), new LuaField("shareCallBack", new LuaInterface.LuaCSFunction(get_shareCallBack), new LuaInterface.LuaCSFunction(set_shareCallBack)), new LuaField("googleLoginCallBack", new LuaInterface.LuaCSFunction(get_googleLoginCallBack), new LuaInterface.LuaCSFunction(set_googleLoginCallBack)), new LuaField("onInitGoodsList", new LuaInterface.LuaCSFunction(get_onInitGoodsList), new LuaInterface.LuaCSFunction(set_onInitGoodsList))};
        // This must run against a live Lua state before any script indexes GameChannel, or the
        // name won't resolve. MonoBehaviour is passed as the parent type of the registered class.
        LuaScriptMgr.RegisterLib(L, "GameChannel", typeof(GameChannel), methods, fields, typeof(UnityEngine.MonoBehaviour));
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int _CreateGameChannel(System.IntPtr L) {
        // Under the standard Lua C API, luaL_error raises an error and does not return. A Lua call
        // to GameChannel.New therefore always fails with this message, and scripts must work with
        // an instance obtained another way. The return below only satisfies the delegate
        // signature.
        LuaInterface.LuaDLL.luaL_error(L, "GameChannel class does not have a constructor function");
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int GetClassType(System.IntPtr L) {
        // Returning 1 tells Lua that one result, the cached Type, is on top of the stack.
        LuaScriptMgr.Push(L, classType);
        return 1;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int get_loginCallBack(System.IntPtr L) {
        // For a field read, Lua passes the indexed value in slot 1 and the key in slot 2. Only
        // slot 1 is used, because each getter already knows which field it serves. GetLuaObject
        // maps the userdata in that slot back to its C# object.
        object obj = LuaScriptMgr.GetLuaObject(L, 1);
        GameChannel channel = (GameChannel)obj;
        // A null channel means slot 1 held no C# object. The message depends on what was indexed:
        // a plain Lua table gets "unknown member name", and any other value, such as nil, gets the
        // nil-index message. Either way luaL_error raises, so the push below is reached only with
        // a non-null channel.
        if (channel == null) {
            LuaInterface.LuaTypes luaType = LuaInterface.LuaDLL.lua_type(L, 1);
            if (luaType == LuaInterface.LuaTypes.LUA_TTABLE) {
                LuaInterface.LuaDLL.luaL_error(L, "unknown member name loginCallBack");
            } else {
                LuaInterface.LuaDLL.luaL_error(L, "attempt to index loginCallBack on a nil value");
            }
        }
        // Pushes the field's current value as the single result of the read.
        LuaScriptMgr.Push(L, channel.loginCallBack);
        return 1;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int get_logoutCallBack(System.IntPtr L) {
        // Same lookup and error routing as get_loginCallBack, applied to logoutCallBack.
        object obj = LuaScriptMgr.GetLuaObject(L, 1);
        GameChannel channel = (GameChannel)obj;
        if (channel == null) {
            LuaInterface.LuaTypes luaType = LuaInterface.LuaDLL.lua_type(L, 1);
            if (luaType == LuaInterface.LuaTypes.LUA_TTABLE) {
                LuaInterface.LuaDLL.luaL_error(L, "unknown member name logoutCallBack");
            } else {
                LuaInterface.LuaDLL.luaL_error(L, "attempt to index logoutCallBack on a nil value");
            }
        }
        LuaScriptMgr.Push(L, channel.logoutCallBack);
        return 1;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int get_buyCallBack(System.IntPtr L) {
        // Same pattern for buyCallBack. Slot 1 must be the component itself, so reading the field
        // through the class table produces the "unknown member name" error.
        object obj = LuaScriptMgr.GetLuaObject(L, 1);
        GameChannel channel = (GameChannel)obj;
        if (channel == null) {
            LuaInterface.LuaTypes luaType = LuaInterface.LuaDLL.lua_type(L, 1);
            if (luaType == LuaInterface.LuaTypes.LUA_TTABLE) {
                LuaInterface.LuaDLL.luaL_error(L, "unknown member name buyCallBack");
            } else {
                LuaInterface.LuaDLL.luaL_error(L, "attempt to index buyCallBack on a nil value");
            }
        }
        LuaScriptMgr.Push(L, channel.buyCallBack);
        return 1;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int get_shareCallBack(System.IntPtr L) {
        // Same pattern for shareCallBack; only the field name and the text of the two messages
        // differ.
        object obj = LuaScriptMgr.GetLuaObject(L, 1);
        GameChannel channel = (GameChannel)obj;
        if (channel == null) {
            LuaInterface.LuaTypes luaType = LuaInterface.LuaDLL.lua_type(L, 1);
            if (luaType == LuaInterface.LuaTypes.LUA_TTABLE) {
                LuaInterface.LuaDLL.luaL_error(L, "unknown member name shareCallBack");
            } else {
                LuaInterface.LuaDLL.luaL_error(L, "attempt to index shareCallBack on a nil value");
            }
        }
        LuaScriptMgr.Push(L, channel.shareCallBack);
        return 1;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int get_googleLoginCallBack(System.IntPtr L) {
        // Same pattern for googleLoginCallBack.
        object obj = LuaScriptMgr.GetLuaObject(L, 1);
        GameChannel channel = (GameChannel)obj;
        if (channel == null) {
            LuaInterface.LuaTypes luaType = LuaInterface.LuaDLL.lua_type(L, 1);
            if (luaType == LuaInterface.LuaTypes.LUA_TTABLE) {
                LuaInterface.LuaDLL.luaL_error(L, "unknown member name googleLoginCallBack");
            } else {
                LuaInterface.LuaDLL.luaL_error(L, "attempt to index googleLoginCallBack on a nil value");
            }
        }
        LuaScriptMgr.Push(L, channel.googleLoginCallBack);
        return 1;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int get_onInitGoodsList(System.IntPtr L) {
        // Same pattern for onInitGoodsList, the last of the six readable fields.
        object obj = LuaScriptMgr.GetLuaObject(L, 1);
        GameChannel channel = (GameChannel)obj;
        if (channel == null) {
            LuaInterface.LuaTypes luaType = LuaInterface.LuaDLL.lua_type(L, 1);
            if (luaType == LuaInterface.LuaTypes.LUA_TTABLE) {
                LuaInterface.LuaDLL.luaL_error(L, "unknown member name onInitGoodsList");
            } else {
                LuaInterface.LuaDLL.luaL_error(L, "attempt to index onInitGoodsList on a nil value");
            }
        }
        LuaScriptMgr.Push(L, channel.onInitGoodsList);
        return 1;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int set_loginCallBack(System.IntPtr L) {
        // For an assignment, Lua passes the target in slot 1, the key in slot 2 and the new value
        // in slot 3. The target is validated first, so a failed lookup raises before any field
        // changes.
        object obj = LuaScriptMgr.GetLuaObject(L, 1);
        GameChannel channel = (GameChannel)obj;
        if (channel == null) {
            LuaInterface.LuaTypes luaType = LuaInterface.LuaDLL.lua_type(L, 1);
            if (luaType == LuaInterface.LuaTypes.LUA_TTABLE) {
                LuaInterface.LuaDLL.luaL_error(L, "unknown member name loginCallBack");
            } else {
                LuaInterface.LuaDLL.luaL_error(L, "attempt to index loginCallBack on a nil value");
            }
        }
        // Slot 3 is read as a function reference and replaces whatever the field held before.
        // Returning 0 pushes no results, because an assignment has none.
        channel.loginCallBack = LuaScriptMgr.GetLuaFunction(L, 3);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int set_logoutCallBack(System.IntPtr L) {
        // Same validation as set_loginCallBack; only logoutCallBack changes.
        object obj = LuaScriptMgr.GetLuaObject(L, 1);
        GameChannel channel = (GameChannel)obj;
        if (channel == null) {
            LuaInterface.LuaTypes luaType = LuaInterface.LuaDLL.lua_type(L, 1);
            if (luaType == LuaInterface.LuaTypes.LUA_TTABLE) {
                LuaInterface.LuaDLL.luaL_error(L, "unknown member name logoutCallBack");
            } else {
                LuaInterface.LuaDLL.luaL_error(L, "attempt to index logoutCallBack on a nil value");
            }
        }
        channel.logoutCallBack = LuaScriptMgr.GetLuaFunction(L, 3);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int set_buyCallBack(System.IntPtr L) {
        // Same validation; the value in slot 3 becomes the new buyCallBack.
        object obj = LuaScriptMgr.GetLuaObject(L, 1);
        GameChannel channel = (GameChannel)obj;
        if (channel == null) {
            LuaInterface.LuaTypes luaType = LuaInterface.LuaDLL.lua_type(L, 1);
            if (luaType == LuaInterface.LuaTypes.LUA_TTABLE) {
                LuaInterface.LuaDLL.luaL_error(L, "unknown member name buyCallBack");
            } else {
                LuaInterface.LuaDLL.luaL_error(L, "attempt to index buyCallBack on a nil value");
            }
        }
        // Only the named field is overwritten. The other five callback fields on the same instance
        // keep their values.
        channel.buyCallBack = LuaScriptMgr.GetLuaFunction(L, 3);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int set_shareCallBack(System.IntPtr L) {
        // Same validation; the value in slot 3 becomes the new shareCallBack.
        object obj = LuaScriptMgr.GetLuaObject(L, 1);
        GameChannel channel = (GameChannel)obj;
        if (channel == null) {
            LuaInterface.LuaTypes luaType = LuaInterface.LuaDLL.lua_type(L, 1);
            if (luaType == LuaInterface.LuaTypes.LUA_TTABLE) {
                LuaInterface.LuaDLL.luaL_error(L, "unknown member name shareCallBack");
            } else {
                LuaInterface.LuaDLL.luaL_error(L, "attempt to index shareCallBack on a nil value");
            }
        }
        channel.shareCallBack = LuaScriptMgr.GetLuaFunction(L, 3);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int set_googleLoginCallBack(System.IntPtr L) {
        // Same validation; the value in slot 3 becomes the new googleLoginCallBack.
        object obj = LuaScriptMgr.GetLuaObject(L, 1);
        GameChannel channel = (GameChannel)obj;
        if (channel == null) {
            LuaInterface.LuaTypes luaType = LuaInterface.LuaDLL.lua_type(L, 1);
            if (luaType == LuaInterface.LuaTypes.LUA_TTABLE) {
                LuaInterface.LuaDLL.luaL_error(L, "unknown member name googleLoginCallBack");
            } else {
                LuaInterface.LuaDLL.luaL_error(L, "attempt to index googleLoginCallBack on a nil value");
            }
        }
        channel.googleLoginCallBack = LuaScriptMgr.GetLuaFunction(L, 3);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int set_onInitGoodsList(System.IntPtr L) {
        // Same validation; the value in slot 3 becomes the new onInitGoodsList.
        object obj = LuaScriptMgr.GetLuaObject(L, 1);
        GameChannel channel = (GameChannel)obj;
        if (channel == null) {
            LuaInterface.LuaTypes luaType = LuaInterface.LuaDLL.lua_type(L, 1);
            if (luaType == LuaInterface.LuaTypes.LUA_TTABLE) {
                LuaInterface.LuaDLL.luaL_error(L, "unknown member name onInitGoodsList");
            } else {
                LuaInterface.LuaDLL.luaL_error(L, "attempt to index onInitGoodsList on a nil value");
            }
        }
        channel.onInitGoodsList = LuaScriptMgr.GetLuaFunction(L, 3);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int Init(System.IntPtr L) {
        // The expected count includes the instance in slot 1. A value of 1 means the method takes
        // nothing beyond self: channel:Init() passes exactly one value.
        LuaScriptMgr.CheckArgsCount(L, 1);
        // Slot 1 must hold the component. The colon syntax channel:Init() supplies it, while
        // channel.Init() with a dot leaves slot 1 empty. The string names the expected type for
        // this lookup.
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        // No result is pushed, so the Lua call returns nothing.
        channel.Init();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int Login(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.Login();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int Logout(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.Logout();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int SwitchAccount(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.SwitchAccount();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int SetLevel(System.IntPtr L) {
        // Two slots: the instance and the level.
        LuaScriptMgr.CheckArgsCount(L, 2);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        // Lua numbers arrive as doubles, and the cast to int truncates toward zero. For example,
        // 7.9 becomes 7 and -1.5 becomes -1.
        int level = (int)LuaScriptMgr.GetNumber(L, 2);
        channel.SetLevel(level);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int Share(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        // Like Init, this takes only the instance and returns nothing to Lua.
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.Share();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int LoadingStart(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.LoadingStart();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int LoadingOver(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.LoadingOver();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int UpdateAssetsOver(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.UpdateAssetsOver();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int InitGoodsInfo(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.InitGoodsInfo();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int OnChargeRequest(System.IntPtr L) {
        // Four slots: the instance and three strings.
        LuaScriptMgr.CheckArgsCount(L, 4);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        // The strings are read from slots 2, 3 and 4 and passed positionally. Because all three
        // share one type, swapping two of these reads would silently swap the arguments instead of
        // failing.
        string arg1 = LuaScriptMgr.GetLuaString(L, 2);
        string arg2 = LuaScriptMgr.GetLuaString(L, 3);
        string arg3 = LuaScriptMgr.GetLuaString(L, 4);
        channel.OnChargeRequest(arg1, arg2, arg3);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int OnEvent(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        // Slot 2 carries the event name; the instance plus one argument makes the count 2.
        string eventName = LuaScriptMgr.GetLuaString(L, 2);
        channel.OnEvent(eventName);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int CreateRole(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        // One string argument from slot 2, forwarded unchanged to CreateRole.
        string arg = LuaScriptMgr.GetLuaString(L, 2);
        channel.CreateRole(arg);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int SetRoleInfo(System.IntPtr L) {
        // Seven slots: the instance, five strings in slots 2 through 6, then a number in slot 7. A
        // Lua call must supply the values in exactly this order.
        LuaScriptMgr.CheckArgsCount(L, 7);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        string arg1 = LuaScriptMgr.GetLuaString(L, 2);
        string arg2 = LuaScriptMgr.GetLuaString(L, 3);
        string arg3 = LuaScriptMgr.GetLuaString(L, 4);
        string arg4 = LuaScriptMgr.GetLuaString(L, 5);
        string arg5 = LuaScriptMgr.GetLuaString(L, 6);
        // The final value is truncated to int. For example, 12.0 becomes 12 and 12.6 also becomes
        // 12.
        int arg6 = (int)LuaScriptMgr.GetNumber(L, 7);
        channel.SetRoleInfo(arg1, arg2, arg3, arg4, arg5, arg6);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int OnReady(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        // OnReady, OnUpdateVersion and OnTutorialCompletion all take only the instance and push no
        // results.
        channel.OnReady();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int OnUpdateVersion(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.OnUpdateVersion();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int OnTutorialCompletion(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.OnTutorialCompletion();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int GoogleUnlockAchievement(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        // The achievement is identified by an int taken from slot 2. A Lua 3.0 arrives as 3, and a
        // fractional value loses its fraction.
        int achievement = (int)LuaScriptMgr.GetNumber(L, 2);
        channel.GoogleUnlockAchievement(achievement);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int GoogleShowAchievements(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.GoogleShowAchievements();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int IsGoogleGameServicesConnected(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.IsGoogleGameServicesConnected();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int GoogleShowLeaderboard(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.GoogleShowLeaderboard();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int OpenRoleView(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.OpenRoleView();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int GoogleSubmitScore(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        // The score is truncated the same way. For example, 1500.75 becomes 1500.
        int score = (int)LuaScriptMgr.GetNumber(L, 2);
        channel.GoogleSubmitScore(score);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int OnChargeSuccess(System.IntPtr L) {
        // Six slots: the instance, then string, string, number, string, number.
        LuaScriptMgr.CheckArgsCount(L, 6);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        string arg1 = LuaScriptMgr.GetLuaString(L, 2);
        string arg2 = LuaScriptMgr.GetLuaString(L, 3);
        // The two numbers stay doubles with no int cast, so a fractional amount such as 4.99
        // reaches OnChargeSuccess unchanged.
        double arg3 = LuaScriptMgr.GetNumber(L, 4);
        string arg4 = LuaScriptMgr.GetLuaString(L, 5);
        double arg5 = LuaScriptMgr.GetNumber(L, 6);
        channel.OnChargeSuccess(arg1, arg2, arg3, arg4, arg5);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int HideIcon(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.HideIcon();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int ShowIcon(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.ShowIcon();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int OnPurchase(System.IntPtr L) {
        // Four slots: the instance, a string, and two numbers that are treated differently.
        LuaScriptMgr.CheckArgsCount(L, 4);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        string arg1 = LuaScriptMgr.GetLuaString(L, 2);
        // Slot 3 is truncated to int while slot 4 stays a double. A call with ("id", 2.0, 1.5)
        // therefore passes "id", 2 and 1.5.
        int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
        double arg3 = LuaScriptMgr.GetNumber(L, 4);
        channel.OnPurchase(arg1, arg2, arg3);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int OnShopItem(System.IntPtr L) {
        // Same slot layout and conversions as OnPurchase: string, truncated int, double.
        LuaScriptMgr.CheckArgsCount(L, 4);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        string arg1 = LuaScriptMgr.GetLuaString(L, 2);
        int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
        double arg3 = LuaScriptMgr.GetNumber(L, 4);
        channel.OnShopItem(arg1, arg2, arg3);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int OnTaskOver(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        // One string from slot 2 is forwarded to OnTaskOver.
        string arg = LuaScriptMgr.GetLuaString(L, 2);
        channel.OnTaskOver(arg);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int CommentUs(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.CommentUs();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int FBInviteFriends(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.FBInviteFriends();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int LoginCallBack(System.IntPtr L) {
        // Each of the four wrappers from here through OnOpenLogin reads one string from slot 2 and
        // forwards it without inspecting it.
        LuaScriptMgr.CheckArgsCount(L, 2);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        string arg = LuaScriptMgr.GetLuaString(L, 2);
        channel.LoginCallBack(arg);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int LogoutCallBack(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        string arg = LuaScriptMgr.GetLuaString(L, 2);
        channel.LogoutCallBack(arg);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int SwitchAccountCallBack(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        string arg = LuaScriptMgr.GetLuaString(L, 2);
        channel.SwitchAccountCallBack(arg);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int OnOpenLogin(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        string arg = LuaScriptMgr.GetLuaString(L, 2);
        channel.OnOpenLogin(arg);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int ShowError(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        // The message text in slot 2 is passed to ShowError as is.
        string message = LuaScriptMgr.GetLuaString(L, 2);
        channel.ShowError(message);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int OnChargeCallBack(System.IntPtr L) {
        // Unlike the neighbouring callback wrappers, this one expects only the instance and
        // forwards no data.
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.OnChargeCallBack();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int OnShareCallBack(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        // Slot 2 carries the single string handed to OnShareCallBack.
        string arg = LuaScriptMgr.GetLuaString(L, 2);
        channel.OnShareCallBack(arg);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int OnGoogleLoginCallBack(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        // Slot 2 carries the single string handed to OnGoogleLoginCallBack.
        string arg = LuaScriptMgr.GetLuaString(L, 2);
        channel.OnGoogleLoginCallBack(arg);
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int GoToStore(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        // GoToStore and the two permission wrappers below take only the instance and push no
        // results.
        channel.GoToStore();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int GetRecordAudioPermission(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.GetRecordAudioPermission();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int GetStoragePermission(System.IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        GameChannel channel = (GameChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameChannel");
        channel.GetStoragePermission();
        return 0;
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    private static int Lua_Eq(System.IntPtr L) {
        // Lua calls __eq with both operands, so the count is 2 even though neither operand is used
        // as self.
        LuaScriptMgr.CheckArgsCount(L, 2);
        // The as cast yields null instead of throwing when a slot holds anything other than a
        // UnityEngine.Object.
        UnityEngine.Object left = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object right = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        // This uses Unity's overloaded ==, which compares the objects and also reports a destroyed
        // object as equal to null. If both operands failed the cast, null == null makes the result
        // true.
        bool equal = left == right;
        // The boolean is the single result Lua gets from the comparison.
        LuaScriptMgr.Push(L, equal);
        return 1;
    }
}
