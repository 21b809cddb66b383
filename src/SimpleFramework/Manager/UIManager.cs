/*
 * Loads UI prefabs from asset bundles into a PoolManager SpawnPool and opens, hides and closes
 * panels, calling back into script by session number. LoadUI and LoadPreloadAbs register each
 * asset of a bundle as its own prefab pool with the shared cull and limit settings; GetAsset and
 * OnPanelLoaded then spawn by name. AddPanelInfo must have stored an entry for a panel before it
 * is opened, since its type, sceneHide and openType steer how it is shown. dicPanels maps tracked
 * panels by name, uiOpenHistory keeps the order they were opened for back and home, and
 * commonPanels keeps common panels so they are reshown instead of respawned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using System.IO;
using LuaInterface;
using SimpleFramework.Manager;

namespace SimpleFramework.Manager
{
    public class UIManager : View
    {
        /// <summary>
        /// Tag that marks a spawned object as a panel; GetAsset and DestroyUI branch on it.
        /// </summary>
        private const string panelTag = "UIPanel";

        private GameObject playerResource;
        private SpawnPool uiPool;
        // UIROOT
        private GameObject UIRoot;
        //创建UI面板事件，用于管理器统一处理面板管理：如再次打开已打开的UI。
        public LuaFunction OnStartCreatePanel;
        /// <summary>
        /// Panel settings keyed by panel name; a later AddPanelInfo call with the same name
        /// replaces the entry.
        /// </summary>
        private Dictionary<string, UIPanel> panelInfo = new Dictionary<string, UIPanel>();
        /// <summary>
        /// Panels currently tracked by name; the currency and guide panels are never added here.
        /// </summary>
        private Dictionary<string, GameObject> dicPanels = new Dictionary<string, GameObject>();
        /// <summary>
        /// Common panels, kept so ClearOpenHistory can despawn them even after they have been
        /// hidden.
        /// </summary>
        private Dictionary<string, GameObject> commonPanels = new Dictionary<string, GameObject>();
        /// <summary>
        /// Names of panel bundles loaded through CreatePanel, unloaded again by
        /// LoadOrUnloadBattleUI or UnLoadAssetBundles.
        /// </summary>
        private List<string> loadedAbs = new List<string>();


        /// <summary>
        /// Panel names in the order they were opened; the last entry is the panel on top.
        /// AddPanelInfo-independent: AddOpenPanel and OpenCommonPanel append without checking, so a
        /// name can appear twice.
        /// </summary>
        private List<string> uiOpenHistory = new List<string>();
        /// <summary>
        /// These buttons come from the currency panel and stay null until it has been opened;
        /// btnHome being non-null is the test OnPanelLoaded uses.
        /// </summary>
        private GameObject btnBack;
        private GameObject btnHome;
        private GameObject btnBackBig;
        private GameObject btnHomeBig;
        private GameObject uiCurrency;

        //引用：https://github.com/Pathologicalgames/PoolManager/wiki/Pools#liststring-prefabs
        public int preloadAmount = 0;
        private bool cullDespawned = false;
        public int cullAbove;
        public int cullDelay;
        private bool limitInstances = false;
        public int limitAmount;
        private bool limitFIFO = false;
        public string preload;
        /// <summary>
        /// Suffix for the next pool name, so each new pool is named apart from earlier ones, e.g.
        /// poolUI0 and then poolUI1 after UnLoadAssetBundles.
        /// </summary>
        private int poolCount = 0;

        //控制当前打开的Panel ，防止重复创建
        private string lastOpenPanelName = string.Empty;

        //是否删除缓存中的对象
        public string CullDespawned
        {
            set
            {
                // Only the exact lowercase string "true" turns the option on; "True" or any other
                // text turns it off. The two setters below follow the same rule.
                if (value == "true")
                {
                    this.cullDespawned = true;
                }
                else
                {
                    this.cullDespawned = false;
                }
            }
        }

        //有限制的限制数量是否是FIFO：先进先出，当为FALSE前是相当于池子的大小，多余的对象都会创建 超过
        public string LimitInstances
        {
            set
            {
                if (value == "true")
                {
                    this.limitInstances = true;
                }
                else
                {
                    this.limitInstances = false;
                }
            }
        }


        public string LimitFIFO
        {
            set
            {
                if (value == "true")
                {
                    this.limitFIFO = true;
                }
                else
                {
                    this.limitFIFO = false;
                }
            }
        }

        void Start()
        {
            // Parent for opened panels; OnPanelLoaded searches for it again while it is still
            // null.
            UIRoot =  GameObject.Find("@UIPanel");
        }
        #region 优化代码
        /// <summary>
        /// 方便调用，直接传入参数
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public IEnumerator LoadUI(string path)
        {
            // On first use the pool is created only after waiting for the end of the frame.
            if (uiPool== null)
            {
                yield return new WaitForEndOfFrame();
                CreateUIPool();
            }

            // Each asset of the bundle becomes its own prefab pool with the settings above, so it
            // can later be spawned by its prefab name.
            GameObject[] uiItem = this.LoadManager.LoadAllAsset(path);
            foreach (GameObject item in uiItem)
            {
                PrefabPool uiPrefabPool = new PrefabPool(item.transform);
                uiPrefabPool.preloadAmount = preloadAmount;
                uiPrefabPool.cullDespawned = cullDespawned;
                uiPrefabPool.cullAbove = cullAbove;
                uiPrefabPool.cullDelay = cullDelay;
                uiPrefabPool.limitInstances = limitInstances;
                uiPrefabPool.limitAmount = limitAmount;
                uiPrefabPool.limitFIFO = limitFIFO;
                uiPool._perPrefabPoolOptions.Add(uiPrefabPool);

                uiPool.CreatePrefabPool(uiPrefabPool);
            }
            yield return null;
        }

        //创建对象池
        private void CreateUIPool()
        {
            uiPool = PoolManager.Pools.Create("poolUI"+ poolCount);
            // The pool group sits under this manager at the local origin with no rotation.
            uiPool.group.parent = gameObject.transform;
            uiPool.group.localPosition = new Vector3(0,0,0);
            uiPool.group.localRotation = Quaternion.identity;
            poolCount ++;
        }

        /// <summary>
        /// 预读取公共的AssetBundle
        /// </summary>
        public void LoadPreloadAbs()
        {
            if (uiPool == null)
            {
                CreateUIPool();
            }

            // Every file under ui/common in the data path is loaded at once; LoadManager gets a
            // path relative to ui/.
            string filepath = Util.DataPath + "ui/common";
            string[] bundleNames = ResourceManager.GetFiles(filepath);

            for (int i = 0; i < bundleNames.Length; i++)
            {
                string streamingPath = "ui/" + ResourceManager.GetStreamingPath(bundleNames[i]);
                GameObject[] uiItem = this.LoadManager.LoadAllAsset(streamingPath);
                foreach (GameObject item in uiItem)
                {
                    PrefabPool uiPrefabPool = new PrefabPool(item.transform);
                    uiPrefabPool.preloadAmount = preloadAmount;
                    uiPrefabPool.cullDespawned = cullDespawned;
                    uiPrefabPool.cullAbove = cullAbove;
                    uiPrefabPool.cullDelay = cullDelay;
                    uiPrefabPool.limitInstances = limitInstances;
                    uiPrefabPool.limitAmount = limitAmount;
                    uiPrefabPool.limitFIFO = limitFIFO;
                    uiPool._perPrefabPoolOptions.Add(uiPrefabPool);
                    uiPool.CreatePrefabPool(uiPrefabPool);
                }
            }
        }

        /// <summary>
        /// 预读取公共的AssetBundle
        /// </summary>
        public IEnumerator LoadPreloadAbsAsync()
        {
            // Does the same work as LoadPreloadAbs in one step; its only yield comes after all
            // bundles are loaded.
            if (uiPool == null)
            {
                CreateUIPool();
            }

            string filepath = Util.DataPath + "ui/common";
            string[] bundleNames = ResourceManager.GetFiles(filepath);

            for (int i = 0; i < bundleNames.Length; i++)
            {
                string streamingPath = "ui/" + ResourceManager.GetStreamingPath(bundleNames[i]);
                GameObject[] uiItem = this.LoadManager.LoadAllAsset(streamingPath);
                foreach (GameObject item in uiItem)
                {
                    PrefabPool uiPrefabPool = new PrefabPool(item.transform);
                    uiPrefabPool.preloadAmount = preloadAmount;
                    uiPrefabPool.cullDespawned = cullDespawned;
                    uiPrefabPool.cullAbove = cullAbove;
                    uiPrefabPool.cullDelay = cullDelay;
                    uiPrefabPool.limitInstances = limitInstances;
                    uiPrefabPool.limitAmount = limitAmount;
                    uiPrefabPool.limitFIFO = limitFIFO;
                    uiPool._perPrefabPoolOptions.Add(uiPrefabPool);
                    uiPool.CreatePrefabPool(uiPrefabPool);
                }
            }
            yield return null;
        }

        //从对象池中获取对象
        public GameObject CreateUI(string assetName)
        {
          return  CreateUI(assetName, null);
        }

        public Transform GetAsset(string assetName)
        {
            // The pool must already exist, so LoadUI or LoadPreloadAbs has to have run first.
            Transform trans = uiPool.Spawn(assetName);
            if(trans == null)
            {
                Debuger.LogError("PoolManager中不存在" + assetName);
                return null;
            }
                

            trans.name = assetName;
            // A panel-tagged object is opened as a panel right away. For a cached common panel,
            // OnPanelLoaded returns the spawned copy to the pool, and the cached panel from
            // dicPanels is returned instead.
            if (trans.tag == panelTag)
            {
                OnPanelLoaded(trans.name, -1, trans);
                // An ordinary panel maps to the spawned object itself after OnPanelLoaded, so this
                // swap changes trans only for a reshown common panel.
                if (dicPanels.ContainsKey(assetName)) trans = dicPanels[assetName].transform;   //缓存的面板被重新显示
            }
            // The local reset runs after the swap, so it applies to whichever object is returned.
            trans.localRotation = Quaternion.identity;
            trans.localPosition = new Vector3(0f, 0f, 0f);
            trans.localScale = new Vector3(1f, 1f, 1f);
            return trans;
        }
        /// <summary>
        /// 设置Spine模型的shader
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        private IEnumerator SetSpineShader(Renderer r)
        {
            yield return new WaitForEndOfFrame();
            // The renderer's shader is replaced by the one Shader.Find returns for its own name,
            // after waiting for the end of the frame.
            r.material.shader = Shader.Find(r.material.shader.name);
        }

        //从对象池中获取对象
        public GameObject CreateUI(string assetName, LuaFunction func)
        {
            Transform ob = GetAsset(assetName);
            if (func != null) func.Call(ob.gameObject);
            return ob.gameObject;
        }

        public GameObject CreateUI(string assetName, LuaFunction func, int args)
        {
            Transform ob = GetAsset(assetName);
            if (func != null) func.Call(ob.gameObject, args);
            return ob.gameObject;
        }


        public override int AddCallBack(LuaFunction func)
        {
            return base.AddCallBack(func);
        }

        public override int AddCallBack(LuaFunction func, int args)
        {
            return base.AddCallBack(func, args);
        }

        //用于Native Canvas调用
        public void CreatePanel(string assetName, int session)
        {
            // A repeat request for the panel opened last is ignored until ReturnBackUI or
            // ClearOpenHistory clears lastOpenPanelName.
            if (lastOpenPanelName == assetName)  
                return;

            lastOpenPanelName = assetName;
            // A panel not yet tracked has its bundle loaded first and its name recorded for
            // unloading; a tracked one is opened straight away.
            if (dicPanels.ContainsKey(assetName) == false)
            {
                loadedAbs.Add(assetName);
                StartCoroutine(StartLoadPanel(assetName, session, assetName));
            }
            else
            {
                OnPanelLoaded(assetName, session);
            }
        }

         
        private IEnumerator StartLoadPanel(string abName, int session, string assetName = "")
        {
            // The bundle path is ui/panel/ plus the name plus .ab, and the panel is opened only
            // after that load has finished.
            yield return StartCoroutine(LoadUI("ui/panel/" + abName + ".ab"));

            // An empty assetName loads the bundle without opening a panel, as LoadOrUnloadBattleUI
            // does.
            if (assetName != string.Empty)
                OnPanelLoaded(assetName, session);

        }

        public void LoadOrUnloadBattleUI(bool isLoad, string abName)
        {
            // All tracked panels go back to the pool before battle UI is loaded or unloaded.
            ClearOpenHistory();
            if (isLoad)
            {
                // The battle bundle load only starts here; the earlier panel bundles are unloaded
                // in the same frame, without waiting for it, and their list is emptied.
                StartCoroutine(StartLoadPanel(abName, -1, string.Empty));
                for (int i = 0; i < loadedAbs.Count; i++)
                {
                    LoadManager.UnLoadAssetBundle("ui/panel/" + loadedAbs[i].ToLower() + ".ab", true);
                }
                loadedAbs.Clear();
            }
            else
            {
                LoadManager.UnLoadAssetBundle("ui/panel/" + abName.ToLower() + ".ab", true);
            }
        }

        /// <summary>
        /// Opens a panel by name. session -1 means no callback into the script side. A panel
        /// already spawned (GetAsset) is opened instead of a new one, or given back to the pool
        /// when the cached panel is shown again.
        /// </summary>
        public void OnPanelLoaded(string assetName, int session = -1, Transform spawned = null)
        {
            // A common panel that is already known is shown again rather than spawned anew.
            if (dicPanels.ContainsKey(assetName) && panelInfo[assetName].type == (int)PanelType.common)
            {
                if (spawned != null) uiPool.Despawn(spawned);
                if (OnStartCreatePanel != null)
                    OnStartCreatePanel.Call(assetName);
                // A reshown common panel always hides the scene, whatever its sceneHide value.
                HideSceneObject(true);
                OpenCommonPanel(assetName, session);
                return;
            }

            // Without an object from GetAsset the panel is spawned here, so CreatePanel callers
            // get a new instance.
            Transform panel = spawned != null ? spawned : uiPool.Spawn(assetName);
            panel.name = assetName;

            // The create event fires before the panel is parented, tracked or shown.
            if (OnStartCreatePanel != null)
                OnStartCreatePanel.Call(assetName);

            if (panelInfo.ContainsKey(assetName))
            {
                // sceneHide 1 shortens the main camera's far plane through HideSceneObject.
                if (panelInfo[assetName].sceneHide == 1)
                {
                    HideSceneObject(true);
                }
                //是面板有缓存业务逻辑
                if (panelInfo[assetName].type == (int)PanelType.common)
                {
                    // Only the first instance of a common panel is kept; later opens reuse it
                    // through the early return above.
                    if (!commonPanels.ContainsKey(assetName))
                        commonPanels[assetName] = panel.gameObject;
                }
            }
            else
            {
                Debuger.LogError(assetName + " is not in the panelInfo");
            }

            //每个ui  panel 只需要管理lua的生命周期就行了
            LuaBehaviour script = panel.GetComponent<LuaBehaviour>();
            // A LuaBehaviour is added when absent, so every opened panel carries one.
            if (script == null)
            {
                script = panel.gameObject.AddComponent<LuaBehaviour>();
            }
      

            // Covers panels opened while the root has not been found yet.
            if (UIRoot == null)
            {
                UIRoot = GameObject.Find("@UIPanel");
            }
            panel.transform.SetParent(UIRoot.transform);
            panel.localRotation = Quaternion.identity;
            panel.localPosition = new Vector3(0f, 0f, 0f);
            panel.localScale = new Vector3(1f, 1f, 1f);

            // The currency panel stays out of dicPanels and the history; it supplies the back and
            // home buttons and is moved to last sibling below so it draws over panels opened
            // later.
            if (assetName == "UICurrencyPanel")
            {
                playerResource = panel.gameObject;

                uiCurrency = panel.gameObject;

                btnBack = Helper.FindChild(panel.gameObject, "btnBack");
                btnHome = Helper.FindChild(panel.gameObject, "btnHome");
                btnBackBig = Helper.FindChild(panel.gameObject, "btnBackBig");
                btnHomeBig = Helper.FindChild(panel.gameObject, "btnHomeBig");
            }

            else if (assetName == "UIGuidePanel")
            {
                //do nothing
            }
            else
            {
                // Ordinary panels are tracked and pushed onto the history; the guide panel is
                // neither.
                dicPanels[panel.name] = panel.gameObject;
                uiOpenHistory.Add(panel.name);
                if (playerResource != null)
                    playerResource.transform.SetAsLastSibling();
            }

            // Button state is applied only after the currency panel has loaded. The main scene
            // panel hides back and home, and a pop panel shows the currency bar with all four buttons
            // hidden.
            if (btnHome != null)
            {
                if (assetName != "UIMainScenePanel")
                {
                    btnBack.SetActive(true);
                    btnHome.SetActive(true);
                    btnBackBig.SetActive(true);
                    btnHomeBig.SetActive(true);
                }
                else
                {
                    btnBack.SetActive(false);
                    btnHome.SetActive(false);
                    btnBackBig.SetActive(false);
                    btnHomeBig.SetActive(false);
                }

                // panelInfo is read without a check, so once the buttons are found the currency
                // panel itself needs an entry too.
                if (panelInfo[panel.name].type == (int)PanelType.pop)
                {
                    uiCurrency.SetActive(true);
                    btnBack.SetActive(false);
                    btnHome.SetActive(false);
                    btnBackBig.SetActive(false);
                    btnHomeBig.SetActive(false);
                }
            }

            // openType 1 plays the scale-in animation on the child named pnlRoot; a panel without
            // that child simply appears.
            if (panelInfo[assetName].openType == 1)
            {
                GameObject pnl = Helper.FindChild(panel.gameObject, "pnlRoot");
                if (pnl != null)
                {
                    StartCoroutine(StartOpenPanel(pnl));
                }
            }

            //调用lua脚本中的方法 传递gameObject对象
            if (session != -1)
            {
                CallBackLuaMethod(panel.gameObject, session);
            }


        }

        private IEnumerator StartOpenPanel(GameObject go)
        {
            // The root grows from zero to 1.06 in 0.1 s, then settles to 1.0 in 0.06 s; the wait
            // matches the first tween's time so the second starts as it ends.
            go.transform.localScale = new Vector3(0,0,0);
            Hashtable args = new Hashtable();
            args.Add("scale", new Vector3(1.06f, 1.06f, 1.06f));
            args.Add("time", 0.1f);
            args.Add("EaseType", iTween.EaseType.linear);
            args.Add("oncomplete", "UIManager.OnOpenUIFinish");
            iTween.ScaleTo(go, args);
            
            yield return new WaitForSeconds(0.1f);

            Hashtable args2 = new Hashtable();
            args2.Add("scale", new Vector3(1.0f, 1.0f, 1.0f));
            args2.Add("time", 0.06f);
            args2.Add("EaseType", iTween.EaseType.linear);
            args2.Add("oncomplete", "UIManager.OnOpenUIFinish");
            iTween.ScaleTo(go, args2);
            yield return null;
        }

        /// <summary>
        /// ui打开动画 播放完成后回调
        /// </summary>
        public void OnOpenUIFinish() 
        {
            print("OnOpenUIFinish");
        }

        public void AddOpenPanel(string pnlName)
        {
            // Appends without checking, so a name already in the history is added again.
            uiOpenHistory.Add(pnlName);
        }

        /// <summary>
        /// 显示或隐藏场景物体 
        /// </summary>
        /// <param name="hide">If set to <c>true</c> hide.</param>
        public void HideSceneObject(bool hide)
        {
            if (hide)
            {
                // A far plane of 10 stops the main camera rendering anything farther than 10 units
                // behind the UI; 1000 restores the view. Camera.main must exist.
                Camera.main.farClipPlane = 10;
            }
            else
            {
                Camera.main.farClipPlane = 1000;
            }
        }

        /// <summary>
        /// 根据名称获取panel
        /// </summary>
        /// <param name="pnlName">Name name.</param>
        /// <returns>The panel.</returns>
        public GameObject GetPanel(string pnlName)
        {
            if (dicPanels.ContainsKey(pnlName))
            {
                return dicPanels[pnlName];
            }

            return null;
        }

        //reset UI home  close lastest UI
        public void OpenHomePanel()
        {
            // Walks the history from the top and closes panels with ReturnBackUI until the main
            // scene panel is on top; index 0 is never closed. Each call removes one entry, so i
            // then indexes the new top: history Main, Bag, Shop closes Shop, then Bag, then stops.
            for (int i = uiOpenHistory.Count - 1; i >= 1; i--)
            {
                if (uiOpenHistory[i] != "UIMainScenePanel")
                {
                    ReturnBackUI();
                }
                else
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 切换场景需要卸载掉所有的资源
        /// </summary>
        public void UnLoadAssetBundles()
        {
            //清空对象池。删除整个对象池并且销毁游戏对象
            Destroy(uiPool.gameObject);
            // Destroying the pool object removes every object under it, so uiPool is cleared and
            // LoadPreloadAbs at the end builds a new pool with the common bundles.
            uiPool = null;

            dicPanels.Clear();

            LoadManager loadMgr = AppFacade.Instance.GetManager<LoadManager>("LoadManager");
            // Bundle names are lowercased for the path, as LoadManager keys them.
            for (int i = loadedAbs.Count - 1; i >= 0; i--)
            {
                loadMgr.UnLoadAssetBundle("ui/panel/" + loadedAbs[i].ToLower() + ".ab", false);
            }
            loadedAbs.Clear();

            LoadPreloadAbs();
        }

        /// <summary>
        /// 关闭其他panel
        /// </summary>
        /// <param name="pnlName">Name name.</param>
        public void CloseOtherPanel(string pnlName)
        {
            // Other panels are only deactivated; they stay in dicPanels and the history.
            foreach (string key in dicPanels.Keys)
            {
                if (key != pnlName)
                {
                    dicPanels[key].SetActive(false);
                }
            }
        }

        /// <summary>
        /// 关闭(销毁所有panel删除字典中的数据)
        /// </summary> 
        public void CloseAllPanel()
        {
            // Despawns history entries from the top down, then the currency panel, which must have
            // been opened; dicPanels keeps its entries.
            for (int i = uiOpenHistory.Count - 1; i >= 0; i--)
                uiPool.Despawn(dicPanels[uiOpenHistory[i]].transform);
            uiPool.Despawn(playerResource.transform);
            uiOpenHistory.Clear();
        }


        /// <summary>
        /// 打开通用性panel
        /// </summary>
        /// <param name="pnlName"></param>
        private void OpenCommonPanel(string pnlName, int session = -1)
        {
            // A name not in dicPanels is ignored. The currency bar and buttons are set here
            // without the null check OnPanelLoaded uses, so the currency panel must already be
            // open.
            if (dicPanels.ContainsKey(pnlName))
            {
                dicPanels[pnlName].SetActive(true);
                uiOpenHistory.Add(pnlName);

                if (pnlName != "UIMainScenePanel")
                {
                    uiCurrency.SetActive(true);
                    btnBack.SetActive(true);
                    btnHome.SetActive(true);
                    btnBackBig.SetActive(true);
                    btnHomeBig.SetActive(true);
                }
                else
                {
                    uiCurrency.SetActive(true);
                    btnBack.SetActive(false);
                    btnHome.SetActive(false);
                    btnBackBig.SetActive(false);
                    btnHomeBig.SetActive(false);
                }

                if (panelInfo[pnlName].openType == 1)
                {
                    GameObject pnl = Helper.FindChild(dicPanels[pnlName], "pnlRoot");
                    if (pnl != null)
                    {
                        StartCoroutine(StartOpenPanel(pnl));
                    }
                }

                if (session != -1)
                {
                    CallBackLuaMethod(dicPanels[pnlName], session);
                }

                
            }
        }

        private void CloseCommonPanel(GameObject go)
        {
            // The panel leaves the history and is hidden, not despawned, so commonPanels can
            // reshow it. The new top is reactivated unless it is the card battle panel; the main
            // scene panel restores the currency bar with buttons hidden, and the arena panel hides
            // the bar.
            uiOpenHistory.Remove(go.name);

            if (uiOpenHistory.Count != 0)
            {
                if (uiOpenHistory[uiOpenHistory.Count - 1] != "UICardBattlePanel")
                {
                    dicPanels[uiOpenHistory[uiOpenHistory.Count - 1]].SetActive(true);
                }
                if (uiOpenHistory[uiOpenHistory.Count - 1] == "UIMainScenePanel")
                {
                    uiCurrency.SetActive(true);
                    btnBack.SetActive(false);
                    btnHome.SetActive(false);
                    btnBackBig.SetActive(false);
                    btnHomeBig.SetActive(false);
                }
                else if (uiOpenHistory[uiOpenHistory.Count - 1] == "UIArenaPanel")
                {
                    uiCurrency.SetActive(false);
                }
            }

            go.SetActive(false);

            // Closing any panel but the guide panel restores the far plane, even when the panel
            // now on top also hides the scene.
            if (go.name != "UIGuidePanel")
            {
                HideSceneObject(false);
            }
        }


        public void AddPanelInfo(string id, string name, int type, int sceneHide, int openType)
        {
            UIPanel info = new UIPanel();
            info.id = id;
            info.name = name;
            info.type = type;
            info.sceneHide = sceneHide;
            info.openType = openType;

            // Keyed by name rather than id, since every lookup uses the panel or asset name.
            panelInfo[name] = info;
        }

        /// <summary>
        /// 面板是否已经打开
        /// </summary>
        /// <returns><c>true</c>, if panel open was ised, <c>false</c> otherwise.</returns>
        public bool IsPanelOpen(string pnlName)
        {
            // A panel counts as open while its name is anywhere in the history.
            if (uiOpenHistory.Contains(pnlName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取UI未关闭的数量
        /// </summary>
        /// <returns>The current panel count.</returns>
        public int GetCurrentPanelCount()
        {
            return uiOpenHistory.Count;
        }

        public void ClearOpenHistoryCallBack()
        {
            // Each open panel's script gets OnPanelClose, in opening order, before the history is
            // cleared.
            for (int i = 0; i <= uiOpenHistory.Count - 1; i++)
            {
                //执行lua对应界面的
                Util.CallMethod(uiOpenHistory[i], "OnPanelClose", string.Empty);
            }
            ClearOpenHistory();

        }

        public void ClearOpenHistory()
        {
            // Common panels leave dicPanels first so the second loop does not despawn them again;
            // one already destroyed compares equal to null and is skipped.
            foreach (string key in commonPanels.Keys)
            {
                //dicPanels字典中如果包含了commonPanels的key 删除dicPanels
               if (dicPanels.ContainsKey(key))
                {
                    dicPanels.Remove(key);
                }

                //回收到pool中
                if (commonPanels[key] != null)
                {
                    uiPool.Despawn(commonPanels[key].transform);
                }
            }
            commonPanels.Clear();

            //回收panel
            foreach (string key in dicPanels.Keys)
            {
                uiPool.Despawn(dicPanels[key].transform);
            }
            dicPanels.Clear();
            uiOpenHistory.Clear();
            // Clearing the last name lets CreatePanel open that panel again.
            lastOpenPanelName =  string.Empty;
        }

        /// <summary>
        /// 返回uiPool的根对象
        /// </summary>
        /// <returns></returns>
        public GameObject GetUIPoolRoot()
        {
            return uiPool.gameObject;
        }

        // 清空创建打开界面时触发事件
        public void ClearOpenPanelEvent()
        {
            // After this, opening a panel no longer notifies the script side.
            OnStartCreatePanel = null;
        }

        /// <summary>
        /// 获取已打开界面的数量
        /// </summary>
        /// <returns></returns>
        public int GetOpenedPanelCount()
        {
            // Same value as GetCurrentPanelCount.
            return uiOpenHistory.Count;
        }

        /// <summary>
        /// Destroy Panel
        /// </summary>
        /// <param name="go"></param>
        public void DestroyUI(GameObject go)
        {
            if (go == null)
                return;

            // A panel-tagged object needs a panelInfo entry: a common one is only hidden by
            // CloseCommonPanel, any other leaves dicPanels and the history before it is despawned.
            if (go.tag == panelTag)
            {
                if (panelInfo[go.name].type == (int)PanelType.common)
                {
                    CloseCommonPanel(go);
                    return;
                }

                dicPanels.Remove(go.name);
                uiOpenHistory.Remove(go.name);
            }
            
            // The object is moved under the pool and despawned only if the pool still counts it as
            // spawned, so a second call for it does not despawn it again.
            go.transform.SetParent(this.uiPool.transform);

            if (uiPool.IsSpawned(go.transform))
                uiPool.Despawn(go.transform);
        }


        //as long as back key has pressed , go back previous ui.
        public void ReturnBackUI()
        {
            // The history must not be empty and its top name must be in dicPanels. Clearing the
            // last name lets the closed panel be requested again.
            lastOpenPanelName = string.Empty;
            GameObject lastOpenUIPanel = dicPanels[uiOpenHistory[uiOpenHistory.Count - 1]];
            if (lastOpenUIPanel.tag == panelTag)
            {
                // The panel's script hears OnPanelClose before any state changes.
                Util.CallMethod(uiOpenHistory[uiOpenHistory.Count - 1], "OnPanelClose", string.Empty);
                if (panelInfo[lastOpenUIPanel.name].type == (int)PanelType.common)
                {
                    CloseCommonPanel(lastOpenUIPanel);
                    return;
                }

                dicPanels.Remove(lastOpenUIPanel.name);

                // The previous panel is reshown only if another entry remains. The panel leaves
                // the history either way and is despawned below.
                if (uiOpenHistory.Count > 1)
                {
                    // The scene is shown again only when a panel remains below; the arena panel
                    // also has InitFightTeam called on its controller.
                    HideSceneObject(false);

                    uiOpenHistory.Remove(lastOpenUIPanel.name);
                    dicPanels[uiOpenHistory[uiOpenHistory.Count - 1]].SetActive(true);
                    if (uiOpenHistory[uiOpenHistory.Count - 1] == "UIMainScenePanel")
                    {
                        uiCurrency.SetActive(true);
                        btnBack.SetActive(false);
                        btnHome.SetActive(false);
                        btnBackBig.SetActive(false);
                        btnHomeBig.SetActive(false);
                    }
                    else if (uiOpenHistory[uiOpenHistory.Count - 1] == "UIArenaPanel")
                    {
                        uiCurrency.SetActive(false);
                        Util.CallMethod("UIArenaCtrl", "InitFightTeam", string.Empty);
                    }
                }
                else
                    uiOpenHistory.Remove(lastOpenUIPanel.name);
            }

            // Ordinary panels end here in the pool; common panels returned earlier stay cached and
            // hidden.
            uiPool.Despawn(lastOpenUIPanel.transform);
        }

        #endregion
    }
}
