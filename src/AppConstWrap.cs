/*
 * Lua and C# share one copy of each setting: every getter pushes the static field's current value
 * and returns 1, and every setter writes the stack value back and returns 0, with nothing cached
 * here. Register collects New, GetClassType and the nine fields and hands them to
 * LuaScriptMgr.RegisterLib. AppConst.ServerAddress and ServerPort read these same fields, so an
 * address or port set from Lua is used the next time SocketClient.Run connects.
 */
using System;
using LuaInterface;
using SimpleFramework;

/// <summary>
/// Binds SimpleFramework.AppConst to Lua as "AppConst": its static fields, which the game's Lua
/// sets from what the servers tell it (the player's id once signed in, the servers' addresses and
/// ports), e.g. AppConst.UserId = id. Setting a field on the class table passes table, key and
/// value, so the value sits at index 3.
/// </summary>
public class AppConstWrap
{
	static Type classType = typeof(AppConst);

	public static void Register(IntPtr L)
	{
		// New builds an AppConst instance, but every field Lua can reach through this table is
		// static, so no instance is needed to read or write them.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateAppConst),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Lua reaches a field only through a getter and setter paired here. GameFrameRate is a
		// const and is not listed.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("LoginServerAddress", get_LoginServerAddress, set_LoginServerAddress),
			new LuaField("LoginServerPort", get_LoginServerPort, set_LoginServerPort),
			new LuaField("NormalServerAddress", get_NormalServerAddress, set_NormalServerAddress),
			new LuaField("NormalServerPort", get_NormalServerPort, set_NormalServerPort),
			new LuaField("BattleServerAddress", get_BattleServerAddress, set_BattleServerAddress),
			new LuaField("BattleServerPort", get_BattleServerPort, set_BattleServerPort),
			new LuaField("UDPAddress", get_UDPAddress, set_UDPAddress),
			new LuaField("UDPPort", get_UDPPort, set_UDPPort),
			new LuaField("UserId", get_UserId, set_UserId),
		};

		// System.Object is given as the base type, so no other bound wrapper has to be registered
		// before this one.
		LuaScriptMgr.RegisterLib(L, "AppConst", typeof(AppConst), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateAppConst(IntPtr L)
	{
		// New takes no arguments, so the count is checked against 0 before the instance is built.
		LuaScriptMgr.CheckArgsCount(L, 0);
		AppConst obj = new AppConst();
		LuaScriptMgr.PushObject(L, obj);
		// A return of 1 tells Lua that the one pushed object is the call's result. The getters
		// follow the same rule, and the setters return 0 because they push nothing.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LoginServerAddress(IntPtr L)
	{
		// The field is read at call time, so Lua also sees a value changed from C#.
		LuaScriptMgr.Push(L, AppConst.LoginServerAddress);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LoginServerPort(IntPtr L)
	{
		LuaScriptMgr.Push(L, AppConst.LoginServerPort);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_NormalServerAddress(IntPtr L)
	{
		LuaScriptMgr.Push(L, AppConst.NormalServerAddress);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_NormalServerPort(IntPtr L)
	{
		LuaScriptMgr.Push(L, AppConst.NormalServerPort);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BattleServerAddress(IntPtr L)
	{
		LuaScriptMgr.Push(L, AppConst.BattleServerAddress);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BattleServerPort(IntPtr L)
	{
		LuaScriptMgr.Push(L, AppConst.BattleServerPort);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UDPAddress(IntPtr L)
	{
		LuaScriptMgr.Push(L, AppConst.UDPAddress);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UDPPort(IntPtr L)
	{
		LuaScriptMgr.Push(L, AppConst.UDPPort);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UserId(IntPtr L)
	{
		LuaScriptMgr.Push(L, AppConst.UserId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LoginServerAddress(IntPtr L)
	{
		AppConst.LoginServerAddress = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LoginServerPort(IntPtr L)
	{
		// Lua numbers arrive as double, and the cast drops the fraction toward zero, so assigning
		// 9001.8 stores port 9001.
		AppConst.LoginServerPort = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_NormalServerAddress(IntPtr L)
	{
		AppConst.NormalServerAddress = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_NormalServerPort(IntPtr L)
	{
		AppConst.NormalServerPort = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_BattleServerAddress(IntPtr L)
	{
		AppConst.BattleServerAddress = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_BattleServerPort(IntPtr L)
	{
		AppConst.BattleServerPort = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UDPAddress(IntPtr L)
	{
		AppConst.UDPAddress = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UDPPort(IntPtr L)
	{
		AppConst.UDPPort = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UserId(IntPtr L)
	{
		// UserId is a string field, so unlike the port setters no numeric cast is made.
		AppConst.UserId = LuaScriptMgr.GetString(L, 3);
		return 0;
	}
}
