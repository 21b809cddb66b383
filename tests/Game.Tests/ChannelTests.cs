using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Servers;
using SimpleFramework;
using SimpleFramework.Manager;
using SollaLia.Foundation.Satellite;
using SollaLia.POD.Member;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The channel (TalreNia, NoChannel), SollaLia sign-in, store and analytics against the member stand-in.</summary>
    public class ChannelTests : IDisposable
    {
        // Entry/ClientMain: keeps every channel callback as "name:result" in Got.
        const string ClientMain = @"
Got = {}
local function keep(name) return function(r) table.insert(Got, name .. ':' .. tostring(r)) end end
function Start(channel, ui)
    Channel = channel
    ui:LoadPreloadAbs()
    channel.loginCallBack = keep('login')
    channel.logoutCallBack = keep('logout')
    channel.onInitGoodsList = function(s) table.insert(Got, 'goods:' .. math.floor(s)) end
end
function Result() return table.concat(Got, ',') end
";

        readonly MemberServer server = new MemberServer();

        // The stand-in device's ids (Build.SERIAL, Settings.Secure android_id), read once by the SDK.
        static ChannelTests()
        {
            // Being in a static constructor, these run once, before the first test of the class,
            // so every test sees the same device ids.
            AndroidJavaObject.StringsForTests["SERIAL"] = "serial-1";
            AndroidJavaObject.StringsForTests["getString"] = "android-1";
        }

        /// <summary>
        /// Runs after every test, passing or failing; the tests that stop the server themselves
        /// reach Stop a second time here.
        /// </summary>
        public void Dispose() => server.Stop();

        /// <summary>
        /// Calls the Result function that ClientMain defines, which joins Got with commas; an empty
        /// string means no callback has fired yet, which is what the RunUntil waits below test for.
        /// </summary>
        static string Result() => (string)LuaScriptMgr.Instance.CallLuaFunction("Result")[0];

        /// <summary>
        /// Runs in the same Lua state as ClientMain, so a chunk sees the globals Channel and Got,
        /// and "Got = {}" clears the record between phases of a test.
        /// </summary>
        static void Lua(string chunk) => LuaScriptMgr.Instance.DoString(chunk);

        /// <summary>
        /// The game with the member stand-in, the shipped login view (ui/common bundle) and the channel
        /// object that GlobalGenerator.Awake makes, handed to Lua's Start.
        /// </summary>
        T StartChannel<T>() where T : GameChannel
        {
            // Fresh comes first in every setup below; the tests that skip StartChannel call it
            // themselves before starting anything.
            GameHost.Fresh();
            server.Start();
            // The entry script is passed as a name and source pair, so Start, Result and Got exist
            // before Start is called below.
            GameHost.StartGame(("Entry/ClientMain", ClientMain));
            // The channel is added to a new GameObject and Init is called by hand before Lua
            // receives it.
            T channel = new GameObject("GameChannel").AddComponent<T>();
            channel.Init();
            // Lua's Start keeps the channel as the global Channel, loads the preload UI through
            // the UI manager and hooks loginCallBack, logoutCallBack and onInitGoodsList so their
            // results land in Got.
            LuaScriptMgr.Instance.CallLuaFunction("Start", channel, AppFacade.Instance.GetManager<UIManager>("UIManager"));
            return channel;
        }

        /// <summary>TalreNia's login window after LoginInit (the member address set to the stand-in) and Login.</summary>
        TELLALIALoginUIViewer OpenLogin()
        {
            StartChannel<TalreNia>();
            Lua("Channel:LoginInit(50, true)");
            SollaLiaMember.MemberUrl = server.Url;
            SollaLiaMember.IsBind = false;   // as a new process has it (sign-ins only ever set it)
            Lua("Channel:Login()");
            // The window is found by name and the test waits until its AllLoginPanel child is
            // active before handing back the viewer.
            GameObject window = GameObject.Find("TalreNias");
            Assert.True(Player.RunUntil(() => window.transform.Find("AllLoginPanel").gameObject.activeSelf, 5));
            return window.GetComponent<TELLALIALoginUIViewer>();
        }

        /// <summary>The host's click on the shown window's button at the path, which must be visible.</summary>
        static void Click(string path)
        {
            // Looks the window up by name on every call, so it works after a second Login, when
            // the tests also fetch the viewer again. The visibility assert keeps a test from
            // pressing a button a player could not reach, and it uses the path as its message.
            Button button = GameObject.Find("TalreNias").transform.Find(path).GetComponent<Button>();
            Assert.True(button.gameObject.activeInHierarchy, path);
            // Invoking onClick calls the listeners directly, so the button's interactable flag is
            // not consulted.
            button.onClick.Invoke();
        }

        // Guest or open-id sign-in; the next Login finds the session and its switch panel accepts it after 3 s.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void GuestOrFacebookSignInReachesLuaWithTheServersAccount(bool facebook)
        {
            TELLALIALoginUIViewer viewer = OpenLogin();
            Facebook.Unity.FB.SignInForTest(facebook ? "fb-1" : null, "token", "Hero", "hero@mail.example", "http://127.0.0.1/p.png");
            // The finally clears the injected sign-in, so later tests, which share the static
            // stub, start signed out.
            try
            {
                Click(facebook ? "AllLoginPanel/btnFacebook" : "AllLoginPanel/btnGuest");
                Assert.True(Player.RunUntil(() => Result() != "", 5));
            }
            finally { Facebook.Unity.FB.SignInForTest(null, null, null, null, null); }
            string expected = "login:status=1&uid=" + server.Accounts.Single().GameAccount + "&username=";
            Assert.Equal(expected, Result());
            // After a successful sign-in the viewer's window is hidden.
            Assert.False(viewer.gameObject.activeSelf);

            // Second phase: the saved session is found, so a switch panel appears instead of the
            // sign-in choices, SwitchPanel for a Facebook session and SwitchAndBindPanel for a
            // guest.
            Lua("Got = {} Channel:Login()");
            viewer = GameObject.Find("TalreNias").GetComponent<TELLALIALoginUIViewer>();
            Assert.True(Player.RunUntil(() => (facebook ? viewer.SwitchPanel : viewer.SwitchAndBindPanel).activeSelf, 5));
            // These two steps bracket the 3 s delay: at 2.9 s nothing has reached Lua, and 0.2 s
            // later the same login string as before arrives, so the existing account was reused.
            Player.RunFor(2.9f);
            Assert.Equal("", Result());
            Player.RunFor(0.2f);
            Assert.Equal(expected, Result());
        }

        [Fact]
        public void GuestBindsFacebookFromTheSwitchPanel()
        {
            OpenLogin();
            Click("AllLoginPanel/btnGuest");
            Assert.True(Player.RunUntil(() => Result() != "", 5));
            // The guest session brings up SwitchAndBindPanel; the Facebook sign-in is injected
            // only after btnBind is pressed and just before the Facebook bind button.
            Lua("Got = {} Channel:Login()");
            TELLALIALoginUIViewer viewer = GameObject.Find("TalreNias").GetComponent<TELLALIALoginUIViewer>();
            Assert.True(Player.RunUntil(() => viewer.SwitchAndBindPanel.activeSelf, 5));
            Click("SwitchAndBindPanel/btnBind");
            Facebook.Unity.FB.SignInForTest("fb-2", "token", "Hero", null, null);
            try
            {
                Click("BindPanel/btnFacebookBind");
                Assert.True(Player.RunUntil(() => Result() != "", 5));
            }
            finally { Facebook.Unity.FB.SignInForTest(null, null, null, null, null); }
            // Single shows that binding made no second account: the guest account gains a Facebook
            // bind with the injected id, and Lua receives that guest's uid again.
            MemberServer.Account guest = server.Accounts.Single();
            Assert.Equal("login:status=1&uid=" + guest.GameAccount + "&username=", Result());
            Assert.Equal("fb-2", guest.Binds["Facebook"].Uid);
        }

        /// <summary>
        /// The text of the system message box inside the login window; its GameObject's
        /// activeInHierarchy tells whether the dialog shows.
        /// </summary>
        static Text Dialog(TELLALIALoginUIViewer viewer) => viewer.transform.Find("SystemMessage/txtDescription").GetComponent<Text>();

        [Fact]
        public void EmailRegistrationThenSignInReachLuaWithTheServersAccount()
        {
            TELLALIALoginUIViewer viewer = OpenLogin();
            Click("AllLoginPanel/btnEmail");
            Click("TELLALIALoginPanel/btnRegister");
            // The fields are set straight on the viewer's input fields, then btnCheck is pressed
            // before btnRegister.
            viewer.TELLALIARegisterAccountInputField.text = "player@mail.example";
            viewer.TELLALIARegisterAccountPasswordField.text = "secret1";
            Click("TELLALIARegisterPanel/btnCheck");
            Click("TELLALIARegisterPanel/btnRegister");
            Assert.True(Player.RunUntil(() => Result() != "", 5));
            // The account is picked by its e-mail, and its GameAccount is the uid Lua must receive
            // both after registering and after signing in again below.
            string account = server.Accounts.Single(a => a.Email == "player@mail.example").GameAccount;
            Assert.Equal("login:status=1&uid=" + account + "&username=", Result());

            // Again: the boot finds the session (switch panel); the player goes to the e-mail sign-in.
            Lua("Got = {} Channel:Login()");
            viewer = GameObject.Find("TalreNias").GetComponent<TELLALIALoginUIViewer>();
            Assert.True(Player.RunUntil(() => viewer.SwitchAndBindPanel.activeSelf, 5));
            // btnSwitch leaves the found session and returns to the sign-in choices, where the
            // e-mail path is taken with the same credentials.
            Click("SwitchAndBindPanel/btnSwitch");
            Click("AllLoginPanel/btnEmail");
            viewer.TELLALIALoginAccountInputField.text = "player@mail.example";
            viewer.TELLALIALoginPasswordInputField.text = "secret1";
            Click("TELLALIALoginPanel/btnLogin");
            Assert.True(Player.RunUntil(() => Result() != "", 5));
            Assert.Equal("login:status=1&uid=" + account + "&username=", Result());
        }

        [Theory]
        [InlineData("player@mail.example", "wrong1", "JFI會員登入失敗")]   // the server refuses the password
        [InlineData("player@MAIL.example", "secret1", "請檢查信箱格式是否正確")]   // the e-mail check, before any request
        public void FailedEmailSignInShowsTheErrorDialog(string mail, string password, string message)
        {
            TELLALIALoginUIViewer viewer = OpenLogin();
            lock (server) server.Accounts.Add(new MemberServer.Account { Guid = 1001, Email = "player@mail.example", Password = "secret1" });
            Click("AllLoginPanel/btnEmail");
            viewer.TELLALIALoginAccountInputField.text = mail;
            viewer.TELLALIALoginPasswordInputField.text = password;
            Click("TELLALIALoginPanel/btnLogin");
            Assert.True(Player.RunUntil(() => Dialog(viewer).gameObject.activeInHierarchy, 5));
            Assert.Equal(message, Dialog(viewer).text);
            // A failed sign-in sends nothing to Lua, and the single confirm button closes the
            // dialog again.
            Assert.Equal("", Result());
            Click("SystemMessage/btnSingleConfirm");
            Assert.False(Dialog(viewer).gameObject.activeInHierarchy);
        }

        // A transport failure (positive status) and a token the server refuses (-9) are both failures.
        [Theory]
        [InlineData(null)]
        [InlineData("ANOTHER_KEY")]
        public void FailedGuestSignInShowsTheErrorDialog(string serverKey)
        {
            TELLALIALoginUIViewer viewer = OpenLogin();
            if (serverKey == null) server.Stop(); else server.HashKey = serverKey;
            Click("AllLoginPanel/btnGuest");
            // The wait ends on either outcome, dialog or login, so an unexpected login fails the
            // asserts below instead of timing out.
            Assert.True(Player.RunUntil(() => Dialog(viewer).gameObject.activeInHierarchy || Result() != "", 5));
            Assert.Equal("", Result());
            Assert.Equal("訪客登入失敗", Dialog(viewer).text);
        }

        // The window opened without the boot query has no session: closing it is no login.
        [Fact]
        public void ClosingTheWindowOpenedWithoutBootIsNoLogin()
        {
            StartChannel<TalreNia>();
            // CreateUI builds the window directly, so no boot query runs and OpenLoginUI(true)
            // shows it with no session behind it.
            var manager = AppFacade.Instance.GetManager<UIManager>("UIManager").CreateUI("TalreNias").GetComponent<TELLALIALoginUIManager>();
            // got starts at 1, so only the handler's -1 can pass the assert; the handler is
            // attached before the window opens.
            int got = 1;
            manager.LoginResultHandler += (status, device, account, token) => got = status;
            manager.OpenLoginUI(true);
            // A tenth of a second is run before btnClose is clicked, so the window has time to
            // open.
            Player.RunFor(0.1f);
            Click("AllLoginPanel/btnClose");
            Assert.Equal(-1, got);
        }

        // Requests at once each get their own reply.
        [Fact]
        public void MemberRequestsGetTheirOwnReplies()
        {
            GameHost.Fresh();
            server.Start();
            SollaLiaMember.MemberUrl = server.Url;
            Player.Initialize();
            string got = "";
            // Keep builds a callback that appends the name, the status, a colon, then guid, game
            // account and token joined, and a ';', so two replies split into three parts.
            SollaLiaMember.MemberActionResult Keep(string name) => (status, message, guid, account, game, time, token) => got += name + status + ":" + guid + game + token + ";";
            SollaLiaMember.AccPassLogin("nobody@mail.example", "secret1", Keep("login"));
            SollaLiaMember.DeviceLogin(Keep("guest"));
            Assert.True(Player.RunUntil(() => got.Split(';').Length == 3, 5));
            Assert.Contains("login-4:", got);   // no such account
            // Contains matches status 1 and the start of the joined guid, game account and token,
            // so any trailing token is not checked; login-4 is the failure for the unknown e-mail.
            Assert.Contains("guest1:10011001", got);
        }

        // Answers as a member server may write them, read on a device whose culture writes 1,5.
        [Theory]
        [InlineData("{\r\n\t\"Status\": -1,\n\t\"Msg\": \"no\"\r\n}", "-1 no")]
        [InlineData("{\"Status\":-1,\"Msg\":\"no\",\"Extra\":{}}", "-1 no")]
        [InlineData("{\"Status\":-1,\"Msg\":\"no\",\"List\":[]}", "-1 no")]
        [InlineData("{\"Status\":-1,\"Msg\":\"\\u8a2a\\u5ba2\"}", "-1 訪客")]
        [InlineData("{\"Status\":-1,\"Msg\":\"a\\r\\nb\"}", "-1 a\r\nb")]
        [InlineData("{\"Status\":-1,\"Msg\":\"no\",\"Rate\":1.5}", "-1 no")]
        public void MemberAnswersAreReadAsJson(string answer, string expected)
        {
            // Fresh returns the host's data folder; the answer is written there under the member
            // action path and served by a ResourceServer over that folder, so the client reads
            // exactly this text.
            string folder = GameHost.Fresh();
            Player.Initialize();
            GameHost.WriteData("member/V1/MemberAction.php", answer);
            string got = null;
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            // fr-FR writes 1.5 as 1,5, so a reader that parses numbers with the current culture
            // would misread the Rate case; the finally restores the culture even when the wait
            // fails.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
            try
            {
                using ResourceServer member = new ResourceServer(folder);
                SollaLiaMember.MemberUrl = member.Url;
                // Only status and message are kept: the Extra, List and Rate fields and the CR/LF
                // layouts must be read without changing them.
                SollaLiaMember.DeviceLogin((status, message, guid, account, game, time, token) => got = status + " " + message);
                Assert.True(Player.RunUntil(() => got != null, 5));
            }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
            Assert.Equal(expected, got);
        }

        /// <summary>TalreNia after Lua's LoginInit, with the member address set to the stand-in.</summary>
        TalreNia InitTalreNia()
        {
            TalreNia channel = StartChannel<TalreNia>();
            Lua("Channel:LoginInit(50, true)");
            // Same order as OpenLogin but without Login, since the store and analytics tests need
            // no sign-in window.
            SollaLiaMember.MemberUrl = server.Url;
            return channel;
        }

        static string[] EventNames(MemberServer s)
        {
            // Each log is parsed as JSON and read under the server's lock. Names are sorted
            // ordinally so arrival order does not matter; for example ShopItem1_shield sorts
            // before ShopItem_sword because '1' is below '_'.
            lock (s) return s.Logs.Select(l => JsonDocument.Parse(l).RootElement.GetProperty("EventName").GetString()).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void StoreListsTheGoodsAndAPurchaseAnswersUnpaid()
        {
            InitTalreNia();
            // InitGoodsInfo fires onInitGoodsList with status 0; GetItemList is read in the same
            // chunk, and its count and first ID are kept in the global Items.
            Lua("Channel:InitGoodsInfo() local items = Channel:GetItemList() Items = #items .. ' ' .. items[1].ID");
            Assert.Equal("goods:0", Result());
            Assert.Equal("2 diamond_60", LuaScriptMgr.Instance.DoString("return Items")[0]);
            // buyCallBack collects "status message;" pairs, and the half-second run gives the
            // charge time to answer.
            Lua("buy = '' Channel.buyCallBack = function(s, m) buy = buy .. s .. ' ' .. m .. ';' end Channel:OnChargeRequest('1', 'diamond_60', 'role-7')");
            Player.RunFor(0.5f);
            // Without a paying store the purchase fails with 103, and no request to a Payment path
            // shows that no receipt was sent.
            Assert.Equal("103 Purchase Failed;", LuaScriptMgr.Instance.DoString("return buy")[0]);
            lock (server) Assert.DoesNotContain(server.Requests, r => r.Key.Contains("Payment"));
        }

        // A store that pays hands the receipt to the payment server, signed with the member hash key;
        // the order is not paid there, so the purchase fails with the server's answer.
        [Theory]
        [InlineData("YOUR_HASH_KEY", "order not paid")]
        public void PaidStoreReceiptIsSignedAndCarriesTheCharacter(string serverKey, string answer)
        {
            InitTalreNia();
            server.HashKey = serverKey;
            // CreateRole names the character hero, which the receipt must carry as CharID.
            Lua("Channel:CreateRole('hero') Channel:InitGoodsInfo()");
            string got = "";
            // PaysForTests makes the stub store pay; the finally switches it back, so later tests
            // get the unpaid store again.
            UnityEngine.Purchasing.StandardPurchasingModule.PaysForTests = true;
            // got is checked right after this call with no RunUntil, so both answers must arrive
            // within the call.
            try { SatelliteBillingAPI.Purchase(BillingSociety.Google, (status, message) => got += status + " " + message + ";", "diamond_60"); }
            finally { UnityEngine.Purchasing.StandardPurchasingModule.PaysForTests = false; }
            // The pattern wants exactly two results, both with status 3: first one containing the
            // server's answer, then the store's Verify Failed.
            Assert.Matches("^3 .*" + answer + ".*;3 Verify Failed;$", got);   // the server's answer, then the store's
            lock (server) Assert.Contains("\"CharID\":\"hero\"", server.Requests.Single(r => r.Key.EndsWith("game/Payment/google.php")).Value);
        }

        [Fact]
        public void AnalyticsEventsArriveAtTheLogServer()
        {
            InitTalreNia();
            // Six calls yield six log events, one name for each call, checked below in sorted
            // order.
            Lua("Channel:CreateRole('hero') Channel:SetLevel(5) Channel:OnTaskOver('t1') Channel:OnPurchase('sword', 1, 10) Channel:OnShopItem('shield', 1, 20) Channel:OnEvent('1000')");
            Assert.True(Player.RunUntil(() => EventNames(server).Length == 6, 5));
            Assert.Equal(new[] { "Achievement_t1", "GameCreateChar", "LevelUp_5", "ShopItem1_shield", "ShopItem_sword", "TutorialStart_1000" }, EventNames(server));
            // 121 s passes the 120 s mark once, and RunUntil then waits for the heartbeat's
            // delivery.
            Player.RunFor(121f, 0.5f);   // the heartbeat every 120 s
            Assert.True(Player.RunUntil(() => EventNames(server).Contains("Heart"), 5));
            Assert.Contains("TDGAItem.OnPurchase sword 1 10", TalkingDataGA.Sent);
            Assert.Contains("SetUserLevel 5", Umeng.Analytics.Sent);
            Assert.Contains("Buy sword 1 10", Umeng.Analytics.Sent);
            // Only ShopItem_sword carries extras, its item, count and price as a JSON array of
            // strings in EventExtra; every other event has the field empty.
            lock (server) Assert.Equal("[\"sword\",\"1\",\"10\"]", server.Logs.Select(l => JsonDocument.Parse(l).RootElement).Single(e => e.GetProperty("EventName").GetString() == "ShopItem_sword").GetProperty("EventExtra").GetString());
            lock (server) Assert.All(server.Logs.Where(l => !l.Contains("ShopItem_sword")), l => Assert.Contains("\"EventExtra\":\"\"", l));
        }

        [Fact]
        public void NoChannelGuestLoginKeepsTheDevicesId()
        {
            StartChannel<NoChannel>();
            Lua("Channel:Login()");
            // The login reaches Lua within the call, with no wait, and its uid is the id saved in
            // PlayerPrefs under LoginID, with the fixed username TempUserName.
            string id = PlayerPrefs.GetString("LoginID");
            Assert.StartsWith("ANDROID", id);
            Assert.Equal("login:status=1&uid=" + id + "&username=TempUserName", Result());
            // Result holds only the login entry afterwards, so this Logout put nothing in Got, and
            // the new Login gives the same id.
            Lua("Got = {} Channel:Logout() Channel:Login()");
            Assert.Equal("login:status=1&uid=" + id + "&username=TempUserName", Result());
        }

        [Fact]
        public void ChannelSurfaceReachesLuaAndTheVendors()
        {
            InitTalreNia();
            Lua(@"Channel.googleLoginCallBack = function(r) table.insert(Got, 'google:' .. r) end
                Channel:IsGoogleGameServicesConnected() Channel:Logout() Channel:SwitchAccount()
                Channel:SetRoleInfo('r1', 'hero', '3', '10', '5', 1) Channel:GoToStore() Channel:GetStoragePermission()
                Channel.gameObject:GetComponent('TalkingData'):MissionStart('m1')");
            // Only three entries reach Got from these calls: the Google status 0 first, then two
            // logouts with status 1.
            Assert.Equal("google:status=0,logout:status=1,logout:status=1", Result());
            // The analytics stubs keep each call as text in Sent, so SetRoleInfo and MissionStart
            // are checked through the lines they recorded.
            Assert.Contains("TDGAAccount.SetGender r1 MALE", TalkingDataGA.Sent);
            Assert.Contains("TDGAMission.OnBegin m1", TalkingDataGA.Sent);
            Assert.Contains(Application.OpenedUrls, u => u.Contains("play.google.com"));
        }

        // SatelliteLoginAPI reads its address once, from the settings asset: the only test that uses it.
        [Fact]
        public void SatelliteLoginApiSignsInSwitchesAndBinds()
        {
            GameHost.Fresh();
            server.Start();
            server.SatelliteHashKey = "YOUR_SATELLITE_HASH_KEY";
            ((SatelliteData)Resources.Load("Satellite/SatelliteSettingData")).SatelliteURL = server.Url;
            var got = new System.Collections.Generic.List<string>();
            SatelliteLoginAPI.LoginResultDel login = (status, message, device, uid, token) => got.Add(status + ":" + uid);
            SatelliteLoginAPI.BindingResultDel bind = (status, message) => got.Add("bind" + status);
            string Next(Action call) { got.Clear(); call(); Assert.True(Player.RunUntil(() => got.Count > 0, 5)); return got[0]; }
            string Account(string society) { lock (server) return server.Accounts.Single(a => a.Binds.ContainsKey(society)).GameAccount; }

            // The login callback adds "status:uid", so guest holds both status and uid, and
            // NewLogin must give a different guest account.
            string guest = Next(() => SatelliteLoginAPI.Login(LoginSociety.Guest, login));
            Assert.Equal(guest, Next(() => SatelliteLoginAPI.Login(LoginSociety.Guest, login)));
            Assert.NotEqual(guest, Next(() => SatelliteLoginAPI.NewLogin(login)));
            Assert.Equal("1004:", Next(() => SatelliteLoginAPI.Login(LoginSociety.Facebook, login)));      // nobody signed in
            Assert.Equal("1004:", Next(() => SatelliteLoginAPI.ChangeLogin(LoginSociety.Google, login)));
            Assert.Equal("bind1004", Next(() => SatelliteLoginAPI.Binding(LoginSociety.Google, bind)));
            // From here both social sign-ins are injected; the finally clears them so later tests
            // start signed out.
            Facebook.Unity.FB.SignInForTest("fb-1", "token", "Hero", "hero@mail.example", "http://127.0.0.1/p.png");
            GooglePlayGames.PlayGamesPlatform.SignInForTest("g-1", "Hero");
            try
            {
                string facebook = Next(() => SatelliteLoginAPI.Login(LoginSociety.Facebook, login));
                Assert.Equal("0:" + Account("Facebook"), facebook);
                Assert.Equal("bind0", Next(() => SatelliteLoginAPI.Binding(LoginSociety.Google, bind)));
                Assert.Equal(facebook, Next(() => SatelliteLoginAPI.ChangeLogin(LoginSociety.Google, login)));   // bound to the same account
                // Not wrapped in Next: its answer is read straight after the call, so it must
                // arrive within it.
                SatelliteLoginAPI.SearchBindingInformation(LoginSociety.Facebook, (society, bound, name, channel) => got.Add(society + " " + bound + " " + name));
                Assert.Equal("Facebook True hero@mail.example", got.Last());   // the title the server keeps
                Assert.Equal("bind0", Next(() => SatelliteLoginAPI.UnBinding(LoginSociety.Google, bind)));
                Assert.Equal("bind5", Next(() => SatelliteLoginAPI.UnBinding(LoginSociety.Quick, bind)));  // nothing bound
                server.Stop();
                Assert.Equal("16:", Next(() => SatelliteLoginAPI.Login(LoginSociety.Guest, login)));   // server down: the WebExceptionStatus
            }
            finally
            {
                Facebook.Unity.FB.SignInForTest(null, null, null, null, null);
                GooglePlayGames.PlayGamesPlatform.SignInForTest(null, null);
            }
        }

        // The reader of the Satellite answers reads standard JSON; a broken literal is a failure (null).
        [Fact]
        public void SatelliteJsonReaderReadsStandardJson()
        {
            var reader = new SollaLia.Foundation.JsonReader();
            var answer = (System.Collections.IDictionary)reader.Deserialize("{\n\t\"Status\": 0,\r\n \"Title\": \"\\u5f20\\r\\b\\f\", \"BindingInfo\": [], \"Data\": {}\n}");
            Assert.Equal(0L, answer["Status"]);
            Assert.Equal("\u5f20\r\b\f", answer["Title"]);
            Assert.Empty((System.Collections.IList)answer["BindingInfo"]);
            Assert.Empty((System.Collections.IDictionary)answer["Data"]);
            // nulx and trux start like null and true but break off, and either one makes the whole
            // read null.
            Assert.Null(reader.Deserialize("[nulx,1]"));
            Assert.Null(reader.Deserialize("[trux,1]"));
        }

        // The plugins that register themselves ([RuntimeInitializeOnLoadMethod]), through SatelliteBillingAPI.
        [Fact]
        public void BillingPluginsAnswerFromTheStoreAndThePaymentServer()
        {
            GameHost.Fresh();
            server.Start();
            SollaLiaMember.MemberUrl = server.Url;
            Player.Initialize();
            var got = new System.Collections.Generic.List<string>();
            SatelliteBillingAPI.BillingResultDel keep = (status, message) => got.Add(status + " " + message);
            string Next(Action call) { got.Clear(); call(); Assert.True(Player.RunUntil(() => got.Count > 0, 5)); return got[0]; }

            // Each store is initialised before its purchases; Init answers status 0 with an empty
            // message.
            Assert.Equal("0 ", Next(() => SatelliteBillingAPI.Init(BillingSociety.Apple, keep)));
            Assert.Equal("13 Purchase Failed", Next(() => SatelliteBillingAPI.Purchase(BillingSociety.Apple, keep, "diamond_60")));  // declined
            Assert.Equal("0 ", Next(() => SatelliteBillingAPI.Init(BillingSociety.Yoe, keep)));
            Assert.Equal("1 order not paid", Next(() => SatelliteBillingAPI.Purchase(BillingSociety.Yoe, keep, "card-1", "pwd-1")));
            lock (server) server.PaidOrders.Add("card-1");   // the card is paid: delivered once
            Assert.Equal("0 ", Next(() => SatelliteBillingAPI.Purchase(BillingSociety.Yoe, keep, "card-1", "pwd-1")));
            Assert.Equal("-1 order already delivered", Next(() => SatelliteBillingAPI.Purchase(BillingSociety.Yoe, keep, "card-1", "pwd-1")));
            Assert.Equal("0 ", Next(() => SatelliteBillingAPI.Init(BillingSociety.Gash, keep)));
            Assert.Equal("0 Load WebSite Success", Next(() => SatelliteBillingAPI.Purchase(BillingSociety.Gash, keep)));
            lock (server) Assert.Contains(server.Requests, r => r.Key.EndsWith("game/Payment/gash.php"));
        }
    }
}
