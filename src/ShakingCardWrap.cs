/*
 * Exposes a ShakingCard component to Lua through static callbacks. Register maps the Init and
 * ShakeEnable methods, a class-type query, an equality metamethod and a blocked constructor, plus
 * the two float properties shakeRange and shakeSpeed, onto the Lua name ShakingCard with
 * MonoBehaviour as its base. Property getters and setters find the instance in slot 1, and setters
 * read the new value from slot 3. Each callback returns the number of values it pushed: 1 for
 * getters and queries, 0 for setters and void methods.
 */
using System;
using LuaInterface;

public class ShakingCardWrap
{
	public ShakingCardWrap()
	{
	}

	/// <summary>
	/// Held in a static field and pushed unchanged by each GetClassType call.
	/// </summary>
	private static Type classType = typeof(ShakingCard);

	public static void Register(IntPtr L)
	{
		LuaMethod[] reg = new LuaMethod[]
		{
			new LuaMethod("Init", Init),
			new LuaMethod("ShakeEnable", ShakeEnable),
			new LuaMethod("New", _CreateShakingCard),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq)
		};
		LuaField[] field = new LuaField[]
		{
			new LuaField("shakeRange", get_shakeRange, set_shakeRange),
			new LuaField("shakeSpeed", get_shakeSpeed, set_shakeSpeed)
		};
		LuaScriptMgr.RegisterLib(L, "ShakingCard", typeof(ShakingCard), reg, field, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateShakingCard(IntPtr L)
	{
		// New always raises a Lua error instead of building an instance, so scripts must get a
		// ShakingCard from elsewhere.
		LuaDLL.luaL_error(L, "ShakingCard class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_shakeRange(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		// When slot 1 does not resolve to a ShakingCard, a Lua error is raised: "unknown member
		// name" for a table in slot 1, "attempt to index" for anything else.
		ShakingCard shakingCard = (ShakingCard)obj;
		if (shakingCard == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name shakeRange");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index shakeRange on a nil value");
			}
		}
		// Pushes the float and reports one result.
		LuaScriptMgr.Push(L, shakingCard.shakeRange);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_shakeSpeed(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		ShakingCard shakingCard = (ShakingCard)obj;
		if (shakingCard == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name shakeSpeed");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index shakeSpeed on a nil value");
			}
		}
		// Same null check and error wording as the shakeRange getter, with shakeSpeed named in the
		// messages.
		LuaScriptMgr.Push(L, shakingCard.shakeSpeed);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_shakeRange(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		ShakingCard shakingCard = (ShakingCard)obj;
		if (shakingCard == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name shakeRange");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index shakeRange on a nil value");
			}
		}
		// The value comes from slot 3 and slot 2 is skipped; the number is narrowed to float, so a
		// Lua 0.1 is stored as the nearest float, not exactly 0.1.
		shakingCard.shakeRange = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_shakeSpeed(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		ShakingCard shakingCard = (ShakingCard)obj;
		if (shakingCard == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name shakeSpeed");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index shakeSpeed on a nil value");
			}
		}
		// Narrowed to float the same way as shakeRange before being stored.
		shakingCard.shakeSpeed = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Init(IntPtr L)
	{
		// Expects three stack values: the instance in slot 1, then two numbers in slots 2 and 3
		// that are passed in that order to Init.
		LuaScriptMgr.CheckArgsCount(L, 3);
		ShakingCard shakingCard = (ShakingCard)((UnityEngine.Object)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ShakingCard"));
		float num = (float)LuaScriptMgr.GetNumber(L, 2);
		float num2 = (float)LuaScriptMgr.GetNumber(L, 3);
		// Both arguments were narrowed from Lua numbers to float before this call.
		shakingCard.Init(num, num2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShakeEnable(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ShakingCard shakingCard = (ShakingCard)((UnityEngine.Object)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ShakingCard"));
		// Slot 2 is read as a boolean and handed straight to the component.
		bool boolean = LuaScriptMgr.GetBoolean(L, 2);
		shakingCard.ShakeEnable(boolean);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Arguments that are not UnityEngine.Object become null through the as-casts, so two such
		// arguments compare equal under Unity's == operator.
		UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool b = obj == obj2;
		LuaScriptMgr.Push(L, b);
		return 1;
	}
}
