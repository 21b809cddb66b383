/*
 * Registers EventDelegate for Lua under the name "EventDelegate", with System.Object as its parent
 * type. ClearButtonList and SetGuideButton call static members directly. AddButtonListener and
 * AddToggleListener are instance calls that pick an overload from the argument count. New builds
 * an instance only when it is called with no arguments. AudioName can only be assigned, because
 * its getter slot is null.
 */
using System;
using LuaInterface;

public class EventDelegateWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("ClearButtonList", ClearButtonList),
			new LuaMethod("SetGuideButton", SetGuideButton),
			new LuaMethod("AddButtonListener", AddButtonListener),
			new LuaMethod("AddToggleListener", AddToggleListener),
			new LuaMethod("New", _CreateEventDelegate),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("AudioName", null, set_AudioName),
		};

		LuaScriptMgr.RegisterLib(L, "EventDelegate", typeof(EventDelegate), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateEventDelegate(IntPtr L)
	{
		// lua_gettop gives the number of arguments on the stack, so any argument passed to New
		// raises an error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			EventDelegate obj = new EventDelegate();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: EventDelegate.New");
			return 0;
		}
	}

	static Type classType = typeof(EventDelegate);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_AudioName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		EventDelegate obj = (EventDelegate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name AudioName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index AudioName on a nil value");
			}
		}

		// Stores the string from slot 3 as the new AudioName.
		obj.AudioName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearButtonList(IntPtr L)
	{
		// Takes no arguments; passing any argument fails the count check.
		LuaScriptMgr.CheckArgsCount(L, 0);
		EventDelegate.ClearButtonList();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetGuideButton(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Slot 1 holds the button name, because this static call has no self argument.
		string btnName = LuaScriptMgr.GetLuaString(L, 1);
		EventDelegate.SetGuideButton(btnName);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddButtonListener(IntPtr L)
	{
		// Expects colon-call syntax with self in slot 1. obj:AddButtonListener(btn, fn) gives a
		// count of 3, and obj:AddButtonListener(btn, fn, 2) gives 4 and selects the overload that
		// takes the extra integer.
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			EventDelegate obj = (EventDelegate)LuaScriptMgr.GetNetObjectSelf(L, 1, "EventDelegate");
			UnityEngine.UI.Button arg0 = (UnityEngine.UI.Button)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.UI.Button));
			LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 3);
			obj.AddButtonListener(arg0, arg1);
			return 0;
		}
		else if (count == 4)
		{
			EventDelegate obj = (EventDelegate)LuaScriptMgr.GetNetObjectSelf(L, 1, "EventDelegate");
			UnityEngine.UI.Button arg0 = (UnityEngine.UI.Button)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.UI.Button));
			LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 3);
			// The Lua number is truncated to an int before it is passed as the third argument.
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
			obj.AddButtonListener(arg0, arg1, arg2);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: EventDelegate.AddButtonListener");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddToggleListener(IntPtr L)
	{
		// Uses the same count dispatch as AddButtonListener, but slot 2 must hold a Toggle instead
		// of a Button.
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			EventDelegate obj = (EventDelegate)LuaScriptMgr.GetNetObjectSelf(L, 1, "EventDelegate");
			UnityEngine.UI.Toggle arg0 = (UnityEngine.UI.Toggle)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.UI.Toggle));
			LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 3);
			obj.AddToggleListener(arg0, arg1);
			return 0;
		}
		else if (count == 4)
		{
			EventDelegate obj = (EventDelegate)LuaScriptMgr.GetNetObjectSelf(L, 1, "EventDelegate");
			UnityEngine.UI.Toggle arg0 = (UnityEngine.UI.Toggle)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.UI.Toggle));
			LuaFunction arg1 = LuaScriptMgr.GetLuaFunction(L, 3);
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
			obj.AddToggleListener(arg0, arg1, arg2);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: EventDelegate.AddToggleListener");
			return 0;
		}
	}
}
