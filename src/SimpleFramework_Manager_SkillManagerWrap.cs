/*
 * Exposes SimpleFramework.Manager.SkillManager to Lua scripts through LuaInterface. Register
 * builds tables of method and field callbacks and hands them to LuaScriptMgr.RegisterLib under the
 * type's full name, with View as the base type. Each callback receives the raw Lua state and reads
 * its arguments from fixed stack slots. It converts them to C# types, calls the matching member on
 * the SkillManager at slot 1, and pushes any result back. Its return value says how many results
 * it left on the stack. Field getters and setters share one receiver check that turns a null
 * object into a Lua error before the member is touched. Scripts reach these callbacks only through
 * the tables Register installs, so it must run before scripts use the type.
 */
using System;
using LuaInterface;

/// <summary>
/// All behaviour sits in static members, so Register and the callbacks work without an instance of
/// this class.
/// </summary>
public class SimpleFramework_Manager_SkillManagerWrap
{
	public SimpleFramework_Manager_SkillManagerWrap() {}

	/// <summary>
	/// Type object computed once when the class is first used and handed back unchanged by
	/// GetClassType.
	/// </summary>
	static Type classType = typeof(SimpleFramework.Manager.SkillManager);
	public static void Register(IntPtr L)
	{
		// Each entry binds a Lua-visible name to a static callback. New maps to a function that
		// only raises an error, and __eq installs Lua_Eq as the equality metamethod, so == between
		// these objects in Lua goes through it.
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("AddCallBack", AddCallBack),
			new LuaMethod("CreateAsset", CreateAsset),
			new LuaMethod("LoadPreloadAbs", LoadPreloadAbs),
			new LuaMethod("LoadPreloadAbsAsync", LoadPreloadAbsAsync),
			new LuaMethod("GetCommonAsset", GetCommonAsset),
			new LuaMethod("UnLoadAssetBundles", UnLoadAssetBundles),
			new LuaMethod("ClearAllSkills", ClearAllSkills),
			new LuaMethod("GetSkillPoolRoot", GetSkillPoolRoot),
			new LuaMethod("GetWorldPosition", GetWorldPosition),
			new LuaMethod("EffectMove", EffectMove),
			new LuaMethod("OnEffectMoveOver", OnEffectMoveOver),
			new LuaMethod("DestroyEffect", DestroyEffect),
			new LuaMethod("New", _CreateSimpleFramework_Manager_SkillManager),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry pairs a member name with a getter and a setter. The last three pass null as
		// the getter, so Lua can assign them but not read them through this table. Their names
		// differ from earlier entries only in the capital letter, and their setters write separate
		// members.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("preloadAmount", get_preloadAmount, set_preloadAmount),
			new LuaField("cullDespawned", get_cullDespawned, set_cullDespawned),
			new LuaField("cullAbove", get_cullAbove, set_cullAbove),
			new LuaField("cullDelay", get_cullDelay, set_cullDelay),
			new LuaField("limitInstances", get_limitInstances, set_limitInstances),
			new LuaField("limitAmount", get_limitAmount, set_limitAmount),
			new LuaField("limitFIFO", get_limitFIFO, set_limitFIFO),
			new LuaField("preload", get_preload, set_preload),
			new LuaField("inBattle", get_inBattle, set_inBattle),
			new LuaField("playAudio", get_playAudio, set_playAudio),
			new LuaField("CullDespawned", null, set_CullDespawned),
			new LuaField("LimitInstances", null, set_LimitInstances),
			new LuaField("LimitFIFO", null, set_LimitFIFO),
		};

