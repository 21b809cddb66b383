/*
 * Exposes the LoadManager's asset-bundle operations to Lua scripts by wrapping each instance
 * method in a static callback that reads its arguments from the Lua stack, calls the method and
 * pushes any result back. Register must run first: it binds every callback under the Lua table
 * name and links the class to View as its base. Lua scripts call these methods with the instance
 * as the first stack slot, so each argument count includes that self value. Overloads of the same
 * method are told apart only by how many values are on the stack.
 */
using System;
using LuaInterface;

public class SimpleFramework_Manager_LoadManagerWrap
{
	public static void Register(IntPtr L)
	{
		// Each entry maps a Lua-visible name to the static callback that handles it, and "__eq"
		// becomes the metamethod for the == operator in Lua.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Initialize", Initialize),
			new LuaMethod("GetAssetBundle", GetAssetBundle),
			new LuaMethod("LoadAsset", LoadAsset),
			new LuaMethod("LoadAllAsset", LoadAllAsset),
			new LuaMethod("GetFilesInAB", GetFilesInAB),
			new LuaMethod("UnLoadAssetBundle", UnLoadAssetBundle),
			new LuaMethod("UnLoadAllAssetBundle", UnLoadAllAssetBundle),
			new LuaMethod("New", _CreateSimpleFramework_Manager_LoadManager),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[0];
		// No fields are exposed, so the Lua table holds only the methods above; typeof(View) is
		// passed as the base type for lookups this class does not handle itself.
		LuaScriptMgr.RegisterLib(L, "SimpleFramework.Manager.LoadManager", typeof(SimpleFramework.Manager.LoadManager), regs, fields, typeof(View));
	}
	/// <summary>
	/// Cached once and returned unchanged by GetClassType on every call.
	/// </summary>
	static Type classType = typeof(SimpleFramework.Manager.LoadManager);
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSimpleFramework_Manager_LoadManager(IntPtr L)
	{
		// Lua scripts cannot construct this type through New; the call raises a Lua error to the
		// calling script.
		LuaDLL.luaL_error(L, "SimpleFramework.Manager.LoadManager class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Initialize(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Stack index 1 holds the instance, as with a colon call such as mgr:Initialize(), which
		// is why one argument is expected.
		SimpleFramework.Manager.LoadManager obj = (SimpleFramework.Manager.LoadManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.LoadManager");
		obj.Initialize();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAssetBundle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.LoadManager obj = (SimpleFramework.Manager.LoadManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.LoadManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.AssetBundle o = obj.GetAssetBundle(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadAsset(IntPtr L)
	{
		// The stack count, self included, picks the overload: 3 loads and returns a GameObject
		// right away, 4 passes a Lua callback instead of returning a value, and 5 also adds an
		// integer.
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			SimpleFramework.Manager.LoadManager obj = (SimpleFramework.Manager.LoadManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.LoadManager");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			UnityEngine.GameObject o = obj.LoadAsset(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 4)
		{
			SimpleFramework.Manager.LoadManager obj = (SimpleFramework.Manager.LoadManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.LoadManager");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4);
			obj.LoadAsset(arg0, arg1, func);
			return 0;
		}
		else if (count == 5)
		{
			SimpleFramework.Manager.LoadManager obj = (SimpleFramework.Manager.LoadManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.LoadManager");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4);
			// Lua numbers are doubles, so the cast drops any fraction, for example 2.7 becomes 2.
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 5);
			obj.LoadAsset(arg0, arg1, func, arg2);
			return 0;
		}
		else
		{
			// Any other count, such as a missing asset name, is reported as a Lua error.
			LuaDLL.luaL_error(L, "invalid arguments to method: SimpleFramework.Manager.LoadManager.LoadAsset");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadAllAsset(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.LoadManager obj = (SimpleFramework.Manager.LoadManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.LoadManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.GameObject[] o = obj.LoadAllAsset(arg0);
		// The managed array is pushed to Lua as one value, so the script gets a single result.
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFilesInAB(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SimpleFramework.Manager.LoadManager obj = (SimpleFramework.Manager.LoadManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.LoadManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string[] o = obj.GetFilesInAB(arg0);
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnLoadAssetBundle(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Two values mean self plus a bundle name; a third value adds a boolean flag passed
		// through to the two-argument overload.
		if (count == 2)
		{
			SimpleFramework.Manager.LoadManager obj = (SimpleFramework.Manager.LoadManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.LoadManager");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			obj.UnLoadAssetBundle(arg0);
			return 0;
		}
		else if (count == 3)
		{
			SimpleFramework.Manager.LoadManager obj = (SimpleFramework.Manager.LoadManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.LoadManager");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
			obj.UnLoadAssetBundle(arg0, arg1);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: SimpleFramework.Manager.LoadManager.UnLoadAssetBundle");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnLoadAllAssetBundle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SimpleFramework.Manager.LoadManager obj = (SimpleFramework.Manager.LoadManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SimpleFramework.Manager.LoadManager");
		obj.UnLoadAllAssetBundle();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both sides are cast to UnityEngine.Object, so Unity's overloaded == decides equality,
		// and a destroyed Unity object compares equal to null.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
