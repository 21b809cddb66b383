/*
 * Exposes a ModelManager component to Lua scripts. Register builds a table of method wrappers and
 * a table of field accessors, then hands both to LuaScriptMgr.RegisterLib under the Lua name
 * "SimpleFramework.Manager.ModelManager", with View as the base type. Each wrapper reads its
 * arguments from the Lua stack, with the manager itself at index 1, calls the matching
 * ModelManager member, pushes any result and returns how many values it pushed. The field
 * accessors all start with the same null check, which raises a Lua error naming the member.
 * Wrappers for overloaded methods pick a C# overload by the stack size.
 */
using System;
using System.Collections;
using LuaInterface;
using SimpleFramework.Manager;
using UnityEngine;

public class SimpleFramework_Manager_ModelManagerWrap
{
	/// <summary>
	/// Binds every wrapper below to the given Lua state. Until this runs on a state, scripts in it
	/// cannot reach any ModelManager member through this class.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry maps a Lua-visible name to a static wrapper. "New" is routed to a function
		// that only raises an error, and "__eq" installs Lua_Eq as the equality metamethod, so ==
		// between managers in Lua goes through Unity's object comparison.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("AddCallBack", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.AddCallBack)),
			new LuaMethod("CreateAsset", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.CreateAsset)),
			new LuaMethod("CreateModelIcon", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.CreateModelIcon)),
			new LuaMethod("CreateModeIcon", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.CreateModeIcon)),
			new LuaMethod("LoadPreloadAbs", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.LoadPreloadAbs)),
			new LuaMethod("LoadPreloadAbsAsync", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.LoadPreloadAbsAsync)),
			new LuaMethod("UnLoadAssetBundles", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.UnLoadAssetBundles)),
			new LuaMethod("LoadModel", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.LoadModel)),
			new LuaMethod("AddAnimator", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.AddAnimator)),
			new LuaMethod("AddModelUFO", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.AddModelUFO)),
			new LuaMethod("CreateAudio", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.CreateAudio)),
			new LuaMethod("GetPoolRoot", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.GetPoolRoot)),
			new LuaMethod("ClearBattleAssets", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.ClearBattleAssets)),
			new LuaMethod("LoadAllModels", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.LoadAllModels)),
			new LuaMethod("GetCommonAsset", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.GetCommonAsset)),
			new LuaMethod("DestroyModel", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.DestroyModel)),
			new LuaMethod("SetPoolActive", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.SetPoolActive)),
			new LuaMethod("New", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap._CreateSimpleFramework_Manager_ModelManager)),
			new LuaMethod("GetClassType", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.GetClassType)),
			new LuaMethod("__eq", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.Lua_Eq))
		};
		// Each entry pairs a getter with a setter. The three capitalised names have a null getter,
		// so scripts can assign them but not read them through this table. Lua keys are
		// case-sensitive, so CullDespawned and cullDespawned are separate entries bound to
		// different members.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("preloadAmount", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.get_preloadAmount), new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.set_preloadAmount)),
			new LuaField("cullDespawned", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.get_cullDespawned), new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.set_cullDespawned)),
			new LuaField("cullAbove", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.get_cullAbove), new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.set_cullAbove)),
			new LuaField("cullDelay", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.get_cullDelay), new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.set_cullDelay)),
			new LuaField("limitInstances", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.get_limitInstances), new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.set_limitInstances)),
			new LuaField("limitAmount", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.get_limitAmount), new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.set_limitAmount)),
			new LuaField("limitFIFO", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.get_limitFIFO), new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.set_limitFIFO)),
			new LuaField("preload", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.get_preload), new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.set_preload)),
			new LuaField("playAudio", new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.get_playAudio), new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.set_playAudio)),
			new LuaField("CullDespawned", null, new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.set_CullDespawned)),
			new LuaField("LimitInstances", null, new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.set_LimitInstances)),
			new LuaField("LimitFIFO", null, new LuaCSFunction(SimpleFramework_Manager_ModelManagerWrap.set_LimitFIFO))
		};
		// The View type is passed as the base, which ties this library to the one registered for
		// View.
		LuaScriptMgr.RegisterLib(L, "SimpleFramework.Manager.ModelManager", typeof(ModelManager), regs, fields, typeof(View));
	}

	/// <summary>
	/// The attribute lets a static method be handed to native Lua as a callback under ahead-of-time
	/// compilation, and every wrapper here carries it for that reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateSimpleFramework_Manager_ModelManager(IntPtr L)
	{
		// ModelManager instances therefore cannot be made from Lua with New. Scripts have to
		// receive an existing instance from C#.
		LuaDLL.luaL_error(L, "SimpleFramework.Manager.ModelManager class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		// Pushes the Type object held in classType, so a script can get the C# type without having
		// an instance.
		LuaScriptMgr.Push(L, SimpleFramework_Manager_ModelManagerWrap.classType);
		// A LuaCSFunction returns the count of values it left on the stack as results. Here that
		// is the single Type.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_preloadAmount(IntPtr L)
	{
		// For a field read, Lua passes the indexed object at index 1 and the key at index 2. Only
		// index 1 is needed, because the member is fixed by which getter runs.
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			// A null here means index 1 did not hold a wrapped manager. A plain Lua table is
			// reported as an unknown member; nil or any other value is reported as indexing a nil
			// value.
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name preloadAmount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index preloadAmount on a nil value");
			}
		}
		// In the Lua C API, luaL_error raises an error instead of returning normally, so this line
		// is meant to be reached only with a non-null manager.
		LuaScriptMgr.Push(L, modelManager.preloadAmount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_cullDespawned(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cullDespawned");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cullDespawned on a nil value");
			}
		}
		// The bool becomes a Lua boolean, not a number.
		LuaScriptMgr.Push(L, modelManager.cullDespawned);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_cullAbove(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cullAbove");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cullAbove on a nil value");
			}
		}
		// The int is pushed as a Lua number. A value set as 2.7 through set_cullAbove reads back
		// as 2.
		LuaScriptMgr.Push(L, modelManager.cullAbove);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_cullDelay(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cullDelay");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cullDelay on a nil value");
			}
		}
		// Reads back the value stored by set_cullDelay, already truncated to an int.
		LuaScriptMgr.Push(L, modelManager.cullDelay);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_limitInstances(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name limitInstances");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index limitInstances on a nil value");
			}
		}
		// Pushed as a Lua boolean. Its write counterpart with a capital L takes a string and has
		// no getter.
		LuaScriptMgr.Push(L, modelManager.limitInstances);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_limitAmount(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name limitAmount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index limitAmount on a nil value");
			}
		}
		// The int is returned to Lua as a number with no fractional part.
		LuaScriptMgr.Push(L, modelManager.limitAmount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_limitFIFO(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name limitFIFO");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index limitFIFO on a nil value");
			}
		}
		// Reads the lowercase bool field. The string setter LimitFIFO cannot be read back through
		// any getter in this class.
		LuaScriptMgr.Push(L, modelManager.limitFIFO);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_preload(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name preload");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index preload on a nil value");
			}
		}
		// The string goes to Lua as is; no conversion is applied.
		LuaScriptMgr.Push(L, modelManager.preload);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_playAudio(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name playAudio");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index playAudio on a nil value");
			}
		}
		// Pushed as a Lua boolean.
		LuaScriptMgr.Push(L, modelManager.playAudio);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_preloadAmount(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name preloadAmount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index preloadAmount on a nil value");
			}
		}
		// For a field write, Lua passes object, key and new value, so the value sits at index 3.
		// The cast to int truncates toward zero: 2.7 becomes 2 and -2.7 becomes -2.
		modelManager.preloadAmount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_cullDespawned(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cullDespawned");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cullDespawned on a nil value");
			}
		}
		// GetBoolean reads index 3 as the new flag. The key at index 2 is never read, because each
		// setter serves one field.
		modelManager.cullDespawned = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_cullAbove(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cullAbove");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cullAbove on a nil value");
			}
		}
		// Truncated like preloadAmount, so assigning 10.9 stores 10.
		modelManager.cullAbove = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_cullDelay(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cullDelay");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cullDelay on a nil value");
			}
		}
		// Fractions are dropped by the int cast, so 0.5 stores 0.
		modelManager.cullDelay = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_limitInstances(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name limitInstances");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index limitInstances on a nil value");
			}
		}
		// The flag is read from the value slot at index 3.
		modelManager.limitInstances = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_limitAmount(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name limitAmount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index limitAmount on a nil value");
			}
		}
		// Negative values pass through the cast unchanged apart from truncation. For example, -1.5
		// stores -1.
		modelManager.limitAmount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_limitFIFO(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name limitFIFO");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index limitFIFO on a nil value");
			}
		}
		// Writes the lowercase bool field only; the string field LimitFIFO is left as it was.
		modelManager.limitFIFO = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_preload(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name preload");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index preload on a nil value");
			}
		}
		// The value at index 3 is read as a string.
		modelManager.preload = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_playAudio(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name playAudio");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index playAudio on a nil value");
			}
		}
		// Stores the new flag. No other field is touched.
		modelManager.playAudio = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_CullDespawned(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name CullDespawned");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index CullDespawned on a nil value");
			}
		}
		// Unlike set_cullDespawned, this stores a string into the capitalised member, and scripts
		// cannot read it back through this class.
		modelManager.CullDespawned = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LimitInstances(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name LimitInstances");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index LimitInstances on a nil value");
			}
		}
		// Same write-only string pattern as CullDespawned, applied to the capitalised
		// LimitInstances member.
		modelManager.LimitInstances = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LimitFIFO(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		ModelManager modelManager = (ModelManager)luaObject;
		if (modelManager == null)
		{
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name LimitFIFO");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index LimitFIFO on a nil value");
			}
		}
		// Stores a string into LimitFIFO. Assigning true in Lua reaches this setter only under the
		// capitalised key.
		modelManager.LimitFIFO = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddCallBack(IntPtr L)
	{
		// The count includes self. Two values select the callback-only overload; three add an int
		// taken from index 3.
		int num = LuaDLL.lua_gettop(L);
		int result;
		if (num == 2)
		{
			ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
			LuaFunction luaFunction = LuaScriptMgr.GetLuaFunction(L, 2);
			// The int returned by the manager is pushed back as the single Lua result.
			int i = modelManager.AddCallBack(luaFunction);
			LuaScriptMgr.Push(L, i);
			result = 1;
		}
		else if (num == 3)
		{
			ModelManager modelManager2 = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
			LuaFunction callback = LuaScriptMgr.GetLuaFunction(L, 2);
			// The number at index 3 is truncated to int before the call, so 3.8 is passed as 3.
			int args = (int)LuaScriptMgr.GetNumber(L, 3);
			int j = modelManager2.AddCallBack(callback, args);
			LuaScriptMgr.Push(L, j);
			result = 1;
		}
		else
		{
			// Any other count, including a call with only self, ends up here.
			LuaDLL.luaL_error(L, "invalid arguments to method: SimpleFramework.Manager.ModelManager.AddCallBack");
			result = 0;
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateAsset(IntPtr L)
	{
		// The count includes self, so scripts pass two values after the object: a name and a session
		// number.
		LuaScriptMgr.CheckArgsCount(L, 3);
		ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
		string assetName = LuaScriptMgr.GetLuaString(L, 2);
		// The session number is truncated to int, so 1.9 becomes 1.
		int session = (int)LuaScriptMgr.GetNumber(L, 3);
		modelManager.CreateAsset(assetName, session);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateModelIcon(IntPtr L)
	{
		// Like CreateAsset, this needs self plus two values and pushes nothing back.
		LuaScriptMgr.CheckArgsCount(L, 3);
		ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
		string iconName = LuaScriptMgr.GetLuaString(L, 2);
		int session = (int)LuaScriptMgr.GetNumber(L, 3);
		modelManager.CreateModelIcon(iconName, session);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateModeIcon(IntPtr L)
	{
		// Only an icon name is taken here. CreateModelIcon takes a name and a session instead,
		// and returns nothing.
		LuaScriptMgr.CheckArgsCount(L, 2);
		ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
		string iconName = LuaScriptMgr.GetLuaString(L, 2);
		// Whatever GameObject the manager returns is pushed as the single result.
		GameObject o = modelManager.CreateModeIcon(iconName);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadPreloadAbs(IntPtr L)
	{
		// Only self is expected. Any extra argument fails the count check before the manager is
		// reached.
		LuaScriptMgr.CheckArgsCount(L, 1);
		ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
		modelManager.LoadPreloadAbs();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadPreloadAbsAsync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
		// Only the returned enumerator is pushed. Nothing here steps it, so whoever receives it
		// must drive it for the loading to progress.
		IEnumerator o = modelManager.LoadPreloadAbsAsync();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UnLoadAssetBundles(IntPtr L)
	{
		// Self only, and no result is pushed.
		LuaScriptMgr.CheckArgsCount(L, 1);
		ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
		modelManager.UnLoadAssetBundles();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadModel(IntPtr L)
	{
		// Self plus a model name string. The wrapper pushes no result, so the Lua call returns
		// nothing.
		LuaScriptMgr.CheckArgsCount(L, 2);
		ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
		string name = LuaScriptMgr.GetLuaString(L, 2);
		modelManager.LoadModel(name);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddAnimator(IntPtr L)
	{
		// The overload is picked by argument count, with self included: (self, go) or (self, go,
		// animatorName).
		int num = LuaDLL.lua_gettop(L);
		int result;
		if (num == 2)
		{
			ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
			// Index 2 is read as a GameObject and cast. The same read is used for the GameObject
			// argument of AddModelUFO and DestroyModel.
			GameObject go = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
			modelManager.AddAnimator(go);
			result = 0;
		}
		else if (num == 3)
		{
			ModelManager modelManager2 = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
			GameObject go2 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
			string animatorName = LuaScriptMgr.GetLuaString(L, 3);
			// The two-argument overload gets the animator name from index 3.
			modelManager2.AddAnimator(go2, animatorName);
			result = 0;
		}
		else
		{
			// Counts other than 2 or 3 raise an error naming AddAnimator.
			LuaDLL.luaL_error(L, "invalid arguments to method: SimpleFramework.Manager.ModelManager.AddAnimator");
			result = 0;
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddModelUFO(IntPtr L)
	{
		// Needs exactly self and one GameObject.
		LuaScriptMgr.CheckArgsCount(L, 2);
		ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
		GameObject go = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		modelManager.AddModelUFO(go);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateAudio(IntPtr L)
	{
		// A count of 2 uses the one-argument CreateAudio. A count of 3 also passes a boolean isNpc
		// flag read from index 3.
		int num = LuaDLL.lua_gettop(L);
		int result;
		if (num == 2)
		{
			ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
			string name = LuaScriptMgr.GetLuaString(L, 2);
			Audio o = modelManager.CreateAudio(name);
			LuaScriptMgr.Push(L, o);
			result = 1;
		}
		else if (num == 3)
		{
			ModelManager modelManager2 = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
			string name2 = LuaScriptMgr.GetLuaString(L, 2);
			bool isNpc = LuaScriptMgr.GetBoolean(L, 3);
			Audio o2 = modelManager2.CreateAudio(name2, isNpc);
			LuaScriptMgr.Push(L, o2);
			result = 1;
		}
		else
		{
			// Raised for any count other than 2 or 3, so CreateAudio(self) alone is rejected.
			LuaDLL.luaL_error(L, "invalid arguments to method: SimpleFramework.Manager.ModelManager.CreateAudio");
			result = 0;
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPoolRoot(IntPtr L)
	{
		// Self only. The pool root GameObject is pushed as the one result.
		LuaScriptMgr.CheckArgsCount(L, 1);
		ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
		GameObject poolRoot = modelManager.GetPoolRoot();
		LuaScriptMgr.Push(L, poolRoot);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearBattleAssets(IntPtr L)
	{
		// Takes no arguments beyond self and pushes nothing.
		LuaScriptMgr.CheckArgsCount(L, 1);
		ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
		modelManager.ClearBattleAssets();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadAllModels(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
		// As with LoadPreloadAbsAsync, the enumerator is pushed but not advanced here.
		IEnumerator o = modelManager.LoadAllModels();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCommonAsset(IntPtr L)
	{
		// Self and a name. The GameObject returned for that name is pushed back to Lua.
		LuaScriptMgr.CheckArgsCount(L, 2);
		ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
		string name = LuaScriptMgr.GetLuaString(L, 2);
		GameObject commonAsset = modelManager.GetCommonAsset(name);
		LuaScriptMgr.Push(L, commonAsset);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DestroyModel(IntPtr L)
	{
		// Self and the GameObject to pass to the manager's DestroyModel. Nothing is returned to
		// Lua.
		LuaScriptMgr.CheckArgsCount(L, 2);
		ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
		GameObject go = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		modelManager.DestroyModel(go);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetPoolActive(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ModelManager modelManager = (ModelManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.ModelManager");
		// Index 2 is read as a boolean and passed through unchanged.
		bool value = LuaScriptMgr.GetBoolean(L, 2);
		modelManager.SetPoolActive(value);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as-cast turns any value that is not a UnityEngine.Object into null, so two such
		// values both become null.
		UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This uses UnityEngine.Object's overloaded ==, under which a destroyed object compares
		// equal to null. Two null operands give true, so the metamethod returns true for them.
		bool value = obj == obj2;
		LuaScriptMgr.Push(L, value);
		return 1;
	}

	/// <summary>
	/// This is the Type that GetClassType pushes to Lua.
	/// </summary>
	private static Type classType = typeof(ModelManager);
}
