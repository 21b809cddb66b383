/*
 * At start, asks the app facade for the Lua script manager and runs Entry/ClientMain.
 */
using UnityEngine;

public class ClientMainLua : MonoBehaviour
{
	void Start()
	{
		LuaScriptMgr _luaScriptMgr = AppFacade.Instance.GetManager<LuaScriptMgr>("LuaScriptMgr");
		_luaScriptMgr.DoFile("Entry/ClientMain");
	}
	
	/// <summary>
	/// 心跳函数
	/// </summary>
	void Update ()
	{
		
	}
}
