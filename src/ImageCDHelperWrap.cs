/*
 * Exposes the ImageCDHelper component to Lua by registering a library of static callbacks under
 * the name "ImageCDHelper", with MonoBehaviour named as its base type. Register must run against a
 * Lua state before scripts can use these members; it pairs each method name with a callback and
 * each field name with a getter and a setter. Every callback reads its arguments from the Lua
 * stack at fixed indices, converts them to C# types, forwards them to the component and returns
 * how many values it pushed back. All field accessors share one guard that turns an unresolved
 * object into a Lua error before any member is touched.
 */
using System;
using LuaInterface;

public class ImageCDHelperWrap
{
    /// <summary>
    /// Cached Type that GetClassType hands back to Lua, so the typeof lookup is not repeated on
    /// every call.
    /// </summary>
    static Type classType = typeof(ImageCDHelper);

    public static void Register(IntPtr L)
	{
		// Method table with the Lua-visible name on the left and the callback on the right; the
		// "__eq" entry makes Lua's == operator call Lua_Eq when comparing these objects.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Init", Init),
			new LuaMethod("SkillCDStart", SkillCDStart),
			new LuaMethod("SetImageCD", SetImageCD),
			new LuaMethod("SetMaskSize", SetMaskSize),
			new LuaMethod("ResetCD", ResetCD),
			new LuaMethod("SetImangeInCD", SetImangeInCD),
			new LuaMethod("New", _CreateImageCDHelper),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Field table in which each entry pairs a getter with a setter, so every field listed here
		// is both readable and writable from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("OnCDOver", get_OnCDOver, set_OnCDOver),
			new LuaField("imgIndex", get_imgIndex, set_imgIndex),
			new LuaField("targetImage", get_targetImage, set_targetImage),
			new LuaField("cdTime", get_cdTime, set_cdTime),
			new LuaField("skillCD", get_skillCD, set_skillCD),
			new LuaField("sumSkillCD", get_sumSkillCD, set_sumSkillCD),
			new LuaField("maskScale", get_maskScale, set_maskScale),
			new LuaField("battleStart", get_battleStart, set_battleStart),
		};

