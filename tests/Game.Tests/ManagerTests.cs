/*
 * Tests the managers as the game's Lua reaches them: asset bundles and their dependencies, the
 * common pools, the UI panel history, models with audio, and skill effects. Start writes a
 * manifest and plain-text bundle files into a fresh data folder. It then runs the Prelude followed
 * by the test's Lua, with the Prelude binding each manager to a Lua global. Lua steps run through
 * Do, which also advances 0.1 s so that callbacks due after the frame have fired. The tests then
 * check the results in two ways: Log returns and clears the recorded events, and C# calls go
 * directly to the same manager instances that Mgr fetches by name.
 */
using System.IO;
using SimpleFramework;
using SimpleFramework.Manager;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Bundles, common pools, UI panels, models and skill effects from Lua.</summary>
    public class ManagerTests
    {
        // Put before each test's ClientMain: the managers as the game's Lua finds them.
        const string Prelude = @"
local function find(c) return c.FindObjectsOfType(c.GetClassType())[1] end
local M = SimpleFramework.Manager
Load, UI, Model, Skill, Scene = find(M.LoadManager), find(M.UIManager), find(M.ModelManager), find(M.SkillManager), find(M.SceneManager)
Res = find(ResourceManager)
log = {}
function Log() local s = table.concat(log, ',') log = {} return s end
function Eval(name) return _G[name] end
";

        /// <summary>
        /// Looks a manager up by its registered name string, for example "LoadManager" or
        /// "UIManager".
        /// </summary>
        static T Mgr<T>(string name) where T : class => AppFacade.Instance.GetManager<T>(name);

        /// <summary>
        /// Calls a global Lua function and returns its result. Log gives the joined event list, and
        /// Eval(name) returns a Lua global so C# can compare it with objects it holds.
        /// </summary>
        static object Lua(string func, params object[] args) => GameHost.Call(func, args);

        static void Do(string lua)
        {
            LuaScriptMgr.Instance.DoString(lua);
            // Advancing after the chunk lets callbacks that are delivered after the frame run
            // before the test looks at the log.
            Player.RunFor(0.1f);
        }

        // A fresh data folder with the manifest bundle (its bundle lines as given) and the bundles,
        // then the game with this Lua as Entry/ClientMain.
        static void Start(string lua, string manifest, params (string path, string text)[] bundles)
        {
            GameHost.Fresh();
            // After the header line, each bundle gets a line indented by two spaces, and its
            // dependencies follow indented by four. For example, "  ui/hero.ab\n    shared.ab\n"
            // makes shared.ab load whenever ui/hero.ab does.
            GameHost.WriteData("StreamingAssets", "AssetBundleManifest : AssetBundleManifest\n" + manifest);
            foreach (var (path, text) in bundles) GameHost.WriteData(path, text);
            GameHost.StartGame(("Entry/ClientMain", Prelude + lua));
            Debug.logger.logEnabled = true;
        }

        [Fact]
        public void BundlesLoadWithDependenciesAndCallBackAfterTheFrame()
        {
            Start(@"
local hero = Load:LoadAsset('UI/Hero', 'Hero')
table.insert(log, hero.name .. ':' .. Load:GetFilesInAB('shared')[1])
Load:LoadAsset('ui/hero', 'Hero', function(go, arg) table.insert(log, 'cb:' .. go.name .. ':' .. arg) end)
table.insert(log, 'after')
table.insert(log, #Load:LoadAllAsset('ui/hero') .. ':' .. Load:GetAssetBundle('shared'):LoadAsset('Mat').name)",
                "  ui/hero.ab\n    shared.ab\n  shared.ab\n",
                ("ui/hero.ab", "Hero : RectTransform\n  txtName : Text\nHeroIcon\n"),
                ("shared.ab", "Mat : Material\n"));
            // The synchronous load returns Hero and has already loaded shared, whose file is
            // listed as 'mat'. The callback form logs only after 'after' and after the
            // LoadAllAsset line, with arg -1 when none is given. The 2 counts the top-level Hero
            // and HeroIcon, not the child txtName, and 'UI/Hero' and 'ui/hero' name the same
            // bundle.
            Assert.Equal("Hero:mat,after,2:Mat,cb:Hero:-1", Lua("Log"));
            var load = Mgr<LoadManager>("LoadManager");
            load.UnLoadAssetBundle("shared");   // by the name GetAssetBundle took
            // Once unloaded under the short name, the ".ab" name finds nothing either, so both
            // names refer to one entry.
            Assert.Null(load.GetFilesInAB("shared.ab"));
            load.UnLoadAllAssetBundle();   // as a scene switch does: the next load reads the file again
            Assert.Null(load.GetFilesInAB("ui/hero.ab"));
            // After everything is unloaded, a load still succeeds by reading the bundle file
            // again.
            Assert.Equal("Hero", load.LoadAsset("ui/hero", "Hero").name);
        }

        [Fact]
        public void CommonPoolsPreloadAfterHalfASecondThenCallLua()
        {
            Start(@"
Res.onPoolManagerCreated = function()
  local a, b, c = UI:CreateUI('UITip'), Model:GetCommonAsset('Tree'), Skill:GetCommonAsset('ModelShadow')
  table.insert(log, a.transform.parent.name .. ',' .. b.transform.parent.name .. ',' .. c.transform.parent.name .. ',' .. a.transform.parent.parent.name)
end
Res:Init()",
                "  ui/common/common.ab\n  models/common/scenery.ab\n  skill/common/common.ab\n",
                ("ui/common/common.ab", "UITip : RectTransform\n"),
                ("models/common/scenery.ab", "Tree\n"),
                ("skill/common/common.ab", "ModelShadow\n"));
            // At 0.3 s the pools are not built yet, so the creation callback has logged nothing.
            Player.RunFor(0.3f);
            Assert.Equal("", Lua("Log"));
            Player.RunFor(0.2f);
            // By 0.5 s the callback has run. The three objects sit under their pools, named
            // poolUI0Pool, Models0Pool and poolSkill0Pool, and the UI pool's parent is
            // GameManager.
            Assert.Equal("poolUI0Pool,Models0Pool,poolSkill0Pool,GameManager", Lua("Log"));
            Assert.Equal(CameraClearFlags.Depth, GameObject.Find("Camera").GetComponent<Camera>().clearFlags);
        }

        /// <summary>
        /// Open passes a session callback that logs the panel and its parent's name. UIBagPanel is
        /// the one registered with different numbers, and in the tests below it is the panel that
        /// stays hidden in place rather than going back to the pool.
        /// </summary>
        const string Panels = @"
UIHeroPanel = { OnPanelClose = function() table.insert(log, 'close:UIHeroPanel') end }
UIBagPanel = { OnPanelClose = function() table.insert(log, 'close:UIBagPanel') end }
function Open(name)
  UI:CreatePanel(name, UI:AddCallBack(function(go) table.insert(log, 'open:' .. go.name .. '@' .. go.transform.parent.name) end))
end
UI:AddPanelInfo('0', 'UICurrencyPanel', 1, 0, 0)
UI:AddPanelInfo('1', 'UIMainScenePanel', 1, 0, 0)
UI:AddPanelInfo('2', 'UIBagPanel', 0, 1, 1)
UI:AddPanelInfo('3', 'UIHeroPanel', 1, 0, 0)";

        /// <summary>
        /// Assets tagged UIPanel open as panels. UIBattlePanel carries no tag, and UICurrencyPanel
        /// holds the back and home buttons that the tests find by name.
        /// </summary>
        static readonly (string, string)[] PanelBundles =
        {
            ("ui/panel/uiheropanel.ab", "UIHeroPanel : RectTransform\n  tag = UIPanel\n"),
            ("ui/panel/uibagpanel.ab", "UIBagPanel : RectTransform\n  tag = UIPanel\n  pnlRoot\n"),
            ("ui/panel/uimainscenepanel.ab", "UIMainScenePanel : RectTransform\n  tag = UIPanel\n"),
            ("ui/panel/uicurrencypanel.ab", "UICurrencyPanel : RectTransform\n  tag = UIPanel\n  btnBack\n  btnHome\n  btnBackBig\n  btnHomeBig\n"),
            ("ui/panel/uibattlepanel.ab", "UIBattlePanel : RectTransform\n"),
        };

        [Fact]
        public void PanelOpensUnderUIRootWithSessionCallbackAndGoesBackToPool()
        {
            Start(Panels, "", PanelBundles);
            var ui = Mgr<UIManager>("UIManager");
            foreach (string name in new[] { "UICurrencyPanel", "UIMainScenePanel", "UIHeroPanel" }) Do("Open('" + name + "')");
            // Each panel opens under the object named @UIPanel, and its callback fires within the
            // frame Do advances.
            Assert.Equal("open:UICurrencyPanel@@UIPanel,open:UIMainScenePanel@@UIPanel,open:UIHeroPanel@@UIPanel", Lua("Log"));
            GameObject hero = ui.GetPanel("UIHeroPanel");
            Assert.True(ui.IsPanelOpen("UIHeroPanel") && hero.activeSelf);
            // Going back closes the top panel and calls OnPanelClose on the Lua table named after
            // the panel.
            Do("UI:ReturnBackUI()");
            Assert.Equal("close:UIHeroPanel", Lua("Log"));
            Assert.False(ui.IsPanelOpen("UIHeroPanel") || hero.activeSelf);
            // One entry remains, UIMainScenePanel; UICurrencyPanel was opened first but is not
            // counted in the history.
            Assert.Equal(1, ui.GetOpenedPanelCount());
            Assert.Equal("poolUI0Pool", hero.transform.parent.name);
            // CreateUI on a tagged asset registers the result as the open panel, so GetPanel
            // returns the same object.
            Do("again = UI:CreateUI('UIHeroPanel')");   // a panel asset opens as the panel it returns
            Assert.Same(Lua("Eval", "again"), ui.GetPanel("UIHeroPanel"));
            Do("UI:ReturnBackUI() UI:ReturnBackUI()");   // the last panel leaves the history too
            Assert.Equal(0, ui.GetOpenedPanelCount());
            Do("Open('UIBagPanel')");
            // The bag panel is kept after closing, so CreateUI shows that same object again
            // instead of making a second one.
            Do("again = UI:CreateUI('UIBagPanel')");   // a cached panel: shown again, no second one
            Assert.Same(Lua("Eval", "again"), ui.GetPanel("UIBagPanel"));
        }

        /// <summary>
        /// Set inside the history test once btnBack exists; History reads its active state.
        /// </summary>
        static GameObject back;

        // Open panels in the history, its length, and whether the back button shows.
        static string History(UIManager ui) =>
            string.Join(",", System.Array.FindAll(new[] { "UIMainScenePanel", "UIBagPanel", "UIHeroPanel" }, ui.IsPanelOpen))
            + "|" + ui.GetOpenedPanelCount() + (back.activeSelf ? "|back" : "");

        [Fact]
        public void OpenHistoryBackHomeCachedPanelsAndBattleUI()
        {
            Start(Panels, "", PanelBundles);
            var ui = Mgr<UIManager>("UIManager");
            var load = Mgr<LoadManager>("LoadManager");
            // Opening UIHeroPanel while it is already on top adds no entry, so the history still
            // counts 3.
            foreach (string name in new[] { "UICurrencyPanel", "UIMainScenePanel", "UIBagPanel", "UIHeroPanel", "UIHeroPanel" }) Do("Open('" + name + "')");
            back = GameObject.Find("btnBack");
            Assert.Equal("UIMainScenePanel,UIBagPanel,UIHeroPanel|3|back", History(ui));
            Lua("Log");
            GameObject bag = ui.GetPanel("UIBagPanel");

            // The hero panel goes back to the pool. The bag panel, as the cached one, is only
            // deactivated and stays under @UIPanel.
            Do("UI:ReturnBackUI() UI:ReturnBackUI()");   // the hero panel despawns, the cached bag panel hides
            Assert.Equal("close:UIHeroPanel,close:UIBagPanel", Lua("Log"));
            Assert.Equal("UIMainScenePanel|1", History(ui));
            Assert.True(!bag.activeSelf && bag.transform.parent.name == "@UIPanel" && ui.GetPanel("UIHeroPanel") == null);

            Do("Open('UIBagPanel')");                  // the cached panel comes back as it was
            Assert.Equal("open:UIBagPanel@@UIPanel", Lua("Log"));
            Assert.True(bag.activeSelf);
            Do("Open('UIHeroPanel')");
            Do("UI:OpenHomePanel()");
            // OpenHomePanel closes every panel above UIMainScenePanel, from the top down, which
            // logs hero before bag.
            Assert.Equal("open:UIHeroPanel@@UIPanel,close:UIHeroPanel,close:UIBagPanel", Lua("Log"));
            Assert.Equal("UIMainScenePanel|1", History(ui));

            // Loading the battle UI empties the history and hides the back button. It also returns
            // the bag panel to the pool and unloads the panel bundles, while the battle bundle
            // stays loaded until the matching false call.
            ui.LoadOrUnloadBattleUI(true, "UIBattlePanel");   // clears the history, frees the panel bundles
            Assert.Equal("|0", History(ui));
            Assert.Equal("poolUI0Pool", bag.transform.parent.name);
            Assert.Null(load.GetFilesInAB("ui/panel/uiheropanel.ab"));
            Assert.NotNull(load.GetFilesInAB("ui/panel/uibattlepanel.ab"));
            ui.LoadOrUnloadBattleUI(false, "UIBattlePanel");
            Assert.Null(load.GetFilesInAB("ui/panel/uibattlepanel.ab"));
        }

        [Fact]
        public void ModelsSpawnWithAnimatorIconAndSoundAndGoBackToPool()
        {
            Start(@"
Skill:LoadPreloadAbs()
Model:LoadPreloadAbs()
Model:CreateAsset('Hero_1001', Model:AddCallBack(function(go) hero = go end))
Model:CreateAsset('Icon_1001_hero', Model:AddCallBack(function(go, n) icon = go.name .. n end, 7))
Model:AddModelUFO(hero)
Model:AddAnimator(hero, '9999')   -- no such controller: the model keeps its own
local ctl = hero:GetComponent('Animator').runtimeAnimatorController
table.insert(log, hero.transform.parent.name .. ',' .. ctl.name .. ',' .. tostring(hero:GetComponent('CharacterController').enabled) .. ','
  .. tostring(hero:GetComponent('Model') ~= nil) .. ',' .. icon .. ',' .. Model:CreateModeIcon('Icon_1001_hero').name .. ','
  .. Helper.FindChild(hero, 'shadow').transform.parent.name)
first = Model:CreateAudio('Audio_hero_attack')   -- before any scene: not kept for the battle
Model:DestroyModel(first.gameObject)
again = Model:CreateAudio('Audio_hero_attack')   -- the same instance, with its one Audio
Model:CreateAsset('Audio_hero', Model:AddCallBack(function(go) Model:DestroyModel(go) end))
Model:CreateAsset('Audio_hero', Model:AddCallBack(function(go) shout = go end))
Scene:AddMap('1001', 'battle1', 1)
Scene.currentSceneID = '1001'                     -- as LoadScene('1001') leaves it
sound = Model:CreateAudio('Audio_hero_attack')",
                "",
                ("models/hero.ab", "Hero_1001 : Animator, CharacterController\n  layer = 9\n  EffectPivot\nIcon_1001_hero\nAudio_hero_attack : AudioSource\nAudio_hero : AudioSource\n"),
                ("animator.ab", "1001 : AnimatorOverrideController\n"),
                ("skill/common/common.ab", "ModelShadow\n"));
            var model = Mgr<ModelManager>("ModelManager");
            // The fields in order: the pool the hero sits in, its controller name,
            // CharacterController turned off, a Model component added, the icon callback's name
            // with the extra argument 7 appended, a second icon, and the shadow placed under
            // EffectPivot.
            Assert.Equal("Models0Pool,1001,false,true,Icon_1001_hero7,Icon_1001_hero,EffectPivot", Lua("Log"));
            var sound = (Audio)Lua("Eval", "sound");
            // Audio made after currentSceneID is set is kept for the battle, so it is a different
            // object from the one made before any scene. Audio made before that point goes back to
            // the pool, and the next request gets the same instance again.
            Assert.NotSame(Lua("Eval", "first"), sound);
            Assert.Same(Lua("Eval", "first"), Lua("Eval", "again"));
            // Reusing a pooled Audio_hero does not add a second Audio component.
            Assert.Single(((GameObject)Lua("Eval", "shout")).GetComponents<Audio>());
            // While it is kept for the battle, asking again returns that same instance.
            Assert.Same(sound, model.CreateAudio("Audio_hero_attack"));
            Assert.Equal(GameAudioType.Model, sound.audioType);
            model.ClearBattleAssets();
            // Clearing the battle assets deactivates the kept sound.
            Assert.False(sound.gameObject.activeSelf);
            var hero = (GameObject)Lua("Eval", "hero");
            model.DestroyModel(hero);
            Assert.False(hero.activeSelf);
            Assert.Equal("Models0Pool", hero.transform.parent.name);
            // Asserts nothing: creating a kept sound, unloading the bundles and clearing again
            // must simply run through.
            model.CreateAudio("Audio_hero_attack");   // kept for the battle again, then a scene switch
            model.UnLoadAssetBundles();
            model.ClearBattleAssets();
        }

        [Fact]
        public void SkillEffectsSpawnMoveAndGoBackToPool()
        {
            Start(@"
Skill:LoadPreloadAbs()
Skill:CreateAsset('Effect_fire', Skill:AddCallBack(function(go) fire = go end))
Skill:CreateAsset('Audio_hit', Skill:AddCallBack(function(go, n) hit = go end, 1))
Skill:EffectMove(fire, {x = 4, y = 0, z = 0}, 1)
local w = Skill:GetWorldPosition({x = 1, y = 2, z = 3})
table.insert(log, fire.transform.parent.name .. ',' .. hit:GetComponent('Audio').audioType .. string.format(',%.2f,%.2f,%.2f', w.x, w.y, w.z))
Skill.inBattle = true
Skill:CreateAsset('Effect_fire', Skill:AddCallBack(function(go) shown = go end))",
                "",
                ("skill/effect_fire.ab", "Effect_fire\n"),
                ("skill/audio_hit.ab", "Audio_hit : AudioSource\n"));
            var skill = Mgr<SkillManager>("SkillManager");
            // (1, 2, 3) on the orthographic UI camera (size 5) is the point 3 in front of the level's main camera at the same screen point.
            Assert.Equal("poolSkill0Pool," + (int)GameAudioType.Skill + ",0.35,0.69,3.00", Lua("Log"));
            var fire = (GameObject)Lua("Eval", "fire");
            Player.RunFor(0.4f);
            // The move to x = 4 takes 1 s, so after 0.4 s the effect is between its start and the
            // target.
            Assert.InRange(fire.transform.position.x, 1f, 3.99f);
            Player.RunFor(0.6f);
            // Once the move has ended, the effect is back in the pool, and the next request
            // returns that same object.
            Assert.Same(fire, skill.GetCommonAsset("Effect_fire"));   // despawned, not destroyed
            GameObject other = skill.GetCommonAsset("Effect_fire");
            skill.EffectMove(fire, Vector3.zero, 5);
            skill.EffectMove(other, Vector3.zero, 5);
            // Each OnEffectMoveOver ends one running move, so two calls are needed for the two
            // effects.
            skill.OnEffectMoveOver();
            skill.OnEffectMoveOver();
            Assert.False(fire.activeSelf || other.activeSelf);
            var hit = (GameObject)Lua("Eval", "hit");
            skill.DestroyEffect(hit);
            Assert.False(hit.activeSelf);
            Assert.Same(hit, skill.GetCommonAsset("Audio_hit"));
            // Returning the hit object a second time, while it is already in the pool, must run
            // without error.
            skill.DestroyEffect(hit);
            skill.ClearAllSkills();
            Player.RunFor(0.1f);
            // ClearAllSkills destroys both the pooled objects and the one still shown. After a
            // frame, the engine's destroyed-object equality makes them compare equal to null.
            Assert.True(hit == null && (GameObject)Lua("Eval", "shown") == null);   // the skill still showing goes too
        }

        [Theory]
        [InlineData("UI", "CreateUI", "DestroyUI")]
        [InlineData("Model", "GetCommonAsset", "DestroyModel")]
        [InlineData("Skill", "GetCommonAsset", "DestroyEffect")]
        public void PoolPreloadsAndTakesBackWhatWasGiven(string manager, string get, string put)
        {
            // With preloadAmount 1, two requests must yield two distinct objects; returning the
            // first deactivates it.
            Start(@"
function GiveBack(m, get, put)
  m.preloadAmount = 1
  m:LoadPreloadAbs()
  local a = m[get](m, 'Tree')
  local b = m[get](m, 'Tree')
  m[put](m, a)
  return tostring(a ~= b) .. ',' .. tostring(a.activeSelf)
end", "", ("ui/common/c.ab", "Tree\n"), ("models/common/c.ab", "Tree\n"), ("skill/common/c.ab", "Tree\n"));
            // Eval looks up the manager global that the Prelude set, so the same Lua function
            // tests every manager.
            Assert.Equal("true,false", Lua("GiveBack", Lua("Eval", manager), get, put));
        }
    }
}
