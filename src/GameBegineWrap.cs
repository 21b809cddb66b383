/*
 * Exposes the Unity component GameBegine to Lua scripts through the LuaInterface binding layer.
 * Register builds a table that maps Lua-visible names to static C# callbacks and hands it to
 * LuaScriptMgr.RegisterLib under the global name "GameBegine". Each callback follows the Lua C
 * function convention: it reads its arguments from the 1-based Lua stack, where slot 1 is the
 * GameBegine instance used as self. It then forwards the call to the matching instance method and
 * returns how many values it pushed back. No state is shared between calls except the cached Type
 * in classType.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds only static members apart from an empty constructor; all of the binding work happens in
/// Register and the static callbacks it lists.
/// </summary>
public class GameBegineWrap
{
	public GameBegineWrap()
	{
	}

	/// <summary>
	/// Cached once when the class is first used, so that GetClassType can push the same Type object
	/// on every call without repeating typeof.
	/// </summary>
	private static Type classType = typeof(GameBegine);

	/// <summary>
	/// Must run against a Lua state before any script touches the GameBegine table, because until
	/// then none of these names exist on the Lua side.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs the name Lua scripts will call with the static method that handles it.
		// Renaming a string here changes the Lua API without changing the C# method, so both sides
		// must be kept in step.
		LuaMethod[] array = new LuaMethod[]
		{
			new LuaMethod("Init", new LuaCSFunction(Init)),
			new LuaMethod("Login", new LuaCSFunction(Login)),
			new LuaMethod("Logout", new LuaCSFunction(Logout)),
			new LuaMethod("CreateRole", new LuaCSFunction(CreateRole)),
			new LuaMethod("LoadingStart", new LuaCSFunction(LoadingStart)),
			new LuaMethod("LoadingOver", new LuaCSFunction(LoadingOver)),
			new LuaMethod("UpdateAssetsOver", new LuaCSFunction(UpdateAssetsOver)),
			new LuaMethod("OnUpdateVersion", new LuaCSFunction(OnUpdateVersion)),
			new LuaMethod("SetLevel", new LuaCSFunction(SetLevel)),
			new LuaMethod("Share", new LuaCSFunction(Share)),
			new LuaMethod("SetRoleInfo", new LuaCSFunction(SetRoleInfo)),
			new LuaMethod("OnChargeRequest", new LuaCSFunction(OnChargeRequest)),
			new LuaMethod("OnReady", new LuaCSFunction(OnReady)),
			new LuaMethod("OnTutorialCompletion", new LuaCSFunction(OnTutorialCompletion)),
			new LuaMethod("SwitchAccount", new LuaCSFunction(SwitchAccount)),
			new LuaMethod("OnEvent", new LuaCSFunction(OnEvent)),
			new LuaMethod("OnChargeSuccess", new LuaCSFunction(OnChargeSuccess)),
			new LuaMethod("HideIcon", new LuaCSFunction(HideIcon)),
			new LuaMethod("ShowIcon", new LuaCSFunction(ShowIcon)),
			new LuaMethod("GoogleUnlockAchievement", new LuaCSFunction(GoogleUnlockAchievement)),
			new LuaMethod("GoogleShowAchievements", new LuaCSFunction(GoogleShowAchievements)),
			new LuaMethod("OpenRoleView", new LuaCSFunction(OpenRoleView)),
			new LuaMethod("IsGoogleGameServicesConnected", new LuaCSFunction(IsGoogleGameServicesConnected)),
			new LuaMethod("GoogleShowLeaderboard", new LuaCSFunction(GoogleShowLeaderboard)),
			new LuaMethod("GoogleSubmitScore", new LuaCSFunction(GoogleSubmitScore)),
			new LuaMethod("OnPurchase", new LuaCSFunction(OnPurchase)),
			new LuaMethod("CommentUs", new LuaCSFunction(CommentUs)),
			new LuaMethod("GoToStore", new LuaCSFunction(GoToStore)),
			new LuaMethod("FBInviteFriends", new LuaCSFunction(FBInviteFriends)),
			new LuaMethod("LoginCallBack", new LuaCSFunction(LoginCallBack)),
			new LuaMethod("LogoutCallBack", new LuaCSFunction(LogoutCallBack)),
			new LuaMethod("SwitchAccountCallBack", new LuaCSFunction(SwitchAccountCallBack)),
			new LuaMethod("OnOpenLogin", new LuaCSFunction(OnOpenLogin)),
			new LuaMethod("ShowError", new LuaCSFunction(ShowError)),
			new LuaMethod("OnChargeCallBack", new LuaCSFunction(OnChargeCallBack)),
			new LuaMethod("OnGoogleLoginCallBack", new LuaCSFunction(OnGoogleLoginCallBack)),
			new LuaMethod("OnShareCallBack", new LuaCSFunction(OnShareCallBack)),
			new LuaMethod("GetRecordAudioPermission", new LuaCSFunction(GetRecordAudioPermission)),
			new LuaMethod("GetStoragePermission", new LuaCSFunction(GetStoragePermission)),
			new LuaMethod("New", new LuaCSFunction(_CreateGameBegine)),
			new LuaMethod("GetClassType", new LuaCSFunction(GetClassType)),
			new LuaMethod("__eq", new LuaCSFunction(Lua_Eq))
		};
		// The array is empty, so no fields or properties of GameBegine are readable or writable
		// from Lua; only the methods listed above are reachable.
		LuaField[] array2 = new LuaField[0];
		// Registers the method table under the global "GameBegine", tied to the GameBegine type,
		// and passes GameChannel's type as the final argument.
		LuaScriptMgr.RegisterLib(L, "GameBegine", typeof(GameBegine), array, array2, typeof(GameChannel));
	}

	/// <summary>
	/// MonoPInvokeCallback marks each callback as invoked from native Lua code, which ahead-of-time
	/// compiled builds need in order to produce a native-callable entry point for the static
	/// method.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateGameBegine(IntPtr L)
	{
		// Raising a Lua error here means a script calling GameBegine.New() gets an error message
		// instead of a new object. Instances reach Lua only as existing Unity objects passed in
		// from C#.
		LuaDLL.luaL_error(L, "GameBegine class does not have a constructor function");
		// The return value exists only because the delegate signature requires an int; it would
		// report zero results if execution got this far.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		// Pushes the cached System.Type, so Lua receives a reference to the type object itself
		// rather than an instance.
		LuaScriptMgr.Push(L, classType);
		// Returning 1 tells Lua that exactly one value, the Type just pushed, is the call's
		// result.
		return 1;
	}

	/// <summary>
	/// Serves as the template for the parameterless callbacks below. The argument count includes
	/// self, so a Lua call written as obj:Init() arrives as one argument in slot 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Init(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Slot 1 is read as the GameBegine instance, with "GameBegine" passed as the expected type
		// name, and the result is cast to GameBegine before use.
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.Init();
		// Zero results are pushed, so the Lua call evaluates to nothing.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Login(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.Login();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Logout(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.Logout();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CreateRole(IntPtr L)
	{
		// A count of 2 means self plus one string; for example obj:CreateRole("Hero") puts obj in
		// slot 1 and "Hero" in slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		string luaString = LuaScriptMgr.GetLuaString(L, 2);
		gameBegine.CreateRole(luaString);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadingStart(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.LoadingStart();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadingOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.LoadingOver();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UpdateAssetsOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.UpdateAssetsOver();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnUpdateVersion(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.OnUpdateVersion();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		// Lua numbers arrive as double and the C# cast truncates toward zero, so a Lua value of
		// 3.9 becomes level 3 and -2.5 becomes -2.
		int level = (int)LuaScriptMgr.GetNumber(L, 2);
		gameBegine.SetLevel(level);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Share(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.Share();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetRoleInfo(IntPtr L)
	{
		// Seven slots are self, five strings in slots 2 to 6, and a number in slot 7. The strings
		// are forwarded in the same order they appear on the stack.
		LuaScriptMgr.CheckArgsCount(L, 7);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		string luaString = LuaScriptMgr.GetLuaString(L, 2);
		string luaString2 = LuaScriptMgr.GetLuaString(L, 3);
		string luaString3 = LuaScriptMgr.GetLuaString(L, 4);
		string luaString4 = LuaScriptMgr.GetLuaString(L, 5);
		string luaString5 = LuaScriptMgr.GetLuaString(L, 6);
		// The trailing number is truncated to int in the same way as in SetLevel, for example 45.0
		// becomes 45.
		int level = (int)LuaScriptMgr.GetNumber(L, 7);
		gameBegine.SetRoleInfo(luaString, luaString2, luaString3, luaString4, luaString5, level);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnChargeRequest(IntPtr L)
	{
		// Four slots are self plus three strings, read in stack order and passed positionally to
		// OnChargeRequest.
		LuaScriptMgr.CheckArgsCount(L, 4);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		string luaString = LuaScriptMgr.GetLuaString(L, 2);
		string luaString2 = LuaScriptMgr.GetLuaString(L, 3);
		string luaString3 = LuaScriptMgr.GetLuaString(L, 4);
		gameBegine.OnChargeRequest(luaString, luaString2, luaString3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnReady(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.OnReady();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnTutorialCompletion(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.OnTutorialCompletion();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SwitchAccount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.SwitchAccount();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnEvent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		string luaString = LuaScriptMgr.GetLuaString(L, 2);
		gameBegine.OnEvent(luaString);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnChargeSuccess(IntPtr L)
	{
		// Six slots mix types: strings at 2, 3 and 5, and numbers at 4 and 6. The numbers stay
		// double, so fractional values such as 0.99 survive unchanged, unlike the truncated ints
		// used elsewhere.
		LuaScriptMgr.CheckArgsCount(L, 6);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		string luaString = LuaScriptMgr.GetLuaString(L, 2);
		string luaString2 = LuaScriptMgr.GetLuaString(L, 3);
		double number = LuaScriptMgr.GetNumber(L, 4);
		string luaString3 = LuaScriptMgr.GetLuaString(L, 5);
		double number2 = LuaScriptMgr.GetNumber(L, 6);
		gameBegine.OnChargeSuccess(luaString, luaString2, number, luaString3, number2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int HideIcon(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.HideIcon();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowIcon(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.ShowIcon();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GoogleUnlockAchievement(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		// The achievement identifier is truncated from the Lua number, so callers should pass
		// whole numbers; 7.0 and 7.8 both become 7.
		int id = (int)LuaScriptMgr.GetNumber(L, 2);
		gameBegine.GoogleUnlockAchievement(id);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GoogleShowAchievements(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.GoogleShowAchievements();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OpenRoleView(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.OpenRoleView();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsGoogleGameServicesConnected(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		// The instance method is called and nothing is pushed onto the stack afterwards.
		gameBegine.IsGoogleGameServicesConnected();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GoogleShowLeaderboard(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.GoogleShowLeaderboard();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GoogleSubmitScore(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		// The score is truncated toward zero before submission, so 1500.6 becomes 1500.
		int score = (int)LuaScriptMgr.GetNumber(L, 2);
		gameBegine.GoogleSubmitScore(score);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnPurchase(IntPtr L)
	{
		// Four slots: self, a string in slot 2, a number in slot 3 that is cast to int, and a
		// number in slot 4 that is kept as double.
		LuaScriptMgr.CheckArgsCount(L, 4);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		string type = LuaScriptMgr.GetLuaString(L, 2);
		// The count is truncated while the slot 4 value is not, so Lua arguments ("gem", 5.0,
		// 4.99) reach OnPurchase as "gem", 5 and 4.99.
		int count = (int)LuaScriptMgr.GetNumber(L, 3);
		double number = LuaScriptMgr.GetNumber(L, 4);
		gameBegine.OnPurchase(type, count, number);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CommentUs(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.CommentUs();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GoToStore(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.GoToStore();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FBInviteFriends(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.FBInviteFriends();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoginCallBack(IntPtr L)
	{
		// Like the other single-message callbacks that follow, this expects self plus one string,
		// which is forwarded unchanged as the message argument.
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		string message = LuaScriptMgr.GetLuaString(L, 2);
		gameBegine.LoginCallBack(message);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LogoutCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		string message = LuaScriptMgr.GetLuaString(L, 2);
		gameBegine.LogoutCallBack(message);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SwitchAccountCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		string message = LuaScriptMgr.GetLuaString(L, 2);
		gameBegine.SwitchAccountCallBack(message);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnOpenLogin(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		string message = LuaScriptMgr.GetLuaString(L, 2);
		gameBegine.OnOpenLogin(message);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ShowError(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		string message = LuaScriptMgr.GetLuaString(L, 2);
		gameBegine.ShowError(message);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnChargeCallBack(IntPtr L)
	{
		// Unlike the other callback-named methods, this one takes only self, so it is called with
		// a count of 1 and no message is read.
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.OnChargeCallBack();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnGoogleLoginCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		string message = LuaScriptMgr.GetLuaString(L, 2);
		gameBegine.OnGoogleLoginCallBack(message);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnShareCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		string message = LuaScriptMgr.GetLuaString(L, 2);
		gameBegine.OnShareCallBack(message);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRecordAudioPermission(IntPtr L)
	{
		// Takes only self and forwards with no arguments; nothing is pushed back to Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.GetRecordAudioPermission();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetStoragePermission(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameBegine gameBegine = (GameBegine)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameBegine");
		gameBegine.GetStoragePermission();
		return 0;
	}

	/// <summary>
	/// Installed under the "__eq" name, so this callback supplies the result when Lua compares
	/// GameBegine values with ==.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The "as" cast yields null instead of throwing when a slot holds something that is not a
		// UnityEngine.Object. A non-Unity value on either side therefore compares as null.
		UnityEngine.Object first = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object other = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This uses UnityEngine.Object's overloaded ==, not reference equality. Two nulls compare
		// equal, and a destroyed Unity object also compares equal to null. If both slots hold
		// non-Unity values, both casts give null and the result is true.
		bool b = first == other;
		LuaScriptMgr.Push(L, b);
		// One boolean result is returned to the Lua comparison.
		return 1;
	}
}
