/*
 * Exposes the DragHelper component to Lua through LuaScriptMgr. Register builds a method table and
 * a field table and registers them as the "DragHelper" library. Reading or assigning any listed
 * field from Lua calls the matching get_ or set_ callback. Each callback looks up the live
 * DragHelper behind stack slot 1 and raises a Lua error when there is none. New always raises an
 * error, so Lua scripts can only use DragHelper instances that are handed to them from elsewhere.
 */
using System;
using UnityEngine;
using LuaInterface;

public class DragHelperWrap
{
	/// <summary>
	/// Each LuaField pairs a Lua-visible name with its getter and setter, so every name listed here
	/// must match a pair of callbacks below.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateDragHelper),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("dragID", get_dragID, set_dragID),
			new LuaField("canDrag", get_canDrag, set_canDrag),
			new LuaField("DragStart", get_DragStart, set_DragStart),
			new LuaField("Drag", get_Drag, set_Drag),
			new LuaField("DragEnd", get_DragEnd, set_DragEnd),
			new LuaField("CantDragCallBack", get_CantDragCallBack, set_CantDragCallBack),
		};

		// Passes MonoBehaviour as the parent type of the registered DragHelper type.
		LuaScriptMgr.RegisterLib(L, "DragHelper", typeof(DragHelper), regs, fields, typeof(MonoBehaviour));
	}

	/// <summary>
	/// Bound as New, it creates nothing and always reports a Lua error; the return of 0 means no
	/// values are pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateDragHelper(IntPtr L)
	{
		LuaDLL.luaL_error(L, "DragHelper class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Cached once so that GetClassType can push the same Type object on every call.
	/// </summary>
	static Type classType = typeof(DragHelper);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Every getter follows this pattern: slot 1 holds the Lua-side instance. If it maps to no
	/// DragHelper, a table in slot 1 is reported as an unknown member, and any other value is
	/// reported as indexing nil.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dragID(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DragHelper obj = (DragHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dragID");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dragID on a nil value");
			}
		}

		// Pushes the current field value and returns 1, so Lua receives exactly one result.
		LuaScriptMgr.Push(L, obj.dragID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_canDrag(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DragHelper obj = (DragHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name canDrag");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index canDrag on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.canDrag);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DragStart(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DragHelper obj = (DragHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name DragStart");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index DragStart on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.DragStart);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Drag(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DragHelper obj = (DragHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Drag");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Drag on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Drag);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DragEnd(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DragHelper obj = (DragHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name DragEnd");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index DragEnd on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.DragEnd);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CantDragCallBack(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DragHelper obj = (DragHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name CantDragCallBack");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index CantDragCallBack on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.CantDragCallBack);
		return 1;
	}

	/// <summary>
	/// Setters use the same lookup, but the assigned value is read from slot 3, which is the slot
	/// after the key in a field assignment.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dragID(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DragHelper obj = (DragHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dragID");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dragID on a nil value");
			}
		}

		// GetNumber yields a double, and the cast to Int32 truncates toward zero, so assigning 3.9
		// from Lua stores 3 and assigning -2.7 stores -2.
		obj.dragID = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_canDrag(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DragHelper obj = (DragHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name canDrag");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index canDrag on a nil value");
			}
		}

		// Reads slot 3 with GetBoolean and stores the result in canDrag.
		obj.canDrag = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DragStart(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DragHelper obj = (DragHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name DragStart");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index DragStart on a nil value");
			}
		}

		// Stores the LuaFunction from slot 3. The same pattern applies to Drag, DragEnd and
		// CantDragCallBack, and each assignment replaces whatever callback the field held before.
		obj.DragStart = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Drag(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DragHelper obj = (DragHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Drag");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Drag on a nil value");
			}
		}

		obj.Drag = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DragEnd(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DragHelper obj = (DragHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name DragEnd");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index DragEnd on a nil value");
			}
		}

		obj.DragEnd = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_CantDragCallBack(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DragHelper obj = (DragHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name CantDragCallBack");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index CantDragCallBack on a nil value");
			}
		}

		obj.CantDragCallBack = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	/// <summary>
	/// Bound as __eq. Both operands are cast to UnityEngine.Object with as and compared with
	/// Unity's == operator. A value that is not a UnityEngine.Object becomes null, so two such
	/// values compare equal. A destroyed object also compares equal to null.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// Requires exactly two arguments, which are the two operands of the == expression.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
