/*
 * Gives Lua scripts access to a BossWarnHelper component through registered callbacks, with
 * MonoBehaviour recorded as its base. Scripts can start a fade with a whole-number argument, read
 * and assign a stored Lua function, fetch the class Type and compare two instances, but they
 * cannot create one. Each callback reads its inputs from the stack by position and returns the
 * count of values it pushed. Register must run on a state first.
 */
using LuaInterface;

public class BossWarnHelperWrap
{
	public BossWarnHelperWrap() { }
	static System.Type classType = typeof(BossWarnHelper);

	public static void Register(System.IntPtr L) 
	{
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("StartFade", new LuaInterface.LuaCSFunction(StartFade)),
			new LuaMethod("New", new LuaInterface.LuaCSFunction(_CreateBossWarnHelper)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(GetClassType)),
			new LuaMethod("__eq", new LuaInterface.LuaCSFunction(Lua_Eq)),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("OnStartWarn", new LuaInterface.LuaCSFunction(get_OnStartWarn), new LuaInterface.LuaCSFunction(set_OnStartWarn)),
		};

		LuaScriptMgr.RegisterLib(L, "BossWarnHelper", typeof(BossWarnHelper), methods, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateBossWarnHelper(System.IntPtr L)
	{
		// Instances reach scripts only as existing components, so New just raises an error.
		LuaDLL.luaL_error(L, "BossWarnHelper class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_OnStartWarn(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BossWarnHelper obj = (BossWarnHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name OnStartWarn");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index OnStartWarn on a nil value");
			}
		}

		// Pushes whatever Lua function reference the component currently holds, as one result.
		LuaScriptMgr.Push(L, obj.OnStartWarn);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_OnStartWarn(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BossWarnHelper obj = (BossWarnHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name OnStartWarn");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index OnStartWarn on a nil value");
			}
		}

		// Slot 3, the assigned value, is read as a Lua function and stored on the component.
		obj.OnStartWarn = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int StartFade(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		BossWarnHelper obj = (BossWarnHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BossWarnHelper");
		// The cast truncates toward zero, so StartFade(3.7) from Lua passes 3.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.StartFade(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Non-Unity values become null through the as casts, and a destroyed object also compares
		// equal to null under UnityEngine.Object's ==.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
