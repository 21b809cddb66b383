using System.IO;
using SimpleFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 3: GlobalGenerator's boot, unpacking and hot update through to Lua.</summary>
    public class StartTests
    {
        static Text FindText(string path) => GameObject.Find(path)?.GetComponent<Text>();

        [Fact]
        public void FirstStartFailsWithoutServerThenSecondStartUpdatesAndRunsLua()
        {
            string data = GameHost.Fresh();
            GameHost.Boot();
            Assert.True(Player.RunUntil(() => FindText("txtContent") != null && GameObject.Find("txtContent").activeInHierarchy, 20));
            Assert.Equal(GlobalGenerator.loginTextInfo["90424"], FindText("txtContent").text);
            Assert.Equal(1, PlayerPrefs.GetInt("ExtractOver"));
            Assert.True(File.Exists(Path.Combine(Util.DataPath, "lua/Entry/ClientMain.lua")));
            GameObject.Find("btnOne").GetComponent<Button>().onClick.Invoke();
            Assert.True(Player.QuitRequested);

            // The server: one changed file and one new one.
            string site = Path.Combine(data, "site");
            GameHost.CopyFolder(GameHost.StreamingAssets, site);
            GameHost.WriteLua(site, "Entry/ClientMain", "function Probe() return 'updated' end print('ClientMain from the server')");
            GameHost.WriteLua(site, "Logic/Extra", "-- new file");
            GameHost.WriteFileList(site);
            using var server = new ResourceServer(site);

            GameHost.Fresh();
            Application.persistentDataPath = data;
            PlayerPrefs.SetString("ResourceURL", server.Url);
            GameHost.Boot();
            Assert.True(Player.RunUntil(() => LuaScriptMgr.Instance != null && LuaScriptMgr.Instance.GetLuaFunction("Probe") != null, 20));
            Assert.Equal("updated", LuaScriptMgr.Instance.CallLuaFunction("Probe")[0]);
            Assert.True(File.Exists(Path.Combine(Util.DataPath, "lua/Logic/Extra.lua")));
            Assert.Equal(File.ReadAllText(Path.Combine(site, "files.txt")), File.ReadAllText(Path.Combine(Util.DataPath, "files.txt")));
        }
    }
}
