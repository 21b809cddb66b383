/*
 * Exposes a TalkingData component to Lua scripts through LuaInterface. Register builds a table of
 * named C# callbacks and passes it to LuaScriptMgr.RegisterLib under the name "TalkingData", with
 * MonoBehaviour given as the parent type. Each callback reads its arguments off the Lua stack,
 * with the TalkingData instance at index 1 and the rest following in order. It then calls the
 * matching instance method and returns how many values it pushed back. The only shared state is
 * the cached Type.
 */
using System;
using UnityEngine;
using LuaInterface;

public class TalkingDataWrap
{
	/// <summary>
	/// Cached once so GetClassType can push it without calling typeof on every call.
	/// </summary>
	private static Type classType = typeof(TalkingData);

	public static void Register(IntPtr L)
	{
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("TalkingDataInit", TalkingDataInit),
			new LuaMethod("SetAccount", SetAccount),
			new LuaMethod("OnChargeRequest", OnChargeRequest),
			new LuaMethod("OnChargeSuccess", OnChargeSuccess),
			new LuaMethod("MissionStart", MissionStart),
			new LuaMethod("MissionCompleted", MissionCompleted),
			new LuaMethod("OnPurchase", OnPurchase),
			new LuaMethod("OnEvent", OnEvent),
			new LuaMethod("SetLevel", SetLevel),
			new LuaMethod("New", _CreateTalkingData),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// No fields or properties are exposed, so Lua sees only the methods listed above.
		LuaField[] fields = new LuaField[0];

		LuaScriptMgr.RegisterLib(L, "TalkingData", typeof(TalkingData), methods, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTalkingData(IntPtr L)
	{
		// Lua's New maps here, so scripts get a Lua error instead of an instance.
		LuaDLL.luaL_error(L, "TalkingData class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TalkingDataInit(IntPtr L)
	{
		// The count includes the instance itself, so a Lua call looks like
		// obj:TalkingDataInit(appId).
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalkingData self = (TalkingData)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalkingData");
		string appId = LuaScriptMgr.GetLuaString(L, 2);
		self.TalkingDataInit(appId);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAccount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		TalkingData self = (TalkingData)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalkingData");
		string accountId = LuaScriptMgr.GetLuaString(L, 2);
		string accountName = LuaScriptMgr.GetLuaString(L, 3);
		// Lua numbers arrive as double and the cast truncates toward zero, e.g. 1.9 becomes 1.
		int gender = (int)LuaScriptMgr.GetNumber(L, 4);
		self.SetAccount(accountId, accountName, gender);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnChargeRequest(IntPtr L)
	{
		// Seven slots: the instance plus the six charge values, read by position in the order the
		// instance method takes them.
		LuaScriptMgr.CheckArgsCount(L, 7);
		TalkingData self = (TalkingData)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalkingData");
		string orderId = LuaScriptMgr.GetLuaString(L, 2);
		string iapId = LuaScriptMgr.GetLuaString(L, 3);
		double currencyAmount = LuaScriptMgr.GetNumber(L, 4);
		string currencyType = LuaScriptMgr.GetLuaString(L, 5);
		double virtualCurrencyAmount = LuaScriptMgr.GetNumber(L, 6);
		string paymentType = LuaScriptMgr.GetLuaString(L, 7);
		self.OnChargeRequest(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnChargeSuccess(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalkingData self = (TalkingData)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalkingData");
		string orderId = LuaScriptMgr.GetLuaString(L, 2);
		self.OnChargeSuccess(orderId);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MissionStart(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalkingData self = (TalkingData)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalkingData");
		string missionId = LuaScriptMgr.GetLuaString(L, 2);
		self.MissionStart(missionId);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MissionCompleted(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalkingData self = (TalkingData)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalkingData");
		string missionId = LuaScriptMgr.GetLuaString(L, 2);
		self.MissionCompleted(missionId);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnPurchase(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		TalkingData self = (TalkingData)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalkingData");
		string item = LuaScriptMgr.GetLuaString(L, 2);
		// Truncated like the other integer casts, so 2.7 items becomes 2.
		int number = (int)LuaScriptMgr.GetNumber(L, 3);
		double price = LuaScriptMgr.GetNumber(L, 4);
		self.OnPurchase(item, number, price);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnEvent(IntPtr L)
	{
		// OnEvent checks the stack size itself instead of calling CheckArgsCount, and picks an
		// overload from it.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			// Two slots means only an event id after the instance.
			TalkingData self = (TalkingData)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalkingData");
			string eventId = LuaScriptMgr.GetLuaString(L, 2);
			self.OnEvent(eventId);
			return 0;
		}
		else if (count == 3)
		{
			// Three slots means an event id followed by a label, routed to the two-argument
			// overload.
			TalkingData self = (TalkingData)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalkingData");
			string eventId = LuaScriptMgr.GetLuaString(L, 2);
			string eventLabel = LuaScriptMgr.GetLuaString(L, 3);
			self.OnEvent(eventId, eventLabel);
			return 0;
		}
		else
		{
			// Any other count, such as a call with no event id, raises a Lua error.
			LuaDLL.luaL_error(L, "invalid arguments to method: TalkingData.OnEvent");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TalkingData self = (TalkingData)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TalkingData");
		int level = (int)LuaScriptMgr.GetNumber(L, 2);
		self.SetLevel(level);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as-cast gives null for any value that is not a UnityEngine.Object, so two such
		// values compare equal.
		UnityEngine.Object left = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object right = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == is used, so a destroyed object compares equal to null.
		bool equal = left == right;
		LuaScriptMgr.Push(L, equal);
		return 1;
	}
}
