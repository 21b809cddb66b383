// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB). Nobody is signed in: a login
// answers "cancelled" unless a test's own call (FB.SignInForTest) has set the device's Facebook
// user, in which case login and the Graph "/me" query answer from that user's values.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IGraphResult : IResult { }

    internal class FBResult : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
    }

    public static class FB
    {
        private class User { public string id, accessToken, name, email, pictureUrl; }

        private static User deviceUser;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }

        /// Test hook: the Facebook account the device is signed into (null signs out).
        public static void SignInForTest(string userId, string accessToken, string name, string email, string pictureUrl)
        {
            deviceUser = userId == null ? null : new User { id = userId, accessToken = accessToken, name = name, email = email, pictureUrl = pictureUrl };
            if (deviceUser == null) IsLoggedIn = false;
        }

        /// <summary>
        /// onHideUnity is never called here, though the real SDK calls it when its dialogs hide or
        /// show the game. onInitComplete runs before Init returns.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        /// <summary>
        /// Does nothing here; the real SDK logs an app activation event.
        /// </summary>
        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // No sign-in screen is shown, and the callback runs before this method returns.
            FBResult result = new FBResult();
            if (!IsInitialized) result.Error = "FB.Init has not been called";
            else if (deviceUser == null) result.ResultDictionary = new Dictionary<string, object> { { "cancelled", true } };
            else
            {
                IsLoggedIn = true;
                result.ResultDictionary = new Dictionary<string, object>
                {
                    { "user_id", deviceUser.id },
                    { "access_token", deviceUser.accessToken },
                    { "granted_permissions", new List<object>(permissions) }
                };
            }
            if (callback != null) callback(result);
        }

        /// Answers "/me?fields=..." from the signed-in user's values.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
        {
            // formData is ignored and no request is sent: only GET /me is answered, where the real
            // FB.API sends any Graph request.
            FBResult result = new FBResult();
            string path = query.Split('?')[0];
            if (!IsLoggedIn || deviceUser == null) result.Error = "An active access token must be used to query information about the current user.";
            else if (path != "/me" || method != HttpMethod.GET) result.Error = "Unsupported request: " + method + " " + path;
            else
            {
                Dictionary<string, object> me = new Dictionary<string, object>();
                int at = query.IndexOf("fields=", StringComparison.Ordinal);
                string[] fields = at < 0 ? new[] { "name", "id" } : query.Substring(at + 7).Split('&')[0].Split(',');
                foreach (string field in fields)
                {
                    if (field == "id") me["id"] = deviceUser.id;
                    else if (field == "name") me["name"] = deviceUser.name;
                    else if (field == "email" && deviceUser.email != null) me["email"] = deviceUser.email;
                    else if (field == "picture")
                        me["picture"] = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", deviceUser.pictureUrl } } } };
                }
                result.ResultDictionary = me;
            }
            if (callback != null) callback(result);
        }

        public static void LogOut() { IsLoggedIn = false; }
    }
}
