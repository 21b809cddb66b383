/*
 * Exposes the GridBasicItem component to Lua under the name "GridBasicItem". Its callbacks have
 * the same shape as the other wrapper: methods act on the component found at stack slot 1 and push
 * a result, and five field accessors read or write its sizing values. Lua code cannot construct
 * the component, because New always raises an error. The "__eq" entry supplies an equality
 * callback that compares two values with UnityEngine.Object equality.
 */
using System;
using LuaInterface;

public class GridBasicItemWrap
{
	public GridBasicItemWrap()
	{
	}

	/// <summary>
	/// Cached so that GetClassType pushes the same Type value on every call.
	/// </summary>
	static Type classType = typeof(GridBasicItem);

	public static void Register(IntPtr L)
	{
		// Init and OrderItems push nothing and return 0. GetWidth, GetHeight and GetRowCount each
		// push one number.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Init", Init),
			new LuaMethod("GetWidth", GetWidth),
			new LuaMethod("GetHeight", GetHeight),
			new LuaMethod("GetRowCount", GetRowCount),
			new LuaMethod("OrderItems", OrderItems),
			new LuaMethod("New", _CreateGridBasicItem),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("sumHeight", get_sumHeight, set_sumHeight),
			new LuaField("sumWidth", get_sumWidth, set_sumWidth),
			new LuaField("itemWidth", get_itemWidth, set_itemWidth),
			new LuaField("itemHeight", get_itemHeight, set_itemHeight),
			new LuaField("rowCount", get_rowCount, set_rowCount),
		};

		// UnityEngine.MonoBehaviour is passed as the type that follows GridBasicItem in the
		// RegisterLib call.
		LuaScriptMgr.RegisterLib(L, "GridBasicItem", typeof(GridBasicItem), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGridBasicItem(IntPtr L)
	{
		// New always fails, whatever arguments it gets. Any GridBasicItem used from Lua must come
		// from somewhere other than this function.
		return LuaDLL.luaL_error(L, "GridBasicItem class does not have a constructor function");
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sumHeight(IntPtr L)
	{
		// The component comes from slot 1. A null result raises one of two errors: "unknown
		// member" when slot 1 is a table, otherwise an error about indexing a nil value.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GridBasicItem obj = (GridBasicItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name sumHeight");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index sumHeight on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.sumHeight);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sumWidth(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GridBasicItem obj = (GridBasicItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name sumWidth");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index sumWidth on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.sumWidth);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemWidth(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GridBasicItem obj = (GridBasicItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name itemWidth");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index itemWidth on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.itemWidth);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemHeight(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GridBasicItem obj = (GridBasicItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name itemHeight");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index itemHeight on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.itemHeight);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_rowCount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GridBasicItem obj = (GridBasicItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name rowCount");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index rowCount on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.rowCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sumHeight(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GridBasicItem obj = (GridBasicItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name sumHeight");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index sumHeight on a nil value");
			}
		}

		// As with every setter here, the value is taken from slot 3, after the object at slot 1
		// and the member name in between. It is narrowed from double to float.
		obj.sumHeight = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sumWidth(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GridBasicItem obj = (GridBasicItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name sumWidth");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index sumWidth on a nil value");
			}
		}

		obj.sumWidth = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemWidth(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GridBasicItem obj = (GridBasicItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name itemWidth");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index itemWidth on a nil value");
			}
		}

		obj.itemWidth = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemHeight(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GridBasicItem obj = (GridBasicItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name itemHeight");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index itemHeight on a nil value");
			}
		}

		obj.itemHeight = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_rowCount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GridBasicItem obj = (GridBasicItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name rowCount");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index rowCount on a nil value");
			}
		}

		// The cast to int truncates toward zero. For example, 2.9 becomes 2 and -1.5 becomes -1,
		// so a fractional Lua number silently loses its fraction.
		obj.rowCount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		// Only the component itself may be passed, so grid:Init(x) fails the count check.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Unlike the Gesture wrapper, which uses GetNetObjectSelf, this uses GetUnityObjectSelf,
		// which matches the component's MonoBehaviour base.
		GridBasicItem obj = (GridBasicItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GridBasicItem");
		obj.Init();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetWidth(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GridBasicItem obj = (GridBasicItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GridBasicItem");
		System.Single o = obj.GetWidth();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetHeight(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GridBasicItem obj = (GridBasicItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GridBasicItem");
		System.Single o = obj.GetHeight();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRowCount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GridBasicItem obj = (GridBasicItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GridBasicItem");
		System.Int32 o = obj.GetRowCount();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OrderItems(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GridBasicItem obj = (GridBasicItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GridBasicItem");
		// Nothing is pushed, so a Lua call to OrderItems returns no values.
		obj.OrderItems();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// Exactly two operands are required, matching the two sides of a comparison.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as casts give null for any value that is not a UnityEngine.Object.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This uses UnityEngine.Object's == operator, which treats a destroyed object as equal to
		// null. If neither operand is a Unity object, both sides are null and the result is true.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
