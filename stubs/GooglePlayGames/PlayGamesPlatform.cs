// Stand-in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform), the social
// platform behind Social.localUser once activated. Nobody is signed in: authentication fails
// unless a test's own call (PlayGamesPlatform.SignInForTest) has set the device's Play Games
// account. GooglePlayGames.BasicApi is imported by the code but none of its types is used.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;
        private static string deviceUserId, deviceUserName;
        private readonly PlayGamesLocalUser user;

        public static bool DebugLogEnabled;

        private PlayGamesPlatform() { user = new PlayGamesLocalUser(this); }

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        /// Makes Play Games the platform behind UnityEngine.Social.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// Test hook: the Play Games account the device is signed into (null: none).
        public static void SignInForTest(string userId, string userName)
        {
            deviceUserId = userId;
            deviceUserName = userName;
            if (userId == null && instance != null) instance.SignOut();
        }

        public ILocalUser localUser { get { return user; } }

        public void Authenticate(ILocalUser unused, Action<bool> callback)
        {
            user.SignedIn(deviceUserId, deviceUserName);
            if (DebugLogEnabled) Debug.Log("PlayGamesPlatform: authenticate " + (user.authenticated ? "succeeded" : "failed"));
            if (callback != null) callback(user.authenticated);
        }

        /// The signed-in player's id, "0" before authentication.
        public string GetUserId() { return user.authenticated ? user.id : "0"; }

        public void SignOut() { user.SignedIn(null, null); }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        private readonly PlayGamesPlatform platform;

        internal PlayGamesLocalUser(PlayGamesPlatform platform) { this.platform = platform; }

        internal void SignedIn(string userId, string name)
        {
            id = userId ?? "0";
            userName = name ?? string.Empty;
            authenticated = userId != null;
        }

        public string id { get; private set; } = "0";
        public string userName { get; private set; } = string.Empty;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback) { platform.Authenticate(this, callback); }
    }
}

namespace GooglePlayGames.BasicApi
{
}
