/*
 * Signs a user in with Game Center through Unity's Social API and reports login data to a static
 * callback. Login stores the callback and creates a temporary GameObject whose handler
 * authenticates as soon as it is enabled. Each reporting path of the handler calls the callback
 * and then destroys its GameObject. The last user name is kept for GetProperty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace SollaLia.Foundation.Satellite
{
	public class GameCenterLogin : SatelliteLogin
	{
		private class GameCenterHandler : MonoBehaviour
		{
			/// <summary>
			/// Overwritten by every Instance call; an existing handler is never reused.
			/// </summary>
			private static GameObject _gameCenterInstance = null;

			public static void Instance()
			{
				GameCenterLogin.GameCenterHandler._gameCenterInstance = new GameObject("_GameCenterManager_");
				// Adding the component to a new active GameObject enables it at once, so OnEnable
				// starts authentication here.
				GameCenterLogin.GameCenterHandler._gameCenterInstance.AddComponent<GameCenterLogin.GameCenterHandler>();
			}

			private void OnEnable()
			{
                Social.localUser.Authenticate(delegate(bool success)
                {
                    if (success)
                    {
                        if (SystemInfo.deviceUniqueIdentifier.Length <= 12)
                        {
                            // Reports the Game Center ID and name together with the device
                            // identifier.
                            Dictionary<string, object> loginData = new Dictionary<string, object>
							{
								{
									"UID",
									Social.localUser.id
								},
								{
									"UserName",
									Social.localUser.userName
								},
								{
									"DeviceID",
									SystemInfo.deviceUniqueIdentifier
								}
							};
                            GameCenterLogin._userName = Social.localUser.userName;
                            GameCenterLogin._currentCallback(loginData);
                            UnityEngine.Object.Destroy(base.gameObject);
                        }
                    }
                    else
                    {
                        GameCenterLogin._currentCallback(null);
                        UnityEngine.Object.Destroy(base.gameObject);
                    }
                });
			}

			/// <summary>
			/// Both verify methods end the handler the same way: report once, then destroy the
			/// GameObject.
			/// </summary>
			public void IOSGameGameCenterVerifyFail(string errorMsg)
			{
				GameCenterLogin._currentCallback(null);
				UnityEngine.Object.Destroy(base.gameObject);
			}

			public void IOSGameGameCenterVerifySuccess(string result)
			{
				// Expects a JSON object with string values under data, puk and sig; a missing key
				// or other value type throws before the callback.
				IDictionary<string, object> verifyResult = (IDictionary<string, object>)new JsonReader().Deserialize(result);
				string data = (string)verifyResult["data"];
				string publicKeyUrl = (string)verifyResult["puk"];
				string signature = (string)verifyResult["sig"];
				// Forwards these as Data, URL and Signature, alongside the user's ID, name and
				// device identifier.
				Dictionary<string, object> loginData = new Dictionary<string, object>
				{
					{
						"UID",
						Social.localUser.id
					},
					{
						"Signature",
						signature
					},
					{
						"UserName",
						Social.localUser.userName
					},
					{
						"URL",
						publicKeyUrl
					},
					{
						"Data",
						data
					},
					{
						"DeviceID",
						SystemInfo.deviceUniqueIdentifier
					}
				};
				GameCenterLogin._userName = Social.localUser.userName;
				GameCenterLogin._currentCallback(loginData);
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}

		/// <summary>
		/// Static and shared by all handlers, so a Login made while another is still waiting sends
		/// the earlier handler's report to the new callback.
		/// </summary>
		private static ThirdLoginResultDel _currentCallback;

		private static string _userName;

		[RuntimeInitializeOnLoadMethod]
		private static void RegistMethod()
		{
			LoginPlugins.RegisterPlugin(LoginSociety.GameCenter, new GameCenterLogin());
		}

		bool SatelliteLogin.GetProperty(string propertyName, out object value, params object[] parameters)
		{
			if (propertyName == null)
			{
				value = null;
				return false;
			}
			if (propertyName != "UserName")
			{
				value = null;
				return false;
			}
			// Null until a login succeeds.
			value = GameCenterLogin._userName;
			return true;
		}

		void SatelliteLogin.Login(ThirdLoginResultDel callback, params object[] parameters)
		{
			GameCenterLogin._currentCallback = callback;
			GameCenterLogin.GameCenterHandler.Instance();
		}

		bool SatelliteLogin.SetProperty(string propertyName, object value, params object[] parameters)
		{
			return false;
		}
	}
}
