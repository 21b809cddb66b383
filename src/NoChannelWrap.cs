/*
 * Exposes a NoChannel object's methods to Lua scripts by wrapping each one as a static function
 * with the Lua C calling convention. Register builds the table of names and wrappers and hands it
 * to LuaScriptMgr; Lua code then calls these entries with the NoChannel instance as the first
 * argument. Each wrapper checks the exact argument count and takes that instance from stack slot
 * 1. It converts the remaining slots to strings or ints, calls the same-named method, and returns
 * how many values it pushed back. Only GetClassType and the __eq handler return a value; every
 * other wrapper returns 0, and New only raises an error.
 */
using System;
using LuaInterface;


/// <summary>
/// Static wrapper with no instance state; its only field is the type that GetClassType hands back
/// to Lua.
/// </summary>
public class NoChannelWrap
{
	/// <summary>
	/// Stored once so GetClassType pushes the same Type object on each call.
	/// </summary>
	static Type classType = typeof(NoChannel);

	/// <summary>
	/// Must be called with a live Lua state; scripts reach the wrappers below only through the
	/// names registered here.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs the name Lua code will use with its wrapper. New maps to a function
		// that only raises an error. __eq is the name Lua uses for the equality metamethod, so ==
		// between two wrapped values goes to Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Init", Init),
			new LuaMethod("Login", Login),
			new LuaMethod("Logout", Logout),
			new LuaMethod("CreateRole", CreateRole),
			new LuaMethod("LoadingStart", LoadingStart),
			new LuaMethod("LoadingOver", LoadingOver),
			new LuaMethod("UpdateAssetsOver", UpdateAssetsOver),
			new LuaMethod("SetLevel", SetLevel),
			new LuaMethod("Share", Share),
			new LuaMethod("SetRoleInfo", SetRoleInfo),
			new LuaMethod("OnChargeRequest", OnChargeRequest),
			new LuaMethod("SwitchAccount", SwitchAccount),
			new LuaMethod("OnReady", OnReady),
			new LuaMethod("OnUpdateVersion", OnUpdateVersion),
			new LuaMethod("OnTutorialCompletion", OnTutorialCompletion),
			new LuaMethod("GoogleUnlockAchievement", GoogleUnlockAchievement),
			new LuaMethod("GoogleShowAchievements", GoogleShowAchievements),
			new LuaMethod("GoogleShowLeaderboard", GoogleShowLeaderboard),
			new LuaMethod("OpenRoleView", OpenRoleView),
			new LuaMethod("GoogleSubmitScore", GoogleSubmitScore),
			new LuaMethod("IsGoogleGameServicesConnected", IsGoogleGameServicesConnected),
			new LuaMethod("LoginCallBack", LoginCallBack),
			new LuaMethod("LogoutCallBack", LogoutCallBack),
			new LuaMethod("SwitchAccountCallBack", SwitchAccountCallBack),
			new LuaMethod("ShowError", ShowError),
			new LuaMethod("OnChargeCallBack", OnChargeCallBack),
			new LuaMethod("OnShareCallBack", OnShareCallBack),
			new LuaMethod("OnGoogleLoginCallBack", OnGoogleLoginCallBack),
			new LuaMethod("GetRecordAudioPermission", GetRecordAudioPermission),
			new LuaMethod("New", _CreateNoChannel),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Empty, so this registration exposes no fields or properties of NoChannel to Lua.
		LuaField[] fields = new LuaField[]
		{
		};

