using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using LuaInterface;
using Object = UnityEngine.Object;

namespace SimpleFramework.Manager
{
    public class SceneManager : View
    {
        private SMSceneManager sceneManager;
        public LuaFunction funOnSceneLoadStart = null;
        public LuaFunction funOnSceneLoading = null;
        public LuaFunction funOnSceneLoaded = null;
        public LuaFunction funOnJoystickMoveStart = null;
        public LuaFunction funOnJoystickMoving = null;
        public LuaFunction funOnJoystickMoveOver = null;
        public LuaFunction funOnBackClick = null;

        public LuaFunction funOnCheckingAsset = null;
        public LuaFunction funOnCheckAssetOver = null;
        private Dictionary<string, GameObject> uiRoot = new Dictionary<string, GameObject>();
        private Dictionary<string, Map> battleMaps = new Dictionary<string, Map>();
        private GameObject sceneMask;
        private GameObject rightMask;
        private GameObject leftMask;
        private GameObject rightFog;
        private GameObject leftFog;

        private ETCJoystick joyStick;
        GameObject joyStickBg;
        GameObject joyStickRoot;
        GameObject thumb;
        /// <summary>
        /// 摇杆当前值
        /// </summary>
        public Vector3 joyStickPosition;
        Image bgColor;
        Image thumbColor;

        //加载屏幕显示的总时长
        public float sumLoadingTime = 1.5f;

        public string currentSceneID = string.Empty;
        private UIManager uiManager;
        private ModelManager modelManager;
        private SkillManager skillManager;
        private MusicManager musicManager;

        private int side = 1;

        private bool isLoading;

        private int currentGameQuality = 3;
        private int sceneLoadCount;

        private ScreenAdapt screenAdapt;
        private GameChannel gameChannel;
        private void Awake()
        {
            // Canvas children are keyed by name, so a later child overwrites an earlier one with
            // the same name. "Camera" and "txtFPS" must exist, or the lookups below throw.
            GameObject parentRoot = GameObject.Find("Canvas");
            uiRoot["Canvas"] = parentRoot;
            for (int i = 0; i < parentRoot.transform.childCount; i++)
            {
                uiRoot[parentRoot.transform.GetChild(i).name] = parentRoot.transform.GetChild(i).gameObject;
            }
            screenAdapt = uiRoot["Camera"].AddComponent<ScreenAdapt>();
            sceneManager = new SMSceneManager(SMSceneConfigurationLoader.LoadActiveConfiguration("SceneManager"));

            GameObject fps = uiRoot["txtFPS"];
            fps.AddComponent<ShowFPS>();
            int qualitySet = Helper.GetPlayerPrefs("QualitySet");
            int aveFPS = Helper.GetPlayerPrefs("AveFPS");
            InitGameQuality(qualitySet, aveFPS);
        }

        /// <summary>
        /// A qualitySet of 0 means no level has been chosen yet, so one is picked from the stored
        /// average frame rate. For example, aveFPS 40 gives level 2, 30 gives 1 and 58 gives 3.
        /// </summary>
        public void InitGameQuality(int qualitySet, int aveFPS)
        {
            if (qualitySet == 0)
            {
                if (aveFPS == 0)
                {
                    // With no frame rate measured yet, the highest level is used. The vSync and 60
                    // fps lines must follow SetGameQuality, because it sets vSync 2 and 30 fps.
                    SetGameQuality(3);
                    QualitySettings.vSyncCount = 1;
                    Application.targetFrameRate = 60;
                }
                else if (aveFPS != 0)
                {
                    if (aveFPS < 35)
                    {
                        SetGameQuality(1);
                    }
                    else if (aveFPS >= 35 && aveFPS < 55)
                    {
                        SetGameQuality(2);
                    }
                    else
                    {
                        SetGameQuality(3);
                    }
                }
                // This writes 0 back over the level SetGameQuality has just stored, so the next
                // start picks again from AveFPS.
                Helper.SetPlayerPrefs("QualitySet", qualitySet);
                return;
            }
            SetGameQuality(qualitySet);
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (funOnBackClick != null)
                    funOnBackClick.Call();
            }
        }

