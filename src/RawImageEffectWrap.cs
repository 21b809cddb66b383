/*
 * Binds RawImageEffect components into Lua under the name RawImageEffect, with MonoBehaviour
 * passed as the base type. Register supplies the method callbacks and one read-only field. Each
 * callback pulls the component from stack slot 1 and forwards to it. Lua can call Init and Destroy
 * and read rectTransform, but New only raises an error.
 */
using LuaInterface;

public class RawImageEffectWrap
{
    public RawImageEffectWrap () {}
	private static System.Type classType = typeof(RawImageEffect);

	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Init", Init),
			new LuaMethod("Destroy", Destroy),
			new LuaMethod("New", _CreateRawImageEffect),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("rectTransform", get_rectTransform, null),
		};

		LuaScriptMgr.RegisterLib(L, "RawImageEffect", typeof(RawImageEffect), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateRawImageEffect(System.IntPtr L)
	{
		// New raises a Lua error, so a RawImageEffect is never created from Lua.
		LuaDLL.luaL_error(L, "RawImageEffect class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_rectTransform(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RawImageEffect obj = (RawImageEffect)o;

		// If slot 1 is a table that does not map to a component, the unknown-member message is
		// raised. Any other value gets the nil-index message.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name rectTransform");
			else
				LuaDLL.luaL_error(L, "attempt to index rectTransform on a nil value");
		}

		LuaScriptMgr.Push(L, obj.rectTransform);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Init(System.IntPtr L)
	{
		// Three stack values are required: the component, a GameObject and a number. The number is
		// truncated to int, so 4.6 is passed as 4.
		LuaScriptMgr.CheckArgsCount(L, 3);
		RawImageEffect obj = (RawImageEffect)LuaScriptMgr.GetUnityObjectSelf(L, 1, "RawImageEffect");
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.Init(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Destroy(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RawImageEffect obj = (RawImageEffect)LuaScriptMgr.GetUnityObjectSelf(L, 1, "RawImageEffect");
		// This calls the component's own argument-less instance method, which is separate from the
		// static UnityEngine.Object.Destroy.
		obj.Destroy();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Non-Unity values turn into null here, and Unity's == treats a destroyed object as null.
		// As a result, such values compare equal to each other.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
