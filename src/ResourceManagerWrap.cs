/*
 * Exposes a ResourceManager component to Lua as static callbacks. Register installs the Init,
 * GetStreamingPath and GetFiles methods, a class-type query, an equality metamethod, a blocked
 * constructor and one property, all under the Lua name ResourceManager with MonoBehaviour as its
 * base. Each callback reads its arguments from the Lua stack, calls the matching member on the
 * instance in slot 1, pushes any result and returns how many values it pushed.
 */
using System;
using LuaInterface;

public class ResourceManagerWrap
{
	public ResourceManagerWrap()
	{
	}

	/// <summary>
	/// Cached in a static field, so every GetClassType call pushes this same Type object.
	/// </summary>
	private static Type classType = typeof(ResourceManager);

	public static void Register(IntPtr L)
	{
		LuaMethod[] reg = new LuaMethod[]
		{
			new LuaMethod("Init", Init),
			new LuaMethod("GetStreamingPath", GetStreamingPath),
			new LuaMethod("GetFiles", GetFiles),
			new LuaMethod("New", _CreateResourceManager),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq)
		};
		LuaField[] field = new LuaField[]
		{
			new LuaField("onPoolManagerCreated", get_onPoolManagerCreated, set_onPoolManagerCreated)
		};
		// Binds the method and field tables to the Lua name; scripts can reach these callbacks
		// only after this has run on their Lua state.
		LuaScriptMgr.RegisterLib(L, "ResourceManager", typeof(ResourceManager), reg, field, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateResourceManager(IntPtr L)
	{
		// Calling New from Lua only raises a Lua error, so a ResourceManager has to reach scripts
		// by some other route.
		LuaDLL.luaL_error(L, "ResourceManager class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_onPoolManagerCreated(IntPtr L)
	{
		// Slot 1 is the object being indexed; if it does not map to a ResourceManager, a Lua error
		// is raised, reading "unknown member name" when slot 1 is a table and "attempt to index"
		// otherwise.
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		ResourceManager resourceManager = (ResourceManager)obj;
		if (resourceManager == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onPoolManagerCreated");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onPoolManagerCreated on a nil value");
			}
		}
		LuaScriptMgr.Push(L, resourceManager.onPoolManagerCreated);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_onPoolManagerCreated(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		ResourceManager resourceManager = (ResourceManager)obj;
		if (resourceManager == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onPoolManagerCreated");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onPoolManagerCreated on a nil value");
			}
		}
		// The assigned value is read from slot 3, and slot 2 is never read; it is fetched as a Lua
		// function reference and stored on the component.
		resourceManager.onPoolManagerCreated = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Init(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The instance is taken from slot 1 by GetUnityObjectSelf, which is given the Lua class
		// name.
		ResourceManager resourceManager = (ResourceManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ResourceManager");
		resourceManager.Init();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetStreamingPath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ResourceManager resourceManager = (ResourceManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ResourceManager");
		string fullPath = LuaScriptMgr.GetLuaString(L, 2);
		string streamingPath = resourceManager.GetStreamingPath(fullPath);
		LuaScriptMgr.Push(L, streamingPath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetFiles(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ResourceManager resourceManager = (ResourceManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ResourceManager");
		string filepath = LuaScriptMgr.GetLuaString(L, 2);
		string[] files = resourceManager.GetFiles(filepath);
		// The whole string array goes back as one Lua value, which is why one result is reported.
		LuaScriptMgr.PushArray(L, files);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as-casts turn anything that is not a UnityEngine.Object into null, so two non-Unity
		// arguments compare equal; the == here is Unity's overloaded operator.
		UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool b = obj == obj2;
		LuaScriptMgr.Push(L, b);
		return 1;
	}
}
