/*
 * Checks both directions of the Lua bridge. A Lua script runs as Entry/ClientMain and reads and
 * writes C# manager fields, calls Helper methods with each argument kind, and adds components. C#
 * then calls Lua functions by name or through LuaFunction objects, and the frame functions run on
 * every step. Each test calls GameHost.Fresh before StartGame, so every test gets a new Lua state
 * and new managers. The scripts store their results in Lua globals such as Got, and the assertions
 * read them back with DoString. Player.RunFor advances frames so that callbacks and the frame
 * functions get to run.
 */
using System.Collections.Generic;
using LuaInterface;
using SimpleFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Lua drives the C# side through the wraps, and C# calls back into Lua.</summary>
    public class LuaTests
    {
        // Entry/ClientMain of the job: a manager field, each argument kind, a LuaFunction field
        // called back by C#, the errors caught by pcall and `==` on wrapped objects.
        public const string ClientMain = @"
local UIManager = SimpleFramework.Manager.UIManager
local ui = UIManager.FindObjectsOfType(UIManager.GetClassType())[1]
Got = {}
Got.before = ui.preloadAmount
ui.preloadAmount = 7
Got.after = ui.preloadAmount
Got.name = ui.name
local root = Helper.GetSceneRoot()
Got.parts = Helper.SplitString('a|b|c', '|')
Got.dist = Helper.GetDistance({x = 0, y = 0, z = 0}, {x = 3, y = 4, z = 0})
Helper.SetPlayerPrefs('lua4', 42)
Got.pref = Helper.GetPlayerPrefs('lua4')
local gesture = Gesture.New()
gesture.swipe = 2
Got.swipe = gesture.swipe
local button = Helper.AddButton(root)
Helper.SetEnabled(button, false)
Got.enabled = button.enabled
Got.open = ui:IsPanelOpen('UINone')
Got.type = UIManager.GetClassType()
local rotator = root:AddComponent(RaceRotate.GetClassType())
rotator.OnRotateOver = function() Got.rotated = root.transform.localEulerAngles.y print('OnRotateOver:', Got.rotated) end
rotator:StartRotate(90)
Got.countError = select(2, pcall(Helper.SplitString, 'a'))
Got.newError = select(2, pcall(UIManager.New))
Got.same = ui == UIManager.FindObjectsOfType(UIManager.GetClassType())[1]
Got.differ = ui == root
print('ClientMain:', Got.before, Got.after, Got.parts[2], Got.dist, Got.pref, Got.swipe, Got.enabled, Got.open, Got.type, Got.same, Got.differ)
print('errors:', Got.countError, Got.newError)
function OnRotated() return Got.rotated end
";

        /// <summary>
        /// Keeps only the first value the chunk returns; where a chunk returns several values, the
        /// tests call DoString directly and compare the whole array.
        /// </summary>
        static object Lua(string chunk) => LuaScriptMgr.Instance.DoString(chunk)[0];

        [Fact]
        public void ClientMainDrivesTheWrapsAndIsCalledBack()
        {
            // Fresh must come first: StartGame runs ClientMain to the end, so Got is filled before
            // the first assertion reads it.
            GameHost.Fresh();
            GameHost.StartGame(("Entry/ClientMain", ClientMain));
            var ui = AppFacade.Instance.GetManager<SimpleFramework.Manager.UIManager>(ManagerName.UI);
            // Lua numbers come back as double, so the int field reads as 0.0 before the write and
            // 7.0 after it; ui.name is the name of the GameObject that holds the manager.
            Assert.Equal(new object[] { 0.0, 7.0, "GameManager" }, LuaScriptMgr.Instance.DoString("return Got.before, Got.after, Got.name"));
            // The write made from Lua lands on the same instance the facade hands to C#.
            Assert.Equal(7, ui.preloadAmount);
            // 'a|b|c' split on '|' gives three parts, with "b" second. The tables {0,0,0} and
            // {3,4,0} arrive as points, and their distance is sqrt(9 + 16) = 5.
            Assert.Equal(new object[] { 3.0, "b", 5.0, 42.0, 2.0, false, false }, LuaScriptMgr.Instance.DoString("return #Got.parts, Got.parts[2], Got.dist, Got.pref, Got.swipe, Got.enabled, Got.open"));
            // GetClassType hands back the Type object itself, so the comparison is by reference
            // against typeof.
            Assert.Same(typeof(SimpleFramework.Manager.UIManager), Lua("return Got.type"));
            // `==` compares the wrapped C# objects: two lookups of the manager give true, while
            // the manager against the scene root gives false.
            Assert.Equal(new object[] { true, false }, LuaScriptMgr.Instance.DoString("return Got.same, Got.differ"));
            // select(2, pcall(...)) keeps only the error message, so the check is a substring
            // match on the text the binding raised.
            Assert.Contains("no overload takes 1 arguments", (string)Lua("return Got.countError"));
            Assert.Contains("UIManager class does not have a constructor function", (string)Lua("return Got.newError"));

            // Before any frame has run, the rotation has not finished, so Got.rotated is still nil
            // and arrives in C# as null.
            Assert.Null(LuaScriptMgr.Instance.CallLuaFunction("OnRotated")[0]);
            Player.RunFor(1f);
            // After a second of frames, OnRotateOver has fired and stored the root's y angle; the
            // assertion accepts 89 to 96 rather than exactly 90.
            Assert.InRange((double)LuaScriptMgr.Instance.CallLuaFunction("OnRotated")[0], 89.0, 96.0);
        }

        // Wrong arguments or a field read off a class table raise a Lua
        // error that pcall catches; the C# call behind it never runs.
        [Theory]
        [InlineData("Helper.New('k')", "invalid arguments to method: Helper.New")]
        [InlineData("local x = SimpleFramework.Manager.UIManager.preloadAmount", "unknown member name preloadAmount")]
        public void WrongCallsRaiseLuaErrorsThatPcallCatches(string call, string message)
        {
            GameHost.Fresh();
            GameHost.StartGame();
            // The call is wrapped in a function under pcall; the third value 'after' proves that
            // the chunk kept running after the error.
            object[] r = LuaScriptMgr.Instance.DoString("local ok, e = pcall(function() " + call + " end) return ok, e, 'after'");
            Assert.Equal(false, r[0]);
            Assert.Contains(message, (string)r[1]);
            Assert.Equal("after", r[2]);
            // Run without pcall, the same error reaches C# as a LuaScriptException.
            Assert.Throws<LuaScriptException>(() => LuaScriptMgr.Instance.DoString(call));
        }

        // C# calls Lua: Util.CallMethod returns the results (null without the function), a
        // LuaFunction takes 0-4 arguments of each kind, a Lua error comes back as an exception, the
        // frame functions run each frame and the state ends with GameManager.
        [Fact]
        public void CSharpCallsLuaFunctionsEachFrameAndUntilTheEnd()
        {
            GameHost.Fresh();
            GameHost.StartGame(("Entry/ClientMain", @"
Frames = {0, 0, 0}
function Update(dt) Frames[1] = Frames[1] + 1 end
function LateUpdate() Frames[2] = Frames[2] + 1 end
function FixedUpdate(dt) Frames[3] = Frames[3] + 1 end
M = {}
function M.Kinds(...)
    local t = table.pack(...)
    for i = 1, t.n do t[i] = type(t[i]) end
    return t.n, table.concat(t, ' ', 1, t.n)
end
function M.Fail() error('lua side failed') end"));
            // With no arguments, table.pack gives n = 0, and concat over 1..0 is ""; a single null
            // argument arrives as nil and still counts as one.
            Assert.Equal(new object[] { 0.0, "" }, Util.CallMethod("M", "Kinds"));
            Assert.Equal(new object[] { 1.0, "nil" }, Util.CallMethod("M", "Kinds", new object[] { null }));
            // A name with no Lua function behind it yields null rather than an exception.
            Assert.Null(Util.CallMethod("M", "Missing"));
            LuaFunction f = LuaScriptMgr.Instance.GetLuaFunction("M.Kinds");
            Assert.Equal("M.Kinds", f.name);
            var go = new GameObject("probe");
            // The GameObject arrives as userdata, the Vector3 and the string array as tables, and
            // the enum value as a number.
            Assert.Equal("userdata table table number", f.Call(go, new Vector3(1, 2, 3), new[] { "a" }, RuntimePlatform.Android)[1]);
            // The Type and the List arrive as userdata, the LuaFunction goes back as the Lua
            // function it wraps, and the bool arrives as boolean.
            Assert.Equal("userdata userdata function boolean", f.Call(typeof(int), new List<float>(), f, true)[1]);
            Assert.Contains("lua side failed", Assert.Throws<LuaScriptException>(() => Util.CallMethod("M", "Fail")).Message);

            // Resets the counters, so that frames run during start-up are not counted.
            LuaScriptMgr.Instance.DoString("Frames = {0, 0, 0}");
            Player.RunFor(0.5f);
            object[] frames = LuaScriptMgr.Instance.DoString("return Frames[1], Frames[2], Frames[3]");
            Assert.InRange((double)frames[0], 25, 35);
            // Update and LateUpdate both run once per frame, so their counts match; FixedUpdate
            // follows the physics step and gets its own range.
            Assert.Equal(frames[0], frames[1]);
            Assert.InRange((double)frames[2], 20, 30);
            // Destroying GameManager ends the Lua state within the next frames. After that,
            // Instance is null and the LuaFunction taken earlier returns null instead of throwing.
            Object.Destroy(GameObject.Find("GameManager"));
            Player.RunFor(0.1f);
            Assert.Null(LuaScriptMgr.Instance);
            Assert.Null(f.Call());
        }
    }
}
