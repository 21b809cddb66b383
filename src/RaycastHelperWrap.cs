/*
 * Makes RaycastHelper components usable from Lua under the name RaycastHelper, with MonoBehaviour
 * registered as the base type. Register lists callbacks for querying the hit object and hit point
 * and for starting or stopping updates. It also lists accessors for updatePoint, rayCamera,
 * maxDistance, layerMask and a write-only RayCamera. Every callback finds the component in Lua
 * stack slot 1. Getters and value-returning methods push one result and return 1, while setters
 * and void methods assign or call and return 0.
 */
using LuaInterface;

public class RaycastHelperWrap
{
    public RaycastHelperWrap () {}
	/// <summary>
	/// Cached type object pushed by GetClassType.
	/// </summary>
	private static System.Type classType = typeof(RaycastHelper);

	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetHitGameObject", GetHitGameObject),
			new LuaMethod("StartUpdate", StartUpdate),
			new LuaMethod("StopUpdate", StopUpdate),
			new LuaMethod("GetHitPoint", GetHitPoint),
			new LuaMethod("New", _CreateRaycastHelper),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Lua keys are case sensitive, so rayCamera and RayCamera are separate entries. RayCamera
		// has a null getter, so Lua can assign it, but no reader is registered for it.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("updatePoint", get_updatePoint, set_updatePoint),
			new LuaField("rayCamera", get_rayCamera, set_rayCamera),
			new LuaField("maxDistance", get_maxDistance, set_maxDistance),
			new LuaField("layerMask", get_layerMask, set_layerMask),
			new LuaField("RayCamera", null, set_RayCamera),
		};

		LuaScriptMgr.RegisterLib(L, "RaycastHelper", typeof(RaycastHelper), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateRaycastHelper(System.IntPtr L)
	{
		// Construction from Lua is refused with a Lua error.
		LuaDLL.luaL_error(L, "RaycastHelper class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_updatePoint(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RaycastHelper obj = (RaycastHelper)o;

		// A null object raises one of two messages. A table in slot 1 gets the unknown-member
		// message, and any other value gets the nil-index message.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name updatePoint");
			else
				LuaDLL.luaL_error(L, "attempt to index updatePoint on a nil value");
		}

		// updatePoint is a bool here, so Lua receives a boolean. Its setter reads the new value
		// back with GetBoolean.
		LuaScriptMgr.Push(L, obj.updatePoint);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_rayCamera(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RaycastHelper obj = (RaycastHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name rayCamera");
			else
				LuaDLL.luaL_error(L, "attempt to index rayCamera on a nil value");
		}

		LuaScriptMgr.Push(L, obj.rayCamera);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_maxDistance(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RaycastHelper obj = (RaycastHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name maxDistance");
			else
				LuaDLL.luaL_error(L, "attempt to index maxDistance on a nil value");
		}

		LuaScriptMgr.Push(L, obj.maxDistance);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_layerMask(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RaycastHelper obj = (RaycastHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name layerMask");
			else
				LuaDLL.luaL_error(L, "attempt to index layerMask on a nil value");
		}

		LuaScriptMgr.Push(L, obj.layerMask);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_updatePoint(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RaycastHelper obj = (RaycastHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name updatePoint");
			else
				LuaDLL.luaL_error(L, "attempt to index updatePoint on a nil value");
		}

		// The new value is read from slot 3 as a boolean, and slot 2 is skipped.
		obj.updatePoint = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_rayCamera(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RaycastHelper obj = (RaycastHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name rayCamera");
			else
				LuaDLL.luaL_error(L, "attempt to index rayCamera on a nil value");
		}

		// Slot 3 is fetched with UnityEngine.Camera as the requested type, and the result is then
		// cast to Camera.
		obj.rayCamera = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Camera));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_maxDistance(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RaycastHelper obj = (RaycastHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name maxDistance");
			else
				LuaDLL.luaL_error(L, "attempt to index maxDistance on a nil value");
		}

		// The Lua number is narrowed to float before it is stored.
		obj.maxDistance = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_layerMask(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RaycastHelper obj = (RaycastHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name layerMask");
			else
				LuaDLL.luaL_error(L, "attempt to index layerMask on a nil value");
		}

		// The value is cast to int with truncation. For example, 256 stays 256 and 256.7 becomes
		// 256.
		obj.layerMask = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_RayCamera(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RaycastHelper obj = (RaycastHelper)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name RayCamera");
			else
				LuaDLL.luaL_error(L, "attempt to index RayCamera on a nil value");
		}

		// This targets the member RayCamera, not the rayCamera field that set_rayCamera assigns.
		// Which one Lua reaches depends only on the case of the key.
		obj.RayCamera = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Camera));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetHitGameObject(System.IntPtr L)
	{
		// Only the component is expected on the stack. The GameObject returned by GetHitGameObject
		// is pushed as the single result.
		LuaScriptMgr.CheckArgsCount(L, 1);
		RaycastHelper obj = (RaycastHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "RaycastHelper");
		UnityEngine.GameObject o = obj.GetHitGameObject();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StartUpdate(System.IntPtr L)
	{
		// Like StopUpdate, this takes only the component and returns nothing to Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		RaycastHelper obj = (RaycastHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "RaycastHelper");
		obj.StartUpdate();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int StopUpdate(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RaycastHelper obj = (RaycastHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "RaycastHelper");
		obj.StopUpdate();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetHitPoint(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		RaycastHelper obj = (RaycastHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "RaycastHelper");
		// The Vector3 from GetHitPoint is pushed as the one return value.
		UnityEngine.Vector3 o = obj.GetHitPoint();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Values that are not UnityEngine.Object become null. Unity's == also treats destroyed
		// objects as null, so any pair of such values compares equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
