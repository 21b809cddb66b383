/*
 * Exposes the static methods of Helper to Lua scripts as a library named "Helper". Register builds
 * a table of Lua-visible names paired with callbacks and passes it to LuaScriptMgr.RegisterLib.
 * Most callbacks follow the same pattern: check how many arguments are on the Lua stack, read them
 * from slots 1..n as C# types, call the matching Helper method, push any result, and return how
 * many values were pushed. Aside from that, the only shared state is the cached Type in classType.
 * Register must run on a Lua state before scripts call any of these functions.
 */
using System;
using LuaInterface;

public class HelperWrap
{
	public HelperWrap() { }
	/// <summary>
	/// Cached once per process so GetClassType always pushes this same Type instance instead of
	/// evaluating typeof on every call.
	/// </summary>
	static Type classType = typeof(Helper);

	/// <summary>
	/// L is the native Lua state pointer; every callback below receives the same kind of pointer
	/// when Lua invokes it.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		// The string in each pair is the exact name Lua code calls, independent of the C# method
		// name. Renaming a string breaks existing scripts even if the C# side still compiles.
		// "New" is bound to _CreateHelper, so scripts construct instances with Helper.New().
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("FindChild", FindChild),
			new LuaMethod("SplitString", SplitString),
			new LuaMethod("SetChildrenLater", SetChildrenLater),
			new LuaMethod("ItemMove", ItemMove),
			new LuaMethod("LoadResource", LoadResource),
			new LuaMethod("ClearButtonEvent", ClearButtonEvent),
			new LuaMethod("SetAnimatorValue", SetAnimatorValue),
			new LuaMethod("SetImageColor", SetImageColor),
			new LuaMethod("ShowBattleWarn", ShowBattleWarn),
			new LuaMethod("SetEnabled", SetEnabled),
			new LuaMethod("SetSizeFitter", SetSizeFitter),
			new LuaMethod("SetColliderEnabled", SetColliderEnabled),
			new LuaMethod("CopyGameObject", CopyGameObject),
			new LuaMethod("GestureToWorldPoint", GestureToWorldPoint),
			new LuaMethod("SetMaterial", SetMaterial),
			new LuaMethod("SetColor", SetColor),
			new LuaMethod("SetLocal", SetLocal),
			new LuaMethod("DestoryGameObject", DestoryGameObject),
			new LuaMethod("StopITweenMove", StopITweenMove),
			new LuaMethod("SetPlayerPrefs", SetPlayerPrefs),
			new LuaMethod("GetPlayerPrefs", GetPlayerPrefs),
			new LuaMethod("SetPlayerPrefsString", SetPlayerPrefsString),
			new LuaMethod("GetPlayerPrefsString", GetPlayerPrefsString),
			new LuaMethod("SetBattleImageColor", SetBattleImageColor),
			new LuaMethod("SetModelAlpha", SetModelAlpha),
			new LuaMethod("SetModelShadowEnable", SetModelShadowEnable),
			new LuaMethod("SetModelShader", SetModelShader),
			new LuaMethod("SetMaterialProperty", SetMaterialProperty),
			new LuaMethod("GetDistance", GetDistance),
			new LuaMethod("AddBoxCollider", AddBoxCollider),
			new LuaMethod("GetNormalized", GetNormalized),
			new LuaMethod("GetSceneRoot", GetSceneRoot),
			new LuaMethod("WriteToFile", WriteToFile),
			new LuaMethod("GetVersion", GetVersion),
			new LuaMethod("CheckGameVersion", CheckGameVersion),
			new LuaMethod("GetDataToFile", GetDataToFile),
			new LuaMethod("GetNewGuid", GetNewGuid),
			new LuaMethod("GetDeviceInfo", GetDeviceInfo),
			new LuaMethod("GetDeviceSysten", GetDeviceSysten),
			new LuaMethod("GetChannelId", GetChannelId),
			new LuaMethod("GetBatteryLevel", GetBatteryLevel),
			new LuaMethod("SetChildName", SetChildName),
			new LuaMethod("GetInterState", GetInterState),
			new LuaMethod("GetStringChilden", GetStringChilden),
			new LuaMethod("AddButton", AddButton),
			new LuaMethod("UsingWifi", UsingWifi),
			new LuaMethod("InMobileDevice", InMobileDevice),
			new LuaMethod("IsIPv6Net", IsIPv6Net),
			new LuaMethod("OpenWebView", OpenWebView),
			new LuaMethod("New", _CreateHelper),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Empty, so the library exposes functions only and no readable or writable fields.
		LuaField[] fields = new LuaField[]
		{
		};

