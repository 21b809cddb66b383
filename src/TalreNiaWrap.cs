/*
 * Exposes methods of TalreNia to Lua scripts by giving LuaScriptMgr a table of Lua names paired
 * with static C# callbacks. Register must run against a Lua state before scripts can call any of
 * these names. Most callbacks follow one pattern: check the exact stack size, take the TalreNia
 * from slot 1, convert the later slots to string, int or double in order, call the instance method
 * with the same name, and return 0 or 1. Lua numbers arrive as doubles and are truncated wherever
 * the target parameter is an int. The only shared state is the cached Type in classType, which
 * GetClassType hands back to scripts.
 */
using System;
using LuaInterface;

/// <summary>
/// Lua-facing wrapper for TalreNia. Each static function reads its arguments from the Lua stack,
/// forwards them to the instance given as the first argument, and returns how many values it pushed
/// back.
/// </summary>
public class TalreNiaWrap
{
	/// <summary>
	/// No instance state exists here. Register and every callback are static, so nothing needs to
	/// create this class before binding.
	/// </summary>
	public TalreNiaWrap()
	{
	}

	/// <summary>
	/// Set once by the static initializer. GetClassType pushes this same Type object on every call
	/// instead of evaluating typeof again.
	/// </summary>
	static Type classType = typeof(TalreNia);

	/// <summary>
	/// Builds both arrays and binds them in a single RegisterLib call on the given Lua state. Run
	/// it before any script uses the TalreNia table, or those names will not exist on the Lua side.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs a Lua-visible name with a static callback below. "New" goes to
		// _CreateTalreNia, which only raises an error, and "__eq" is the name Lua uses for the ==
		// metamethod, so it routes equality to Lua_Eq.
		LuaMethod[] regs = new LuaMethod[] 
		{
			new LuaMethod("Init", Init),
			new LuaMethod("LoginInit", LoginInit),
			new LuaMethod("Login", Login),
			new LuaMethod("Logout", Logout),
			new LuaMethod("CreateRole", CreateRole),
			new LuaMethod("LoadingStart", LoadingStart),
			new LuaMethod("LoadingOver", LoadingOver),
			new LuaMethod("UpdateAssetsOver", UpdateAssetsOver),
			new LuaMethod("OnUpdateVersion", OnUpdateVersion),
			new LuaMethod("SetLevel", SetLevel),
			new LuaMethod("Share", Share),
			new LuaMethod("SetRoleInfo", SetRoleInfo),
			new LuaMethod("InitGoodsInfo", InitGoodsInfo),
			new LuaMethod("GetItemList", GetItemList),
			new LuaMethod("OnChargeRequest", OnChargeRequest),
			new LuaMethod("OnReady", OnReady),
			new LuaMethod("OnTutorialCompletion", OnTutorialCompletion),
			new LuaMethod("SwitchAccount", SwitchAccount),
			new LuaMethod("OnEvent", OnEvent),
			new LuaMethod("OnTaskOver", OnTaskOver),
			new LuaMethod("OnChargeSuccess", OnChargeSuccess),
			new LuaMethod("HideIcon", HideIcon),
			new LuaMethod("ShowIcon", ShowIcon),
			new LuaMethod("GoogleUnlockAchievement", GoogleUnlockAchievement),
			new LuaMethod("GoogleShowAchievements", GoogleShowAchievements),
			new LuaMethod("OpenRoleView", OpenRoleView),
			new LuaMethod("IsGoogleGameServicesConnected", IsGoogleGameServicesConnected),
			new LuaMethod("GoogleShowLeaderboard", GoogleShowLeaderboard),
			new LuaMethod("GoogleSubmitScore", GoogleSubmitScore),
			new LuaMethod("OnPurchase", OnPurchase),
			new LuaMethod("OnShopItem", OnShopItem),
			new LuaMethod("CommentUs", CommentUs),
			new LuaMethod("GoToStore", GoToStore),
			new LuaMethod("LoginCallBack", LoginCallBack),
			new LuaMethod("OnInitItemList", OnInitItemList),
			new LuaMethod("LogoutCallBack", LogoutCallBack),
			new LuaMethod("SwitchAccountCallBack", SwitchAccountCallBack),
			new LuaMethod("ShowError", ShowError),
			new LuaMethod("OnChargeCallBack", OnChargeCallBack),
			new LuaMethod("OnGoogleLoginCallBack", OnGoogleLoginCallBack),
			new LuaMethod("OnShareCallBack", OnShareCallBack),
			new LuaMethod("SetMemberGuid", SetMemberGuid),
			new LuaMethod("SetMemberAccount", SetMemberAccount),
			new LuaMethod("SetGame", SetGame),
			new LuaMethod("SetGameAccount", SetGameAccount),
			new LuaMethod("SetCharLevel", SetCharLevel),
			new LuaMethod("SetDeviceId", SetDeviceId),
			new LuaMethod("SetCharId", SetCharId),
			new LuaMethod("SetGameServer", SetGameServer),
			new LuaMethod("GetRecordAudioPermission", GetRecordAudioPermission),
			new LuaMethod("GetStoragePermission", GetStoragePermission),
			new LuaMethod("New", _CreateTalreNia),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// No fields or properties are exported, so Lua reaches TalreNia data only through the
		// functions listed in regs.
		LuaField[] fields = new LuaField[] 
		{
		};

		// GameChannel is passed as the base type, so Lua can look up members on the "TalreNia"
		// table through GameChannel's registration. The string names in regs are what scripts
		// call, so renaming one breaks every Lua caller.
		LuaScriptMgr.RegisterLib(L, "TalreNia", typeof(TalreNia), regs, fields, typeof(GameChannel));
	}

