// Stand-in for ulua's LuaInterface.LuaDLL (the P/Invoke layer over the Lua C API), plus
// MonoPInvokeCallbackAttribute and LuaScriptException. Every call hands on to KeraLua (Lua 5.4).
using System;
using KLua = KeraLua.Lua;

namespace LuaInterface
{
    // Marks the static functions that native Lua calls back (needed by Mono AOT; a plain marker here).
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    // A Lua error seen from C#: thrown by luaL_error inside a wrap (the trampoline turns it back into
    // a Lua error) and by LuaFunction.Call / DoFile when the Lua code fails.
    public class LuaScriptException : Exception
    {
        public LuaScriptException(string message) : base(message) { }
    }

    public static class LuaDLL
    {
        static KLua State(IntPtr L) { return LuaScriptMgr.State(L); }

        public static int lua_gettop(IntPtr L) { return State(L).GetTop(); }

        public static LuaTypes lua_type(IntPtr L, int index) { return (LuaTypes)State(L).Type(index); }

        public static double lua_tonumber(IntPtr L, int index) { return State(L).ToNumber(index); }

        // Never returns: raising the error by longjmp would cross managed frames, so it throws instead;
        // the trampoline of the registered function catches it and the Lua side calls error(msg).
        public static int luaL_error(IntPtr L, string message)
        {
            throw new LuaScriptException(message);
        }
    }
}
