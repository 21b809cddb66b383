using System;
using LuaInterface;

public class RenderImageHelperWrap
{
	/// <summary>
	/// Pushed to Lua by GetClassType, so scripts can get the wrapped Type object.
	/// </summary>
	static Type classType = typeof(RenderImageHelper);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("SetTargetImage", SetTargetImage),
			new LuaMethod("New", _CreateRenderImageHelper),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		// Registers the four methods under the Lua name RenderImageHelper, with MonoBehaviour
		// given as the base type and no fields exposed.
		LuaScriptMgr.RegisterLib(L, "RenderImageHelper", typeof(RenderImageHelper), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateRenderImageHelper(IntPtr L)
	{
		// The component cannot be built from Lua, so New raises a Lua error instead of returning
		// an object.
		LuaDLL.luaL_error(L, "RenderImageHelper class does not have a constructor function");
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTargetImage(IntPtr L)
	{
		// The overload is chosen by stack size: 2 means self plus an Image, and 3 also passes a
		// string as a second argument.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			RenderImageHelper obj = (RenderImageHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "RenderImageHelper");
			UnityEngine.UI.Image arg0 = (UnityEngine.UI.Image)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.UI.Image));
			obj.SetTargetImage(arg0);
			return 0;
		}
		else if (count == 3)
		{
			RenderImageHelper obj = (RenderImageHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "RenderImageHelper");
			UnityEngine.UI.Image arg0 = (UnityEngine.UI.Image)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.UI.Image));
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			obj.SetTargetImage(arg0, arg1);
			return 0;
		}
		else
		{
			// Any other argument count, such as 1 or 4, raises a Lua error.
			LuaDLL.luaL_error(L, "invalid arguments to method: RenderImageHelper.SetTargetImage");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// The values are compared with UnityEngine.Object's == operator after casting with "as",
		// so two arguments that are not Unity objects both become null and compare equal.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
