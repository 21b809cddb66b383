// Stand-in for ulua's LuaInterface.LuaFunction and LuaTable: C# handles on a Lua function or table,
// kept alive by a reference in the Lua registry until Dispose/Release (or the finalizer) drops it.
using System;

namespace LuaInterface
{
    public abstract class LuaRef : IDisposable
    {
        internal int reference;
        internal int generation;   // the LuaScriptMgr state the reference belongs to

        protected LuaRef(int reference)
        {
            this.reference = reference;
            generation = LuaScriptMgr.Generation;
        }

        internal bool Alive { get { return reference > 0 && generation == LuaScriptMgr.Generation; } }

        public void Dispose()
        {
            if (Alive) LuaScriptMgr.Unref(reference);
            reference = 0;
            GC.SuppressFinalize(this);
        }

        // Finalizers run on another thread, so the reference is only queued here.
        ~LuaRef()
        {
            if (Alive) LuaScriptMgr.QueueUnref(reference);
        }
    }

    public class LuaFunction : LuaRef
    {
        public string name;

        internal LuaFunction(int reference) : base(reference) { }

        // Calls the function with the arguments converted to Lua; returns all its results.
        // A Lua error is thrown as LuaScriptException (with traceback).
        public object[] Call(params object[] args)
        {
            if (!Alive) return null;
            return LuaScriptMgr.CallRef(reference, args ?? new object[] { null });
        }
    }

    public class LuaTable : LuaRef
    {
        internal LuaTable(int reference) : base(reference) { }
    }
}
