/*
 * Pairs a Lua function with a session number, optionally a LuaClass table and an argument count;
 * each constructor taking args chains to the matching shorter one, then sets it.
 */
using LuaInterface;

public class LuaCallBack
{
    public LuaFunction luaFunc;
    /// <summary>
    /// Stays -1 unless a constructor with args is used.
    /// </summary>
    public int args=-1;
    public int session;
    public LuaClass luaTable;
    public LuaCallBack(int session, LuaFunction func)
    {
        this.session = session;
        this.luaFunc = func;
    }
    public LuaCallBack(int session, LuaFunction func, int args):this(session,func)
    {
        this.args = args;
    }
    public LuaCallBack(int session, LuaClass table, LuaFunction func)
    {
        this.session = session;
        this.luaFunc = func;
        this.luaTable = table;
    }
    public LuaCallBack(int session, LuaClass table, LuaFunction func,int args) : this(session, table, func)
    {
        this.args = args;
    }
}
