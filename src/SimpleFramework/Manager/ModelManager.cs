/*
 * Loads model asset bundles into one PathologicalGames SpawnPool and hands spawned models, icons
 * and audio objects to Lua callbacks identified by a session number. CreateAsset derives a bundle
 * name from the underscore-separated asset name. The first request for a bundle loads it through
 * LoadModel, which registers one PrefabPool per prefab using this component's pool option fields;
 * later requests spawn directly. Spawned models get a Model component and a disabled
 * CharacterController. Sounds created in battle maps are cached until ClearBattleAssets. The pool
 * has to be created by LoadPreloadAbs or LoadPreloadAbsAsync before anything is spawned, and
 * UnLoadAssetBundles destroys it and rebuilds it from the common bundles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LuaInterface;
using PathologicalGames;
using System.IO;
using SimpleFramework;
using SimpleFramework.Manager;

namespace SimpleFramework.Manager
{
public class ModelManager : View
{
    /// <summary>
    /// 模型缓存池
    /// </summary>
    private SpawnPool modelPool;

    /// <summary>
    /// 是否能播放音效
    /// </summary>
    public bool playAudio = true;


    /// <summary>
    /// 模型的AB名称列表
    /// </summary>
    private List<string> modelABs = new List<string>();


    /// <summary>
    /// 模型音效AB
    /// </summary>
    private Dictionary<string, GameObject> modelAudios = new Dictionary<string,GameObject>();
    /// <summary>
    /// 战斗缓存的资源
    /// </summary>
    private Dictionary<int, GameObject> battleModels = new Dictionary<int, GameObject>();

    /// <summary>
    /// 初始化几个
    /// </summary>
    public int preloadAmount = 0;
    /// <summary>
    /// 默认不剔除
    /// </summary>
    public bool cullDespawned = false;
    /// <summary>
    /// 剔除是否应该做    
    /// </summary>
    public int cullAbove = 0;
    /// <summary>
    /// 剔除延时
    /// </summary>
    public int cullDelay = 0;
    /// <summary>
    /// 实例化限制
    /// </summary>
    public bool limitInstances = false;
    /// <summary>
    /// 限制数量
    /// </summary>
    public int limitAmount = 0;
    /// <summary>
    /// 限制FIF
    /// </summary>
    public bool limitFIFO = false;
    /// <summary>
    /// 预加载
    /// </summary>
    public string preload = null;

    /// <summary>
    /// Setter only, for string configuration: only the exact lowercase "true" enables the option,
    /// so "True", "1" or null all set it to false. LimitInstances and LimitFIFO follow the same
    /// rule.
    /// </summary>
    public string CullDespawned
    {
        set
        {
            if (value == "true")
            {
                cullDespawned = true;
            }
            else
            {
                cullDespawned = false;
            }
        }
    }

    public string LimitInstances
    {
        set
        {
            if (value == "true")
            {
                limitInstances = true;
            }
            else
            {
                limitInstances = false;
            }
        }
    }
    public string LimitFIFO
    {
        set
        {
            if (value == "true")
            {
                limitFIFO = true;
            }
            else
            {
                limitFIFO = false;
            }
        }
    }

    /// <summary>
    /// 从PlayerPerfs中读取数据初始化模型音效
    /// </summary>
    void Start()
    {
        // The sound-effect setting is consulted only when AveFPS is nonzero; a zero AveFPS leaves
        // playAudio true.
        int aveFPS = Helper.GetPlayerPrefs("AveFPS");
        if (aveFPS != 0)
        {
            int soundEffect = Helper.GetPlayerPrefs("togSoundEffect");
            if (soundEffect == 0)
            {
                playAudio = false;
            }
        }
    }
    /// <summary>
    /// 加载资源结束之后，参数是个资源
    /// </summary>
    public override int AddCallBack(LuaFunction func)
    {
        return base.AddCallBack(func);
    }

    /// <summary>
    /// 加载模型结束之后,参数是个模型npc数据
    /// </summary>
    public override int AddCallBack(LuaFunction func,int args)
    {
        return base.AddCallBack(func, args);
    }


    /// <summary>
    /// 创建模型
    /// </summary>
    public void CreateAsset(string assetName,int session)
    {
        // Examples of the bundle name: "Icon_x_hero" gives type "Icon" and bundle "hero" (the last
        // part), "NPC_Icon_boss" gives "npc/boss", and "Hero_01" gives "Hero" (the first part).
        string[] names = assetName.Split('_');
        string resType = names[0];
        string abName = String.Empty;
        if (resType == ResourceType.Icon.ToString() || resType == ResourceType.Audio.ToString() || resType == ResourceType.UI.ToString())
        {
            //头像，确定所属资源包
            abName = names[names.Length - 1];
        }
        else if (resType == ResourceType.NPC.ToString())
            abName = "npc/" + names[names.Length - 1];
        else
        {
            abName = names[0];
        }
        //这个AB包还没有加载过
        if (!modelABs.Contains(abName.ToLower()))
        {
            // The name is recorded in lowercase before loading starts, so a repeat request for the
            // same bundle takes the spawn-only branch.
            modelABs.Add(abName.ToLower());
            // StartCoroutine runs the coroutine up to its first yield at once, so the bundle is
            // loaded and the callback has fired before this call returns.
            StartCoroutine(StartLoadModel(abName, assetName, resType, session));
        }
        else
        {
            if (resType == ResourceType.Icon.ToString())
            {
                OnIconLoaded(assetName, session);
            }
            else if (resType == ResourceType.Audio.ToString())
            {
                OnAudioLoaded(assetName, session);
            }
            else if (resType == ResourceType.NPC.ToString())
            {
                // An NPC asset whose second part is "Icon" is spawned as an icon after "NPC_" is
                // removed; for example, "NPC_Icon_boss" spawns "Icon_boss".
                if (assetName.Split('_')[1] == ResourceType.Icon.ToString())
                {
                    assetName = assetName.Replace("NPC_", String.Empty);
                    OnIconLoaded(assetName, session);
                }
                else
                {
                    OnModelLoaded(assetName, session);
                }
            }
            else
            {
                OnModelLoaded(assetName, session);
            }
        }
    }
    /// <summary>
    /// 创建模型头像
    /// </summary>
    /// <param name="iconName">头像名称</param>
    /// <param name="session">session</param>
    public void CreateModelIcon(string iconName, int session)
    {
        OnIconLoaded(iconName, session);
    }

    /// <summary>
    /// 创建模型头像
    /// </summary>
    /// <param name="iconName">头像名称</param>
    public GameObject CreateModeIcon(string iconName)
    {
        // Same spawn and reset as OnIconLoaded, but the object is returned directly instead of
        // going to a Lua callback.
        Transform ob = modelPool.Spawn(iconName);
        ob.localRotation = Quaternion.identity;
        ob.localPosition = new Vector3(0f, 0f, 0f);
        ob.name = iconName;

        return ob.gameObject;
    }

    private int poolCount;
    /// <summary>
    /// 创建池
    /// </summary>
    void CreatePool()
    {
        // The counter gives every pool a distinct name, such as Models0 and then Models1, because
        // UnLoadAssetBundles destroys the pool and a new one is created afterwards.
        modelPool = PoolManager.Pools.Create("Models" + poolCount);
        modelPool.group.parent = this.gameObject.transform;
        modelPool.group.localPosition = new Vector3(0, 0, 0);
        modelPool.group.localRotation = Quaternion.identity;

        poolCount++;
    }

    /// <summary>
    /// 开始加载模型
    /// </summary>
    IEnumerator StartLoadModel(string abName,string assetName,string assetType,int session)
    {
        // Bundle path examples: "hero" loads "models/hero.ab", and an NPC bundle loads
        // "models/npc/boss.ab".
        LoadModel("models/" + abName + ".ab");
        //头像在模型加载之后加载
        if (assetType == ResourceType.Icon.ToString())
        {
            OnIconLoaded(assetName, session);
        }
        else if (assetType == ResourceType.Audio.ToString())
        {
            OnAudioLoaded(assetName, session);
        }
        else if (assetType == ResourceType.NPC.ToString())
        {
            if (assetName.Split('_')[1] == ResourceType.Icon.ToString())
            {
                assetName = assetName.Replace("NPC_", String.Empty);
                OnIconLoaded(assetName, session);
            }
            else
            {
                OnModelLoaded(assetName, session);
            }
        }
        else
        {
            OnModelLoaded(assetName, session);
        }
        yield return null;
    }
    /// <summary>
    /// 预加载资源
    /// </summary>
    public void LoadPreloadAbs()
    {
        if (modelPool == null)
        {
            //创建一个对象池
            CreatePool();
        }
        // The pool is created even when this folder is missing, so spawning works afterwards, but
        // no common prefabs are registered.
        string filepath = Util.DataPath + "models/common";
        if (!Directory.Exists(filepath))
        {
            return;
        }
        string[] files = ResourceManager.GetFiles(filepath);
        foreach (string file in files)
        {
            string streamingPath = ResourceManager.GetStreamingPath(file);
            LoadModel("models/" + streamingPath);  
        }
    }
    /// <summary>
    /// 加载公共模型到模型加载池中
    /// </summary>
    public IEnumerator LoadPreloadAbsAsync()
    {
        if (modelPool == null)
        {
            //创建一个对象池
            CreatePool();
        }
        string filepath = Util.DataPath + "models/common";
        if (!Directory.Exists(filepath))
        {
            // Leaves after pool creation, in the same way as LoadPreloadAbs.
            yield break;
        }
        string[] bundleNames = ResourceManager.GetFiles(filepath);
        int bundleNamesLen = bundleNames.Length;
        int bundleIndex = 0;
        while (bundleIndex < bundleNamesLen)
        {
            string streamingPath = ResourceManager.GetStreamingPath(bundleNames[bundleIndex]);
            // The loop never yields, so all common bundles load in the same frame; the single
            // yield comes at the end.
            LoadModel("models/" + streamingPath);
            bundleIndex++;
        }
        yield return null;
    }
    /// <summary>
    /// 卸载全部模型
    /// </summary>
    public void UnLoadAssetBundles()
    {
        // Destroying the pool also destroys all spawned models, icons and audio under it, so the
        // battle audio cache is emptied too.
        GameObject.Destroy(modelPool.gameObject);
        // Cleared so the next LoadPreloadAbs call creates a fresh pool.
        modelPool = null;
        modelAudios.Clear();
        LoadManager loadManager = AppFacade.Instance.GetManager<LoadManager>("LoadManager");
        // Each recorded name is rebuilt into "models/<name>.ab" for unloading.
        for (int i = modelABs.Count - 1; i >= 0; i--)
        {
            loadManager.UnLoadAssetBundle("models/" + modelABs[i] + ".ab", false);
        }
        // Cleared before the reload so that only the common bundles are recorded again.
        modelABs.Clear();

        //重新加载模型池
        LoadPreloadAbs();
    }

    /// <summary>
    /// 读取加载模型
    /// </summary>
    public void LoadModel(string path)
    {
        string[] names = path.Split('/');
        // The bundle name is the last path segment up to its first dot; for example,
        // "models/common/fx.ab" gives "fx".
        string abName = names[names.Length - 1].Split('.')[0];
        modelABs.Add(abName.ToLower());

        // Each prefab first gets animator setup, then its own PrefabPool.
        GameObject[] prefabs = LoadManager.LoadAllAsset(path);
        foreach (GameObject item in prefabs)
        {
            AddAnimator(item);
            PrefabPool mPrefabPool = new PrefabPool(item.transform);
            // The option fields are read at load time, so changing them later affects only bundles
            // loaded after the change.
            mPrefabPool.preloadAmount = preloadAmount;
            mPrefabPool.cullDespawned = cullDespawned;
            mPrefabPool.cullAbove = cullAbove;
            mPrefabPool.cullDelay = cullDelay;
            mPrefabPool.limitInstances = limitInstances;
            mPrefabPool.limitAmount = limitAmount;
            mPrefabPool.limitFIFO = limitFIFO;
            modelPool._perPrefabPoolOptions.Add(mPrefabPool);
            modelPool.CreatePrefabPool(mPrefabPool);
        }
    }

    /// <summary>
    /// 模型加载成功
    /// </summary>
    void OnModelLoaded(string modelName,int session)
    {
        // Spawning by the full asset name, so the name has to match a prefab registered by
        // LoadModel.
        Transform ob = modelPool.Spawn(modelName);
        ob.localRotation = Quaternion.identity;
        ob.localPosition = new Vector3(0f, 0f, 0f);
        // The spawned instance is renamed to the asset name.
        ob.name = modelName;

        Model m = ob.gameObject.GetComponent<Model>();
        if (m == null)
        {
            m = ob.gameObject.AddComponent<Model>();
        }

        // A Model added just above runs Awake at once, and ModelBase.OnInit adds a
        // CharacterController there, so the lookup finds one.
        CharacterController controller = ob.gameObject.GetComponent<CharacterController>();
        controller.enabled = false;

        m.OnResCreateFinish(ob.gameObject);

        // The session number tells the Lua side which request this object answers.
        CallBackLuaMethod(ob.gameObject, session);
    }
    #region Add Animator
    /// <summary>
    /// 根据名称添加动画片
    /// </summary>
    /// <param name="model"></param>
    public void AddAnimator(GameObject model)
    {
        //判断层级做分别对待
        if (model.layer == 9 || model.layer == 10)
        {
            // Only objects on layers 9 and 10 get a ModelAction and an override controller; other
            // layers are left unchanged.
            ModelAction ma = model.gameObject.GetComponent<ModelAction>();
            if (ma == null)
            {
                ma = model.gameObject.AddComponent<ModelAction>();
            }
            LoadManager lm = AppFacade.Instance.GetManager<LoadManager>("LoadManager");
            AssetBundle animatorBundle = lm.GetAssetBundle("animator.ab");
            // Controller name examples: "Icon_hero" gives "hero", "hero" gives "hero", and
            // "UI_panel" gives "uipanel".
            string[] names = model.name.Split('_');
            string animatorName = names[0];
            if (names.Length > 1)
            {
                animatorName = names[1];
            }
            if (names[0] == ResourceType.UI.ToString())
            {
                animatorName = "ui" + animatorName;
            }
            // If the bundle has no controller of that name, the Animator keeps whatever controller
            // it already had.
            AnimatorOverrideController controller = animatorBundle.LoadAsset<AnimatorOverrideController>(animatorName);
            if (controller != null)
                model.GetComponent<Animator>().runtimeAnimatorController = controller;
        }
    }

    public void AddAnimator(GameObject model, string animatorName)
    {
            ModelAction ma = model.gameObject.GetComponent<ModelAction>();
            if (ma == null)
            {
                ma = model.gameObject.AddComponent<ModelAction>();
            }
            LoadManager lm = AppFacade.Instance.GetManager<LoadManager>("LoadManager");
            AssetBundle animatorBundle = lm.GetAssetBundle("animator.ab");

            // This overload applies on any layer; the "ui" prefix is added only when the name is
            // exactly "UI", giving "uiUI".
            if (animatorName==ResourceType.UI.ToString())
            {
                animatorName = "ui" + animatorName;
            }
            AnimatorOverrideController controller = animatorBundle.LoadAsset<AnimatorOverrideController>(animatorName);
            if (controller != null)
                model.GetComponent<Animator>().runtimeAnimatorController = controller;       
    }
    #endregion

    /// <summary>
    /// 给UFO怪物挂载一个阴影
    /// </summary>
    public void AddModelUFO(GameObject asset)
    {
        SkillManager mSkillManager = AppFacade.Instance.GetManager<SkillManager>("SkillManager");
        // The shadow sits under the asset's "EffectPivot" child, 0.1 above it and at a scale of
        // 0.2.
        GameObject shadow = mSkillManager.GetCommonAsset("ModelShadow");
        GameObject effectPivot = Helper.FindChild(asset, "EffectPivot");
        shadow.name = "shadow";
        shadow.transform.SetParent(effectPivot.transform);
        shadow.transform.localPosition = new Vector3(0, 0.1f, 0);
        shadow.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
    }
    #region OnAssetLoadFinish

    /// <summary>
    /// 头像加载成功
    /// </summary>
    void OnIconLoaded(string iconName, int session)
    {
        Transform ob = modelPool.Spawn(iconName);
        ob.localRotation = Quaternion.identity;
        ob.localPosition = new Vector3(0f, 0f, 0f);
        ob.name = iconName;

        CallBackLuaMethod(ob.gameObject, session);
    }

    /// <summary>
    /// 参数为音频名字全称
    /// </summary>
    public Audio CreateAudio(string audioName)
    {
        return CreateAudio(audioName, false);
    }

    public Audio CreateAudio(string audioName,bool isNpc)
    {
        Audio mAudio;
        // In battle maps the cached object is returned on every call, so repeated sounds reuse one
        // instance; its playAudio is refreshed below.
        if (modelAudios.ContainsKey(audioName))
        {
            mAudio = modelAudios[audioName].GetComponent<Audio>();
        }
        else
        {
            if (audioName == string.Empty)
            {
                return null;
            }
            // The bundle is taken from the second part of the name; for example, "Audio_hero_step"
            // gives "hero", or "npc/hero" when isNpc is true. If that bundle was never recorded,
            // the method logs an error and returns null.
            string abName = audioName.Split('_')[1];
            if (isNpc)
            {
                abName = "npc/" + abName;
            }
            if (!modelABs.Contains(abName.ToLower()))
            {
                Debuger.LogError("create asset: " + audioName + " and " + abName + " is not loaded");
                return null;
            }
            Transform obj = modelPool.Spawn(audioName);
            obj.localScale=new Vector3(1f, 1f, 1f);
            obj.localPosition = new Vector3(0f, 0f, 0f);
            obj.name = audioName;
            // A reused instance keeps its Audio component; only sounds spawned in pvp, pve and
            // singlepve maps are cached for reuse and released by ClearBattleAssets.
            mAudio = obj.gameObject.GetComponent<Audio>();
            if (mAudio == null)
            {
                mAudio = obj.gameObject.AddComponent<Audio>();
            }
            mAudio.audioType = GameAudioType.Model;
            // The scene type decides whether this sound is cached.
            MapType mapType = (MapType)SceneManager.GetCurrentSceneType();
            if (mapType == MapType.pvp || mapType == MapType.singlepve || mapType == MapType.pve)
            {
                // The ContainsKey check above means only new names reach this Add, so it never
                // meets a duplicate key.
                modelAudios.Add(audioName, mAudio.gameObject);
            }
        }
        // Applied to both cached and new instances, so a change to playAudio takes effect on the
        // next request.
        mAudio.playAudio = playAudio;
        return mAudio;
    }

    public GameObject GetPoolRoot()
    {
        return this.modelPool.gameObject;
    }

    public void ClearBattleAssets()
    {
        // Each cached sound is despawned, and its prefab pool is switched to cull despawned
        // instances; the pools are keyed by the same names.
        foreach (var item in modelAudios.Keys)
         {
            modelPool.Despawn(modelAudios[item].transform);
            modelPool.prefabPools[item].cullDespawned = true;
        }
        modelAudios.Clear();
    }
    /// <summary>
    /// 音效加载成功
    /// </summary>
    void OnAudioLoaded(string audioName, int session)
    {
        // Unlike CreateAudio, this spawns a new instance on every call and never caches it.
        Transform obj = modelPool.Spawn(audioName);
        obj.localScale = new Vector3(1f, 1f, 1f);
        obj.localPosition = new Vector3(0f, 0f, 0f);
        obj.name = audioName;
        Audio audiocomponent = obj.gameObject.GetComponent<Audio>();
        if (audiocomponent == null)
        {
            audiocomponent = obj.gameObject.AddComponent<Audio>();
        }
        audiocomponent.audioType = GameAudioType.Model;
        audiocomponent.playAudio = playAudio;
        CallBackLuaMethod(obj.gameObject, session);
    }
    #endregion

    /// <summary>
    /// 加载所有的model资源
    /// </summary>
    public IEnumerator LoadAllModels()
    {
        // Every bundle file under the models folder is loaded in one frame; the single yield comes
        // after the loop.
        string filepath = Util.DataPath + "models";
        string[] bundleNames = ResourceManager.GetFiles(filepath);
        int bundleNamesLen = bundleNames.Length;
        int bundleIndex = 0;
        while (bundleIndex < bundleNamesLen)
        {
            string streamingPath = ResourceManager.GetStreamingPath(bundleNames[bundleIndex]);
            LoadModel(streamingPath);
            bundleIndex++;
        }
        yield return null;
    }

    /// <summary>
    /// 生成
    /// </summary>
    public GameObject GetCommonAsset(string assetName)
    {
        // A bare spawn with no reset of position, rotation or name.
        Transform t = modelPool.Spawn(assetName);
        return t.gameObject;
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void DestroyModel(GameObject go)
    {
        // The object goes back under the pool at local z of -4 with unit scale, then is despawned
        // for reuse rather than destroyed.
        go.transform.parent = modelPool.transform;
        go.transform.localPosition = new Vector3(0, 0f, -4f);
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        modelPool.Despawn(go.transform);
    }

    public void SetPoolActive(bool active)
    {
    }


}
}
