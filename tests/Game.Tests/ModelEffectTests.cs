/*
 * Tests the model and effect components, screen and frame-rate setup, the Helper library Lua uses,
 * the encryption and byte-order utilities, and the grid path search. Most tests start the game
 * with a Lua script that only defines functions on a table T. They then pass managers and scene
 * objects into T through Util.CallMethod and read results back through CallLuaFunction. Time-based
 * behaviour is checked by advancing Player.RunFor, sometimes with a fixed frame time. Tests that
 * run without Lua attach components through Add, which sets their serialized fields by reflection.
 * The path tests write a grid file, run the search for one frame, and read its private result
 * stack.
 */
using System.IO;
using SimpleFramework;
using SimpleFramework.Manager;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Models, effects, screen, path search, Helper and the utilities.</summary>
    public class ModelEffectTests
    {
        static T Manager<T>(string name) where T : class => AppFacade.Instance.GetManager<T>(name);
        /// <summary>
        /// Calls a global Lua function by its dotted name, such as "T.Log", with no arguments, and
        /// returns its first result.
        /// </summary>
        static object Lua(string name) => LuaScriptMgr.Instance.CallLuaFunction(name)[0];

        // Starts the game with `lua` as Entry/ClientMain and writes the bundles (path -> text form) into the data folder.
        // No Lua path reaches a manager instance, so the tests hand managers and scene objects to Lua through Util.CallMethod.
        static void Start(string lua, params (string path, string text)[] bundles)
        {
            GameHost.Fresh();
            GameHost.StartGame(("Entry/ClientMain", lua));
            // The bundles can be written after start-up because these scripts only define
            // functions; nothing loads until a test calls into T.
            foreach (var (path, text) in bundles) GameHost.WriteData(path, text);
        }

        /// <summary>
        /// A layer-9 Animator model with a skinned mesh body under ScaleNode and an fx child that
        /// carries AnimEvent; the tests pair it with a Knight controller in animator.ab.
        /// </summary>
        const string HeroBundle = "Hero_Knight : Animator\n  layer = 9\n  ScaleNode\n    body : SkinnedMeshRenderer\n  fx : AnimEvent\n";

        [Fact]
        public void ModelDropsWalksBehindTheCameraReportsABlockedArrivalAndGoesBackToThePool()
        {
            Start(@"
T = { log = {} }
function T.Start(mm)
    mm:LoadPreloadAbs()
    mm:CreateAsset('Hero_Knight', mm:AddCallBack(T.OnModel))
end
function T.OnModel(go)
    T.model = go:GetComponent('Model')
    T.model.OnDropDown = function(i) table.insert(T.log, 'drop' .. i) end
    T.model.OnPlayerArrive = function(i) table.insert(T.log, 'arrive' .. i); T.model:StopNavMesh() end
    T.model:DropDown(3)
end
function T.Walk(x, z) T.model:StartNavMeshAgent({ x = x, y = 0, z = z }, true) end
function T.Log() return table.concat(T.log, ',') end
function T.Release() T.model:Release() end
", ("models/hero.ab", HeroBundle), ("animator.ab", "Knight : AnimatorOverrideController\n"));
            GameObject cam = Camera.main.gameObject;
            // With CameraFollow on the main camera, the camera positions checked below track the
            // model.
            cam.AddComponent<CameraFollow>();
            Util.CallMethod("T", "Start", Manager<ModelManager>(ManagerName.Model));
            Model model = GameObject.Find("Hero_Knight").GetComponent<Model>();
            model.transform.position = new Vector3(0, 5, 0);
            Player.RunFor(1.5f);
            // Placed at y = 5, the model falls during DropDown(3). OnDropDown reports index 3
            // once, and the model ends at the origin.
            Assert.Equal("drop3", Lua("T.Log"));
            Assert.Equal(Vector3.zero, model.transform.position);

            // A new target on the same line while walking takes over; reaching it is reported.
            Util.CallMethod("T", "Walk", 6, 0);
            Player.RunFor(0.3f);
            Assert.True(model.isWalking);
            Util.CallMethod("T", "Walk", 9, 0);
            Player.RunFor(1f);
            Assert.False(model.isWalking);
            Assert.Equal("drop3,arrive3", Lua("T.Log"));
            // The second target replaced the first, and arrival was reported once. The camera sits
            // at the model's (9, 0, 0) plus (0, 13.42, 12).
            Assert.Equal(new Vector3(9, 13.42f, 12), cam.transform.position);

            // Walking to (6, 0, 8): the nav mesh stops the agent short (a host event here), the model stalls, arrival is reported.
            Util.CallMethod("T", "Walk", 6, 8);
            Player.RunFor(0.5f);
            // Turning the agent off stands in for the nav mesh stopping it short. The model
            // stalls, arrival is still reported, and the camera keeps the same offset.
            model.GetComponent<NavMeshAgent>().enabled = false;
            Player.RunFor(0.5f);
            Assert.Equal("drop3,arrive3,arrive3", Lua("T.Log"));
            Assert.True(Vector3.Distance(model.transform.position + new Vector3(0, 13.42f, 12), cam.transform.position) < 1e-4f);

            // At 30 frames a second two physics steps often fall in one frame: the model walks on to its target.
            Util.CallMethod("T", "Walk", -3, 0);
            // With 1/30 s frames, the model must still reach (-3, 0, 0) exactly and report arrival
            // once.
            Player.RunFor(2f, 1f / 30);
            Assert.Equal("drop3,arrive3,arrive3,arrive3", Lua("T.Log"));
            Assert.Equal(new Vector3(-3, 0, 0), model.transform.position);

            Util.CallMethod("T", "Release");
            Assert.False(model.gameObject.activeSelf);
            // Release deactivates the model and puts it back under the model pool root.
            Assert.Equal(Manager<ModelManager>(ManagerName.Model).GetPoolRoot().transform, model.transform.parent);
        }

        [Fact]
        public void ModelActionSetsTheAnimatorAndReportsClipEventsOnce()
        {
            Start(@"
T = {}
function T.OnModel(go)
    T.model = go:GetComponent('Model')
    Helper.FindChild(go, 'fx'):GetComponent('AnimEvent').callBackFun = function() T.effect = true end
    T.model.entityID = 12
    T.model.OnPlayerBirth = function(id) T.born = id end
    T.model:ChangeClothesColor('red')
end
function T.Run(mm)
    mm:LoadPreloadAbs()
    mm:CreateAsset('Hero_Knight', mm:AddCallBack(T.OnModel))
    T.model:SetAction(3)
    return T.model:GetAction()
end
function T.Poll() return T.model:EventHappen(1) end
function T.Effect() return T.effect and T.born end
", ("models/hero.ab", HeroBundle), ("animator.ab", "Knight : AnimatorOverrideController\n"), ("mplayerclothes.ab", "red : Material\n"));
            // The action set from Lua reads back as 3; the Lua number is converted because it may
            // arrive as a double.
            Assert.Equal(3, System.Convert.ToInt32(Util.CallMethod("T", "Run", Manager<ModelManager>(ManagerName.Model))[0]));
            GameObject go = GameObject.Find("Hero_Knight");
            Model model = go.GetComponent<Model>();
            Animator animator = go.GetComponent<Animator>();
            Assert.Equal(3, animator.GetInteger("Action"));
            Assert.Equal("Knight", animator.runtimeAnimatorController.name);
            // The clip's events, as the Animator sends them.
            go.SendMessage("attack_touch", null, SendMessageOptions.RequireReceiver);
            // EventHappen(1) is true once after attack_touch and false on the next poll, so
            // reading the event clears it.
            Assert.Equal(true, Lua("T.Poll"));
            Assert.Equal(false, Lua("T.Poll"));
            go.SendMessage("attack_finish", null, SendMessageOptions.RequireReceiver);
            // attack_finish puts the Action parameter back to 1.
            Assert.Equal(1, animator.GetInteger("Action"));
            model.SetAction(4);
            go.SendMessage("SkillFinish", null, SendMessageOptions.RequireReceiver);   // the skill clip's end
            model.SetAction(4);
            // After SkillFinish, a new SetAction(4) still takes effect.
            Assert.Equal(4, animator.GetInteger("Action"));
            model.walkAudioName = "Audio_Orc_walk";   // a walk step whose sound's bundle is not loaded
            // A walk step whose sound bundle is not loaded must not throw.
            model.OnWalk();
            go.transform.Find("fx").gameObject.SendMessage("CreateAnimEventEffect", null, SendMessageOptions.RequireReceiver);
            go.SendMessage("OnPlayBirthOver", null, SendMessageOptions.RequireReceiver);
            // T.Effect returns T.born only when the AnimEvent callback has run, so 12 proves both
            // the effect callback and the birth callback with entityID 12.
            Assert.Equal(12, System.Convert.ToInt32(Lua("T.Effect")));
            // ChangeClothesColor('red') takes the red material from mplayerclothes.ab and puts it
            // on the skinned mesh.
            Assert.Equal("red", go.GetComponentsInChildren<SkinnedMeshRenderer>()[0].sharedMaterial.name);

            // A UI animator's skill-finish event.
            var card = new GameObject("card");
            card.AddComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
            card.AddComponent<Animator>().SetInteger("isAttack", 1);
            card.AddComponent<AnimatorMgr>();
            Player.Step();
            card.SendMessage("onSkillFinish", null, SendMessageOptions.RequireReceiver);
            // On onSkillFinish, AnimatorMgr sets isAttack back to 0 and shrinks the card's
            // sizeDelta to zero.
            Assert.Equal(0, card.GetComponent<Animator>().GetInteger("isAttack"));
            Assert.Equal(new Vector2(0, 0), card.GetComponent<RectTransform>().sizeDelta);
        }

        [Fact]
        public void EffectsFromTheSkillPoolScaleColourTurnAndGoBack()
        {
            Start(@"
T = {}
function T.Run(sm)
    sm:LoadPreloadAbs()
    sm:CreateAsset('fire', sm:AddCallBack(function(go)
        local e = go:GetComponent('Effect')
        e:SetEffectScale(2) e:SetEffectScale(3) e:ResetEffectScale() e:ResetEffectScale() e:SetEffectScale(2)
        e:SetMaterialColor('_Color', 1, 0, 0, 1)
        e:DelayDestroy(0.5)
    end))
    sm:CreateAsset('sishen', sm:AddCallBack(function(go) go:GetComponent(SiShenSkill.GetClassType()):PlaySkill({ x = 1, y = 0, z = 0 }) end))
end
", ("skill/fire.ab", "fire\n  body : ParticleSystem, SkinnedMeshRenderer\nsishen : SiShenSkill\n  ray : ParticleSystem, SkinnedMeshRenderer\n"));
            Util.CallMethod("T", "Run", Manager<SkillManager>(ManagerName.Skill));
            Transform fire = GameObject.Find("fire").transform, ray = GameObject.Find("ray").transform;
            // The calls run: scale 2, then 3, then two resets, then 2. The result is 2, not 2 × 3,
            // so each reset goes back to the base scale and a second reset changes nothing.
            Assert.Equal(new Vector3(2, 2, 2), fire.GetChild(0).localScale);
            Assert.Equal(2f, fire.GetChild(0).GetComponent<ParticleSystem>().startSize);
            Assert.Equal(new Color(1, 0, 0, 1), fire.GetChild(0).GetComponent<SkinnedMeshRenderer>().material.GetColor("_Color"));
            // Playing toward (1, 0, 0) turns the parent to a 90° yaw and sets the texture rotation
            // to the same 90.
            Assert.Equal(90f, ray.GetComponent<Renderer>().material.GetFloat("_TexRotation"));
            Assert.True(ray.GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(90f, ray.parent.eulerAngles.y, 3);
            Player.RunFor(0.6f);
            // DelayDestroy(0.5) has fired by 0.6 s, and the effect is back under the skill pool
            // root.
            Assert.False(fire.gameObject.activeSelf);
            Assert.Equal(Manager<SkillManager>(ManagerName.Skill).GetSkillPoolRoot().transform, fire.parent);
        }

        /// <summary>
        /// Sets fields by name on the exact type T, public or not, while the object is inactive,
        /// then reactivates it so Awake sees the values.
        /// </summary>
        static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
        {
            go.SetActive(false);   // Awake after the prefab's serialized fields are in
            T c = go.AddComponent<T>();
            foreach (var (field, value) in fields)
                typeof(T).GetField(field, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(c, value);
            go.SetActive(true);
            return c;
        }

        static Material Tinted(GameObject go, string property)
        {
            // Adds a renderer and sets the given colour property on its shared material to white,
            // so the colour scripts have a starting value.
            Material m = go.AddComponent<SkinnedMeshRenderer>().sharedMaterial;
            m.SetColor(property, Color.white);   // the effect shader's colour property
            return m;
        }

        [Fact]
        public void SelfRunningEffectsChangeOverTime()
        {
            GameHost.Fresh();
            // No game is started; only the player loop and a main camera at a 30° yaw exist for
            // the components.
            Player.Initialize();
            var cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            cam.transform.eulerAngles = new Vector3(0, 30, 0);
            var go = new GameObject("fx");
            var glow = new GameObject("glow");
            Tinted(glow, "_TintColor");
            // The colour moves from red to blue over a 2 s interval, so after about 1 s r and b
            // should each be near 0.5.
            Add<ColorChange>(glow, ("Colors", new[] { new Color(1, 0, 0, 1), new Color(0, 0, 1, 1) }), ("ChangeInterval", 2f));
            var pulse = new GameObject("pulse");
            Material pulseTint = Tinted(pulse, "_TintColor");
            // The shared material is set to a clear colour; the curve only changes the instance
            // material, and the shared one must stay clear.
            pulseTint.SetColor("_TintColor", new Color());   // the shared asset's own tint
            var curve = new AnimationCurve { keys = new[] { new Keyframe { time = 0, value = 0, outTangent = 1 }, new Keyframe { time = 1, value = 1, inTangent = 1 } } };
            Add<Particles_Additive_Color_Anim>(pulse, ("_changColorA", true), ("_curveColorA", curve));
            var fade = new GameObject("fade");
            Material fadeColor = Tinted(fade, "_Color");
            Add<Script_FadeInOut_new>(fade, ("FadeInStartAt", 0.5f), ("FadeAlpha", 255f));
            Add<MyObjRotate>(go, ("RotateSpeedX", 0f), ("RotateSpeedY", 90f));
            var queued = new GameObject("queued");
            Material queue = queued.AddComponent<SkinnedMeshRenderer>().sharedMaterial;
            // The offset 10 on top of 2000 gives the 2010 checked below.
            Add<SetRenderQueue>(queued, ("mRendererQueue", 10));
            var board = new GameObject("board");
            // Locked to the camera, whose yaw moves to 60 before the check, the board's yaw is
            // expected near 240.
            Add<LookAtCamara>(board, ("Lock", true));
            var wide = new GameObject("wide");
            Add<ScaleFromCamera>(wide);
            var late = new GameObject("late");
            Add<DelaySfx>(late, ("delayTime", 0.5f));
            var left = new GameObject("left");
            var right = new GameObject("right");
            var mirror = Add<LanteDex.FxMirror>(new GameObject("mirror"), ("_objLeft", left), ("_objRight", right));
            var trail = new GameObject("trail");
            trail.transform.SetParent(go.transform);
            trail.AddComponent<SkinnedMeshRenderer>();
            var quad = Add<LanteDex.FxQuadTrail>(go, ("_objStyleTrails", new[] { trail }));
            var follow = Add<LanteDex.FixUIRota>(new GameObject("follow"), ("_CameraTarget", cam.GetComponent<Camera>()), ("_DelteDrag", 10f));
            var gray = new GameObject("gray").AddComponent<UnityEngine.UI.Image>();
            gray.gameObject.AddComponent<ShaderTest>();
            // One second of frames, then the camera turns from 30° to 60° and one more frame runs,
            // so the components that follow the camera react to the change.
            Player.RunFor(1f);
            cam.transform.eulerAngles = new Vector3(0, 60, 0);
            Player.Step();

            Color blend = glow.GetComponent<Renderer>().material.GetColor("_TintColor");
            Assert.InRange(blend.r, 0.45f, 0.55f);
            Assert.InRange(blend.b, 0.45f, 0.55f);
            Assert.InRange(pulse.GetComponent<Renderer>().material.GetColor("_TintColor").a, 0.95f, 1f);
            Assert.Equal(new Color(), pulseTint.GetColor("_TintColor"));
            Assert.InRange(fade.GetComponent<Renderer>().material.GetColor("_Color").a, 0.45f, 0.55f);
            // 90° per second on y for about one second gives a yaw just over 90.
            Assert.InRange(go.transform.eulerAngles.y, 90f, 95f);
            Assert.Equal(2010, queue.renderQueue);
            Assert.InRange(board.transform.eulerAngles.y, 239f, 241f);
            // The expected x is 10 times the difference of the sines of 30° and 15°, checked to
            // three places.
            Assert.Equal(10 * (Mathf.Sin(30 * Mathf.Deg2Rad) - Mathf.Sin(15 * Mathf.Deg2Rad)), follow.transform.localPosition.x, 3);
            Assert.True(gray.material.HasProperty("_Lerp"));
            // At 1280 × 720 the expected scale is the aspect ratio divided by 1.5, about 1.185.
            Assert.Equal(1280f / 720f / 1.5f, wide.transform.localScale.x, 4);
            Assert.True(late.activeSelf);
            Assert.True(left.activeSelf && !right.activeSelf);
            mirror.Mirror();
            Assert.True(!left.activeSelf && right.activeSelf);
            quad.Play(4, 1f, new Vector2(2, 2));
            Assert.Equal(4, go.transform.childCount);
            // Play(4, ...) leaves go with four children, the first at (-0.9, -0.9, 0).
            Assert.Equal(new Vector3(-0.9f, -0.9f, 0), go.transform.GetChild(0).localPosition);
        }

        [Fact]
        public void RawImageEffectShowsTheEffectThroughItsOwnCameraAndRenderImageHelperHandsOnTheFrame()
        {
            Start(@"
T = {}
function T.Show(ui, fx, cam, img)
    T.effect = ui:GetComponent(RawImageEffect.GetClassType())
    T.effect:Init(fx, 2)
    cam:GetComponent(RenderImageHelper.GetClassType()):SetTargetImage(img, 'UI/Gray')
end
function T.Hide() T.effect:Destroy() end
");
            var ui = new GameObject("card");
            ui.AddComponent<RawImageEffect>();
            var shot = new GameObject("shot");
            shot.AddComponent<Camera>();
            shot.AddComponent<RenderImageHelper>();
            var icon = new GameObject("icon").AddComponent<UnityEngine.UI.Image>();
            Player.Step();
            Util.CallMethod("T", "Show", ui, new GameObject("glow"), shot, icon);
            GameObject rtCamera = GameObject.Find("UIEffectCamera");
            Camera camera = rtCamera.GetComponent<Camera>();
            var raw = ui.GetComponent<UnityEngine.UI.RawImage>();
            // Init(fx, 2) builds a UIEffectCamera at (200, 200, 200) that renders only layer 13
            // into a texture shown by the RawImage. The texture's width is the screen width
            // divided by the 2 given, and a clone of fx sits under the camera.
            Assert.Equal(new Vector3(200, 200, 200), rtCamera.transform.position);
            Assert.Same(camera.targetTexture, raw.texture);
            Assert.Equal(Screen.width / 2, raw.texture.width);
            Assert.Equal(1 << 13, camera.cullingMask);
            Assert.Equal("glow(Clone)", rtCamera.transform.GetChild(0).name);
            Assert.True(raw.enabled);
            Util.CallMethod("T", "Hide");
            Player.Step();
            // After Destroy and one frame, the effect camera is gone and the RawImage is disabled.
            Assert.Null(GameObject.Find("UIEffectCamera"));
            Assert.False(raw.enabled);

            // The helper's camera renders into a texture as high as the screen.
            Assert.Equal(Screen.height, shot.GetComponent<Camera>().targetTexture.height);
            Player.Step();   // the camera draws and hands its frame on
            Assert.Equal("UI/Gray", icon.material.shader.name);
            // After one frame, the image uses the named shader, and its main texture is the
            // camera's own target texture.
            Assert.Same(shot.GetComponent<Camera>().targetTexture, icon.material.GetTexture("_MainTex"));   // not the engine's recycled frame
        }

        /// <summary>
        /// Stop turns recording off under pcall and returns whether that worked, the quality level,
        /// and the camera rect's y and height.
        /// </summary>
        const string ScreenLua = @"
T = {}
function T.Record(fpsText) T.fps = fpsText:GetComponent(ShowFPS.GetClassType()); T.fps.StartRecord = true end
function T.Stop(sm)
    local ok, err = pcall(function() T.fps.StartRecord = false end)
    local r = sm:GetCameraRect()
    return tostring(ok), sm:GetGameQuality(), r.y, r.height
end
";

        /// <summary>
        /// Starts recording on the txtFPS object, runs frames at the given frame time, then stops
        /// and returns Stop's results.
        /// </summary>
        static object[] RecordFps(float seconds, float frameTime)
        {
            Util.CallMethod("T", "Record", GameObject.Find("txtFPS"));
            Player.RunFor(seconds, frameTime);
            return Util.CallMethod("T", "Stop", Manager<SceneManager>(ManagerName.Scene));
        }

        [Fact]
        public void ScreenAdaptsTheCameraRectAndAMeasuredFrameRateSetsTheQuality()
        {
            Screen.width = 1024;
            Screen.height = 768;
            try
            {
                Start(ScreenLua);
                object[] got = RecordFps(2.5f, 1f / 30);
                // At 1024 × 768, a height of 0.75 is 576 px, which is 1024 × 9 ÷ 16, and y = 0.125
                // centres that band; about 30 fps gives quality 1.
                Assert.Equal(new object[] { "true", 1.0, 0.125, 0.75 }, System.Array.ConvertAll(got, v => v is string ? v : (object)System.Convert.ToDouble(v)));
                Assert.InRange(PlayerPrefs.GetInt("AveFPS"), 29, 34);
                Assert.Equal(new Rect(0, 0.125f, 1, 0.75f), Manager<SceneManager>(ManagerName.Scene).GetUIRoot("Camera").GetComponent<Camera>().rect);
                var shadow = new GameObject("shadow");
                shadow.AddComponent<Shadow2D>();
                Player.Step();
                // Shadow2D deactivates its own object within a frame.
                Assert.False(shadow.activeSelf);
            }
            finally { Screen.width = 1280; Screen.height = 720; }
        }

        // Stopped before the first 1 s window: not measured (0). Paused frames (time scale 0) count as 0 fps.
        [Fact]
        public void FpsRecordStoppedEarlyOrOverAPauseStillSavesTheAverage()
        {
            Start(ScreenLua);
            Assert.Equal("true", RecordFps(0.5f, 1f / 30)[0]);
            // Stopping at 0.5 s, before the first one-second window, saves an average of 0.
            Assert.Equal(0, PlayerPrefs.GetInt("AveFPS"));
            Time.timeScale = 0;
            Player.RunFor(0.1f, 1f / 30);
            Time.timeScale = 1;
            RecordFps(1f, 1f / 30);
            // The paused frames before this recording count as 0 fps, so the saved average may
            // drop a little below 30.
            Assert.InRange(PlayerPrefs.GetInt("AveFPS"), 25, 34);
        }

        [Fact]
        public void HelperLibraryServesLua()
        {
            Start(@"
T = {}
function T.Run(root)
    local leaf = Helper.FindChild(root, 'leaf')
    Helper.ItemMove(leaf, { x = 3, y = 0, z = 0 }, 0.5, 'linear')
    Helper.SetPlayerPrefs('level', 7)
    Helper.SetPlayerPrefsString('name', 'ann')
    Helper.WriteToFile('note', 'hello')
    Helper.OpenWebView('http://127.0.0.1/notice')
    local bg = Helper.LoadResource('UILoading')
    return table.concat({ leaf.name, Helper.GetPlayerPrefs('level'), Helper.GetPlayerPrefsString('name'), Helper.GetPlayerPrefsString('none'),
        Helper.GetDataToFile('note'), tostring(Helper.GetDataToFile('none')), #Helper.GetNewGuid(), Helper.GetDeviceSysten(),
        Helper.GetChannelId('TalreNia'), bg.name, tostring(Helper.UsingWifi() == (Helper.GetInterState() == '2')) }, '|')
end
");
            var root = new GameObject("root");
            new GameObject("leaf").transform.SetParent(root.transform);
            // The expected fields: the child name; the stored int and string; "" for a missing
            // string; the file text, and nil for a missing file; 36, the length of a GUID in its
            // hyphenated text form; the values GetDeviceSysten and GetChannelId return; the clone
            // of the loaded resource; and true, because UsingWifi matches the interface state '2'.
            Assert.Equal("leaf|7|ann||hello|nil|36|2|2|UILoading(Clone)|true", Util.CallMethod("T", "Run", root)[0]);
            Assert.Equal("ann", PlayerPrefs.GetString("name"));
            Assert.Contains("http://127.0.0.1/notice", Application.OpenedUrls);
            Player.RunFor(0.6f);
            // ItemMove takes 0.5 s, so after 0.6 s the leaf sits at (3, 0, 0).
            Assert.Equal(new Vector3(3, 0, 0), root.transform.GetChild(0).position);
        }

        [Theory]
        [InlineData("{\"user\":\"ann\",\"gold\":12} 中文")]
        public void EncryptionRoundTripsAndConverterSwapsBytes(string text)
        {
            var crypt = new Encryption();
            string sealedText = crypt.Encrypt(System.Text.Encoding.UTF8.GetBytes(text));
            Assert.NotEqual(text, sealedText);
            // Decrypt takes the UTF-8 bytes of the encrypted string and must return the original
            // text, including its non-ASCII part.
            Assert.Equal(text, crypt.Decrypt(System.Text.Encoding.UTF8.GetBytes(sealedText)));
            Assert.Equal(0x78563412, Converter.GetBigEndian(0x12345678));
            // -2 is 0xFFFFFFFE; reversing its bytes gives 0xFEFFFFFF.
            Assert.Equal(unchecked((int)0xFEFFFFFF), Converter.GetBigEndian(-2));
            Assert.Equal((ushort)0x3412, Converter.GetBigEndian((ushort)0x1234));
            Assert.Equal(0x0807060504030201L, Converter.GetBigEndian(0x0102030405060708L));
            // Swapping a float twice must return the same value.
            Assert.Equal(1.5f, Converter.GetBigEndian(Converter.GetBigEndian(1.5f)));
            Assert.Equal(7, Converter.GetLittleEndian(7));
        }

        // AStarTest's 20 x 40 grid file at the path it names (relative on Linux): "x y wx wy wz walkAble" lines.
        static (Vector2 point, int g)[] SearchPath(params (int x, int y)[] walls)
        {
            // Each line holds x, y, x × 100, 0, y × 100 and 1 for a wall or 0 otherwise. The file
            // name is joined under the fresh folder, and the working directory moves there so the
            // search finds it.
            string dir = GameHost.Fresh(), cwd = Directory.GetCurrentDirectory();
            var lines = new System.Text.StringBuilder();
            for (int x = 0; x < 20; x++)
                for (int y = 0; y < 40; y++)
                    lines.Append(x + "\t" + y + "\t" + x * 100 + "\t0\t" + y * 100 + "\t" + (System.Array.IndexOf(walls, (x, y)) >= 0 ? 1 : 0) + "\n");
            File.WriteAllText(Path.Combine(dir, @"D:\rts.txt"), lines.ToString());
            Directory.SetCurrentDirectory(dir);
            try
            {
                Player.Initialize();
                AStarTest search = new GameObject("AStar").AddComponent<AStarTest>();
                Player.Step();
                // Enumerating a Stack gives the top first, so path[0] is the start point of the
                // search.
                var path = (System.Collections.Generic.Stack<PointInfo>)typeof(AStarTest).GetField("finalclose", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(search);
                return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(path, p => (p.point, p.G)));
            }
            finally { Directory.SetCurrentDirectory(cwd); }
        }

        // Neighbours opened together go into the open stack by score, the lowest on top: the path around this wall takes no step back.
        [Fact]
        public void PathSearchExpandsTheLowestScoredPointFirst()
        {
            var path = SearchPath((2, 21), (2, 23), (3, 23), (4, 23), (5, 23), (6, 23));
            // Around this wall, y must never decrease from one step to the next.
            for (int i = 1; i < path.Length; i++) Assert.True(path[i].point.y >= path[i - 1].point.y, "step back at " + path[i].point);
        }

        // Walls as x,y pairs: a block across the straight line, and a long wall that made a diagonal cost pile up (G 38).
        [Theory]
        [InlineData(new[] { 3, 10, 4, 10, 5, 10, 3, 11, 4, 11, 5, 11 })]
        [InlineData(new[] { 0, 10, 1, 10, 2, 10, 3, 10, 4, 10, 5, 10, 6, 10, 7, 10 })]
        public void PathSearchWalksAroundWallsAndCostsEachStepByItsMove(int[] wall)
        {
            var walls = new (int, int)[wall.Length / 2];
            for (int i = 0; i < walls.Length; i++) walls[i] = (wall[2 * i], wall[2 * i + 1]);
            var path = SearchPath(walls);
            Assert.Equal(new Vector2(4, 0), path[0].point);
            Assert.Equal(new Vector2(4, 30), path[path.Length - 1].point);
            for (int i = 1; i < path.Length; i++)
            {
                Vector2 step = path[i].point - path[i - 1].point;
                Assert.True(Mathf.Abs(step.x) <= 1 && Mathf.Abs(step.y) <= 1 && (step.x != 0 || step.y != 0), "not adjacent at " + path[i].point);
                Assert.DoesNotContain(((int)path[i].point.x, (int)path[i].point.y), walls);
                // G on each point is the cost of the single step into it: 14 for a diagonal and 10
                // for a straight move, not a running total.
                Assert.Equal(step.x != 0 && step.y != 0 ? 14 : 10, path[i].g);
            }
        }
    }
}
