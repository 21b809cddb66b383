/*
 * Exposes SiShenSkill to Lua as "SiShenSkill", a MonoBehaviour-based library with no fields.
 * PlaySkill forwards a Vector3 from Lua to the component's PlaySkill method.
 */
using LuaInterface;

public class SiShenSkillWrap
{
	public SiShenSkillWrap()
	{
	}
	static System.Type classType = typeof(SiShenSkill);

	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("PlaySkill", PlaySkill),
			new LuaMethod("New", _CreateSiShenSkill),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[0];

		LuaScriptMgr.RegisterLib(L, "SiShenSkill", typeof(SiShenSkill), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSiShenSkill(System.IntPtr L)
	{
		// Lua cannot create this component, so New always raises an error.
		LuaDLL.luaL_error(L, "SiShenSkill class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlaySkill(System.IntPtr L)
	{
		// Exactly two arguments are expected: the component itself and a position, as in
		// skill:PlaySkill(pos).
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The type name is passed so that a wrong or missing self argument can be reported with
		// the expected type.
		SiShenSkill obj = (SiShenSkill)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SiShenSkill");
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		obj.PlaySkill(arg0);
		// Returns 0 because no values are pushed back to Lua.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Compares using UnityEngine.Object's == operator. Anything that is not a
		// UnityEngine.Object becomes null first.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
