/*
 * Exposes BloodBarController to Lua scripts. Register builds a table of method callbacks and
 * getter/setter pairs and hands both to LuaScriptMgr.RegisterLib, after which each static callback
 * runs when Lua calls or indexes that name. Every callback takes the Lua state, reads its inputs
 * from the stack by position, forwards the request to the live component and returns how many
 * results it pushed. The only shared state is the cached Type returned by GetClassType. Register
 * must run against a state before Lua can reach any of the callbacks.
 */
using LuaInterface;

public class BloodBarControllerWrap
{
	public BloodBarControllerWrap() { }
	/// <summary>
	/// Read by GetClassType and is the only static state in the class; it is set once when the
	/// class is first used.
	/// </summary>
	static System.Type classType = typeof(BloodBarController);

	/// <summary>
	/// Each Lua name maps to one callback below, so renaming an entry changes what scripts must
	/// call; "__eq" is the metamethod name Lua looks up for the == operator between two wrapped
	/// values.
	/// </summary>
	public static void Register(System.IntPtr L) 
	{
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("SetTarget", new LuaInterface.LuaCSFunction(SetTarget)),
			new LuaMethod("Init", new LuaInterface.LuaCSFunction(Init)),
			new LuaMethod("SetHitEffect", new LuaInterface.LuaCSFunction(SetHitEffect)),
			new LuaMethod("DoUpdate", new LuaInterface.LuaCSFunction(DoUpdate)),
			new LuaMethod("New", new LuaInterface.LuaCSFunction(_CreateBloodBarController)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(GetClassType)),
			new LuaMethod("__eq", new LuaInterface.LuaCSFunction(Lua_Eq)),
		};

		// Each field pairs a getter with a setter, so every listed name can be both read and
		// assigned from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("updatePosition", new LuaInterface.LuaCSFunction(get_updatePosition), new LuaInterface.LuaCSFunction(set_updatePosition)),
			new LuaField("isNpc", new LuaInterface.LuaCSFunction(get_isNpc), new LuaInterface.LuaCSFunction(set_isNpc)),
			new LuaField("updateCount", new LuaInterface.LuaCSFunction(get_updateCount), new LuaInterface.LuaCSFunction(set_updateCount)),
			new LuaField("sceneID", new LuaInterface.LuaCSFunction(get_sceneID), new LuaInterface.LuaCSFunction(set_sceneID)),
		};

		// MonoBehaviour is passed as the base type, so the registered library records the link to
		// the component base class.
		LuaScriptMgr.RegisterLib(L, "BloodBarController", typeof(BloodBarController), methods, fields, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// The attribute marks the static method as a native callback, which ahead-of-time compiled
	/// Mono platforms need before a managed method can be handed to Lua as a function pointer.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateBloodBarController(System.IntPtr L)
	{
		// Calling New from Lua only raises an error; scripts work with existing components, since
		// a MonoBehaviour is attached to a GameObject rather than constructed.
		LuaDLL.luaL_error(L, "BloodBarController class does not have a constructor function");
		// The return value counts the values pushed onto the Lua stack, here none.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		// One result is returned: the Type object for BloodBarController.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_updatePosition(System.IntPtr L)
	{
		// Stack slot 1 holds the receiver of the field access, and a null result is treated as no
		// instance.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BloodBarController obj = (BloodBarController)o;

		if (obj == null)
		{
			// The error text depends on what slot 1 holds: a table gets the unknown-member
			// message, anything else the nil-index message.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name updatePosition");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index updatePosition on a nil value");
			}
		}

		// The bool is pushed as a Lua boolean, giving one result.
		LuaScriptMgr.Push(L, obj.updatePosition);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_isNpc(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BloodBarController obj = (BloodBarController)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isNpc");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isNpc on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isNpc);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_updateCount(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BloodBarController obj = (BloodBarController)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name updateCount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index updateCount on a nil value");
			}
		}

		// The int reaches Lua as a number.
		LuaScriptMgr.Push(L, obj.updateCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_sceneID(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BloodBarController obj = (BloodBarController)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name sceneID");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index sceneID on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.sceneID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_updatePosition(System.IntPtr L)
	{
		// Setters read the receiver from slot 1 like the getters, with the same two error
		// messages.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BloodBarController obj = (BloodBarController)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name updatePosition");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index updatePosition on a nil value");
			}
		}

		// Slot 3 holds the assigned value, following the object, key, value order of a Lua field
		// assignment; slot 2, the key, is not read.
		obj.updatePosition = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_isNpc(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BloodBarController obj = (BloodBarController)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isNpc");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isNpc on a nil value");
			}
		}

		obj.isNpc = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_updateCount(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BloodBarController obj = (BloodBarController)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name updateCount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index updateCount on a nil value");
			}
		}

		// Lua numbers arrive as double, and the cast truncates toward zero, so assigning 2.9
		// stores 2 and -2.9 stores -2.
		obj.updateCount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_sceneID(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BloodBarController obj = (BloodBarController)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name sceneID");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index sceneID on a nil value");
			}
		}

		// The value in slot 3 is read as a string.
		obj.sceneID = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetTarget(System.IntPtr L)
	{
		// Two slots are required: the component passed by colon-call syntax and the GameObject
		// argument. A different count raises a Lua error before the component is touched.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The class name is passed so the lookup can report which type was expected when slot 1
		// does not hold this component.
		BloodBarController obj = (BloodBarController)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BloodBarController");
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		obj.SetTarget(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Init(System.IntPtr L)
	{
		// Only the receiver is expected, so Lua must call it as obj:Init().
		LuaScriptMgr.CheckArgsCount(L, 1);
		BloodBarController obj = (BloodBarController)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BloodBarController");
		obj.Init();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetHitEffect(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		BloodBarController obj = (BloodBarController)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BloodBarController");
		// The double from Lua is narrowed to float, so a value such as 0.1 is passed with float
		// precision.
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		obj.SetHitEffect(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int DoUpdate(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		BloodBarController obj = (BloodBarController)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BloodBarController");
		obj.DoUpdate();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast turns anything that is not a UnityEngine.Object into null, so two such
		// values compare equal here.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// UnityEngine.Object's overloaded == is used, so a destroyed component compares equal to
		// null instead of being compared by plain reference.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