        public void AddMap(string id, string resName, int type)
        {
            Map map = new Map();
            map.id = id;
            map.name = resName;
            map.type = (MapType)type;
            // Dictionary.Add throws on a duplicate id, so each map id can be registered only once.
            battleMaps.Add(id, map);
        }

        public GameObject GetUIRoot(string uiName)
        {
            if (uiRoot.ContainsKey(uiName))
            {
                return uiRoot[uiName];
            }
            // Unknown names give null instead of throwing.
            return null;
        }

        /// <summary>
        /// Side 1 selects the left mask and the right fog; any other value selects the opposite
        /// pair.
        /// </summary>
        public void SetPlayerSide(int isLeft)
        {
            side = isLeft;
        }

        public int GetPlayerSide()
        {
            return side;
        }


        private void Init()
        {
            sceneMask = GameObject.Find("@SceneMask");
            rightMask = Helper.FindChild(sceneMask, "RightMask");
            rightMask.SetActive(false);
            leftMask = Helper.FindChild(sceneMask, "LeftMask");
            leftMask.SetActive(false);

            rightFog = Helper.FindChild(sceneMask, "RightFog");
            rightFog.SetActive(false);
            leftFog = Helper.FindChild(sceneMask, "LeftFog");
            leftFog.SetActive(false);

            if (funOnSceneLoaded != null)
            {
                funOnSceneLoaded.Call();
            }

            // Load callbacks are one-shot and must be set again before each load.
            funOnSceneLoading = null;
            funOnSceneLoaded = null;
        }

        public void InitBattleConfig(float sceneWidth, float maskWidth)
        {
            // The left mask sits at the far edge of the scene, and its negative z scale mirrors it
            // so it grows back toward the origin. The right mask grows forward from its own
            // position.
            if (leftMask)
                leftMask.transform.localPosition = new Vector3(0f, 0f, sceneWidth);
            if (leftMask)
                leftMask.transform.localScale = new Vector3(1f, 1f, -maskWidth);
            if (rightMask)
                rightMask.transform.localScale = new Vector3(1f, 1f, maskWidth);
        }

        public void DestroyFog()
        {
            rightFog.SetActive(false);
            leftFog.SetActive(false);
        }

        public void SetMaskActive(bool isActive)
        {
            // Outside battle scenes Init has not found the masks, so this does nothing.
            if (sceneMask == null)
            {
                return;
            }
            if (side == 1)
            {
                leftMask.SetActive(isActive);
            }
            else
            {
                rightMask.SetActive(isActive);
            }
        }

        public void SetMaskPosition(float positionZ)
        {
            if (sceneMask == null)
            {
                return;
            }
            if (side == 1)
            {
                leftMask.transform.localPosition = new Vector3(0f, 0f, positionZ);
            }
            else
            {
                rightMask.transform.localPosition = new Vector3(0f, 0f, positionZ);
            }
        }

        public void PlayFogAnimation(string animatName)
        {
            PlayFogAnimation(animatName, 1);
        }

        public void PlayFogAnimation(string animatName, int speed)
        {
            GameObject fogObject = null;
            // The fog shown is on the side opposite the mask. Clip names carry the same
            // "Right"/"Left" prefix as the fog object.
            if (side == 1)
            {
                fogObject = rightFog;
                animatName = "Right" + animatName;
            }
            else
            {
                fogObject = leftFog;
                animatName = "Left" + animatName;
            }
            if (fogObject == null)
            {
                return;
            }
            fogObject.SetActive(true);
            Animation fogAnimation = fogObject.GetComponent<Animation>();
            // Stopping first means the queued clip starts at once instead of waiting behind a
            // running one.
            fogAnimation.Stop();
            // A speed of -1 starts at the clip's end and plays it backward with a crossfade. Any
            // other value plays forward at the clip's own speed.
            if (speed == -1)
            {
                fogAnimation[animatName].time = fogAnimation[animatName].length;
                fogAnimation[animatName].speed = speed;
                fogAnimation.CrossFade(animatName);
            }
            else
            {
                fogAnimation.PlayQueued(animatName);
            }
        }

