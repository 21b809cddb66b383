/*
 * Exposes the TriggerHelper component to Lua by registering a library named "TriggerHelper" with a
 * constructor stub, a class-type query, an equality metamethod and three read/write fields. Each
 * callback follows the Lua C-function convention: it reads its arguments from the Lua stack,
 * pushes any results and returns how many it pushed. The getters and setters all take the target
 * object from stack slot 1. The setters take the new value from slot 3.
 */
using LuaInterface;

public class TriggerHelperWrap
{
	public TriggerHelperWrap() {}

	/// <summary>
	/// Cached once and pushed back to Lua by GetClassType.
	/// </summary>
	private static System.Type classType = typeof(TriggerHelper);
	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateTriggerHelper),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("targetID", get_targetID, set_targetID),
			new LuaField("onTriggerEnter", get_onTriggerEnter, set_onTriggerEnter),
			new LuaField("onTriggerExit", get_onTriggerExit, set_onTriggerExit),
		};

		// Passes UnityEngine.MonoBehaviour as the base type of the registered library alongside
		// the method and field tables.
		LuaScriptMgr.RegisterLib(L, "TriggerHelper", typeof(TriggerHelper), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTriggerHelper(System.IntPtr L)
	{
		// Calling New from Lua raises a Lua error instead of creating an instance.
		LuaDLL.luaL_error(L, "TriggerHelper class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_targetID(System.IntPtr L)
	{
		// A non-TriggerHelper object makes this cast throw; only a missing object yields null
		// here.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TriggerHelper obj = (TriggerHelper)o;

		if (obj == null)
		{
			// The error text depends on what slot 1 holds: a table gets "unknown member name", and
			// anything else gets "attempt to index … on a nil value".
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name targetID");
			else
				LuaDLL.luaL_error(L, "attempt to index targetID on a nil value");
		}

		// Pushes one value, so the callback reports one result.
		LuaScriptMgr.Push(L, obj.targetID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onTriggerEnter(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TriggerHelper obj = (TriggerHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onTriggerEnter");
			else
				LuaDLL.luaL_error(L, "attempt to index onTriggerEnter on a nil value");
		}

		LuaScriptMgr.Push(L, obj.onTriggerEnter);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onTriggerExit(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TriggerHelper obj = (TriggerHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onTriggerExit");
			else
				LuaDLL.luaL_error(L, "attempt to index onTriggerExit on a nil value");
		}

		LuaScriptMgr.Push(L, obj.onTriggerExit);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_targetID(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TriggerHelper obj = (TriggerHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name targetID");
			else
				LuaDLL.luaL_error(L, "attempt to index targetID on a nil value");
		}

		// Stack slot 2 is not read; the assigned value comes from slot 3 and is cast to int. The
		// setter returns zero results.
		obj.targetID = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onTriggerEnter(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TriggerHelper obj = (TriggerHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onTriggerEnter");
			else
				LuaDLL.luaL_error(L, "attempt to index onTriggerEnter on a nil value");
		}

		// Stores the Lua function handle from slot 3 on the component, replacing any earlier
		// handler.
		obj.onTriggerEnter = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onTriggerExit(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TriggerHelper obj = (TriggerHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onTriggerExit");
			else
				LuaDLL.luaL_error(L, "attempt to index onTriggerExit on a nil value");
		}

		obj.onTriggerExit = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as-cast turns any non-Unity value into null, so two such arguments compare equal.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Uses UnityEngine.Object's overloaded equality operator rather than reference comparison.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
