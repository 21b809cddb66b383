/*
 * Boots a fresh game whose ClientMain script is Prelude plus a test's own Go function, then
 * exercises the Resource, Scene and Music managers from Lua and from C#. Start writes bundle files
 * as text, creates the common folders, marks extraction as done and calls Run. Run initialises the
 * pools and calls Go once they exist. Go's callbacks append to a Lua log, and Logged reads it back
 * to check the order of events. The update tests serve a copied StreamingAssets folder from a
 * local ResourceServer and run CheckGameResource and CheckGameVersion against it.
 */
using System.IO;
using SimpleFramework;
using SimpleFramework.Manager;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Music and sound, voice messages, scenes and the in-game update check.</summary>
    public class SceneAudioTests
    {
        // Every script starts the pools (ResourceManager.Init) and goes on in Go(scene, music) once
        // Lua hears onPoolManagerCreated; Log collects what reached Lua.
        const string Prelude = @"
log = {}
function Log(s) table.insert(log, tostring(s)) end
function Logged() return table.concat(log, ',') end
function Run(res, scene, music)
  Scene, Music = scene, music
  res.onPoolManagerCreated = function() Go(scene, music) end
  res:Init()
end
function Get(name) return Music:CreateAudio(name) end
function Stop() Music:StopTalk() end
";

        static T Mgr<T>(string name) where T : class => AppFacade.Instance.GetManager<T>(name);

        // A fresh game with the given bundles (path under the data folder -> text form) and script,
        // started as GlobalGenerator does, then Run called with the managers.
        static void Start(string lua, params (string path, string text)[] bundles)
        {
            GameHost.Fresh();
            // Every test gets the four common folders, even a test that writes no bundle into
            // them.
            foreach (string d in new[] { "ui/common", "models/common", "skill/common", "audio/common" }) Directory.CreateDirectory(Util.DataPath + d);
            foreach (var (path, text) in bundles) GameHost.WriteData(path, text);
            PlayerPrefs.SetInt("ExtractOver", 1);     // as the loader's unpacking leaves it
            GameHost.StartGame(("Entry/ClientMain", Prelude + lua));
            // The channel object that GlobalGenerator's boot creates (SceneManager.LoadScene finds it).
            Object.DontDestroyOnLoad(new GameObject("GameChannel").AddComponent<NoChannel>().gameObject);
            // Run receives the three managers as Lua objects; Go runs only when
            // onPoolManagerCreated fires during the RunFor that follows.
            Lua("Run", Mgr<ResourceManager>(ManagerName.Resource), Mgr<SceneManager>(ManagerName.Scene), Mgr<MusicManager>(ManagerName.Music));
            // 0.6 gives Init time to create the pools and gives Go time to run before the test
            // asserts.
            Player.RunFor(0.6f);
        }

        static object Lua(string func, params object[] args) => GameHost.Call(func, args);

        static string Logged() => (string)Lua("Logged");

        [Fact]
        public void MusicPlaysPreloadedAndLoadedSoundsAndRecyclesThem()
        {
            // Go plays bgm1, then bgm2 on the same channel 3, which leaves bgm1 inactive (logged
            // as false), then bgm1 again. The looping click is destroyed after 0.5, and
            // CloseGameSound mutes the listener.
            Start(@"
function Go(scene, music)
  music:PlayAudio('bgm1', 3)
  music:PlayAudio('bgm2', 3)
  Log(tostring(Get('bgm1').gameObject.activeSelf))
  music:PlayAudio('bgm1', 3)
  music:PlayAudio('click')
  local click = music:CreateAudio('click')
  click.OnAudioDestroy = function() Log('click over'); music:DestroyAudio(click.gameObject) end
  click:SetLoop(true)
  click:Destroy(0.5)
  music:CloseGameSound()
end",
                ("audio/common/click.ab", "click : AudioSource"), ("audio/bgm1.ab", "bgm1 : AudioSource"), ("audio/bgm2.ab", "bgm2 : AudioSource"));
            // Fetched through Lua's Get, which calls Music:CreateAudio with the name.
            var click = (Audio)Lua("Get", "click");
            var bgm1 = (Audio)Lua("Get", "bgm1");
            var bgm2 = (Audio)Lua("Get", "bgm2");
            Assert.True(click.GetComponent<AudioSource>().isPlaying && click.GetComponent<AudioSource>().loop);
            Assert.True(bgm1.GetComponent<AudioSource>().isPlaying);
            // Playing bgm1 on channel 3 again made bgm2 inactive in turn.
            Assert.False(bgm2.gameObject.activeSelf);
            // CloseGameSound works by disabling the AudioListener on the Canvas object.
            Assert.False(GameObject.Find("Canvas").GetComponent<AudioListener>().enabled);
            // Runs past the 0.5 Destroy delay, so OnAudioDestroy has fired and logged.
            Player.RunFor(0.6f);
            Assert.Equal("false,click over", Logged());
            Assert.False(click.gameObject.activeSelf);
            // A destroyed sound is only deactivated and stays under the same parent as the other
            // sounds, so its object is kept for reuse.
            Assert.Same(click.transform.parent, bgm1.transform.parent);
            var music = Mgr<MusicManager>(ManagerName.Music);
            music.PlayBgMusic = false;
            // With PlayBgMusic false, PlayAudio on channel 3 leaves the track stopped.
            music.PlayAudio("bgm1", 3);   // a scene's track while the music is off
            Assert.False(bgm1.GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void VoiceMessageIsRecordedUploadedDownloadedAndPlayedAfterPause()
        {
            // Each callback starts the next step: a finished upload asks for two downloads (an
            // empty id and the real one), and a finished download plays the file it wrote.
            Start(@"
function Go(scene, music)
  music.luaOnUploadReccordFileComplete = function(code, path, id) Log('up ' .. code); music:DownloadFile(''); music:DownloadFile(id) end
  music.luaOnDownloadRecordFileComplete = function(code, path, id) Log('down ' .. code); music:PlayReocrdFile(path) end
  music.luaOnPlayRecordFilComplete = function(code, path) Log('played ' .. code .. ' ' .. path:match('[^/]*$')) end
  music:StartTalk('player1')
end");
            // StopTalk is called while paused: nothing reaches Lua during the pause, and the
            // results arrive only after the resume.
            Player.ApplicationPause(true);
            Lua("Stop");
            Player.RunFor(0.2f);
            Assert.Equal("", Logged());
            Player.ApplicationPause(false);
            Player.RunFor(0.2f);
            Assert.Equal("up 11,down 13,played 21 download2.dat", Logged());   // the refused empty id holds up no download
            // The recording and the download are kept as numbered files in the data folder.
            Assert.True(File.Exists(Util.DataPath + "recording1.dat") && File.Exists(Util.DataPath + "download2.dat"));
        }

        [Fact]
        public void VoiceUploadFailureReachesLua()
        {
            Start(@"
function Go(scene, music)
  music.luaOnVoiceDefeated = function(ret) Log('defeated ' .. ret) end
  music:StartTalk('player1')
end");
            // Deleting the recording before StopTalk makes the upload fail with the path-access
            // error, which Lua receives as the enum's int value.
            File.Delete(Util.DataPath + "recording1.dat");
            Lua("Stop");
            Assert.Equal("defeated " + (int)gcloud_voice.GCloudVoiceErr.GCLOUD_VOICE_PATH_ACCESS_ERR, Logged());
        }

        /// <summary>
        /// Registers the main and 1001 maps with types 0 and 1 and logs every load callback
        /// together with GetIsLoading. When the load finishes, it sets up the side, mask and fog
        /// that the scene test checks.
        /// </summary>
        const string BattleScene = @"
function Go(scene, music)
  music:PlayAudio('bgm1', 3)
  scene:AddMap('main', 'main', 0)
  scene:AddMap('1001', 'battle1', 1)
  scene.funOnBackClick = function() Log('back') end
  Log('type ' .. scene:GetCurrentSceneType())
  scene.funOnSceneLoadStart = function(old, new) Log('start ' .. old .. '>' .. new .. ' ' .. tostring(scene:GetIsLoading())) end
  scene.funOnSceneLoading = function() Log('loading') end
  scene.funOnSceneLoaded = function()
    Log('loaded ' .. scene:GetCurrentSceneType() .. ' ' .. tostring(scene:GetIsLoading()))
    scene:SetPlayerSide(1)
    scene:InitBattleConfig(100, 20)
    scene:SetMaskActive(true)
    scene:SetMaskPosition(60)
    scene:PlayFogAnimation('Open', -1)
  end
  scene:LoadScene('1001', 'Loading...', 'Tip')
end";

        [Fact]
        public void SceneSwitchRaisesCallbacksInOrderAndSetsUpTheBattle()
        {
            // click is under audio/common and bgm1 is not, so only click comes back after the
            // switch.
            Start(BattleScene, ("audio/bgm1.ab", "bgm1 : AudioSource"), ("audio/common/click.ab", "click : AudioSource"));
            var bgm = (Audio)Lua("Get", "bgm1");
            // "Tip", the third LoadScene argument, shows on the loading transition straight away.
            Assert.Equal("Tip", GameObject.Find("SMLoadingTransition/txtWarn").GetComponent<UnityEngine.UI.Text>().text);
            Player.RunFor(2.5f);
            // The old name is empty because nothing was loaded through LoadScene before;
            // GetIsLoading is true at the start and false by the time the loaded callback runs.
            Assert.Equal("type 0,start >1001 true,loading,loaded 1 false", Logged());
            // Unity's overloaded == treats a destroyed object as null, whereas Assert.Null would
            // still see the live reference.
            Assert.True(bgm == null);       // the pools were unloaded with the switch, the common sounds loaded again
            Assert.NotNull(Lua("Get", "click"));
            // The transition object is removed once the load ends.
            Assert.Null(GameObject.Find("SMLoadingTransition"));
            GameObject mask = GameObject.Find("@SceneMask");
            Transform left = mask.transform.Find("LeftMask");
            // SetPlayerSide(1) shows the left mask and hides the right one.
            Assert.True(left.gameObject.activeSelf && !mask.transform.Find("RightMask").gameObject.activeSelf);
            // SetMaskPosition(60) puts the left mask at z = 60.
            Assert.Equal(new Vector3(0, 0, 60), left.localPosition);
            // InitBattleConfig(100, 20) gave the right mask a z scale of 20.
            Assert.Equal(new Vector3(1, 1, 20), mask.transform.Find("RightMask").localScale);
            Animation fog = mask.transform.Find("RightFog").GetComponent<Animation>();
            Assert.True(fog.gameObject.activeSelf);
            // PlayFogAnimation('Open', -1) played the RightOpen clip at speed -1, that is,
            // backwards.
            Assert.Equal(-1f, fog["RightOpen"].speed);
            // Called through Lua with the SceneManager as self, like the other calls the tests
            // make on Lua-side functions.
            Lua("Scene.DestroyFog", Mgr<SceneManager>(ManagerName.Scene));
            Assert.False(fog.gameObject.activeSelf);
            // funOnBackClick receives the Escape press on the next frame.
            Input.SetKeyDown(KeyCode.Escape);
            Player.RunFor(0.02f);
            Assert.EndsWith(",back", Logged());
        }

        // The resource server's folder for the address given to CheckGameResource (this player is
        // not Android: the IOS folder) with the shipped files, one changed and one new.
        static ResourceServer UpdateServer(string data, string version, out string host)
        {
            // The site mirrors the path the game requests, GameResource/IOS/ClientStreamingAssets,
            // under the served root.
            string site = Path.Combine(data, "site"), dir = Path.Combine(site, "GameResource/IOS/ClientStreamingAssets");
            GameHost.CopyFolder(GameHost.StreamingAssets, dir);
            // A changed Network module whose loading logs "new network", which shows that the
            // update reloaded it.
            GameHost.WriteLua(dir, "Logic/Network", "Network = {} function Network.Unload() end Log('new network')");
            // A file that was not shipped, so the check has to download it.
            GameHost.WriteLua(dir, "Logic/Extra", "-- new file");
            // Regenerated so that the file list describes the changed and the new files.
            GameHost.WriteFileList(dir);
            // The server's version string, e.g. "1.0.0|1|1|1".
            File.WriteAllText(Path.Combine(dir, "version.txt"), version);
            var server = new ResourceServer(site);
            host = server.Url.Substring(7).TrimEnd('/');
            return server;
        }

        /// <summary>
        /// Check logs each progress value and the restart flag; Go does nothing, so no scene load
        /// interferes.
        /// </summary>
        const string UpdateCheck = @"
function Check(host)
  Scene.funOnCheckingAsset = function(text, progress) Log('progress ' .. progress) end
  Scene.funOnCheckAssetOver = function(restart) Log('over ' .. tostring(restart)) end
  Scene:CheckGameResource(host)
end
function Go() end";

        [Fact]
        public void InGameUpdateCheckDownloadsReportsProgressAndEnds()
        {
            Start(UpdateCheck);
            // The version matches the game's 1.0.0, so the check moves on to the changed files.
            using var server = UpdateServer(Application.persistentDataPath, "1.0.0|1|1|1", out string host);
            Lua("Check", host);
            Assert.True(Player.RunUntil(() => Logged().Contains("over"), 10));
            // One or more progress entries, then "over true", then the log line of the reloaded
            // Network module.
            Assert.Matches(@"^(progress [0-9.]+,)+over true,new network$", Logged());
            Assert.True(File.Exists(Util.DataPath + "lua/Logic/Extra.lua"));
            // A second update of the same file in the same session waits for it and counts its own bytes.
            string dir = Path.Combine(Application.persistentDataPath, "site/GameResource/IOS/ClientStreamingAssets");
            GameHost.WriteLua(dir, "Logic/Extra", "-- the file changed again");
            GameHost.WriteFileList(dir);
            Lua("Check", host);
            // Splitting on "over" gives three parts once two "over" entries exist.
            Assert.True(Player.RunUntil(() => Logged().Split("over").Length == 3, 10));
            // The second check reports a single progress of 1.0 before its "over".
            Assert.EndsWith("network,progress 1.0,over true,new network", Logged());
        }

        [Theory]
        [InlineData("1.0.0|1|1|1", "1.0.0", "true")]
        public void VersionCheckComparesTheServerVersionWithTheGames(string serverVersion, string version, string same)
        {
            Start(UpdateCheck + @"
function Version() Log(Helper.GetVersion()); Helper.CheckGameVersion(function(ok) Log('same ' .. tostring(ok)) end) end");
            using var server = UpdateServer(Application.persistentDataPath, serverVersion, out string host);
            // Points ResourceURL at the same host, so CheckGameVersion reads version.txt from this
            // server.
            Mgr<GameManager>(ManagerName.Game).ResourceURL = host;
            Lua("Version");
            Assert.True(Player.RunUntil(() => Logged().Contains("same"), 10));
            // GetVersion gives "1.0.0", and the server's first field matches it, so the callback
            // gets true.
            Assert.Equal(version + ",same " + same, Logged());
        }

        /// <summary>
        /// 1.1.0 differs in the first field and leads to WarnDownload; 1.0.0 with 0 in its third
        /// field leads to UpdateFail.
        /// </summary>
        [Theory]
        [InlineData("1.1.0|1|1|1", UpdateWarnType.WarnDownload)]
        [InlineData("1.0.0|1|0|1", UpdateWarnType.UpdateFail)]
        public void InGameUpdateCheckStopsAtANewAppOrAClosedServer(string serverVersion, UpdateWarnType warn)
        {
            Start(UpdateCheck);
            using var server = UpdateServer(Application.persistentDataPath, serverVersion, out string host);
            Lua("Check", host);
            // The check stops at the warning dialog rather than reporting to Lua.
            Assert.True(Player.RunUntil(() => Object.FindObjectsOfType(typeof(UIUpdateWarn)).Length > 0, 10));
            Assert.Equal(warn, ((UIUpdateWarn)Object.FindObjectsOfType(typeof(UIUpdateWarn))[0]).currentWarnType);
            // Neither a progress entry nor an "over" reached Lua.
            Assert.Equal("", Logged());
        }

        // The dialog is reused: a new-app prompt, then an update prompt (over 1 MB) whose Yes updates once.
        [Fact]
        public void AReusedUpdateDialogShowsTheNextPromptAndReportsAClickOnce()
        {
            Start(UpdateCheck);
            using var server = UpdateServer(Application.persistentDataPath, "1.1.0|1|1|1", out string host);
            string dir = Path.Combine(Application.persistentDataPath, "site/GameResource/IOS/ClientStreamingAssets");
            // 2 << 20 gives 2,097,152 characters, which puts the update over the 1 MB prompt.
            GameHost.WriteLua(dir, "Logic/Big", "--" + new string('x', 2 << 20));
            GameHost.WriteFileList(dir);
            // The first round's version gives the new-app prompt and the second round's the update
            // prompt; each round checks the Yes text under its own key before clicking.
            foreach (var (version, yes) in new[] { ("1.1.0|1|1|1", "90152"), ("1.0.0|1|1|1", "90421") })
            {
                File.WriteAllText(Path.Combine(dir, "version.txt"), version);
                Lua("Check", host);
                Assert.True(Player.RunUntil(() => GameObject.Find("btnYes") != null, 10));
                Assert.Equal(GlobalGenerator.loginTextInfo[yes], GameObject.Find("txtYes").GetComponent<UnityEngine.UI.Text>().text);
                // Invoking onClick clicks Yes without any input simulation.
                GameObject.Find("btnYes").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            }
            Assert.True(Player.RunUntil(() => Logged().Contains("over"), 10));
            // Waits a further 1 after "over", so a second report from the reused dialog would land
            // at the end of the log.
            Player.RunFor(1f);
            Assert.EndsWith("progress 1.0,over true,new network", Logged());
        }

        // No level chosen (0): one is picked from the measured frame rate, and 0 stays stored so
        // the next start picks again.
        [Theory]
        [InlineData(0, 0, 3, 60)]
        [InlineData(0, 34, 1, 30)]
        [InlineData(0, 35, 2, 30)]
        [InlineData(0, 55, 3, 30)]
        [InlineData(1, 58, 1, 30)]
        public void GameQualityIsPickedFromTheFrameRate(int qualitySet, int aveFps, int quality, int frameRate)
        {
            // Worked rows: with nothing set, 34 fps gives quality 1, 35 gives 2 and 55 gives 3,
            // while 0 fps gives 3 at 60 frames; a set level of 1 stays 1 even at 58 fps.
            Start("function Go() end function Quality(q, fps) Scene:InitGameQuality(q, fps) return Scene:GetGameQuality() end");
            // Lua numbers come back as double, hence the cast to double before the cast to int.
            Assert.Equal(quality, (int)(double)Lua("Quality", qualitySet, aveFps));
            Assert.Equal(frameRate, Application.targetFrameRate);
            // Quality 3 maps to QualitySettings level 1, and any other quality to level 0.
            Assert.Equal(quality == 3 ? 1 : 0, QualitySettings.qualityLevel);
            Assert.Equal(qualitySet, PlayerPrefs.GetInt("QualitySet"));
        }

        [Fact]
        public void RestartGameUnloadsPoolsAndShowsTheRestartScreen()
        {
            // The battle script without its LoadScene call, so the game stays on its first scene.
            Start(BattleScene.Replace("scene:LoadScene('1001', 'Loading...', 'Tip')", ""), ("audio/bgm1.ab", "bgm1 : AudioSource"));
            var bgm = (Audio)Lua("Get", "bgm1");
            Lua("Scene.RestartGame", Mgr<SceneManager>(ManagerName.Scene));
            // The restart transition shows the text stored under key 90157 straight away.
            Assert.Equal(GlobalGenerator.loginTextInfo["90157"], ((SMTransition)Object.FindObjectsOfType(typeof(SMTransition))[0]).gameWarn);
            Player.RunFor(1f);
            Assert.True(bgm == null);
            Assert.Empty(Object.FindObjectsOfType(typeof(SMTransition)));
            // A restart fires no load callbacks, so only the type entry logged by Go remains.
            Assert.Equal("type 0", Logged());
            Assert.False(Mgr<SceneManager>(ManagerName.Scene).GetIsLoading());
        }
    }
}