        public void LoadScene(string sceneName, string loadEffect)
        {
            isLoading = true;

            if (gameChannel == null)
            {
                gameChannel = GameObject.Find("GameChannel").GetComponent<GameChannel>();
            }
            uiManager = AppFacade.Instance.GetManager<UIManager>("UIManager");
            uiManager.ClearOpenHistory();

            // Handlers are set again on every load because RestartGame replaces them.
            sceneManager.onSceneLoading = new OnSceneLoading(SceneLoading);
            sceneManager.onSceneLoaded = new OnSceneLoaded(SceneLoaded);
            if (funOnSceneLoadStart != null)
            {
                // The start callback receives the previous scene id, then the new one.
                // currentSceneID is updated only after this call.
                funOnSceneLoadStart.Call(currentSceneID, sceneName);
            }

            currentSceneID = sceneName;
            // The scene must have been registered through AddMap, or the dictionary lookup throws.
            sceneManager.LoadScreen(battleMaps[sceneName].name, loadEffect);
        }

        public void LoadScene(string sceneName, string loading, string gameWarn)
        {
            LoadScene(sceneName, loading, gameWarn, "Transitions/SMLoadingTransition");
        }

        public void LoadScene(string sceneName, string loading, string gameWarn, string loadEffect)
        {
            isLoading = true;
            if (gameChannel == null)
            {
                gameChannel = GameObject.Find("GameChannel").GetComponent<GameChannel>();
            }
            uiManager = AppFacade.Instance.GetManager<UIManager>("UIManager");
            uiManager.ClearOpenHistory();

            sceneManager.onSceneLoading = new OnSceneLoading(SceneLoading);
            sceneManager.onSceneLoaded = new OnSceneLoaded(SceneLoaded);
            if (funOnSceneLoadStart != null)
            {
                funOnSceneLoadStart.Call(currentSceneID, sceneName);
            }
            currentSceneID = sceneName;
            sceneManager.LoadScreen(battleMaps[sceneName].name, loadEffect, loading, gameWarn, sumLoadingTime);
        }

        public void SetMainCameraEnable(bool enable)
        {
            Camera.main.enabled = enable;
        }


        #region 动态加载场景
        /**
         * 切换场景中的回调函数，加载界面消息结束后，该方法被调用，返回到SceneManager
         */
        public void SceneLoading(SMTransition transition)
        {
            // Bundles are unloaded and memory cleared only while sceneLoadCount is zero.
            // RestartGame resets it to zero.
            if (sceneLoadCount == 0)
            {
                if (modelManager == null)
                {
                    modelManager = AppFacade.Instance.GetManager<ModelManager>("ModelManager");
                }
                if (skillManager == null)
                {
                    skillManager = AppFacade.Instance.GetManager<SkillManager>("SkillManager");
                }
                if (musicManager == null)
                {
                    musicManager = AppFacade.Instance.GetManager<MusicManager>("MusicManager");
                }
                uiManager.UnLoadAssetBundles();
                musicManager.UnLoadAssetBundles();
                modelManager.UnLoadAssetBundles();
                skillManager.UnLoadAssetBundles();
                Util.ClearMemory();
                sceneLoadCount = 0;
            }
            else
            {
                sceneLoadCount++;
            }

            // Closes the guide panel so it does not carry over into the new scene.
            Util.CallMethod("UIGuidePanel", "OnPanelClose", "");

            if (funOnSceneLoading != null)
            {
                funOnSceneLoading.Call();
            }
        }
        /// <summary>
        /// 切换新场景结束
        /// </summary>
        /// <param name="transition"></param>
        public void SceneLoaded(SMTransition transition)
        {
            isLoading = false;
            screenAdapt.UpdateCamera();
            SkillManager skillMgr = AppFacade.Instance.GetManager<SkillManager>("SkillManager");
            // Only pvp, pve and singlepve maps count as battle. They set up masks and fogs in
            // Init, which also fires and clears the loaded callback.
            if (battleMaps[currentSceneID].type == MapType.pvp || battleMaps[currentSceneID].type == MapType.pve || battleMaps[currentSceneID].type == MapType.singlepve)
            {
                skillMgr.inBattle = true;
                Init();
                if (musicManager == null)
                {
                    musicManager = AppFacade.Instance.GetManager<MusicManager>("MusicManager");
                }
            }
            else
            {
                skillMgr.inBattle = false;
                if (funOnSceneLoaded != null)
                {
                    funOnSceneLoaded.Call();
                }
                funOnSceneLoading = null;
                funOnSceneLoaded = null;
            }
        }

