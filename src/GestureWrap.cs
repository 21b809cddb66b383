/*
 * Exposes the Gesture type to Lua. Register builds a list of Lua-callable methods and a list of
 * field accessors, and passes both to LuaScriptMgr.RegisterLib under the name "Gesture". Each
 * callback takes the Lua state pointer and reads its arguments from the Lua stack. It then acts on
 * the Gesture found at slot 1, pushes any result and returns how many values it pushed. Every
 * field getter and setter starts with the same guard, which raises a Lua error when slot 1 yields
 * no object. The methods differ only in how many stack arguments they accept and which Gesture
 * overload they call.
 */
using System;
using LuaInterface;

public class GestureWrap
{
	public GestureWrap()
	{
	}

	/// <summary>
	/// Cached once per type so that GetClassType can push the same Type value on every call.
	/// </summary>
	static Type classType = typeof(Gesture);

	public static void Register(IntPtr L)
	{
		// The string in each entry is the name Lua code calls. "New" routes to _CreateGesture and
		// "GetClassType" routes to the local helper, so neither of them is a Gesture member.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetTouchToWorldPoint", GetTouchToWorldPoint),
			new LuaMethod("GetSwipeOrDragAngle", GetSwipeOrDragAngle),
			new LuaMethod("NormalizedPosition", NormalizedPosition),
			new LuaMethod("IsOverUIElement", IsOverUIElement),
			new LuaMethod("IsOverRectTransform", IsOverRectTransform),
			new LuaMethod("GetCurrentFirstPickedUIElement", GetCurrentFirstPickedUIElement),
			new LuaMethod("GetCurrentPickedObject", GetCurrentPickedObject),
			new LuaMethod("New", _CreateGesture),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each entry pairs a getter, which pushes one value, with a setter, which pushes nothing.
		// All twelve accessors find their target Gesture at stack slot 1.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("swipe", get_swipe, set_swipe),
			new LuaField("swipeLength", get_swipeLength, set_swipeLength),
			new LuaField("swipeVector", get_swipeVector, set_swipeVector),
			new LuaField("deltaPinch", get_deltaPinch, set_deltaPinch),
			new LuaField("twistAngle", get_twistAngle, set_twistAngle),
			new LuaField("twoFingerDistance", get_twoFingerDistance, set_twoFingerDistance),
		};

		// typeof(BaseFinger) is passed as the last argument, next to the Gesture type and the two
		// lists above.
		LuaScriptMgr.RegisterLib(L, "Gesture", typeof(Gesture), regs, fields, typeof(BaseFinger));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGesture(IntPtr L)
	{
		// lua_gettop gives the number of values on the stack, which here is the number of
		// arguments passed to New.
		int count = LuaDLL.lua_gettop(L);

		// Only an empty call builds an object. Gesture.New() pushes a fresh Gesture and returns 1,
		// while Gesture.New(5) makes count 1 and falls to the error branch.
		if (count == 0)
		{
			Gesture obj = new Gesture();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// luaL_error raises a Lua error, so a script sees a failure instead of a nil result.
			return LuaDLL.luaL_error(L, "invalid arguments to method: Gesture.New");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Returns 1 because exactly one value, the cached Type, is left on the stack for the
		// caller.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_swipe(IntPtr L)
	{
		// The target object comes from slot 1. It must be a Gesture or null, because the cast on
		// the next line throws for any other type.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Gesture obj = (Gesture)o;

		// A null target is reported in one of two ways. A Lua table at slot 1 is taken to be a
		// plain table that lacks this member, and anything else, such as nil, is reported as
		// indexing a nil value.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name swipe");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index swipe on a nil value");
			}
		}

		// Casting to System.Enum makes C# pick the Enum overload of Push rather than the one for a
		// generic object.
		LuaScriptMgr.Push(L, (System.Enum)obj.swipe);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_swipeLength(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Gesture obj = (Gesture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name swipeLength");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index swipeLength on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.swipeLength);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_swipeVector(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Gesture obj = (Gesture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name swipeVector");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index swipeVector on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.swipeVector);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_deltaPinch(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Gesture obj = (Gesture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name deltaPinch");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index deltaPinch on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.deltaPinch);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_twistAngle(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Gesture obj = (Gesture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name twistAngle");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index twistAngle on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.twistAngle);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_twoFingerDistance(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Gesture obj = (Gesture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name twoFingerDistance");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index twoFingerDistance on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.twoFingerDistance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_swipe(IntPtr L)
	{
		// Setters repeat the getter guard, so an assignment to a nil or table target raises the
		// same messages as a read.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Gesture obj = (Gesture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name swipe");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index swipe on a nil value");
			}
		}

		// The new value is read from slot 3, not slot 2. This matches the (object, key, value)
		// layout that Lua uses for an assignment. GetNetObject is given the enum type so that the
		// value comes back as an EasyTouch.SwipeDirection before the cast.
		obj.swipe = (EasyTouch.SwipeDirection)LuaScriptMgr.GetNetObject(L, 3, typeof(EasyTouch.SwipeDirection));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_swipeLength(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Gesture obj = (Gesture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name swipeLength");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index swipeLength on a nil value");
			}
		}

		// GetNumber yields a double, so the cast to float drops precision. For example, 0.1 is
		// stored as the nearest float value.
		obj.swipeLength = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_swipeVector(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Gesture obj = (Gesture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name swipeVector");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index swipeVector on a nil value");
			}
		}