	/// <summary>
	/// MonoPInvokeCallback lets ahead-of-time compiled platforms turn a static method into a native
	/// function pointer. Every callback here carries it because the Lua runtime calls them through
	/// such pointers.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTalreNia(IntPtr L)
	{
		// luaL_error raises a Lua error carrying this message. Any script that calls TalreNia.New
		// therefore fails, and instances must reach Lua by some other route.
		LuaDLL.luaL_error(L, "TalreNia class does not have a constructor function");
		// This return exists only to satisfy the C# signature. The Lua error above is what the
		// script sees.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// The value pushed is a System.Type, not a Lua table. Returning 1 tells Lua that exactly
		// one value is on the stack.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		// The count includes self, so game:Init() supplies exactly 1. Any extra argument makes the
		// count differ from what is checked.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The instance must be argument 1, so Lua has to use colon syntax, as in game:Init(). If
		// the value there is not a TalreNia, GetUnityObjectSelf reports a Lua error instead of
		// returning.
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.Init();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoginInit(IntPtr L)
	{
		// The expected count is 3: self in slot 1, a number in slot 2 and a boolean in slot 3.
		LuaScriptMgr.CheckArgsCount(L, 3);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		// GetNumber yields a double, and the cast truncates toward zero. For example, 3.9 becomes
		// 3 and -2.5 becomes -2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The value is read from slot 3, so the boolean must be the second argument the script
		// passes after self.
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		obj.LoginInit(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Login(IntPtr L)
	{
		// Calls that forward only self, like this one, all check for a count of 1 and push nothing
		// back.
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.Login();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Logout(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.Logout();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateRole(IntPtr L)
	{
		// The expected count is 2: self plus one string read from slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.CreateRole(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadingStart(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.LoadingStart();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadingOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.LoadingOver();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateAssetsOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.UpdateAssetsOver();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnUpdateVersion(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.OnUpdateVersion();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLevel(IntPtr L)
	{
		// The level comes from slot 2 and is truncated to an int, so a fractional value such as
		// 10.5 arrives as 10.
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetLevel(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Share(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.Share();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetRoleInfo(IntPtr L)
	{
		// The count of 7 covers self, five strings in slots 2 to 6, and an int in slot 7. The five
		// strings map to arg0 through arg4 purely by position, so swapping two of them in a Lua
		// call passes them swapped with no error.
		LuaScriptMgr.CheckArgsCount(L, 7);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		string arg2 = LuaScriptMgr.GetLuaString(L, 4);
		string arg3 = LuaScriptMgr.GetLuaString(L, 5);
		string arg4 = LuaScriptMgr.GetLuaString(L, 6);
		// The last argument is truncated like other int parameters. For example, 42.7 is forwarded
		// as 42.
		int arg5 = (int)LuaScriptMgr.GetNumber(L, 7);
		obj.SetRoleInfo(arg0, arg1, arg2, arg3, arg4, arg5);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitGoodsInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.InitGoodsInfo();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetItemList(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		// The array returned by the instance is converted by PushArray into one Lua value, which
		// is why this callback returns 1 rather than 0.
		GoodsInfo[] o = obj.GetItemList();
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnChargeRequest(IntPtr L)
	{
		// The expected count is 4: self plus three strings, forwarded to OnChargeRequest in stack
		// order as arg0, arg1 and arg2.
		LuaScriptMgr.CheckArgsCount(L, 4);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		string arg2 = LuaScriptMgr.GetLuaString(L, 4);
		obj.OnChargeRequest(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnReady(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.OnReady();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnTutorialCompletion(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.OnTutorialCompletion();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SwitchAccount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.SwitchAccount();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnEvent(IntPtr L)
	{
		// The expected count is 2: the event argument is the single string in slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnEvent(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnTaskOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnTaskOver(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnChargeSuccess(IntPtr L)
	{
		// The expected count is 6. Slots 2, 3 and 5 are strings, while slots 4 and 6 stay doubles
		// without truncation, so a value like 4.99 reaches OnChargeSuccess intact.
		LuaScriptMgr.CheckArgsCount(L, 6);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		// Slot 4 is read as a number. A script that passes it as text must still give a value
		// GetNumber accepts in this slot.
		double arg2 = LuaScriptMgr.GetNumber(L, 4);
		string arg3 = LuaScriptMgr.GetLuaString(L, 5);
		double arg4 = LuaScriptMgr.GetNumber(L, 6);
		obj.OnChargeSuccess(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HideIcon(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.HideIcon();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowIcon(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.ShowIcon();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GoogleUnlockAchievement(IntPtr L)
	{
		// The achievement argument is read as a number and truncated to int before being
		// forwarded.
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.GoogleUnlockAchievement(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GoogleShowAchievements(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.GoogleShowAchievements();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenRoleView(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.OpenRoleView();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsGoogleGameServicesConnected(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.IsGoogleGameServicesConnected();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GoogleShowLeaderboard(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.GoogleShowLeaderboard();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GoogleSubmitScore(IntPtr L)
	{
		// The score is truncated to int. For example, a Lua value of 1500.8 is forwarded as 1500.
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.GoogleSubmitScore(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnPurchase(IntPtr L)
	{
		// The expected count is 4. Slot 2 is a string, slot 3 is truncated to int, and slot 4
		// stays a double.
		LuaScriptMgr.CheckArgsCount(L, 4);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// For example, a call game:OnPurchase("id", 2.0, 9.99) forwards 2 as the int and 9.99
		// unchanged.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		double arg2 = LuaScriptMgr.GetNumber(L, 4);
		obj.OnPurchase(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnShopItem(IntPtr L)
	{
		// OnShopItem uses the same layout as OnPurchase: a string, an int truncated from slot 3,
		// and a double from slot 4.
		LuaScriptMgr.CheckArgsCount(L, 4);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		double arg2 = LuaScriptMgr.GetNumber(L, 4);
		obj.OnShopItem(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CommentUs(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.CommentUs();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GoToStore(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.GoToStore();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoginCallBack(IntPtr L)
	{
		// The expected count is 5: self, an int from slot 2, then strings from slots 3, 4 and 5,
		// in that order.
		LuaScriptMgr.CheckArgsCount(L, 5);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		string arg2 = LuaScriptMgr.GetLuaString(L, 4);
		string arg3 = LuaScriptMgr.GetLuaString(L, 5);
		obj.LoginCallBack(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnInitItemList(IntPtr L)
	{
		// The expected count is 3: self, an int truncated from slot 2 and a string from slot 3.
		LuaScriptMgr.CheckArgsCount(L, 3);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.OnInitItemList(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogoutCallBack(IntPtr L)
	{
		// LogoutCallBack, SwitchAccountCallBack, ShowError, OnGoogleLoginCallBack and
		// OnShareCallBack all share one shape: self plus one string.
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.LogoutCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SwitchAccountCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SwitchAccountCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowError(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.ShowError(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnChargeCallBack(IntPtr L)
	{
		// Only self is checked here, so Lua passes no extra data through this path.
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.OnChargeCallBack();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnGoogleLoginCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnGoogleLoginCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnShareCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnShareCallBack(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMemberGuid(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		// The value in slot 2 is truncated to int before SetMemberGuid receives it.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetMemberGuid(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMemberAccount(IntPtr L)
	{
		// The setters from here down take self plus one value, so each checks for a count of 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SetMemberAccount(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetGame(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		// The game value is passed as an int, so any fractional part a script sends is dropped.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetGame(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetGameAccount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SetGameAccount(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCharLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		// The character level is truncated like SetLevel. For example, 7.9 arrives as 7.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetCharLevel(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDeviceId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SetDeviceId(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCharId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SetCharId(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetGameServer(IntPtr L)
	{
		// The server value is forwarded as a string exactly as read from slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SetGameServer(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRecordAudioPermission(IntPtr L)
	{
		// Only self is required, and nothing is pushed back to Lua from this call.
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.GetRecordAudioPermission();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetStoragePermission(IntPtr L)
	{
		// This follows the same form as GetRecordAudioPermission: one argument checked and no
		// return values.
		LuaScriptMgr.CheckArgsCount(L, 1);
		TalreNia obj = (TalreNia)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalreNia");
		obj.GetStoragePermission();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// Lua calls the __eq metamethod with the two operands, so exactly two stack slots are
		// expected.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The "as" cast yields null when slot 1 holds something other than a UnityEngine.Object,
		// instead of throwing.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// UnityEngine.Object overloads ==, and that overload treats a destroyed object as equal to
		// null. For example, a destroyed TalreNia compared with a value that is not a Unity object
		// (which became null above) gives true.
		bool o = (obj1 == obj2);
		// The boolean is pushed as the metamethod's single result, so the callback returns 1.
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