		// Registers the function table under the global name "Helper", tied to typeof(Helper),
		// with typeof(object) passed as the base type.
		LuaScriptMgr.RegisterLib(L, "Helper", typeof(Helper), regs, fields, typeof(object));
	}

	/// <summary>
	/// MonoPInvokeCallback marks this static method as callable from native Lua through a function
	/// pointer, which ahead-of-time compiled platforms require. As with every lua_CFunction, the
	/// int returned is the number of results left on the stack for the Lua caller.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateHelper(IntPtr L)
	{
		// lua_gettop gives the number of arguments Lua passed, because the stack holds only this
		// call's arguments at entry.
		int count = LuaDLL.lua_gettop(L);

		// Only the zero-argument form is accepted. Helper.New(x) with any argument falls to the
		// error branch.
		if (count == 0)
		{
			Helper obj = new Helper();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// luaL_error raises a Lua error for the script instead of returning a value. The
			// trailing return 0 exists for the C# compiler.
			LuaDLL.luaL_error(L, "invalid arguments to method: Helper.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the cached Type as userdata so Lua code can pass it back to APIs that take a
		// System.Type.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindChild(IntPtr L)
	{
		// Guards the argument count before any stack slot is read, so a short call fails here
		// instead of reading a missing slot.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Lua stack indices start at 1, so slot 1 is the first script argument. The result is cast
		// to GameObject, because GetUnityObject returns it as a general object.
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.GameObject o = Helper.FindChild(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SplitString(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		string[] o = Helper.SplitString(arg0, arg1);
		// PushArray sends the whole string array back as a single value, which is why the callback
		// still returns 1.
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildrenLater(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The C# cast truncates the Lua number toward zero. For example, 2.9 becomes 2 and -2.9
		// becomes -2, so fractional input is silently dropped.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		Helper.SetChildrenLater(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ItemMove(IntPtr L)
	{
		// Unlike most callbacks here, this one has no fixed count. The number of arguments selects
		// which Helper.ItemMove overload runs.
		int count = LuaDLL.lua_gettop(L);

		// Four arguments call the shortest overload. For example, (obj, pos, 0.5, "name") reaches
		// the four-parameter call.
		if (count == 4)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
			float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
			string arg3 = LuaScriptMgr.GetLuaString(L, 4);
			Helper.ItemMove(arg0, arg1, arg2, arg3);
			return 0;
		}
		else if (count == 5)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
			float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
			string arg3 = LuaScriptMgr.GetLuaString(L, 4);
			float arg4 = (float)LuaScriptMgr.GetNumber(L, 5);
			Helper.ItemMove(arg0, arg1, arg2, arg3, arg4);
			return 0;
		}
		else if (count == 6)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
			float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
			string arg3 = LuaScriptMgr.GetLuaString(L, 4);
			float arg4 = (float)LuaScriptMgr.GetNumber(L, 5);
			bool arg5 = LuaScriptMgr.GetBoolean(L, 6);
			Helper.ItemMove(arg0, arg1, arg2, arg3, arg4, arg5);
			return 0;
		}
		else
		{
			// Any other count, such as 3 or 7 arguments, raises a Lua error naming
			// Helper.ItemMove.
			LuaDLL.luaL_error(L, "invalid arguments to method: Helper.ItemMove");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadResource(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		UnityEngine.GameObject o = Helper.LoadResource(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearButtonEvent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The first argument must resolve to a UI Button component, not the GameObject that holds
		// it.
		UnityEngine.UI.Button arg0 = (UnityEngine.UI.Button)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.UI.Button));
		Helper.ClearButtonEvent(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAnimatorValue(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		// The third argument is truncated to int in the same way as SetChildrenLater's second
		// argument.
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		Helper.SetAnimatorValue(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetImageColor(IntPtr L)
	{
		// Five slots: the Image component followed by four floats that go to Helper.SetImageColor
		// in the order they are read.
		LuaScriptMgr.CheckArgsCount(L, 5);
		UnityEngine.UI.Image arg0 = (UnityEngine.UI.Image)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.UI.Image));
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		float arg4 = (float)LuaScriptMgr.GetNumber(L, 5);
		Helper.SetImageColor(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowBattleWarn(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		Helper.ShowBattleWarn(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetEnabled(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Typed as Behaviour, so any component that derives from it can be passed.
		UnityEngine.Behaviour arg0 = (UnityEngine.Behaviour)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Behaviour));
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		Helper.SetEnabled(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSizeFitter(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		Helper.SetSizeFitter(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetColliderEnabled(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Collider sits outside the Behaviour hierarchy, so it has its own typed read instead of
		// going through SetEnabled.
		UnityEngine.Collider arg0 = (UnityEngine.Collider)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Collider));
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		Helper.SetColliderEnabled(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CopyGameObject(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// Whatever GameObject Helper.CopyGameObject returns is pushed back to Lua as the single
		// result.
		UnityEngine.GameObject o = Helper.CopyGameObject(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GestureToWorldPoint(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetNetObject is used instead of GetUnityObject because the argument is read as a plain
		// .NET object of type Gesture.
		Gesture arg0 = (Gesture)LuaScriptMgr.GetNetObject(L, 1, typeof(Gesture));
		UnityEngine.Vector3 o = Helper.GestureToWorldPoint(arg0);
		// The Vector3 result is pushed as one value, matching the return of 1.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMaterial(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The index is truncated to int before Helper.SetMaterial sees it.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		Helper.SetMaterial(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetColor(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		Helper.SetColor(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLocal(IntPtr L)
	{
		// Four slots: the GameObject and three separate floats, not a Vector3 read.
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		// Returns a Vector3 computed by Helper.SetLocal, so Lua receives a value even though this
		// is a setter-style call.
		UnityEngine.Vector3 o = Helper.SetLocal(arg0, arg1, arg2, arg3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DestoryGameObject(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The name string is kept as it stands in Register, so Lua calls it by this exact
		// spelling.
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		Helper.DestoryGameObject(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopITweenMove(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		Helper.StopITweenMove(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetPlayerPrefs(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The stored value is truncated to int, so saving 3.7 from Lua passes 3 to
		// Helper.SetPlayerPrefs.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		Helper.SetPlayerPrefs(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPlayerPrefs(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The int from Helper.GetPlayerPrefs is pushed as a Lua number.
		int o = Helper.GetPlayerPrefs(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetPlayerPrefsString(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// Both key and value are read as strings, which is the string counterpart of
		// SetPlayerPrefs.
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		Helper.SetPlayerPrefsString(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPlayerPrefsString(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string o = Helper.GetPlayerPrefsString(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetBattleImageColor(IntPtr L)
	{
		// Same argument layout as SetImageColor, but forwarded to Helper.SetBattleImageColor.
		LuaScriptMgr.CheckArgsCount(L, 5);
		UnityEngine.UI.Image arg0 = (UnityEngine.UI.Image)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.UI.Image));
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		float arg4 = (float)LuaScriptMgr.GetNumber(L, 5);
		Helper.SetBattleImageColor(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetModelAlpha(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The second argument stays a float and is passed through without truncation.
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		Helper.SetModelAlpha(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetModelShadowEnable(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		Helper.SetModelShadowEnable(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetModelShader(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The second argument is passed to Helper.SetModelShader as a string.
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		Helper.SetModelShader(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMaterialProperty(IntPtr L)
	{
		// Three slots: target object, property name and a float value, in that order.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		Helper.SetMaterialProperty(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDistance(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both arguments are read as Vector3 values from Lua.
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		// Returns Helper.GetDistance's float result for the two points as one number.
		float o = Helper.GetDistance(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddBoxCollider(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		Helper.AddBoxCollider(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNormalized(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		// Returns a Vector3 computed by Helper.GetNormalized from the two input vectors.
		UnityEngine.Vector3 o = Helper.GetNormalized(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSceneRoot(IntPtr L)
	{
		// A count of zero means any argument passed from Lua makes the call fail instead of being
		// ignored.
		LuaScriptMgr.CheckArgsCount(L, 0);
		UnityEngine.GameObject o = Helper.GetSceneRoot();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WriteToFile(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// Both arguments are passed as strings to Helper.WriteToFile in the order they are read.
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		Helper.WriteToFile(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetVersion(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = Helper.GetVersion();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckGameVersion(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetLuaFunction wraps the script function in a LuaFunction reference, so
		// Helper.CheckGameVersion can call back into Lua after this callback has returned.
		LuaInterface.LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		Helper.CheckGameVersion(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDataToFile(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The string from Helper.GetDataToFile is returned to Lua as one value.
		string o = Helper.GetDataToFile(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNewGuid(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = Helper.GetNewGuid();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDeviceInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = Helper.GetDeviceInfo();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDeviceSysten(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// The int result from Helper.GetDeviceSysten reaches Lua as a plain number.
		int o = Helper.GetDeviceSysten();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetChannelId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The string argument goes in and the int from Helper.GetChannelId comes back.
		int o = Helper.GetChannelId(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetBatteryLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		float o = Helper.GetBatteryLevel();
		// The float from Helper.GetBatteryLevel is pushed as a Lua number.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetChildName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// Takes only the GameObject and returns nothing to Lua.
		Helper.SetChildName(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInterState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = Helper.GetInterState();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetStringChilden(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The string array from Helper.GetStringChilden is pushed as a single array value, like
		// SplitString.
		string[] o = Helper.GetStringChilden(arg0);
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddButton(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// Lua receives the Button returned by Helper.AddButton, so scripts can use it without a
		// separate lookup.
		UnityEngine.UI.Button o = Helper.AddButton(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UsingWifi(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// The bool is pushed as a Lua boolean, so scripts can test it directly.
		bool o = Helper.UsingWifi();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InMobileDevice(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o = Helper.InMobileDevice();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsIPv6Net(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// Takes one string argument and returns Helper.IsIPv6Net's bool result.
		bool o = Helper.IsIPv6Net(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenWebView(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The single string argument is forwarded to Helper.OpenWebView and nothing is pushed
		// back.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		Helper.OpenWebView(arg0);
		return 0;
	}
}
