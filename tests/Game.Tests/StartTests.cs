/*
 * These tests drive the game's boot from a blank data folder to running Lua, and a local
 * ResourceServer stands in for the update server. Each test resets state with GameHost.Fresh, sets
 * PlayerPrefs and sometimes the server, boots, then advances frames with Player.RunUntil until a
 * dialog or LuaScriptMgr appears. The cases cover a first start with no server, a hot update, the
 * server's version choosing between Lua, download and failure, re-unpacking older data, the store
 * link, the mobile-data prompt and reloading the login after time away.
 */
using System.IO;
using SimpleFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>GlobalGenerator's boot, unpacking and hot update through to Lua.</summary>
    public class StartTests
    {
        /// <summary>
        /// Gives null both when nothing has that path and when the object lacks a Text component.
        /// </summary>
        static Text FindText(string path) => GameObject.Find(path)?.GetComponent<Text>();

        [Fact]
        public void FirstStartFailsWithoutServerThenSecondStartUpdatesAndRunsLua()
        {
            // The returned data folder is kept because the second start reuses it and the server
            // site lives under it.
            string data = GameHost.Fresh();
            GameHost.Boot();
            // RunUntil returns false if the condition is still unmet at its limit of 20, which
            // fails the Assert.True.
            Assert.True(Player.RunUntil(() => FindText("txtContent") != null && GameObject.Find("txtContent").activeInHierarchy, 20));
            Assert.Equal(GlobalGenerator.loginTextInfo["90424"], FindText("txtContent").text);
            // Unpacking is recorded as done even though the update after it failed.
            Assert.Equal(1, PlayerPrefs.GetInt("ExtractOver"));
            Assert.Contains("/IOS/", PlayerPrefs.GetString("ResourceURL"));   // not Android's folder: GameManager.ResourceURL's choice
            Assert.True(File.Exists(Path.Combine(Util.DataPath, "lua/Entry/ClientMain.lua")));
            GameObject.Find("btnOne").GetComponent<Button>().onClick.Invoke();
            Assert.True(Player.QuitRequested);

            // The server: one changed file and one new one.
            string site = Path.Combine(data, "site");
            // The site starts as a copy of the shipped files, so only the two written files differ
            // from what the first start unpacked.
            GameHost.CopyFolder(GameHost.StreamingAssets, site);
            GameHost.WriteLua(site, "Entry/ClientMain", "function Probe() return 'updated' end print('ClientMain from the server')");
            GameHost.WriteLua(site, "Logic/Extra", "-- new file");
            // Must follow the writes so that files.txt lists the new and changed Lua files.
            GameHost.WriteFileList(site);
            using var server = new ResourceServer(site);

            GameHost.Fresh();
            // After the reset, persistentDataPath points back to the first run's folder, so the
            // second boot finds the data it already unpacked.
            Application.persistentDataPath = data;
            PlayerPrefs.SetString("ResourceURL", server.Url);
            GameHost.Boot();
            // Probe is defined only in the server's ClientMain, so finding it proves the updated
            // file was loaded.
            Assert.True(Player.RunUntil(() => LuaScriptMgr.Instance != null && LuaScriptMgr.Instance.GetLuaFunction("Probe") != null, 20));
            Assert.Equal("updated", LuaScriptMgr.Instance.CallLuaFunction("Probe")[0]);
            Assert.True(File.Exists(Path.Combine(Util.DataPath, "lua/Logic/Extra.lua")));
            // Identical lists show that the local files.txt was replaced with the server's.
            Assert.Equal(File.ReadAllText(Path.Combine(site, "files.txt")), File.ReadAllText(Path.Combine(Util.DataPath, "files.txt")));
        }
    
        /// <summary>A data folder as the first start leaves it, and a server holding the same files.</summary>
        static ResourceServer Unpacked(string serverVersion)
        {
            // Both the data folder and the site get the same shipped files, so only version.txt
            // can differ, and ExtractOver=1 skips unpacking. The caller disposes the returned
            // server.
            string data = GameHost.Fresh();
            GameHost.CopyFolder(GameHost.StreamingAssets, Util.DataPath);
            string site = Path.Combine(data, "site");
            GameHost.CopyFolder(GameHost.StreamingAssets, site);
            File.WriteAllText(Path.Combine(site, "version.txt"), serverVersion);
            var server = new ResourceServer(site);
            PlayerPrefs.SetInt("ExtractOver", 1);
            PlayerPrefs.SetString("ResourceURL", server.Url);
            return server;
        }

        [Theory]
        [InlineData("1.0.0|1|1|1", null)]         // same files: straight to Lua
        [InlineData("1.1.0|1|1|1", "90150")]      // another second segment: download the new game
        [InlineData("1.0.0|1|0|1", "90424")]      // server state 0: maintenance, update fails
        public void ServerVersionDecidesBetweenLuaDownloadAndFailure(string serverVersion, string dialogText)
        {
            using var server = Unpacked(serverVersion);
            GameHost.Boot();
            // There is no assert here because either outcome ends the wait. The branches below
            // check which one happened.
            Player.RunUntil(() => LuaScriptMgr.Instance != null || GameObject.Find("txtContent") != null, 20);
            if (dialogText == null)
            {
                Assert.NotNull(LuaScriptMgr.Instance);
                Assert.Null(GameObject.Find("txtContent"));
                return;
            }
            Assert.Null(LuaScriptMgr.Instance);
            Assert.Equal(GlobalGenerator.loginTextInfo[dialogText], FindText("txtContent").text);
        }

        [Fact]
        public void DataOfAnOlderAppIsUnpackedAgainThenLuaRuns()
        {
            GameHost.Fresh();
            GameHost.CopyFolder(GameHost.StreamingAssets, Util.DataPath);
            // The data claims version 0.9.0, so it is unpacked again even though ExtractOver is
            // set.
            File.WriteAllText(Path.Combine(Util.DataPath, "version.txt"), "0.9.0|1|1|0");
            using var server = new ResourceServer(GameHost.StreamingAssets);   // outside the data folder, which unpacking clears
            PlayerPrefs.SetInt("ExtractOver", 1);
            PlayerPrefs.SetString("ResourceURL", server.Url);
            GameHost.Boot();
            Assert.True(Player.RunUntil(() => LuaScriptMgr.Instance != null, 20));   // not the download dialog
        }

        [Fact]
        public void DownloadDialogYesGoesToTheStore()
        {
            using var server = Unpacked("2.1.0|1|1|1");
            GameHost.Boot();
            Assert.True(Player.RunUntil(() => GameObject.Find("btnYes") != null, 20));
            GameObject.Find("btnYes").GetComponent<Button>().onClick.Invoke();
            // Yes must not quit the app. The store page is opened instead and recorded in
            // OpenedUrls.
            Assert.False(Player.QuitRequested);
            Assert.Contains(Application.OpenedUrls, url => url.Contains("play.google.com"));
        }

        [Fact]
        public void LargeUpdateOnMobileDataAsksFirstAndYesDownloads()
        {
            using var server = Unpacked("1.0.0|1|1|1");
            // This is the same site Unpacked created under the data folder, so the server serves
            // the new file.
            string site = Path.Combine(Application.persistentDataPath, "site");
            // 6 << 20 is 6,291,456 bytes, which puts the update above the prompt's threshold.
            GameHost.WriteLua(site, "Logic/Big", "--" + new string('x', 6 << 20));   // over the 5 MB asked about
            GameHost.WriteFileList(site);
            // The reachability is restored in finally so later tests still see the original
            // network state.
            NetworkReachability was = Application.internetReachability;
            Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            try
            {
                GameHost.Boot();
                Assert.True(Player.RunUntil(() => GameObject.Find("btnYes") != null, 20));
                // Nothing is downloaded before the player answers.
                Assert.False(File.Exists(Path.Combine(Util.DataPath, "lua/Logic/Big.lua")));
                GameObject.Find("btnYes").GetComponent<Button>().onClick.Invoke();
                Assert.True(Player.RunUntil(() => LuaScriptMgr.Instance != null, 20));
                Assert.True(File.Exists(Path.Combine(Util.DataPath, "lua/Logic/Big.lua")));
            }
            finally { Application.internetReachability = was; }
        }

        [Fact]
        public void BackAfterFiveMinutesAwayReloadsTheLogin()
        {
            GameHost.Fresh();
            // Replaces UILoginCtrl.LoadLogin with a counter so that reloads can be counted from
            // C#.
            GameHost.StartGame(("Entry/ClientMain", "loads = 0 function UILoginCtrl.LoadLogin() loads = loads + 1 end function Loads() return loads end"));
            Player.ApplicationFocus(false);
            Player.Suspend(100);
            Player.ApplicationFocus(true);
            // A 100-unit absence leaves the login alone. Lua numbers return as double, hence 0.0.
            Assert.Equal(0.0, LuaScriptMgr.Instance.CallLuaFunction("Loads")[0]);
            Player.ApplicationFocus(false);
            // 301 is just past five minutes counted in seconds, so regaining focus reloads the
            // login once.
            Player.Suspend(301);
            Player.ApplicationFocus(true);
            Assert.Equal(1.0, LuaScriptMgr.Instance.CallLuaFunction("Loads")[0]);
        }
    }
}
