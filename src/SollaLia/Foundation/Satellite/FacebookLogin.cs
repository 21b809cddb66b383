/*
 * Signs a user in through the Facebook SDK and hands the UID, access token and email to a
 * callback, or null on failure. Login first initializes the SDK when needed, then requests read
 * permissions, then queries the Graph API for the user's profile. The name and picture URL are
 * cached for GetProperty, and the SDK session is logged out after each report with login data.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SollaLia.Foundation.Satellite
{
	public class FacebookLogin : SatelliteLogin
	{
		/// <summary>
		/// The name and picture URL hold values from the last profile read and stay empty until one
		/// succeeds.
		/// </summary>
		private string _userName = string.Empty;

		private string _pictureURL = string.Empty;

		[RuntimeInitializeOnLoadMethod]
		private static void RegistMethod()
		{
			LoginPlugins.RegisterPlugin(LoginSociety.Facebook, new FacebookLogin());
		}

		bool SatelliteLogin.GetProperty(string propertyName, out object value, params object[] parameters)
		{
            if (propertyName != null)
            {
                if (propertyName == "UserName")
                {
                    value = this._userName;
                    return true;
                }
                if (propertyName == "PictureURL")
                {
                    value = this._pictureURL;
                    return true;
                }
            }
            value = null;
            return false;
		}

		void SatelliteLogin.Login(ThirdLoginResultDel callback, params object[] parameters)
		{
            // When the SDK is already initialized, the request goes straight to the private Login.
            if (!FB.IsInitialized)
            {
                FB.Init(delegate()
                {
                    if (FB.IsInitialized)
                    {
                        FB.ActivateApp();
                        // Resolves to the private one-argument Login, since the interface method
                        // is implemented explicitly.
                        this.Login(callback);
                    }
                    else
                    {
                        Debug.Log("Failed to Initialize the Facebook SDK");
                        callback(null);
                    }
                }, delegate(bool isGameShown)
                {
                    // Pauses the game while the SDK hides it and resumes when the game is shown
                    // again.
                    if (!isGameShown)
                    {
                        Time.timeScale = 0f;
                    }
                    else
                    {
                        Time.timeScale = 1f;
                    }
                });
            }
            else
            {
                FB.ActivateApp();
                this.Login(callback);
            }
		}

		bool SatelliteLogin.SetProperty(string propertyName, object value, params object[] parameters)
		{
			return false;
		}

		private void Login(ThirdLoginResultDel callback)
		{
			string[] permissions = new string[]
			{
				"public_profile",
				"email",
				"user_friends"
			};
            FB.LogInWithReadPermissions(new List<string>(permissions), delegate(ILoginResult result)
            {
                if (result.Error != null)
                {
                    callback(null);
                }
                else
                {
                    if (FB.IsLoggedIn)
                    {
                        // Kept from the login result to be passed on in the final callback.
                        string uid = (string)result.ResultDictionary["user_id"];
                        string accessToken = (string)result.ResultDictionary["access_token"];
                        FB.API("/me?fields=name,email,id,picture", HttpMethod.GET, delegate(IGraphResult response)
                        {
                            if (response.Error != null)
                            {
                                callback(null);
                            }
                            else
                            {
                                string email = string.Empty;
                                // A missing field throws and skips the ones after it: if email is
                                // absent, the name is stored, Email stays empty and the picture
                                // URL keeps its previous value. The login is still reported.
                                try
                                {
                                    IDictionary<string, object> resultDictionary = response.ResultDictionary;
                                    this._userName = resultDictionary["name"].ToString();
                                    email = resultDictionary["email"].ToString();
                                    IDictionary picture = resultDictionary["picture"] as IDictionary;
                                    IDictionary pictureData = picture["data"] as IDictionary;
                                    this._pictureURL = pictureData["url"].ToString();
                                }
                                catch (Exception ex)
                                {
                                    Debug.Log("[FacebookLogin.Login]:" + ex.ToString());
                                }
                                Dictionary<string, object> loginData = new Dictionary<string, object>
							{
								{
									"UID",
									uid
								},
								{
									"AccessToken",
									accessToken
								},
								{
									"Email",
									email
								}
							};
                                callback(loginData);
                                // Logging out after the callback means every Login asks the SDK to
                                // sign in again.
                                FB.LogOut();
                            }
                        }, null);
                        return;
                    }
                    // Reached when the SDK reports no error but no user is logged in.
                    callback(null);
                }
            });
		}
	}
}
