/*
 * Exposes the InputFieldHelper component to Lua under the name "InputFieldHelper", with
 * MonoBehaviour as its base type, following the same stack conventions as the ImageCDHelper
 * wrapper: receiver at index 1, value to assign at index 3, and a return count equal to the number
 * of pushed results. Lua can read and replace the luaOnValueChanged function and call AddCallBack
 * and OnValueChanged, each of which takes only the receiver. Instances cannot be created from Lua
 * because New raises an error.
 */
using System;
using LuaInterface;

public class InputFieldHelperWrap
{
    static Type classType = typeof(InputFieldHelper);

    public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("AddCallBack", AddCallBack),
			new LuaMethod("OnValueChanged", OnValueChanged),
			new LuaMethod("New", _CreateInputFieldHelper),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("luaOnValueChanged", get_luaOnValueChanged, set_luaOnValueChanged),
		};

		LuaScriptMgr.RegisterLib(L, "InputFieldHelper", typeof(InputFieldHelper), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateInputFieldHelper(IntPtr L)
	{
		// Calling New from Lua always raises this error.
		LuaDLL.luaL_error(L, "InputFieldHelper class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_luaOnValueChanged(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		InputFieldHelper obj = (InputFieldHelper)o;

		// A table at index 1 yields "unknown member" and anything else the nil message; luaL_error
		// does not return, so obj is non-null by the push below.
		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaOnValueChanged");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaOnValueChanged on a nil value");
			}
		}

		// Pushes the stored Lua function, possibly null, as the single result.
		LuaScriptMgr.Push(L, obj.luaOnValueChanged);
		return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_luaOnValueChanged(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		InputFieldHelper obj = (InputFieldHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaOnValueChanged");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaOnValueChanged on a nil value");
			}
		}

		// Replaces the stored handler with the Lua function found at index 3.
		obj.luaOnValueChanged = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AddCallBack(IntPtr L)
    {
        // Takes only the receiver; passing any extra argument fails CheckArgsCount.
        LuaScriptMgr.CheckArgsCount(L, 1);
        InputFieldHelper obj = (InputFieldHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "InputFieldHelper");
        obj.AddCallBack();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int OnValueChanged(IntPtr L)
    {
        // Runs the component's OnValueChanged directly on the receiver at index 1.
        LuaScriptMgr.CheckArgsCount(L, 1);
        InputFieldHelper obj = (InputFieldHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "InputFieldHelper");
        obj.OnValueChanged();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_Eq(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // Values that are not Unity objects become null through as, so two such values compare
        // equal.
        UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        bool o = obj1 == obj2;
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
