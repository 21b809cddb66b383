/*
 * Exposes SceneManager to Lua scripts through the LuaInterface binding. Register builds a table of
 * named method wrappers and a table of field accessors, then hands both to
 * LuaScriptMgr.RegisterLib under the class's full dotted name. Lua calls each wrapper with the
 * receiver in stack slot 1 and the arguments after it. The wrapper checks the count, converts Lua
 * values to C# types, calls the matching SceneManager member, pushes any result back and returns
 * how many values it pushed. The field accessors read or assign public members directly, including
 * the Lua function callbacks stored on the manager, so Register must run against a Lua state
 * before scripts use any of these names.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds only static members, so the only state shared between calls is the cached Type below.
/// </summary>
public class SimpleFramework_Manager_SceneManagerWrap
{
	/// <summary>
	/// Computed once and reused, so GetClassType pushes the same Type object on every call.
	/// </summary>
	private static Type classType = typeof(SimpleFramework.Manager.SceneManager);

	/// <summary>
	/// Takes the raw pointer to a Lua state. The name strings in both arrays are the exact keys Lua
	/// code uses, so renaming one here changes the script-facing API without touching SceneManager
	/// itself.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		// Pairs each Lua-visible method name with its wrapper. "New" points at a wrapper that only
		// raises an error, and "__eq" supplies the equality metamethod, so Lua's == on two wrapped
		// values is routed to Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("InitGameQuality", InitGameQuality),
			new LuaMethod("AddMap", AddMap),
			new LuaMethod("GetUIRoot", GetUIRoot),
			new LuaMethod("SetPlayerSide", SetPlayerSide),
			new LuaMethod("GetPlayerSide", GetPlayerSide),
			new LuaMethod("InitBattleConfig", InitBattleConfig),
			new LuaMethod("DestroyFog", DestroyFog),
			new LuaMethod("SetMaskActive", SetMaskActive),
			new LuaMethod("SetMaskPosition", SetMaskPosition),
			new LuaMethod("PlayFogAnimation", PlayFogAnimation),
			new LuaMethod("LoadScene", LoadScene),
			new LuaMethod("SetMainCameraEnable", SetMainCameraEnable),
			new LuaMethod("SceneLoading", SceneLoading),
			new LuaMethod("SceneLoaded", SceneLoaded),
			new LuaMethod("GetCurrentSceneType", GetCurrentSceneType),
			new LuaMethod("GetIsLoading", GetIsLoading),
			new LuaMethod("GetCameraRect", GetCameraRect),
			new LuaMethod("GetGameQuality", GetGameQuality),
			new LuaMethod("SetGameQuality", SetGameQuality),
			new LuaMethod("GetPoolRoot", GetPoolRoot),
			new LuaMethod("CheckGameResource", CheckGameResource),
			new LuaMethod("OnCheckAssetOver", OnCheckAssetOver),
			new LuaMethod("RestartGame", RestartGame),
			new LuaMethod("CallRestartGame", CallRestartGame),
			new LuaMethod("New", _CreateSimpleFramework_Manager_SceneManager),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Names a getter and a setter for each field. The nine fun* entries hold Lua functions,
		// while joyStickPosition, sumLoadingTime and currentSceneID are set from a Vector3, a
		// float and a string.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("funOnSceneLoadStart", get_funOnSceneLoadStart, set_funOnSceneLoadStart),
			new LuaField("funOnSceneLoading", get_funOnSceneLoading, set_funOnSceneLoading),
			new LuaField("funOnSceneLoaded", get_funOnSceneLoaded, set_funOnSceneLoaded),
			new LuaField("funOnJoystickMoveStart", get_funOnJoystickMoveStart, set_funOnJoystickMoveStart),
			new LuaField("funOnJoystickMoving", get_funOnJoystickMoving, set_funOnJoystickMoving),
			new LuaField("funOnJoystickMoveOver", get_funOnJoystickMoveOver, set_funOnJoystickMoveOver),
			new LuaField("funOnBackClick", get_funOnBackClick, set_funOnBackClick),
			new LuaField("funOnCheckingAsset", get_funOnCheckingAsset, set_funOnCheckingAsset),
			new LuaField("funOnCheckAssetOver", get_funOnCheckAssetOver, set_funOnCheckAssetOver),
			new LuaField("joyStickPosition", get_joyStickPosition, set_joyStickPosition),
			new LuaField("sumLoadingTime", get_sumLoadingTime, set_sumLoadingTime),
			new LuaField("currentSceneID", get_currentSceneID, set_currentSceneID),
		};

		// Publishes the library under the full dotted name, so scripts reach it as
		// SimpleFramework.Manager.SceneManager. typeof(View) is passed as the final, base-type
		// argument.
		LuaScriptMgr.RegisterLib(L, "SimpleFramework.Manager.SceneManager", typeof(SimpleFramework.Manager.SceneManager), regs, fields, typeof(View));
	}

	/// <summary>
	/// Marks the static method as a native callback so the Lua runtime can invoke it on
	/// ahead-of-time compiled platforms; every wrapper below carries the same attribute.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSimpleFramework_Manager_SceneManager(System.IntPtr L)
	{
		// Bound to "New", this wrapper gives Lua no way to construct a SceneManager. Scripts must
		// work with an existing instance, and calling New always raises this error.
		LuaDLL.luaL_error(L, "SimpleFramework.Manager.SceneManager class does not have a constructor function");
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		// Pushes the cached Type itself as the single result, giving Lua a handle to the
		// System.Type of the manager.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_funOnSceneLoadStart(System.IntPtr L)
	{
		// Slot 1 is the value being indexed. GetLuaObject maps it back to the C# object it wraps;
		// a null result is handled by the check below.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		// The cast expects a SceneManager or null; the missing-object case is sorted out next
		// rather than by the cast.
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		// A null receiver splits into two errors. If slot 1 is a plain Lua table, the name was
		// looked up on a table rather than on a manager instance, so it is reported as an unknown
		// member; any other value, typically nil, gets the index-on-nil message. Every getter and
		// setter in this class repeats this check with its own field name.
		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnSceneLoadStart");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnSceneLoadStart on a nil value");
			}
		}

		// Pushes the stored Lua function reference, so reading the field in Lua returns whatever
		// was last assigned, by the setter below or from C#. Returning 1 tells Lua that one value
		// was pushed.
		LuaScriptMgr.Push(L, obj.funOnSceneLoadStart);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_funOnSceneLoading(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnSceneLoading");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnSceneLoading on a nil value");
			}
		}

		// Same lookup and error split as the funOnSceneLoadStart getter; only the field read
		// differs.
		LuaScriptMgr.Push(L, obj.funOnSceneLoading);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_funOnSceneLoaded(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnSceneLoaded");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnSceneLoaded on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.funOnSceneLoaded);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_funOnJoystickMoveStart(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnJoystickMoveStart");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnJoystickMoveStart on a nil value");
			}
		}

		// The three joystick getters each read their own field, so a script can inspect one
		// callback without affecting the others.
		LuaScriptMgr.Push(L, obj.funOnJoystickMoveStart);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_funOnJoystickMoving(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnJoystickMoving");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnJoystickMoving on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.funOnJoystickMoving);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_funOnJoystickMoveOver(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnJoystickMoveOver");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnJoystickMoveOver on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.funOnJoystickMoveOver);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_funOnBackClick(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnBackClick");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnBackClick on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.funOnBackClick);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_funOnCheckingAsset(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnCheckingAsset");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnCheckingAsset on a nil value");
			}
		}

		// Returns the function stored for funOnCheckingAsset, which is kept apart from the one for
		// funOnCheckAssetOver.
		LuaScriptMgr.Push(L, obj.funOnCheckingAsset);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_funOnCheckAssetOver(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnCheckAssetOver");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnCheckAssetOver on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.funOnCheckAssetOver);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_joyStickPosition(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name joyStickPosition");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index joyStickPosition on a nil value");
			}
		}

		// Uses the same Push call as the function fields; the overload chosen follows the declared
		// type of joyStickPosition.
		LuaScriptMgr.Push(L, obj.joyStickPosition);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sumLoadingTime(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name sumLoadingTime");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index sumLoadingTime on a nil value");
			}
		}

		// The value reaches Lua as a number, but it may differ slightly from what a script
		// assigned, because the setter narrows it to float.
		LuaScriptMgr.Push(L, obj.sumLoadingTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentSceneID(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name currentSceneID");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index currentSceneID on a nil value");
			}
		}

		// Pushes the identifier last stored by the setter below or by C#.
		LuaScriptMgr.Push(L, obj.currentSceneID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_funOnSceneLoadStart(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		// The setters refuse to assign when no manager is found at slot 1, raising the same two
		// errors as the getters.
		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnSceneLoadStart");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnSceneLoadStart on a nil value");
			}
		}

		// Each setter reads the new value from slot 3, with the object at slot 1; slot 2 is left
		// untouched here. The assignment replaces any earlier callback, and zero results are
		// returned because an assignment gives Lua nothing back.
		obj.funOnSceneLoadStart = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_funOnSceneLoading(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnSceneLoading");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnSceneLoading on a nil value");
			}
		}

		// Only one function can be held in this field at a time; a second assignment overwrites
		// the first.
		obj.funOnSceneLoading = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_funOnSceneLoaded(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnSceneLoaded");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnSceneLoaded on a nil value");
			}
		}

		obj.funOnSceneLoaded = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_funOnJoystickMoveStart(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnJoystickMoveStart");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnJoystickMoveStart on a nil value");
			}
		}

		// The three joystick callbacks are separate fields that are set independently, so
		// assigning one leaves the other two as they were.
		obj.funOnJoystickMoveStart = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_funOnJoystickMoving(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnJoystickMoving");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnJoystickMoving on a nil value");
			}
		}

		obj.funOnJoystickMoving = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_funOnJoystickMoveOver(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnJoystickMoveOver");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnJoystickMoveOver on a nil value");
			}
		}

		obj.funOnJoystickMoveOver = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_funOnBackClick(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnBackClick");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnBackClick on a nil value");
			}
		}

		obj.funOnBackClick = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_funOnCheckingAsset(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnCheckingAsset");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnCheckingAsset on a nil value");
			}
		}

		// This field and funOnCheckAssetOver are assigned independently of the CheckGameResource
		// and OnCheckAssetOver method wrappers further down.
		obj.funOnCheckingAsset = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_funOnCheckAssetOver(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name funOnCheckAssetOver");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index funOnCheckAssetOver on a nil value");
			}
		}

		obj.funOnCheckAssetOver = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_joyStickPosition(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name joyStickPosition");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index joyStickPosition on a nil value");
			}
		}

		// GetVector3 converts the Lua value at slot 3 into a Vector3 before it is assigned.
		obj.joyStickPosition = LuaScriptMgr.GetVector3(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sumLoadingTime(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name sumLoadingTime");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index sumLoadingTime on a nil value");
			}
		}

		// Lua numbers arrive as double and the cast narrows them to float, so 0.1, for example, is
		// stored as the nearest float, about 0.1000000015.
		obj.sumLoadingTime = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentSceneID(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)o;

		if (obj == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name currentSceneID");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index currentSceneID on a nil value");
			}
		}

		// Reads slot 3 with GetString, whereas the method wrappers in this class read their string
		// arguments with GetLuaString.
		obj.currentSceneID = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitGameQuality(System.IntPtr L)
	{
		// The count includes the receiver, so 3 means self plus two numbers; a call such as
		// sm:InitGameQuality(2, 1) matches it.
		LuaScriptMgr.CheckArgsCount(L, 3);
		// GetUnityObjectSelf fetches the receiver from slot 1 and receives the class name string.
		// Every method wrapper below begins the same way.
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		// Lua numbers are doubles, so the cast to Int32 truncates toward zero: 2.9 becomes 2 and
		// -1.5 becomes -1.
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 2);
		System.Int32 arg1 = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		obj.InitGameQuality(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddMap(System.IntPtr L)
	{
		// Expects four slots: self, two strings, then a number truncated to Int32. They are passed
		// to AddMap in that order.
		LuaScriptMgr.CheckArgsCount(L, 4);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
		System.String arg1 = LuaScriptMgr.GetLuaString(L, 3);
		System.Int32 arg2 = (System.Int32)LuaScriptMgr.GetNumber(L, 4);
		obj.AddMap(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetUIRoot(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Whatever GetUIRoot returns, null included, is handed to Push as the single result.
		UnityEngine.GameObject o = obj.GetUIRoot(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetPlayerSide(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		// The side value goes through the same Int32 truncation as the other numeric arguments.
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 2);
		obj.SetPlayerSide(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPlayerSide(System.IntPtr L)
	{
		// A count of 1 means Lua calls it with the receiver alone, as sm:GetPlayerSide(), and
		// receives an Int32 back.
		LuaScriptMgr.CheckArgsCount(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		System.Int32 o = obj.GetPlayerSide();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitBattleConfig(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		// Both numbers are narrowed from double to float before the call, as in the sumLoadingTime
		// setter.
		System.Single arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		System.Single arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		obj.InitBattleConfig(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DestroyFog(System.IntPtr L)
	{
		// A count of 1 means the call carries only the receiver, as in sm:DestroyFog().
		LuaScriptMgr.CheckArgsCount(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		obj.DestroyFog();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMaskActive(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		// The flag is read from slot 2 with GetBoolean and passed straight through.
		System.Boolean arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.SetMaskActive(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMaskPosition(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		System.Single arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		obj.SetMaskPosition(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayFogAnimation(System.IntPtr L)
	{
		// lua_gettop returns the number of values on the stack, receiver included, and that count
		// alone picks the overload. The argument types are not inspected to choose between them.
		int count = LuaDLL.lua_gettop(L);

		// Example: sm:PlayFogAnimation("name") leaves 2 values, so the one-string overload runs.
		// Adding a number makes 3 and selects the string-and-int overload, whose number is
		// truncated to Int32.
		if (count == 2)
		{
			SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
			System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
			obj.PlayFogAnimation(arg0);
			return 0;
		}
		else if (count == 3)
		{
			SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
			System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.Int32 arg1 = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
			obj.PlayFogAnimation(arg0, arg1);
			return 0;
		}
		
		// Any other count, such as a call with only the receiver, ends here with an error naming
		// the method.
		LuaDLL.luaL_error(L, "invalid arguments to method: SimpleFramework.Manager.SceneManager.PlayFogAnimation");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadScene(System.IntPtr L)
	{
		// The overload is again chosen by stack size alone: 3, 4 or 5 values select LoadScene with
		// two, three or four strings.
		int count = LuaDLL.lua_gettop(L);

		// Example: sm:LoadScene("a", "b") gives a count of 3 and runs this branch.
		if (count == 3)
		{
			SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
			System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.String arg1 = LuaScriptMgr.GetLuaString(L, 3);
			obj.LoadScene(arg0, arg1);
			return 0;
		}
		else if (count == 4)
		{
			SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
			System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.String arg1 = LuaScriptMgr.GetLuaString(L, 3);
			System.String arg2 = LuaScriptMgr.GetLuaString(L, 4);
			obj.LoadScene(arg0, arg1, arg2);
			return 0;
		}
		else if (count == 5)
		{
			SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
			System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.String arg1 = LuaScriptMgr.GetLuaString(L, 3);
			System.String arg2 = LuaScriptMgr.GetLuaString(L, 4);
			System.String arg3 = LuaScriptMgr.GetLuaString(L, 5);
			obj.LoadScene(arg0, arg1, arg2, arg3);
			return 0;
		}
		
		// Counts outside 3 to 5, such as a call with a single string (count 2), fall through to
		// this error.
		LuaDLL.luaL_error(L, "invalid arguments to method: SimpleFramework.Manager.SceneManager.LoadScene");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMainCameraEnable(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		System.Boolean arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.SetMainCameraEnable(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SceneLoading(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		// The transition at slot 2 is fetched with an explicit SMTransition type and then cast.
		// SceneLoaded and CallRestartGame read their argument the same way.
		SMTransition arg0 = (SMTransition)LuaScriptMgr.GetUnityObject(L, 2, typeof(SMTransition));
		obj.SceneLoading(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SceneLoaded(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		SMTransition arg0 = (SMTransition)LuaScriptMgr.GetUnityObject(L, 2, typeof(SMTransition));
		obj.SceneLoaded(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCurrentSceneType(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		System.Int32 o = obj.GetCurrentSceneType();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetIsLoading(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		// Pushes a boolean, so Lua receives true or false directly.
		System.Boolean o = obj.GetIsLoading();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCameraRect(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		UnityEngine.Rect o = obj.GetCameraRect();
		// Rect is a struct, so it goes through PushValue rather than the Push overloads used for
		// the other return values here.
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetGameQuality(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		System.Int32 o = obj.GetGameQuality();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetGameQuality(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		// The quality level is truncated to Int32 like the other numeric arguments. GetGameQuality
		// above returns an Int32 in the same form.
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 2);
		obj.SetGameQuality(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPoolRoot(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		// Pushes the returned GameObject as the single result.
		UnityEngine.GameObject o = obj.GetPoolRoot();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckGameResource(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		// Takes one string argument after the receiver and returns no values to Lua.
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.CheckGameResource(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnCheckAssetOver(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		// Exposed as an ordinary method taking one boolean, so scripts can call it directly with
		// true or false.
		System.Boolean arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.OnCheckAssetOver(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RestartGame(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		// Takes only the receiver; CallRestartGame below is the variant that also takes an
		// SMTransition.
		obj.RestartGame();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CallRestartGame(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.SceneManager obj = (SimpleFramework.Manager.SceneManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SceneManager");
		SMTransition arg0 = (SMTransition)LuaScriptMgr.GetUnityObject(L, 2, typeof(SMTransition));
		obj.CallRestartGame(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both operands are converted with as, so any value that is not a UnityEngine.Object
		// becomes null.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Uses UnityEngine.Object's overloaded ==, under which a destroyed object also compares
		// equal to null. Two operands that both end up null therefore yield true.
		bool o = obj1 == obj2;
		// Pushes one boolean, which becomes the value of the Lua == expression.
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
