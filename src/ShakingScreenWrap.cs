/*
 * Exposes a ShakingScreen component to Lua through static callbacks. Register binds the
 * ShakeScreen method, a class-type query, an equality metamethod and a blocked constructor, plus
 * four properties: camTransform, a Transform reference, and shake, shakeAmount and decreaseFactor,
 * which are floats. The getters and setters share one pattern: find the instance in slot 1, raise
 * a Lua error if none is found, then push the field or assign it from slot 3. The number each
 * callback returns is the count of values it pushed back to Lua.
 */
using System;
using LuaInterface;

public class ShakingScreenWrap
{
	public ShakingScreenWrap()
	{
	}

	/// <summary>
	/// Cached in a static field so GetClassType pushes the same Type object each time.
	/// </summary>
	private static Type classType = typeof(ShakingScreen);

	public static void Register(IntPtr L)
	{
		LuaMethod[] reg = new LuaMethod[]
		{
			new LuaMethod("ShakeScreen", ShakeScreen),
			new LuaMethod("New", _CreateShakingScreen),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq)
		};
		LuaField[] field = new LuaField[]
		{
			new LuaField("camTransform", get_camTransform, set_camTransform),
			new LuaField("shake", get_shake, set_shake),
			new LuaField("shakeAmount", get_shakeAmount, set_shakeAmount),
			new LuaField("decreaseFactor", get_decreaseFactor, set_decreaseFactor)
		};
		// Scripts can use the ShakingScreen table only once this has run on their Lua state; the
		// field array gives each property name its getter and setter pair.
		LuaScriptMgr.RegisterLib(L, "ShakingScreen", typeof(ShakingScreen), reg, field, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateShakingScreen(IntPtr L)
	{
		// New has no working constructor; it only raises a Lua error, so a ShakingScreen must
		// reach Lua some other way.
		LuaDLL.luaL_error(L, "ShakingScreen class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_camTransform(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		// If slot 1 does not yield a ShakingScreen, the Lua error names camTransform and says
		// "unknown member name" for a table or "attempt to index" for any other value.
		ShakingScreen shakingScreen = (ShakingScreen)obj;
		if (shakingScreen == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name camTransform");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index camTransform on a nil value");
			}
		}
		// The cast to UnityEngine.Object makes the Unity-object overload of Push handle the
		// Transform.
		LuaScriptMgr.Push(L, (UnityEngine.Object)shakingScreen.camTransform);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_shake(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		ShakingScreen shakingScreen = (ShakingScreen)obj;
		if (shakingScreen == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name shake");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index shake on a nil value");
			}
		}
		// shake is pushed as a plain number.
		LuaScriptMgr.Push(L, shakingScreen.shake);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_shakeAmount(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		ShakingScreen shakingScreen = (ShakingScreen)obj;
		if (shakingScreen == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name shakeAmount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index shakeAmount on a nil value");
			}
		}
		// Pushed as a number after the same slot 1 check as the other getters.
		LuaScriptMgr.Push(L, shakingScreen.shakeAmount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_decreaseFactor(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		ShakingScreen shakingScreen = (ShakingScreen)obj;
		if (shakingScreen == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name decreaseFactor");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index decreaseFactor on a nil value");
			}
		}
		// decreaseFactor follows the same pattern: a slot 1 check, then a single pushed number.
		LuaScriptMgr.Push(L, shakingScreen.decreaseFactor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_camTransform(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		ShakingScreen shakingScreen = (ShakingScreen)obj;
		if (shakingScreen == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name camTransform");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index camTransform on a nil value");
			}
		}
		// The new Transform is read from slot 3 with Transform as the requested type, and slot 2
		// is never read.
		shakingScreen.camTransform = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_shake(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		ShakingScreen shakingScreen = (ShakingScreen)obj;
		if (shakingScreen == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name shake");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index shake on a nil value");
			}
		}
		// The Lua number in slot 3 is narrowed to float before it is stored, so extra double
		// precision is dropped.
		shakingScreen.shake = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_shakeAmount(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		ShakingScreen shakingScreen = (ShakingScreen)obj;
		if (shakingScreen == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name shakeAmount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index shakeAmount on a nil value");
			}
		}
		// Assigned from slot 3 with the same narrowing to float.
		shakingScreen.shakeAmount = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_decreaseFactor(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		ShakingScreen shakingScreen = (ShakingScreen)obj;
		if (shakingScreen == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name decreaseFactor");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index decreaseFactor on a nil value");
			}
		}
		// Assigned from slot 3 and narrowed to float, matching the other numeric setters.
		shakingScreen.decreaseFactor = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShakeScreen(IntPtr L)
	{
		// Expects the instance in slot 1 plus two numbers in slots 2 and 3, which are forwarded in
		// that order.
		LuaScriptMgr.CheckArgsCount(L, 3);
		ShakingScreen shakingScreen = (ShakingScreen)((UnityEngine.Object)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ShakingScreen"));
		float num = (float)LuaScriptMgr.GetNumber(L, 2);
		float num2 = (float)LuaScriptMgr.GetNumber(L, 3);
		// Both values arrive as floats narrowed from Lua numbers, and nothing is pushed back.
		shakingScreen.ShakeScreen(num, num2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as-casts map any argument that is not a UnityEngine.Object to null, so two such
		// arguments compare equal under Unity's overloaded ==.
		UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool b = obj == obj2;
		LuaScriptMgr.Push(L, b);
		return 1;
	}
}
