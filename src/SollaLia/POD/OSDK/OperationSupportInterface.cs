/*
 * Entry point for operations analytics. Initialize prepares OperationSupportInfo, then Kochava and
 * Umeng, sets the device ID, game 10 and server "0", and starts an endless heartbeat. The setters
 * forward to OperationSupportInfo. SendEvent passes each event to three senders, and each one
 * checks the values for itself.
 */
using System;

using System.Collections;

using UnityEngine;

using SollaLia.POD.Utility;

namespace SollaLia.POD.OSDK
{
	public static class OperationSupportInterface
	{
		#region Initialize    
		static int _delayTime = 120; //120秒發送一次心跳包

		/// <summary>
		/// The first heartbeat is sent one interval after Initialize, not immediately, and the loop
		/// never ends.
		/// </summary>
		static IEnumerator HeartBeatTrigger()
		{
			while (true) {
                yield return new WaitForSeconds(_delayTime);

				OperationSupportSender.PackAndSendEvent(EventCode.Heart);
			}
		}

		public static void Initialize()
		{
			// Runs before the setters below, so the device info JSON already exists when any event
			// is sent.
			OperationSupportInfo.Initialize();

            KochavaInterface.Initialize();
            UmengInterface.Initialize();

            OperationSupportInfo.SetDeviceId(AndroidDeviceInfoHandler.DeviceId);
            SetGame(10);
			SetGameServer("0");

			SimpleRoutineObject.StartCoroutine(HeartBeatTrigger());
		}
		#endregion

		#region Parameter Handler
		public static Action<string> ErrorHandler;

		public static void PassError(string message)
		{
			if (ErrorHandler != null) {
				ErrorHandler(message);
			}
		}
		#endregion

		#region Interface
		public static void SetMemberGuid(int memberGuid)
		{
			OperationSupportInfo.SetMemberGuid(memberGuid);
		}

		public static void SetMemberAccount(string memberAccount)
		{
			OperationSupportInfo.SetMemberAccount(memberAccount);
		}

		public static void SetGame(int game)
		{
			OperationSupportInfo.SetGame(game);
		}

		public static void SetGameAccount(string gameAccount)
		{
			OperationSupportInfo.SetGameAccount(gameAccount);
		}

		public static void SetCharLevel(int charLevel)
		{
			OperationSupportInfo.SetCharLevel(charLevel);
		}

		public static void SetDeviceId(string deviceId)
		{
			OperationSupportInfo.SetDeviceId(deviceId);
		}

		public static void SetCharId(string charId)
		{
			OperationSupportInfo.SetCharId(charId);
		}

		public static void SetGameServer(string server)
		{
			OperationSupportInfo.SetGameServer(server);
		}

		public static void SetSuffix(string suffix)
		{
			OperationSupportInfo.SetSuffix(suffix);
			// Sets the suffix in both the analytics device info and the member client info.
			Member.SollaLiaMember.ClientInfo.SetSuffix(suffix);
		}
		#endregion

		#region Send Event
		/// <summary>
		/// Each sender rejects what it cannot use, so one event can reach only some of them. For
		/// example, Heart is dropped by Kochava's and Umeng's default cases and is sent only to the
		/// log server.
		/// </summary>
		public static void SendEvent(EventCode eventCode, params string[] values)
		{
			OperationSupportSender.PackAndSendEvent(eventCode, values);
            KochavaInterface.PackAndSendEvent(eventCode, values);
            UmengInterface.PackAndSendEvent(eventCode, values);
        }
		#endregion
	}
}
