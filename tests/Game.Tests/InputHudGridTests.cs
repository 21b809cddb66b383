/*
 * Drives the game's input, battle HUD and grid components from C# and Lua. Each test boots a fresh
 * game whose Entry/ClientMain is the Prelude plus that test's Lua, builds scene objects under
 * @SceneRoot, advances frames through Player, and reads results back from Lua globals or the
 * scene. Every Lua callback made with On appends one entry to the global log table, and Log joins
 * those entries with semicolons, so a single string comparison checks both the order and the
 * arguments of all calls. Start must run first in every test, because the object and camera
 * helpers need the scene that StartGame creates.
 */
using System.IO;
using LuaInterface;
using SimpleFramework;
using SimpleFramework.Manager;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Input to Lua, the battle HUD and the grids.</summary>
    public class InputHudGridTests
    {
        // Entry/ClientMain: On(name) makes a callback that logs its name and arguments (objects by name).
        const string Prelude = @"
log = {}
function On(name)
    return function(...)
        local t = { name }
        for i = 1, select('#', ...) do
            local v = select(i, ...)
            t[#t + 1] = math.type(v) == 'float' and string.format('%.2f', v) or tostring(v):gsub(' %(.*%)$', ''):match('[^.]*$')
        end
        log[#log + 1] = table.concat(t, ' ')
    end
end
";

        /// <summary>
        /// Fresh has to come before StartGame. It resets Player, the login texts and the facade,
        /// and points the data folder at a new temp directory. StartGame then copies
        /// StreamingAssets there, writes the ClientMain script over it, starts the facade and runs
        /// 0.1 s of frames. Any function the test's Lua defines can therefore use On and log.
        /// </summary>
        static void Start(string lua = "")
        {
            GameHost.Fresh();
            GameHost.StartGame(("Entry/ClientMain", Prelude + lua));
        }

        /// <summary>
        /// DoString returns every value the chunk returns as an object array. Lua numbers arrive as
        /// doubles, which is why the assertions compare against values such as 0.5 or (double)end.
        /// </summary>
        static object[] Lua(string code) => LuaScriptMgr.Instance.DoString(code);
        static object[] Call(string function, params object[] args) => LuaScriptMgr.Instance.CallLuaFunction(function, args);
        /// <summary>
        /// The expression is prefixed with return and the first result is cast, so expr must
        /// evaluate to a Lua function. For example, Fn("On('click')") yields a callback that logs
        /// entries starting with click.
        /// </summary>
        static LuaFunction Fn(string expr) => (LuaFunction)Lua("return " + expr)[0];
        /// <summary>
        /// When no callback has run, table.concat of the empty log gives "", which the rotation
        /// test checks before its turn ends.
        /// </summary>
        static string Log() => (string)Lua("return table.concat(log, ';')")[0];

        // A scene object under @SceneRoot, as a view would hold it.
        static GameObject Obj(string name, params System.Type[] components) => Obj(name, Vector3.zero, components);

        static GameObject Obj(string name, Vector3 position, params System.Type[] components)
        {
            var go = new GameObject(name);
            go.transform.SetParent(GameObject.Find("@SceneRoot").transform);
            go.transform.position = position;
            foreach (System.Type t in components) go.AddComponent(t);
            return go;
        }

        // The level's main camera, moved 10 above the origin, looking down.
        static Camera MainCamera()
        {
            // Ten units up and turned 90 degrees about x, the camera looks straight down. The
            // tests treat screen (640, 360) as the point over the origin, and screen (0, 0) as a
            // point off the ground slab.
            Camera.main.transform.position = new Vector3(0, 10, 0);
            Camera.main.transform.rotation = Quaternion.Euler(90, 0, 0);
            return Camera.main;
        }

        static GameObject Ground()
        {
            // A default BoxCollider is one unit on each side. Scaled to 10 x 1 x 10, it becomes a
            // slab whose top face is at y 0.5, the hit height the input and raycast tests expect.
            GameObject go = Obj("ground", typeof(BoxCollider));
            go.transform.localScale = new Vector3(10, 1, 10);
            go.tag = "NavMeshPanel";
            return go;
        }

        /// <summary>
        /// A click takes two frames. The button goes down at the point and a frame runs, then it
        /// goes up at the same point and another frame runs, so each edge is seen in its own frame.
        /// </summary>
        static void Click(Vector3 screen)
        {
            Input.SetMouseButton(0, true, screen);
            Player.Step();
            Input.SetMouseButton(0, false, screen);
            Player.Step();
        }

        static void Touch(EasyTouch.EvtType type, GameObject picked, float x, float y)
        {
            // The mouse is moved to the gesture's point as well, so code that reads
            // Input.mousePosition sees the same coordinates as the gesture.
            Input.mousePosition = new Vector3(x, y, 0);
            EasyTouch.Raise(new Gesture { type = type, pickedObject = picked, position = new Vector2(x, y) });
        }

        /// <summary>
        /// The 0.0001 tolerance absorbs float error from camera projection, and on failure the
        /// message prints both vectors.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-4f, expected + " != " + actual);

        static T Manager<T>(string name) where T : class => AppFacade.Instance.GetManager<T>(name);

        // The battle bundles: the cool-down mask in a common UI bundle, the card materials in mBattleCard.
        static void BattleBundles()
        {
            // Bundles use a text form, "name : Type" followed by indented property lines. Here
            // imgCDMask is an Image with a 90 x 90 sizeDelta, which the cool-down test reads back.
            GameHost.WriteData("ui/common/battlehud.ab", "imgCDMask : Image\n  sizeDelta = 90, 90\n");
            GameHost.WriteData("mbattlecard.ab", "ui_card3 : Material\nUIClip : Material\n");
            // Preloading after the files are written makes the mask and the ui_card3 and UIClip
            // materials loadable before any HUD component asks for them.
            Manager<UIManager>("UIManager").LoadPreloadAbs();
        }

        // ---- 1. Input to Lua ----

        [Fact]
        public void PlayerInputSendsAClickedPointToLua()
        {
            Start();
            Camera camera = MainCamera();
            Ground();
            var input = Obj("input").AddComponent<PlayerInput>();
            // The callback receives a hit or nil. For a hit it logs the name, then the point's y,
            // then its x, each to one decimal, so a centre click logs "ground 0.5 0.0".
            input.onPlayerClick = Fn("function(hit) log[#log + 1] = hit and string.format('%s %.1f %.1f', hit.transform.name, hit.point.y, hit.point.x) or 'none' end");
            // The corner click misses the slab and logs "none". The centre click then hits the
            // slab's top face.
            Click(new Vector3(0, 0, 0));
            Click(new Vector3(640, 360, 0));
            Assert.Equal("none;ground 0.5 0.0", Log());
            // GetLastClickPoint with this camera returns the last hit point, the centre of the
            // slab's top face at y 0.5.
            Assert.Equal(new Vector3(0, 0.5f, 0), input.GetLastClickPoint(camera));
            input.name = "UIMainScenePanel";   // with no currentCamera: the main camera's hit
            Click(new Vector3(640, 360, 0));
            // After the rename, the third click logs the same hit as the second.
            Assert.Equal("none;ground 0.5 0.0;ground 0.5 0.0", Log());
        }

        [Fact]
        public void RaycastHelperReportsWhatIsUnderTheMouse()
        {
            // Ray returns two Lua values: the hit point's y and the hit object's name, or nil when
            // nothing is hit.
            Start("function Ray() local p = rh:GetHitPoint() local go = rh:GetHitGameObject() return p.y, go and go.name end");
            MainCamera();
            Ground();
            Input.mousePosition = new Vector3(640, 360, 0);
            Lua("rh = Helper.GetSceneRoot():AddComponent(RaycastHelper.GetClassType()) rh:StartUpdate()");
            // The first read comes with no frame stepped after StartUpdate and still reports the
            // centre hit.
            Assert.Equal(new object[] { 0.5, "ground" }, Call("Ray"));
            Input.mousePosition = Vector3.zero;
            // With the mouse at the corner, one frame leaves y 0 and no object.
            Player.Step();
            Assert.Equal(new object[] { 0.0, null }, Call("Ray"));
            Lua("rh:StopUpdate()");
            Input.mousePosition = new Vector3(640, 360, 0);
            Player.Step();
            // After StopUpdate the helper keeps its last result, even though the mouse is back
            // over the slab and a frame has run.
            Assert.Equal(new object[] { 0.0, null }, Call("Ray"));
        }

        [Fact]
        public void ButtonInputRepeatsWhileHeld()
        {
            Start();
            var button = Obj("btnSkill").AddComponent<ButtonInput>();
            // Every callback receives buttonName, so entries read like "click skill".
            button.buttonName = "skill";
            button.onPlayerClick = Fn("On('click')");
            button.onPlayerPress = Fn("On('press')");
            button.onPlayerDown = Fn("On('down')");
            button.onPlayerPressUp = Fn("On('up')");
            button.onPlayerPressEnd = Fn("On('end')");
            button.OnPointerDown(new PointerEventData());       // as the EventSystem sends it
            // The button is held for three 0.15 s frames, released, given one more frame, then
            // exited. In the expected string, click repeats while held, press and down appear
            // once, and up and end come last.
            for (int i = 0; i < 3; i++) Player.Step(0.15f);
            button.OnPointerUp(new PointerEventData());
            Player.Step(0.15f);
            button.OnPointerExit(new PointerEventData());
            Assert.Equal("click skill;down skill;click skill;press skill;click skill;click skill;up skill;end skill", Log());
        }

        [Fact]
        public void EventDelegateCallsLuaWithTheClickSoundAndTheGuideGate()
        {
            // Button a is registered with an extra argument 7, which its callback logs.
            // SetGuideButton then names btnB.
            Start(@"function Bind(a, b, tog)
                EventDelegate.New():AddButtonListener(a, On('a'), 7)
                EventDelegate.New():AddButtonListener(b, On('b'))
                EventDelegate.New():AddToggleListener(tog, On('tog'))
                EventDelegate.SetGuideButton('btnB')
            end");
            Button a = Obj("btnA", typeof(Button)).GetComponent<Button>();
            Button b = Obj("btnB", typeof(Button)).GetComponent<Button>();
            Toggle tog = Obj("togMusic", typeof(Toggle)).GetComponent<Toggle>();
            // The sound's bundle; the audio pool made as ResourceManager.Init has MusicManager preload.
            GameHost.WriteData("audio/audio_button_common.ab", "Audio_Button_Common : AudioSource\n");
            Manager<MusicManager>("MusicManager").LoadPreloadAbs();
            Call("Bind", a, b, tog);
            a.onClick.Invoke();
            // With btnB as the guide button, a click on a neither logs nor creates the pooled
            // click sound.
            Assert.Null(GameObject.Find("Audio_Button_Common"));
            b.onClick.Invoke();
            // The guide button's click logs "b" and plays Audio_Button_Common from the pool made
            // by LoadPreloadAbs.
            Assert.True(GameObject.Find("Audio_Button_Common").GetComponent<AudioSource>().isPlaying);
            // Once the guide list is cleared, a logs "a 7". Setting the toggle on logs "tog true".
            Lua("EventDelegate.ClearButtonList()");
            a.onClick.Invoke();
            tog.isOn = true;
            Assert.Equal("b;a 7;tog true", Log());
        }

        [Fact]
        public void InputFieldHelperTellsLuaOfEachChange()
        {
            // The helper holds the Lua callback in luaOnValueChanged, and AddCallBack hooks that
            // callback to the field.
            Start("function Bind(h) h.luaOnValueChanged = On('changed') h:AddCallBack() end");
            GameObject field = Obj("inputName", typeof(InputField), typeof(InputFieldHelper));
            Call("Bind", field.GetComponent<InputFieldHelper>());
            field.GetComponent<InputField>().text = "Ann";
            field.GetComponent<InputField>().text = "Anna";
            // Each text change logs only the name, so the callback is called with no arguments.
            Assert.Equal("changed;changed", Log());
        }

        [Fact]
        public void TriggerHelperTellsLuaWhoEntersAndLeaves()
        {
            Start(@"function Bind(zone)
                local t = zone:AddComponent(TriggerHelper.GetClassType())
                t.targetID = 9 t.onTriggerEnter = On('enter') t.onTriggerExit = On('exit')
            end");
            GameObject zone = Obj("npcZone", typeof(BoxCollider));
            zone.GetComponent<BoxCollider>().isTrigger = true;
            Call("Bind", zone);
            // The hero starts 5 units from the one-unit trigger box. Moving to x 0.5 brings its
            // controller into the box, and x −5 takes it out again. Each move gets 0.1 s of frames
            // for the change to be reported, and each report passes the other object and targetID
            // 9.
            GameObject hero = Obj("hero", new Vector3(5, 0, 0), typeof(CharacterController));
            Player.RunFor(0.1f);
            hero.transform.position = new Vector3(0.5f, 0, 0);
            Player.RunFor(0.1f);
            hero.transform.position = new Vector3(-5, 0, 0);
            Player.RunFor(0.1f);
            Assert.Equal("enter hero 9;exit hero 9", Log());
        }

        [Fact]
        public void DragHelperPassesTheDragsOfItsObjectToLua()
        {
            Start(@"function Bind(d)
                d.dragID = 4 d.DragStart = On('start') d.Drag = On('drag') d.DragEnd = On('end') d.CantDragCallBack = On('cant')
            end");
            GameObject card = Obj("card", typeof(DragHelper));
            Call("Bind", card.GetComponent<DragHelper>());
            Touch(EasyTouch.EvtType.On_DragStart, card, 10, 10);
            Touch(EasyTouch.EvtType.On_Drag, card, 20, 10);
            // The middle move has no picked object, so it does not reach Lua and only one drag
            // entry appears. Every entry carries the gesture and dragID 4.
            Touch(EasyTouch.EvtType.On_Drag, null, 30, 10);
            Touch(EasyTouch.EvtType.On_DragEnd, card, 30, 10);
            // With canDrag off, a new drag start calls CantDragCallBack with only the id.
            Lua("Helper.FindChild(Helper.GetSceneRoot(), 'card'):GetComponent(DragHelper.GetClassType()).canDrag = false");
            Touch(EasyTouch.EvtType.On_DragStart, card, 10, 10);
            card.GetComponent<DragHelper>().CantDragCallBack = null;
            // With that callback cleared, a refused drag start logs nothing at all.
            Touch(EasyTouch.EvtType.On_DragStart, card, 10, 10);
            Assert.Equal("start Gesture 4;drag Gesture 4;end Gesture 4;cant 4", Log());
        }

        [Fact]
        public void UIDragHelperDragsACardOntoTheField()
        {
            Start();
            MainCamera();
            Ground();
            GameObject card = Obj("card1", new Vector3(0, 0, 100), typeof(Image), typeof(UIDragHelper));
            var drag = card.GetComponent<UIDragHelper>();
            drag.cardIcon = card.GetComponent<Image>();
            drag.cardIndex = 2;
            drag.LuaOnDragStart = Fn("On('start')");
            drag.LuaOnDrag = Fn("On('drag')");
            drag.LuaOnDragEnd = Fn("On('end')");
            drag.Init();
            // The expected string shows what each callback receives. Start gets 0, cardIndex 2 and
            // two floats. Drag gets the index, a positive x offset, 0 and true. Each end carries a
            // flag that is true at the screen centre, which is over the slab, and false at (0, 0),
            // which misses it.
            Touch(EasyTouch.EvtType.On_DragStart, card, 640, 360);
            Touch(EasyTouch.EvtType.On_Drag, card, 740, 360);
            // A 100-pixel move to the right moves the card to a positive world x.
            Assert.True(card.transform.position.x > 0);
            Touch(EasyTouch.EvtType.On_DragEnd, card, 640, 360);
            Touch(EasyTouch.EvtType.On_DragEnd, card, 0, 0);
            Assert.Matches(@"^start 0 2 0\.00 0\.00;drag 2 \d+\.\d\d 0\.00 true;end 2 0\.00 0\.00 true;end 2 0\.00 0\.00 false$", Log());
        }

        [Fact]
        public void PinchHelperTellsLuaOfPinchesWhileEnabled()
        {
            Start();
            var pinch = Obj("map").AddComponent<PinchHelper>();
            pinch.funOnPinchIn = Fn("On('in')");
            pinch.funOnPinchOut = Fn("On('out')");
            EasyTouch.Raise(new Gesture { type = EasyTouch.EvtType.On_PinchIn });
            EasyTouch.Raise(new Gesture { type = EasyTouch.EvtType.On_PinchOut });
            pinch.enabled = false;
            // Once the component is disabled, the third pinch adds nothing to the log.
            EasyTouch.Raise(new Gesture { type = EasyTouch.EvtType.On_PinchIn });
            Assert.Equal("in;out", Log());
        }

        [Fact]
        public void ScrollHelperPassesItsDragsToLua()
        {
            Start();
            var scroll = Obj("scrollList").AddComponent<ScrollHelper>();
            scroll.onStartDrag = Fn("On('begin')");
            scroll.onScrollDrag = Fn("On('drag')");
            scroll.onScrollDragOver = Fn("On('end')");
            scroll.OnBeginDrag(new PointerEventData());     // as the EventSystem sends them
            scroll.OnDrag(new PointerEventData());
            scroll.OnEndDrag(new PointerEventData());
            // Each callback receives the event data, which the Prelude logs by its short type
            // name.
            Assert.Equal("begin PointerEventData;drag PointerEventData;end PointerEventData", Log());
        }

        // ---- 2. Battle HUD ----

        [Fact]
        public void BloodBarSitsOverItsTargetAndFollowsIt()
        {
            Start(@"function Bind(bar, hero)
                bb = bar:AddComponent(BloodBarController.GetClassType())
                bb:SetTarget(hero) bb:Init() bb:DoUpdate() bb:SetHitEffect(0.5)
            end");
            MainCamera();
            GameObject hero = Obj("hero", new Vector3(2, 0, 1));
            // BloodPivot sits 2 above the hero as its child, so it follows the hero when the hero
            // moves.
            Obj("BloodPivot", new Vector3(2, 2, 1)).transform.SetParent(hero.transform);
            GameObject bar = Obj("bloodBar");
            Obj("imgBlood").transform.SetParent(bar.transform);
            // The bar's hierarchy is bloodBar, then imgBlood, then BloodColor. BloodColor carries
            // the Image whose material receives the hit effect.
            Obj("BloodColor", typeof(Image)).transform.SetParent(bar.transform.GetChild(0));
            Call("Bind", bar, hero);
            float k = 5 / (8 * (float)System.Math.Tan(System.Math.PI / 6));   // 8 below the 60° main camera, seen on the orthographic UI camera (size 5)
            // tan(π/6) ≈ 0.577, so k = 5 / 4.619 ≈ 1.083. The pivot at x 2, z 1 therefore puts the
            // bar at about (2.165, 1.083, 0).
            Near(new Vector3(2 * k, k, 0), bar.transform.position);
            // SetHitEffect(0.5) shows up as a _FixColor of 0.5 grey on BloodColor's material.
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Helper.FindChild(bar, "BloodColor").GetComponent<Image>().material.GetColor("_FixColor"));
            // The bar follows the hero only while updatePosition is on. After one frame with the
            // hero at x −1, the bar is at about (−1.083, 1.083, 0).
            Lua("bb.updatePosition = true");
            hero.transform.position = new Vector3(-1, 0, 1);
            Player.Step();
            Near(new Vector3(-k, k, 0), bar.transform.position);
        }

        [Fact]
        public void ImageCDHelperRunsASkillCoolDownToOnCDOver()
        {
            Start(@"function Bind(icon)
                cd = icon:AddComponent(ImageCDHelper.GetClassType())
                cd.imgIndex = 3 cd.OnCDOver = On('over') cd:Init('imgCDMask') cd:SkillCDStart(2)
            end");
            BattleBundles();
            GameObject icon = Obj("imgSkill3", typeof(Image));
            Call("Bind", icon);
            // The test reads the mask made by Init('imgCDMask') as the second child of the icon's
            // parent.
            Image mask = icon.transform.parent.GetChild(1).GetComponent<Image>();
            // Halfway through the 2 s cool-down, the fill is near 0.5 and the icon's material has
            // _Lerp 1.
            Player.RunFor(1f);
            Assert.InRange(mask.fillAmount, 0.48f, 0.52f);
            Assert.Equal(1f, icon.GetComponent<Image>().material.GetFloat("_Lerp"));
            // By 2.1 s the cool-down has ended. OnCDOver is called with imgIndex 3, the mask is
            // inactive and _Lerp is back to 0.
            Player.RunFor(1.1f);
            Assert.Equal("over 3", Log());
            Assert.False(mask.gameObject.activeSelf);
            Assert.Equal(0f, icon.GetComponent<Image>().material.GetFloat("_Lerp"));
        }

        [Fact]
        public void CoolDownFillFollowsTheEnergyTowardTheCost()
        {
            Start(@"function Bind(icon)
                cd = icon:AddComponent(ImageCDHelper.GetClassType()) cd.imgIndex = 3 cd:Init('imgCDMask')
            end");
            BattleBundles();
            GameObject icon = Obj("imgCard3", typeof(Image));
            Call("Bind", icon);
            Image mask = icon.transform.parent.GetChild(1).GetComponent<Image>();
            // The mask keeps the 90 x 90 sizeDelta from the bundle's text.
            Assert.Equal(new Vector2(90, 90), mask.GetComponent<RectTransform>().sizeDelta);
            float Fill(string call) { Lua("cd:" + call); return mask.fillAmount; }
            // Traced values: (4, 10, false) fills 1, (7, 10, false) fills 0.5, and (7, 10, true)
            // fills 1 and sets _Lerp to 1.
            Assert.Equal(1f, Fill("SetImageCD(4, 10, false)"));
            Assert.Equal(0.5f, Fill("SetImageCD(7, 10, false)"));
            Assert.Equal(1f, Fill("SetImageCD(7, 10, true)"));
            Assert.Equal(1f, icon.GetComponent<Image>().material.GetFloat("_Lerp"));
            // SetImangeInCD(false) sets _Lerp to 0, and SetMaskSize sets the width and height of
            // the mask's sizeDelta.
            Lua("cd:SetImangeInCD(false) cd:SetMaskSize(60, 40)");
            Assert.Equal(0f, icon.GetComponent<Image>().material.GetFloat("_Lerp"));
            Assert.Equal(new Vector2(60, 40), mask.GetComponent<RectTransform>().sizeDelta);
        }

        [Fact]
        public void UpdateEnergySendsTheRisingEnergyToLua()
        {
            Start();
            var energy = Obj("energy").AddComponent<UpdateEnergy>();
            energy.Speed = 1.2f;
            energy.currentEnergy = 2;
            energy.luaUpdateEnergy = Fn("On('energy')");
            energy.startUpdate = true;
            // At 1.2 per second, each 0.5 s frame adds 0.6. Energy 2 becomes 2.60 and then 3.20,
            // and each value is logged with false as the second argument.
            Player.Step(0.5f);
            Player.Step(0.5f);
            Assert.Equal("energy 2.60 false;energy 3.20 false", Log());
        }

        // Energy is kept within 0 and 10, and Lua hears no more than that.
        [Theory]
        [InlineData(9.5f, 2f, 10f)]
        [InlineData(-1f, 0f, 0f)]
        public void EnergyStaysWithinZeroAndTen(float start, float speed, float end)
        {
            Start();
            var energy = Obj("energy").AddComponent<UpdateEnergy>();
            energy.Speed = speed;
            energy.currentEnergy = start;
            // top records the largest value Lua was sent, which comes back as a double.
            energy.luaUpdateEnergy = Fn("function(e) top = math.max(top or e, e) end");
            energy.startUpdate = true;
            // Over 2 s, 9.5 rising at 2 per second would pass 10 and stops at 10. −1 at speed 0
            // ends at 0, and 0 is also the largest value Lua received.
            Player.RunFor(2f);
            Assert.Equal((end, (double)end), (energy.currentEnergy, Lua("return top")[0]));
        }

        [Fact]
        public void BattleTimerCountsDownAndCallsOnTimerOver()
        {
            Start();
            GameObject txt = Obj("txtTimer", typeof(Text), typeof(BattleTimerHelper));
            var timer = txt.GetComponent<BattleTimerHelper>();
            timer.Init();
            timer.OnTimerOver = Fn("On('fight')");
            timer.TimerStart(0);
            // TimerStart(0) shows "0" at once.
            Assert.Equal("0", txt.GetComponent<Text>().text);
            Player.RunFor(0.5f);
            // Within 0.5 s the text has grown to a scale between 1.5 and 2.5 and begun to fade.
            Assert.InRange(txt.transform.localScale.x, 1.5f, 2.5f);
            Assert.True(txt.GetComponent<Text>().color.a < 1);
            Player.RunFor(0.4f);
            // By 0.9 s the text is empty, the scale is back to one, and OnTimerOver has been
            // called once with no arguments.
            Assert.Equal("", txt.GetComponent<Text>().text);
            Assert.Equal(Vector3.one, txt.transform.localScale);
            Assert.Equal("fight", Log());
        }

        [Fact]
        public void BossWarnFlashesAndThenHides()
        {
            Start("function Bind(img) local w = img:AddComponent(BossWarnHelper.GetClassType()) w.OnStartWarn = On('warn') w:StartFade(2) end");
            GameObject img = Obj("imgBossWarn", typeof(Image));
            Call("Bind", img);
            Player.RunFor(0.5f);
            // With StartFade(2), alpha is between 0.4 and 0.5 at 0.5 s.
            Assert.InRange(img.GetComponent<Image>().color.a, 0.4f, 0.5f);
            Player.RunFor(1.6f);
            // By 2.1 s OnStartWarn has been called twice and the image is inactive.
            Assert.Equal("warn;warn", Log());
            Assert.False(img.activeSelf);
        }

        [Fact]
        public void UIClipHelperSetsTheClipMaterial()
        {
            Start();
            BattleBundles();
            var clip = Obj("imgClip", typeof(Image), typeof(UIClipHelper)).GetComponent<UIClipHelper>();
            // Init takes the target position, then the width and height. The material's y for
            // _TargetPosition is checked to three decimal places.
            clip.Init(new Vector3(0.5f, 1, 0), 100, 50);
            clip.SetAlpha(0.3f);
            Material m = clip.GetComponent<Image>().material;
            Assert.Equal("UIClip", m.name);
            Assert.Equal(0.781f, m.GetVector("_TargetPosition").y, 3);
            Assert.Equal(new[] { 100f, 50f, 0.3f }, new[] { m.GetFloat("_Width"), m.GetFloat("_Height"), m.GetFloat("_Alpha") });
            // ResetClip sets the material's _Width back to 0.
            clip.ResetClip();
            Assert.Equal(0f, m.GetFloat("_Width"));
        }

        [Fact]
        public void ShakingScreenShakesThenComesBack()
        {
            Start("function Bind(go) go:AddComponent(ShakingScreen.GetClassType()):ShakeScreen(0.5, 0.2) end");
            GameObject cam = Obj("camBattle", new Vector3(1, 2, 3));
            Call("Bind", cam);
            Player.RunFor(0.2f);
            // At 0.2 s after ShakeScreen(0.5, 0.2), the camera is more than 0.0001 and at most 0.2
            // from its start.
            Assert.InRange(Vector3.Distance(cam.transform.position, new Vector3(1, 2, 3)), 0.0001f, 0.2f);
            Player.RunFor(0.4f);
            // By 0.6 s the camera is back at exactly (1, 2, 3).
            Assert.Equal(new Vector3(1, 2, 3), cam.transform.position);
        }

        [Fact]
        public void ShakingCardSwingsWithinItsRange()
        {
            Start("function Bind(go) local c = go:AddComponent(ShakingCard.GetClassType()) c:Init(5, 20) c:ShakeEnable(true) end");
            GameObject card = Obj("card");
            Call("Bind", card);
            float min = 0, max = 0;
            // The test samples 72 frames of the default step and tracks the lowest and highest z.
            for (int i = 0; i < 72; i++)
            {
                Player.Step();
                float z = card.transform.localEulerAngles.z;
                // Euler z is read in [0, 360), so angles above 180 are shifted down by 360. A tilt
                // to the other side then reads as about −5 rather than 355.
                z = z > 180 ? z - 360 : z;
                (min, max) = (Mathf.Min(min, z), Mathf.Max(max, z));
            }
            // After Init(5, 20), the swing peaks between 5 and 5.4 degrees on each side.
            Assert.InRange(max, 5f, 5.4f);
            Assert.InRange(min, -5.4f, -5f);
        }

        [Fact]
        public void RaceRotateTurnsAndCallsOnRotateOver()
        {
            Start("function Bind(go) local r = go:AddComponent(RaceRotate.GetClassType()) r.OnRotateOver = On('over') r:StartRotate(90) end");
            GameObject race = Obj("race");
            Call("Bind", race);
            Player.RunFor(0.2f);
            // StartRotate(90) has not called OnRotateOver after 0.2 s.
            Assert.Equal("", Log());
            Player.RunFor(0.4f);
            Assert.Equal("over", Log());
            // It has been called by 0.6 s, leaving y between 89.9 and 95.1.
            Assert.InRange(race.transform.localEulerAngles.y, 89.9f, 95.1f);
        }

        [Fact]
        public void GuideClickEffectPointsTheFingerAtTheRingAndPulsesIt()
        {
            Start();
            GameObject guide = Obj("guide", typeof(GuideClickEffect));
            GameObject finger = Obj("imgFinger", typeof(Image)), ring = Obj("imgCircleCopy", typeof(Image));
            finger.transform.SetParent(guide.transform);
            ring.transform.SetParent(guide.transform);
            guide.GetComponent<GuideClickEffect>().PlayClickEffect(true);
            // PlayClickEffect gives the ring the mRingLight material.
            Assert.Equal("mRingLight", ring.GetComponent<Image>().material.name);
            Vector3 toRing = ring.transform.position - finger.transform.position;
            // It also turns the finger so that its up axis points at the ring in the x-y plane,
            // checked as a dot product above 0.99.
            Assert.True(Vector3.Dot((finger.transform.rotation * Vector3.up).normalized, new Vector3(toRing.x, toRing.y, 0).normalized) > 0.99f);
            Player.RunFor(0.3f);
            // After 0.3 s the finger is closer to the ring than it was at the start.
            Assert.True((ring.transform.position - finger.transform.position).magnitude < toRing.magnitude);
            guide.GetComponent<GuideClickEffect>().PlayClickEffect(true);   // the next step: its pulses replace the first's
            Player.RunFor(0.35f);
            // 0.35 s after the second call, the ring's scale is back at 1.
            Assert.Equal(1f, ring.transform.localScale.x);
            Player.RunFor(0.3f);
            // 0.3 s later the scale is between 0.21 and 0.8, and alpha lies between 0.2 and that
            // scale.
            Assert.InRange(ring.transform.localScale.x, 0.21f, 0.8f);
            Assert.InRange(ring.GetComponent<Image>().color.a, 0.2f, ring.transform.localScale.x);    // the scale as of the last frame
        }

        // ---- 3. Grids ----

        static GameObject MixGrid(string name, int images)
        {
            // The grid gets one Image child per image, named img0, img1 and so on, in child order.
            GameObject grid = Obj(name, typeof(GridMixItem));
            for (int i = 0; i < images; i++) Obj("img" + i, typeof(Image)).transform.SetParent(grid.transform);
            return grid;
        }

        static GameObject Cell(string name, float width, float height)
        {
            // The image's preferred size stands in for the sprite's size, and the grid measures it
            // as the cell's width and height.
            GameObject cell = Obj(name, typeof(Image), typeof(GridCellItem));
            cell.GetComponent<Image>().preferredWidth = width;    // the sprite's size, as the view gives it
            cell.GetComponent<Image>().preferredHeight = height;
            return cell;
        }

        [Fact]
        public void GridItemsLayOutFromLua()
        {
            Start(@"function Measure(go)
                local g = go:GetComponent(GridBasicItem.GetClassType())
                g.itemWidth = 100 g.itemHeight = 50 g:Init()
                return string.format('%g %g %d', g:GetWidth(), g:GetHeight(), g:GetRowCount())
            end");
            GameObject page = Obj("page", typeof(GridMixItem));
            Cell("title", 350, 40).transform.SetParent(page.transform);
            MixGrid("list", 4).transform.SetParent(page.transform);
            // With 100 x 50 items, three list images fit across. The fourth wraps to a second row
            // at y −50, below the 40-high title, giving width 350 from the title and height 40 + 2
            // × 50 = 140.
            Assert.Equal("350 140 2", Call("Measure", page)[0]);
            Transform list = page.transform.GetChild(1);
            Assert.Equal((new Vector3(0, -40, 0), new Vector3(200, 0, 0), new Vector3(0, -50, 0)), (list.localPosition, list.GetChild(2).localPosition, list.GetChild(3).localPosition));
        }

        [Theory]
        [InlineData(1, 1, 50f, 100f)]
        [InlineData(4, 2, 110f, 320f)]
        [InlineData(7, 3, 170f, 320f)]
        public void MixGridRowsAndHeightFollowTheCount(int images, int rows, float height, float width)
        {
            Start();
            var grid = MixGrid("list", images).GetComponent<GridMixItem>();
            grid.itemWidth = 100;
            grid.itemHeight = 50;
            grid.SetSpacing(10, 10);
            grid.Init();
            // Three items fit per row. Four images give 2 rows, a height of 2 × 50 + 10 = 110 and
            // a width of 3 × 100 + 2 × 10 = 320. Seven images give 3 rows and a height of 3 × 50 +
            // 2 × 10 = 170.
            Assert.Equal((rows, height, width), (grid.GetRowCount(), grid.GetHeight(), grid.GetWidth()));
        }

        [Fact]
        public void UIGridBoxStacksItsItemsAndSizesItself()
        {
            Start();
            GameObject box = Obj("gridBox", typeof(RectTransform), typeof(UIGridBox));
            var grid = box.GetComponent<UIGridBox>();
            grid.itemWidth = 100;
            grid.itemHeight = 50;
            grid.SetSpacingY(10);
            Cell("title", 300, 40).transform.SetParent(box.transform);
            MixGrid("list", 4).transform.SetParent(box.transform);
            // updateGrid set to true lays the box out on the next frame.
            grid.updateGrid = true;
            Player.Step();
            // The list sits below the 40-high title plus 10 of spacing, at y −50.
            Assert.Equal(new Vector3(0, -50, 0), box.transform.GetChild(1).localPosition);
            // The box reports sumHeight 160 and rowCount 2, and sets its RectTransform height to
            // 360.
            Assert.Equal((160f, 2f, 360f), (grid.sumHeight, grid.rowCount, box.GetComponent<RectTransform>().sizeDelta.y));
        }

        [Fact]
        public void GridMoveHelperSlidesItemsOutAndBack()
        {
            Start();
            GameObject panel = Obj("btnGroup", typeof(CanvasGroup));
            Obj("btnA").transform.SetParent(panel.transform);
            Obj("btnB", new Vector3(0, -100, 0)).transform.SetParent(panel.transform);
            var move = panel.AddComponent<GridMoveHelper>();
            // With "right", ItemMove(false) slides the children out and fades the group.
            move.Init("right");
            move.ItemMove(false);
            Player.RunFor(1.1f);
            // After 1.1 s, btnB is at x 270 with its y of −100 kept, and alpha is 0.
            Assert.Equal(new Vector3(270, -100, 0), panel.transform.GetChild(1).localPosition);
            Assert.Equal(0f, panel.GetComponent<CanvasGroup>().alpha);
            move.ItemMove(true);
            Player.RunFor(1.1f);
            // ItemMove(true) returns btnB to its start and the alpha to 1.
            Assert.Equal(new Vector3(0, -100, 0), panel.transform.GetChild(1).localPosition);
            Assert.Equal(1f, panel.GetComponent<CanvasGroup>().alpha);
        }
    }
}