		// GetVector2 converts the slot 3 value into a UnityEngine.Vector2 before it is assigned.
		obj.swipeVector = LuaScriptMgr.GetVector2(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_deltaPinch(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Gesture obj = (Gesture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name deltaPinch");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index deltaPinch on a nil value");
			}
		}

		obj.deltaPinch = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_twistAngle(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Gesture obj = (Gesture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name twistAngle");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index twistAngle on a nil value");
			}
		}

		obj.twistAngle = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_twoFingerDistance(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Gesture obj = (Gesture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				return LuaDLL.luaL_error(L, "unknown member name twoFingerDistance");
			}
			else
			{
				return LuaDLL.luaL_error(L, "attempt to index twoFingerDistance on a nil value");
			}
		}

		obj.twoFingerDistance = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTouchToWorldPoint(IntPtr L)
	{
		// The argument count includes the Gesture itself at slot 1, so count 2 means one real
		// argument.
		int count = LuaDLL.lua_gettop(L);

		// With two values, the type of slot 2 selects the overload. A Lua table is read as a
		// Vector3 first, so a table argument never reaches the number branch below.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(Gesture), typeof(LuaInterface.LuaTable)))
		{
			Gesture obj = (Gesture)LuaScriptMgr.GetNetObjectSelf(L, 1, "Gesture");
			UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
			UnityEngine.Vector3 o = obj.GetTouchToWorldPoint(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(Gesture), typeof(System.Single)))
		{
			Gesture obj = (Gesture)LuaScriptMgr.GetNetObjectSelf(L, 1, "Gesture");
			float arg0 = (float)LuaDLL.lua_tonumber(L, 2);
			UnityEngine.Vector3 o = obj.GetTouchToWorldPoint(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			Gesture obj = (Gesture)LuaScriptMgr.GetNetObjectSelf(L, 1, "Gesture");
			UnityEngine.Camera arg0 = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Camera));
			UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 3);
			UnityEngine.Vector3 o = obj.GetTouchToWorldPoint(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			return LuaDLL.luaL_error(L, "invalid arguments to method: Gesture.GetTouchToWorldPoint");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSwipeOrDragAngle(IntPtr L)
	{
		// CheckArgsCount(L, 1) accepts only the Gesture itself, so any extra argument is rejected
		// before the object is read.
		LuaScriptMgr.CheckArgsCount(L, 1);
		Gesture obj = (Gesture)LuaScriptMgr.GetNetObjectSelf(L, 1, "Gesture");
		System.Single o = obj.GetSwipeOrDragAngle();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NormalizedPosition(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Gesture obj = (Gesture)LuaScriptMgr.GetNetObjectSelf(L, 1, "Gesture");
		UnityEngine.Vector2 o = obj.NormalizedPosition();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsOverUIElement(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Gesture obj = (Gesture)LuaScriptMgr.GetNetObjectSelf(L, 1, "Gesture");
		System.Boolean o = obj.IsOverUIElement();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsOverRectTransform(IntPtr L)
	{
		// Three stack values are required: the Gesture, a RectTransform at slot 2 and a Camera at
		// slot 3.
		LuaScriptMgr.CheckArgsCount(L, 3);
		Gesture obj = (Gesture)LuaScriptMgr.GetNetObjectSelf(L, 1, "Gesture");
		UnityEngine.RectTransform arg0 = (UnityEngine.RectTransform)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.RectTransform));
		UnityEngine.Camera arg1 = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Camera));
		System.Boolean o = obj.IsOverRectTransform(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCurrentFirstPickedUIElement(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Gesture obj = (Gesture)LuaScriptMgr.GetNetObjectSelf(L, 1, "Gesture");
		UnityEngine.GameObject o = obj.GetCurrentFirstPickedUIElement();
		// The upcast to UnityEngine.Object makes C# pick the Push overload for Unity objects
		// instead of the one for plain .NET objects.
		LuaScriptMgr.Push(L, (UnityEngine.Object)o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCurrentPickedObject(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Gesture obj = (Gesture)LuaScriptMgr.GetNetObjectSelf(L, 1, "Gesture");
		UnityEngine.GameObject o = obj.GetCurrentPickedObject();
		LuaScriptMgr.Push(L, (UnityEngine.Object)o);
		return 1;
	}
}
