/*
 * Declares the shared vocabulary for calls between managed code and the native Lua library:
 * numeric tags for Lua types, collector options and thread statuses, delegate shapes for native
 * callbacks and chunk reading, and small structs describing how method arguments are extracted.
 */
using System;
using System.Runtime.InteropServices;

namespace LuaInterface
{	
	public struct ReaderInfo
	{
		public string chunkData;
		public bool finished;
	}

    public enum LuaTypes
    {
        /// <summary>
        /// Values follow the numbering of the Lua C API rather than declaration order, so they must
        /// not be renumbered; LUA_TNONE is the tag for an invalid stack index.
        /// </summary>
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TBOOLEAN = 1,
        LUA_TTABLE = 5,

        LUA_TTHREAD = 8,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TLIGHTUSERDATA = 2
    }

    /// <summary>
    /// Cdecl lets native Lua call this delegate through a C function pointer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int LuaCSFunction(IntPtr luaState);

    public delegate int LuaFunctionCallback(IntPtr luaState);

    public delegate string LuaChunkReader(IntPtr luaState, ref ReaderInfo data, ref uint size);

    // lua_gc option types
    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,
        LUA_GCRESTART = 1,
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4,
        LUA_GCSTEP = 5,
        LUA_GCSETPAUSE = 6,
        LUA_GCSETSTEPMUL = 7,
    }

    public enum LuaThreadStatus
    {
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5
    }

    public delegate byte[] ReadLuaFile(string name);

    public interface ILuaGeneratedType 
    {
        LuaTable __luaInterface_getLuaTable();
    }

    internal delegate object ExtractValue(IntPtr luaState, int stackPos);

    /// <summary>
    /// Per-argument record used when reading a call's arguments from the Lua stack.
    /// </summary>
    struct MethodArgs 
    {
        // Index into arg list for ref and out args
        public int index;
        // ExtractValue for this arg
        public ExtractValue extractValue;
        // true if this is a params array arg
        public bool isParamsArray;
        // Type of params array (if this is one)
        public Type paramsArrayType;
    }

    internal struct LuaClassType
    {
        public Type klass;
        public Type[][] returnTypes;
    }
}