        public int GetCurrentSceneType()
        {
            // Before the first LoadScene no map is current (the first scene): 0, no battle type.
            Map map;
            return battleMaps.TryGetValue(currentSceneID, out map) ? (int)map.type : 0;
        }

        public bool GetIsLoading()
        {
            return isLoading;
        }

        #endregion

        public Rect GetCameraRect()
        {
            return screenAdapt.GetCameraRect();
        }

        #region

        public int GetGameQuality()
        {
            return currentGameQuality;
        }

        /// <summary>
        /// Levels 0 to 2 all map to Unity quality level 0, and 3 maps to level 1. Other values
        /// change no Unity level but are still saved.
        /// </summary>
        public void SetGameQuality(int qualityLevel)
        {
            currentGameQuality = qualityLevel;
            if (qualityLevel == 0)
            {
                //VeryLow
                QualitySettings.SetQualityLevel(0);
            }
            else if (qualityLevel == 1)
            {
                QualitySettings.SetQualityLevel(0);
            }
            else if (qualityLevel == 2)
            {
                QualitySettings.SetQualityLevel(0);
            }
            else if (qualityLevel == 3)
            {
                QualitySettings.SetQualityLevel(1);
            }
            Helper.SetPlayerPrefs("QualitySet", qualityLevel);
            // Every call caps rendering at 30 fps with vSync 2, whatever the level.
            QualitySettings.vSyncCount = 2;
            Application.targetFrameRate = 30;
        }
        #endregion

        #region  资源查询相关
        public GameObject GetPoolRoot()
        {
            return this.gameObject;
        }

        ///检查新资源
        public void CheckGameResource(string url)
        {
            GameManager gameManager = AppFacade.Instance.GetManager<GameManager>("GameManager");
            gameManager.ResourceURL = url;
            // The checking callback goes straight to GameManager. The finishing one is routed
            // through OnCheckAssetOver so both can be cleared afterward.
            gameManager.onCheckingAsset = funOnCheckingAsset;
            gameManager.onCheckAssetOver = new OnCheckAssetOver(OnCheckAssetOver);
            gameManager.CheckExtractResource();
        }
        ///检查新资源结束
        public void OnCheckAssetOver(bool restart)
        {
            // Both callbacks are cleared only when a finishing callback was set.
            if (funOnCheckAssetOver != null)
            {
                funOnCheckAssetOver.Call(restart);
                funOnCheckingAsset = null;
                funOnCheckAssetOver = null;
            }
        }
        #endregion

        /// <summary>
        /// 重新游戏
        /// </summary>
        public void RestartGame()
        {
            if (modelManager == null)
            {
                modelManager = AppFacade.Instance.GetManager<ModelManager>("ModelManager");
            }
            if (skillManager == null)
            {
                skillManager = AppFacade.Instance.GetManager<SkillManager>("SkillManager");
            }
            if (musicManager == null)
            {
                musicManager = AppFacade.Instance.GetManager<MusicManager>("MusicManager");
            }
            if (uiManager == null)
            {
                uiManager = AppFacade.Instance.GetManager<UIManager>("UIManager");
            }
            uiManager.UnLoadAssetBundles();
            musicManager.UnLoadAssetBundles();
            modelManager.UnLoadAssetBundles();
            skillManager.UnLoadAssetBundles();
            // Reset so the next scene load unloads bundles again.
            sceneLoadCount = 0;

            sceneManager.onSceneLoading = null;
            // The empty handler replaces SceneLoaded, so returning to "main" leaves isLoading and
            // currentSceneID unchanged.
            sceneManager.onSceneLoaded = CallRestartGame;
            sceneManager.LoadScreen("main", "", "", GlobalGenerator.loginTextInfo["90157"], sumLoadingTime);
        }

        public void CallRestartGame(SMTransition transition)
        {
        }
    }
}
