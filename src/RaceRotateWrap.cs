/*
 * Exposes RaceRotate components to Lua. Register builds a table of method callbacks and a table of
 * field accessors, then hands both to LuaScriptMgr.RegisterLib under the name RaceRotate, with
 * MonoBehaviour passed as the base type. Each callback finds the component in Lua stack slot 1 and
 * forwards to the matching RaceRotate member. It returns the number of values it pushed back. Lua
 * can read and write speed, rotateAngle and the OnRotateOver function, and can call StartRotate
 * and ClearCallBack, but cannot construct instances.
 */
using LuaInterface;

public class RaceRotateWrap
{
    public RaceRotateWrap () {}
	/// <summary>
	/// Cached type object that GetClassType pushes, so the System.Type is not looked up on every
	/// call.
	/// </summary>
	private static System.Type classType = typeof(RaceRotate);

	public static void Register(System.IntPtr L)
	{
		// The strings here are the keys Lua code uses. __eq is Lua's equality metamethod name,
		// which routes == comparisons on these objects to Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("StartRotate", StartRotate),
			new LuaMethod("ClearCallBack", ClearCallBack),
			new LuaMethod("New", _CreateRaceRotate),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each field pairs a getter with a setter callback. Both are supplied for all three fields
		// here, so every one is readable and writable from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("OnRotateOver", get_OnRotateOver, set_OnRotateOver),
			new LuaField("speed", get_speed, set_speed),
			new LuaField("rotateAngle", get_rotateAngle, set_rotateAngle),
		};

		LuaScriptMgr.RegisterLib(L, "RaceRotate", typeof(RaceRotate), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}
	
	/// <summary>
	/// This attribute marks the static method as a native callback, which ahead-of-time compiled
	/// Unity builds need before it can be handed to the Lua runtime.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateRaceRotate(System.IntPtr L)
	{
		// New raises a Lua error instead of creating a component, so RaceRotate instances cannot
		// be built from Lua.
		LuaDLL.luaL_error(L, "RaceRotate class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_OnRotateOver(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RaceRotate obj = (RaceRotate)o;

		// A null object covers two cases: slot 1 is a table that does not map to a RaceRotate, or
		// slot 1 is not a table at all. The Lua type of slot 1 picks which of the two messages is
		// raised.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name OnRotateOver");
			else
				LuaDLL.luaL_error(L, "attempt to index OnRotateOver on a nil value");
		}

		LuaScriptMgr.Push(L, obj.OnRotateOver);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_speed(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RaceRotate obj = (RaceRotate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name speed");
			else
				LuaDLL.luaL_error(L, "attempt to index speed on a nil value");
		}

		LuaScriptMgr.Push(L, obj.speed);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_rotateAngle(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RaceRotate obj = (RaceRotate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name rotateAngle");
			else
				LuaDLL.luaL_error(L, "attempt to index rotateAngle on a nil value");
		}

		LuaScriptMgr.Push(L, obj.rotateAngle);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_OnRotateOver(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RaceRotate obj = (RaceRotate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name OnRotateOver");
			else
				LuaDLL.luaL_error(L, "attempt to index OnRotateOver on a nil value");
		}

		// The new value is read from slot 3 and slot 2 is left unread. It is stored as a
		// LuaFunction for the component to hold.
		obj.OnRotateOver = (LuaFunction)LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_speed(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RaceRotate obj = (RaceRotate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name speed");
			else
				LuaDLL.luaL_error(L, "attempt to index speed on a nil value");
		}

		// The Lua number is narrowed to float, so it loses precision beyond float range or digits.
		obj.speed = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_rotateAngle(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RaceRotate obj = (RaceRotate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name rotateAngle");
			else
				LuaDLL.luaL_error(L, "attempt to index rotateAngle on a nil value");
		}

		obj.rotateAngle = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StartRotate(System.IntPtr L)
	{
		// Exactly two stack values are expected: the component and one numeric argument.
		LuaScriptMgr.CheckArgsCount(L, 2);
		RaceRotate obj = (RaceRotate)LuaScriptMgr.GetUnityObjectSelf(L, 1, "RaceRotate");
		// The cast to int truncates toward zero, so 2.9 from Lua arrives as 2 and -2.9 arrives as
		// -2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.StartRotate(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ClearCallBack(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RaceRotate obj = (RaceRotate)LuaScriptMgr.GetUnityObjectSelf(L, 1, "RaceRotate");
		obj.ClearCallBack();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Values that are not UnityEngine.Object become null through the as cast. Unity's ==
		// overload also treats a destroyed object as null, so two such values, or a destroyed
		// component and one of them, compare equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