		// Publishes both tables under the global name "ImageCDHelper", with MonoBehaviour passed
		// as the base type of the library.
		LuaScriptMgr.RegisterLib(L, "ImageCDHelper", typeof(ImageCDHelper), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateImageCDHelper(IntPtr L)
	{
		// Lua cannot construct this component, so calling New raises a Lua error; the return value
		// after it is never used.
		LuaDLL.luaL_error(L, "ImageCDHelper class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Returns one result, the cached Type object.
		LuaScriptMgr.Push(L, classType);
		return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_OnCDOver(IntPtr L)
    {
        // Argument 1 is the object being indexed; a null here means it did not resolve to a C#
        // object.
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			// A table at index 1 gets the "unknown member" message and anything else, such as nil,
			// gets the nil-index message; luaL_error raises a Lua error and does not return, so
			// the push below runs only with a non-null obj.
			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name OnCDOver");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index OnCDOver on a nil value");
			}
		}

		// Pushes the stored Lua function, which may be null if none was assigned, as the single
		// result.
		LuaScriptMgr.Push(L, obj.OnCDOver);
		return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_imgIndex(IntPtr L)
    {
        // Same guard as get_OnCDOver; every accessor below repeats it with its own member name in
        // the messages.
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name imgIndex");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index imgIndex on a nil value");
			}
		}

		// The int field is pushed back to Lua as a number.
		LuaScriptMgr.Push(L, obj.imgIndex);
		return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_targetImage(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name targetImage");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index targetImage on a nil value");
			}
		}

		// Pushes the Image reference held by the component.
		LuaScriptMgr.Push(L, obj.targetImage);
		return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_cdTime(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cdTime");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cdTime on a nil value");
			}
		}

		// Float fields come back to Lua widened to a double-precision number.
		LuaScriptMgr.Push(L, obj.cdTime);
		return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_skillCD(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name skillCD");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index skillCD on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.skillCD);
		return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_sumSkillCD(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name sumSkillCD");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index sumSkillCD on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.sumSkillCD);
		return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_maskScale(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name maskScale");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index maskScale on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.maskScale);
		return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_battleStart(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name battleStart");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index battleStart on a nil value");
			}
		}

		// Pushes the flag as a Lua boolean.
		LuaScriptMgr.Push(L, obj.battleStart);
		return 1;
    }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_OnCDOver(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name OnCDOver");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index OnCDOver on a nil value");
			}
		}

		// The value to assign is read from index 3, because indices 1 and 2 hold the object and
		// the field name; the previous function is simply replaced.
		obj.OnCDOver = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_imgIndex(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name imgIndex");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index imgIndex on a nil value");
			}
		}

		// Lua numbers arrive as double, and the int cast truncates toward zero, so 2.9 becomes 2
		// and -1.5 becomes -1.
		obj.imgIndex = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_targetImage(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name targetImage");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index targetImage on a nil value");
			}
		}

		// Reads index 3 through GetUnityObject, which is given UnityEngine.UI.Image as the
		// expected type, then casts the result to Image.
		obj.targetImage = (UnityEngine.UI.Image)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.UI.Image));
		return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_cdTime(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cdTime");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cdTime on a nil value");
			}
		}

		// Narrowing from double to float drops digits, so a Lua value such as 0.1 is stored as the
		// nearest float.
		obj.cdTime = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_skillCD(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name skillCD");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index skillCD on a nil value");
			}
		}

		obj.skillCD = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_sumSkillCD(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name sumSkillCD");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index sumSkillCD on a nil value");
			}
		}

		// Same float narrowing as cdTime and skillCD.
		obj.sumSkillCD = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_maskScale(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name maskScale");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index maskScale on a nil value");
			}
		}

		obj.maskScale = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_battleStart(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
		ImageCDHelper obj = (ImageCDHelper)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name battleStart");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index battleStart on a nil value");
			}
		}

		// Reads index 3 as a boolean.
		obj.battleStart = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Init(IntPtr L)
    {
        // Init is overloaded, so the argument count picks the C# overload: one argument (self
        // only) calls Init(), two call Init(string) with argument 2, and any other count raises a
        // Lua error.
        int count = LuaDLL.lua_gettop(L);

        if (count == 1)
        {
            // Argument 1 is the receiver, as passed by a colon call from Lua.
            ImageCDHelper obj = (ImageCDHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ImageCDHelper");
            obj.Init();
            return 0;
        }
        else if (count == 2)
        {
            ImageCDHelper obj = (ImageCDHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ImageCDHelper");
            System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
            obj.Init(arg0);
            return 0;
        }
        else
        {
            LuaDLL.luaL_error(L, "invalid arguments to method: ImageCDHelper.Init");
        }

        // Reached only if luaL_error returned, which it does not.
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SkillCDStart(IntPtr L)
    {
        // Expects exactly two arguments, self and a number that is narrowed to float before the
        // call.
        LuaScriptMgr.CheckArgsCount(L, 2);
        ImageCDHelper obj = (ImageCDHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ImageCDHelper");
        System.Single arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
        obj.SkillCDStart(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetImageCD(IntPtr L)
    {
        // Four arguments: self, two numbers narrowed to float and a boolean, forwarded to
        // SetImageCD in that order.
        LuaScriptMgr.CheckArgsCount(L, 4);
        ImageCDHelper obj = (ImageCDHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ImageCDHelper");
        System.Single arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
        System.Single arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
        System.Boolean arg2 = LuaScriptMgr.GetBoolean(L, 4);
        obj.SetImageCD(arg0, arg1, arg2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetMaskSize(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        ImageCDHelper obj = (ImageCDHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ImageCDHelper");
        // Both values are truncated to int, so 64.7 becomes 64.
        System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        System.Int32 arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
        obj.SetMaskSize(arg0, arg1);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ResetCD(IntPtr L)
    {
        // Only self is expected; any other count fails CheckArgsCount.
        LuaScriptMgr.CheckArgsCount(L, 1);
        ImageCDHelper obj = (ImageCDHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ImageCDHelper");
        obj.ResetCD();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetImangeInCD(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        ImageCDHelper obj = (ImageCDHelper)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ImageCDHelper");
        // Argument 2 is read as a boolean and passed straight through.
        System.Boolean arg0 = LuaScriptMgr.GetBoolean(L, 2);
        obj.SetImangeInCD(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_Eq(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // The as conversion yields null for anything that is not a UnityEngine.Object, and Unity's
        // overloaded == also treats a destroyed object as equal to null.
        UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        bool o = obj1 == obj2;
        // Pushes the comparison result as the single value of Lua's == test.
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
