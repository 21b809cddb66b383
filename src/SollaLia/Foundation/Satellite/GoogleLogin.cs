/*
 * Google Play Games sign-in. Login stores the caller's callback and spawns a temporary GameObject
 * whose handler activates Play Games and authenticates the local user. Success is flagged from the
 * authentication callback and reported from Update with a dictionary holding the user ID, while
 * failure reports null. Either way, the handler destroys its own GameObject after reporting.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;


namespace SollaLia.Foundation.Satellite
{
    public class GoogleLogin : SatelliteLogin
    {

        class GoogleHandler : MonoBehaviour
        {

            static GameObject _googleInstance;
            string _accessToken;

            bool _signInSucceeded;

            public static void Instance()
            {
                // A new object is created on every call and _googleInstance is overwritten;
                // each handler destroys its own object once it has reported.
                _googleInstance = new GameObject("GoogleLogin");
                _googleInstance.AddComponent<GoogleHandler>();
            }

            void Awake()
            {
                // Activate makes Play Games the active Social platform, so the Social.localUser
                // call in Login goes through it.
                PlayGamesPlatform.DebugLogEnabled = true;
                PlayGamesPlatform.Activate();
            }


            /// <summary>
            /// OnEnable runs as soon as AddComponent attaches the handler, so sign-in starts right
            /// when Instance creates the object.
            /// </summary>
            void OnEnable()
            {
                _signInSucceeded = false;
                _accessToken = string.Empty;
                _userEmail = string.Empty;

                Login();
            }

            void Update()
            {
                // Success is handed over through a flag so that the report and Destroy happen in
                // this component's Update. The flag is cleared first so the report fires once.
                if (_signInSucceeded)
                {
                    _signInSucceeded = false;
                    _userId = PlayGamesPlatform.Instance.GetUserId();

                    // Only UID is included; GetProperty serves UserName and PictureURL from the
                    // static fields.
                    Dictionary<string, object> result =
                        new Dictionary<string, object>
                {
                    { "UID", _userId }
                };


                    if (_currentCallback != null)
                    {
                        _currentCallback(result);
                    }

                    GameObject.Destroy(gameObject);
                }
            }

            public void Login()
            {

                Social.localUser.Authenticate((bool success) =>
                {
                    if (success)
                    {
                        _signInSucceeded = true;
                    }
                    else
                    {
                        if (_currentCallback != null)
                        {
                            // Failure is reported as a null dictionary, so callbacks must check
                            // for null before reading UID.
                            _currentCallback(null);
                        }
                        GameObject.Destroy(gameObject);
                    }
                });
            }

            public static void Logout()
            {
                PlayGamesPlatform.Instance.SignOut();
            }
        }

        /// <summary>
        /// Shared by all handlers, so a new Login replaces the callback of any sign-in still in
        /// progress.
        /// </summary>
        static ThirdLoginResultDel _currentCallback;

        static string _userId { get; set; }
        static string _userEmail { get; set; }
        static string _userDisplayName { get; set; }
        static string _userImageURL { get; set; }

        [RuntimeInitializeOnLoadMethod]
        static void RegistMethod()
        {
            LoginPlugins.RegisterPlugin(LoginSociety.Google, new GoogleLogin());
        }

        bool SatelliteLogin.GetProperty(string propertyName, out object value, params object[] parameters)
        {
            switch (propertyName)
            {
                case "UserName":
                    value = _userDisplayName;
                    return true;

                case "PictureURL":
                    value = _userImageURL;
                    return true;

                default:
                    value = null;
                    return false;
            }
        }

        void SatelliteLogin.Login(ThirdLoginResultDel callback, params object[] parameters)
        {
            _currentCallback = callback;
            GoogleHandler.Instance();
        }


        bool SatelliteLogin.SetProperty(string propertyName, object value, params object[] parameters)
        {
            return false;
        }

    }
}
