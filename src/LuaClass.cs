using LuaInterface;

/// <summary>
/// A Lua table used as a class instance ("self"): a LuaCallBack that holds one calls its function
/// with this table as the first argument. Read from Lua like any table argument.
/// </summary>
public class LuaClass : LuaTable
{
    public LuaClass(int reference) : base(reference) { }
}