		// Passes GameChannel alongside NoChannel's own type; the name string here is the one Lua
		// scripts use to reach the library.
		LuaScriptMgr.RegisterLib(L, "NoChannel", typeof(NoChannel), regs, fields, typeof(GameChannel));
	}

	/// <summary>
	/// The attribute marks each wrapper as a callback invoked from native code, which ahead-of-time
	/// compiled Unity platforms require for static methods handed to native code. A script that
	/// calls New gets a Lua error instead of an object.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateNoChannel(IntPtr L)
	{
		// luaL_error reports the message as a Lua error; the return below only completes the C#
		// signature.
		LuaDLL.luaL_error(L, "NoChannel class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Pushes exactly one value, the NoChannel Type, so the return count is 1.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// All wrappers that take no arguments share this shape: the count of 1 is only the self
	/// argument, so obj:Init() from Lua matches it. CheckArgsCount compares the stack size with
	/// this number before anything is read from the stack.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Slot 1 must hold the NoChannel instance, the implicit self of a colon call; the string
		// names the expected type for GetUnityObjectSelf.
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.Init();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Login(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.Login();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Logout(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.Logout();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CreateRole(IntPtr L)
	{
		// Two slots: self plus the role string that is forwarded to NoChannel.CreateRole.
		LuaScriptMgr.CheckArgsCount(L, 2);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.CreateRole(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int LoadingStart(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.LoadingStart();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int LoadingOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.LoadingOver();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int UpdateAssetsOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.UpdateAssetsOver();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetLevel(IntPtr L)
	{
		// Lua numbers arrive as doubles. The int cast truncates toward zero, so SetLevel receives
		// 12 for 12.9 and -3 for -3.5.
		LuaScriptMgr.CheckArgsCount(L, 2);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetLevel(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Share(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.Share();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetRoleInfo(IntPtr L)
	{
		// Seven slots: self, five strings in stack slots 2 to 6, and one integer in slot 7. They
		// are forwarded to SetRoleInfo by position.
		LuaScriptMgr.CheckArgsCount(L, 7);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		string arg2 = LuaScriptMgr.GetLuaString(L, 4);
		string arg3 = LuaScriptMgr.GetLuaString(L, 5);
		string arg4 = LuaScriptMgr.GetLuaString(L, 6);
		// Same truncating cast as SetLevel: a Lua value of 4.99 becomes 4.
		int arg5 = (int)LuaScriptMgr.GetNumber(L, 7);
		obj.SetRoleInfo(arg0, arg1, arg2, arg3, arg4, arg5);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnChargeRequest(IntPtr L)
	{
		// Four slots: self followed by three strings, handed to OnChargeRequest in the order they
		// were pushed.
		LuaScriptMgr.CheckArgsCount(L, 4);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		string arg2 = LuaScriptMgr.GetLuaString(L, 4);
		obj.OnChargeRequest(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SwitchAccount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.SwitchAccount();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnReady(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.OnReady();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnUpdateVersion(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.OnUpdateVersion();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnTutorialCompletion(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.OnTutorialCompletion();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GoogleUnlockAchievement(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		// The achievement number is truncated to int, so 7.0 and 7.8 both become 7.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.GoogleUnlockAchievement(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GoogleShowAchievements(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.GoogleShowAchievements();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GoogleShowLeaderboard(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.GoogleShowLeaderboard();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OpenRoleView(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.OpenRoleView();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GoogleSubmitScore(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		// The score goes through the same double-to-int cast, which drops the fraction: 1500.6
		// submits 1500.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.GoogleSubmitScore(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IsGoogleGameServicesConnected(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.IsGoogleGameServicesConnected();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int LoginCallBack(IntPtr L)
	{
		// Every callback wrapper except OnChargeCallBack has this shape: self plus one string,
		// forwarded unchanged to the NoChannel method of the same name.
		LuaScriptMgr.CheckArgsCount(L, 2);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.LoginCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int LogoutCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.LogoutCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SwitchAccountCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SwitchAccountCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowError(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.ShowError(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnChargeCallBack(IntPtr L)
	{
		// Unlike the other callback wrappers, this one takes only self, so a Lua call that also
		// passes a result string does not match the count of 1.
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.OnChargeCallBack();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnShareCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnShareCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnGoogleLoginCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnGoogleLoginCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetRecordAudioPermission(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NoChannel obj = (NoChannel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NoChannel");
		obj.GetRecordAudioPermission();
		return 0;
	}

	/// <summary>
	/// Handles Lua's == between two wrapped values and pushes one boolean, hence the return of 1.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as casts turn any value that is not a UnityEngine.Object into null, so two such
		// values compare as equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This comparison uses UnityEngine.Object's == overload, which also treats a destroyed
		// object as equal to null.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