		// The full type name becomes the Lua name of the library. View is passed as the base type
		// argument alongside the two tables.
		LuaScriptMgr.RegisterLib(L, "SimpleFramework.Manager.SkillManager", typeof(SimpleFramework.Manager.SkillManager), methods, fields, typeof(View));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSimpleFramework_Manager_SkillManager(IntPtr L)
	{
		// luaL_error raises a Lua error and does not return normally, so calling New from Lua
		// always fails and the return below is not reached.
		LuaDLL.luaL_error(L, "SimpleFramework.Manager.SkillManager class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// One result: the cached Type object.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_preloadAmount(IntPtr L)
	{
		// Slot 1 holds the receiver. When it resolves to null, the branch below picks an error
		// message from the Lua type of that slot.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			// A table at slot 1 is reported as an unknown member name. Any other type, nil
			// included, is reported as indexing a nil value.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name preloadAmount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index preloadAmount on a nil value");
			}
		}

		// Reached only with a non-null obj, because luaL_error does not return. Returning 1 tells
		// Lua that one value was pushed.
		LuaScriptMgr.Push(L, obj.preloadAmount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cullDespawned(IntPtr L)
	{
		// Same receiver check as get_preloadAmount. Only the member name in the messages and the
		// pushed field differ.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cullDespawned");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cullDespawned on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.cullDespawned);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cullAbove(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cullAbove");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cullAbove on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.cullAbove);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cullDelay(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cullDelay");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cullDelay on a nil value");
			}
		}

		// cullDelay is pushed through the Push overload chosen by the field's static type, as
		// every getter here does.
		LuaScriptMgr.Push(L, obj.cullDelay);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_limitInstances(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name limitInstances");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index limitInstances on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.limitInstances);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_limitAmount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name limitAmount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index limitAmount on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.limitAmount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_limitFIFO(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name limitFIFO");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index limitFIFO on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.limitFIFO);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_preload(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name preload");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index preload on a nil value");
			}
		}

		// preload is pushed like the other fields. set_preload stores it from a Lua string.
		LuaScriptMgr.Push(L, obj.preload);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_inBattle(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name inBattle");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index inBattle on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.inBattle);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_playAudio(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name playAudio");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index playAudio on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.playAudio);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_preloadAmount(IntPtr L)
	{
		// Setters repeat the getter's receiver check, so assigning on nil or on a table fails with
		// the same messages as reading.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name preloadAmount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index preloadAmount on a nil value");
			}
		}

		// The new value is read from slot 3, and slot 2 is not read. The Lua number, a double, is
		// cast to int, which truncates toward zero: 2.9 stores 2 and -2.9 stores -2. Nothing is
		// pushed, hence 0.
		obj.preloadAmount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cullDespawned(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cullDespawned");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cullDespawned on a nil value");
			}
		}

		// GetBoolean reads slot 3 as a boolean for this flag. No result goes back to Lua.
		obj.cullDespawned = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cullAbove(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cullAbove");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cullAbove on a nil value");
			}
		}

		// Same truncation as preloadAmount: assigning 10.5 stores 10.
		obj.cullAbove = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cullDelay(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cullDelay");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cullDelay on a nil value");
			}
		}

		// cullDelay is stored as an int, so a fractional value such as 0.5 from Lua becomes 0.
		obj.cullDelay = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_limitInstances(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name limitInstances");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index limitInstances on a nil value");
			}
		}

		// limitInstances is stored as a boolean from slot 3.
		obj.limitInstances = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_limitAmount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name limitAmount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index limitAmount on a nil value");
			}
		}

		// limitAmount is truncated to int: 3.99 stores 3.
		obj.limitAmount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_limitFIFO(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name limitFIFO");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index limitFIFO on a nil value");
			}
		}

		// limitFIFO is stored as a boolean from slot 3.
		obj.limitFIFO = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_preload(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name preload");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index preload on a nil value");
			}
		}

		// preload takes a string from slot 3 rather than a number or boolean.
		obj.preload = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_inBattle(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name inBattle");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index inBattle on a nil value");
			}
		}

		obj.inBattle = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_playAudio(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name playAudio");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index playAudio on a nil value");
			}
		}

		// playAudio is stored as a boolean from slot 3.
		obj.playAudio = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_CullDespawned(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name CullDespawned");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index CullDespawned on a nil value");
			}
		}

		// CullDespawned takes a string from slot 3, while cullDespawned takes a boolean. The two
		// names write different members.
		obj.CullDespawned = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LimitInstances(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name LimitInstances");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index LimitInstances on a nil value");
			}
		}

		// LimitInstances is written as a string, separately from the boolean limitInstances.
		obj.LimitInstances = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LimitFIFO(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name LimitFIFO");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index LimitFIFO on a nil value");
			}
		}

		// LimitFIFO is written as a string, separately from the boolean limitFIFO.
		obj.LimitFIFO = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddCallBack(IntPtr L)
	{
		// lua_gettop counts every value on the stack, receiver included, so 2 means one argument
		// and 3 means two. The count selects which C# overload is called.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			// GetUnityObjectSelf resolves the receiver at slot 1, given the type name.
			SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SkillManager");
			LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 2);
			// The int returned by AddCallBack is pushed back as the single Lua result.
			int o = obj.AddCallBack(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SkillManager");
			LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 2);
			// The extra third value is truncated to int before the two-argument overload is
			// called: 1.5 passes 1.
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
			int o = obj.AddCallBack(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			// Any other count, such as a call with only the receiver or with four values, raises a
			// Lua error, and the return is not reached.
			LuaDLL.luaL_error(L, "invalid arguments to method: SimpleFramework.Manager.SkillManager.AddCallBack");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateAsset(IntPtr L)
	{
		// CheckArgsCount includes the receiver, so 3 means self, a string and a number.
		LuaScriptMgr.CheckArgsCount(L, 3);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SkillManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Truncated to int like the numeric field setters.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.CreateAsset(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadPreloadAbs(IntPtr L)
	{
		// Only the receiver is expected. Any extra argument makes CheckArgsCount fail.
		LuaScriptMgr.CheckArgsCount(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SkillManager");
		obj.LoadPreloadAbs();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadPreloadAbsAsync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SkillManager");
		// The enumerator is pushed to Lua as it is, and this callback does not step through it.
		System.Collections.IEnumerator o = obj.LoadPreloadAbsAsync();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCommonAsset(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SkillManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// The GameObject returned for the name at slot 2 is pushed as the single result.
		UnityEngine.GameObject o = obj.GetCommonAsset(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnLoadAssetBundles(IntPtr L)
	{
		// Takes only the receiver and returns nothing to Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SkillManager");
		obj.UnLoadAssetBundles();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAllSkills(IntPtr L)
	{
		// Takes only the receiver and returns nothing to Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SkillManager");
		obj.ClearAllSkills();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSkillPoolRoot(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SkillManager");
		// The returned GameObject is pushed as the single result.
		UnityEngine.GameObject o = obj.GetSkillPoolRoot();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetWorldPosition(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SkillManager");
		// Slot 2 is read as a Vector3, and the Vector3 returned for it is pushed back as one
		// result.
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		UnityEngine.Vector3 o = obj.GetWorldPosition(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EffectMove(IntPtr L)
	{
		// Four slots: the receiver, the GameObject to move, a target Vector3 and a number.
		LuaScriptMgr.CheckArgsCount(L, 4);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SkillManager");
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 3);
		// The Lua number is a double and is narrowed to float, so values with more precision than
		// float holds lose their low digits.
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 4);
		obj.EffectMove(arg0,arg1,arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnEffectMoveOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes only the receiver. It is registered like the other methods, so Lua can call it
		// directly.
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SkillManager");
		obj.OnEffectMoveOver();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DestroyEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.SkillManager obj = (SimpleFramework.Manager.SkillManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.SkillManager");
		// GetUnityObject is given GameObject as the expected type for slot 2, and its result is
		// cast to that type.
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		obj.DestroyEffect(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as operator yields null for any value that is not a UnityEngine.Object, so two such
		// values compare equal.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// UnityEngine.Object's == operator is used here, under which a destroyed object also
		// compares equal to null. The bool is the one result.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
