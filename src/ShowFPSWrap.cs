/*
 * Exposes the ShowFPS component to Lua under the name "ShowFPS". Register builds a method table
 * and a field table and hands both to LuaScriptMgr.RegisterLib with MonoBehaviour as the base
 * type. The field callbacks read the target object from stack slot 1 and, in setters, the new
 * value from slot 3. Lua scripts can read and write recordFPS, but can only write StartRecord.
 */
using LuaInterface;

public class ShowFPSWrap
{
	public ShowFPSWrap()
	{
	}
	static System.Type classType = typeof(ShowFPS);

	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("New", _CreateShowFPS),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// StartRecord has a null getter, so Lua can assign it but cannot read it back.
		LuaField[] fields = new LuaField[]{
			new LuaField("recordFPS", get_recordFPS, set_recordFPS),
			new LuaField("StartRecord", null, set_StartRecord),
		};

		LuaScriptMgr.RegisterLib(L, "ShowFPS", typeof(ShowFPS), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateShowFPS(System.IntPtr L)
	{
		// Lua cannot construct a component this way, so calling New raises a Lua error instead of
		// creating an object.
		LuaDLL.luaL_error(L, "ShowFPS class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_recordFPS(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ShowFPS obj = (ShowFPS)o;

		// When no ShowFPS is found, the error text depends on slot 1: a table means the member
		// name was not recognised, while anything else is reported as indexing a nil value.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name recordFPS");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index recordFPS on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.recordFPS);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_recordFPS(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ShowFPS obj = (ShowFPS)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name recordFPS");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index recordFPS on a nil value");
			}
		}

		// Slot 3 holds the assigned value, because the setter receives (object, key, value) on the
		// stack.
		obj.recordFPS = (System.Collections.Generic.List<float>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.List<float>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_StartRecord(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ShowFPS obj = (ShowFPS)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name StartRecord");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index StartRecord on a nil value");
			}
		}

		obj.StartRecord = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// The == here is UnityEngine.Object's. Any operand that is not a UnityEngine.Object
		// becomes null through `as`, so two such operands compare equal.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
