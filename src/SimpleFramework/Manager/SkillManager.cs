/*
 * Keeps a PathologicalGames spawn pool of skill effect and audio objects under this GameObject,
 * and passes spawned instances back to Lua together with a session number. Bundles under skill/
 * are loaded through LoadManager. Each non-null prefab in them is recorded by name and, unless its
 * name starts with the audio segment, gets its own prefab pool built from the option fields.
 * skillPool is created only by LoadPreloadAbs or LoadPreloadAbsAsync, so one of them must run
 * before CreateAsset, GetCommonAsset, ClearAllSkills or DestroyEffect. Spawned instances go back
 * to the pool through DestroyEffect or ClearAllSkills. UnLoadAssetBundles drops the whole pool,
 * unloads the bundles and rebuilds from the common preload folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using PathologicalGames;

namespace SimpleFramework.Manager {

    /// <summary>
    /// 与特效相关的精灵对象统一对象池
    /// </summary>
    public class SkillManager : View {
        PathologicalGames.SpawnPool skillPool;                              //特效对象池
        /// <summary>
        /// Holds prefab names taken from loaded bundles, not bundle paths. CreateAsset looks names
        /// up here, and UnLoadAssetBundles rebuilds bundle paths from them.
        /// </summary>
        private List<string> loadedAssets = new List<string>();       //已经被加载的特效资源完整名称列表
        /// <summary>
        /// LoadEffect copies these options into each PrefabPool it creates, so changing them later
        /// affects only pools created afterwards.
        /// </summary>
        public int preloadAmount = 0;                     //每一类预加载数量
        public bool cullDespawned = false;               //无实例对象可销毁
        public int cullAbove = 0;                           //销毁过剩的无实例对象
        public int cullDelay = 0;                           //每次销毁时销毁对象的时间
        public bool limitInstances = false;             //限制对象池中的实例数量
        public int limitAmount = 0;                      //实例的限制数量
        public bool limitFIFO = false;                  //FIFO订单删除实例
        public string preload;
        private List<GameObject> spawnSkills = new List<GameObject>();  //正在显示的技能或者特效
        private List<GameObject> angerEffects = new List<GameObject>(); //怒气移动的特效
        public bool inBattle = false;                   //是否在战斗状态，控制战斗中动态加载的是否存入spawnSkills中
        public bool playAudio = true;                //是否播放音效
        private List<string> skillABs = new List<string>();           //需要加载的技能，城镇异步登录中需要的
        /// <summary>
        /// Gives each new pool its own name: the first is poolSkill0, and after one
        /// UnLoadAssetBundles the next is poolSkill1.
        /// </summary>
        private int poolCount = 0;                      //为创建多个对象池使用

        /// <summary>
        /// Only the exact, case-sensitive string "true" turns the option on; "True", null or any
        /// other string turns it off. LimitInstances and LimitFIFO follow the same rule.
        /// </summary>
        public string CullDespawned {
            set {
                if (value == "true") {
                    cullDespawned = true;
                } else {
                    cullDespawned = false;
                }
            }
        }

        public string LimitInstances {
            set {
                if (value == "true") {
                    limitInstances = true;
                } else {
                    limitInstances = false;
                }
            }
        }

        public string LimitFIFO {
            set {
                if (value == "true") {
                    limitFIFO = true;
                } else {
                    limitFIFO = false;
                }
            }
        }

        void Start() {
            // Sound effects are switched off only when AveFPS reads non-zero and togSoundEffect
            // reads zero; otherwise playAudio keeps its field value. OnAudioLoaded copies the flag
            // into each Audio component when it spawns, so changing it affects only later spawns.
            int aveFPS = Helper.GetPlayerPrefs("AveFPS");
            if (aveFPS != 0) {
                int soundEffect = Helper.GetPlayerPrefs("togSoundEffect");
                if (soundEffect == 0) {
                    playAudio = false;
                }
            }
        }

        /// <summary>
        /// 特效对象池
        /// </summary>
        private void CreatePool() {
            skillPool = PoolManager.Pools.Create("poolSkill" + poolCount);
            // The pool group sits under this object with zero offset and no rotation. Spawned
            // instances whose local position is reset therefore appear at this object's origin.
            skillPool.group.parent = this.gameObject.transform;
            skillPool.group.localPosition = new Vector3(0, 0, 0);
            skillPool.group.localRotation = Quaternion.identity;

            poolCount++;
        }

        /// <summary>
        /// 增加资源加载后的回调
        /// </summary>
        /// <param name="func"></param>
        /// <returns></returns>
        public override int AddCallBack(LuaInterface.LuaFunction func) {
            return base.AddCallBack(func);
        }

        /// <summary>
        /// 增加参数
        /// </summary>
        /// <param name="func">回调方法</param>
        /// <param name="args">回调方法的参数</param>
        /// <returns></returns>
        public override int AddCallBack(LuaInterface.LuaFunction func, int args) {
            return base.AddCallBack(func, args);
        }

        /// <summary>
        /// 动态创建AssetBundle资源包
        /// </summary>
        /// <param name="assetName">资源名称名称</param>
        /// <param name="session">会话反馈</param>
        public void CreateAsset(string assetName, int session) {
            // Example: "fx_slash" gives type "fx", and a name with no '_' is its own type. The
            // full name is also used as the bundle name, which is loaded from skill/<name>.ab.
            string[] nameParts = assetName.Split('_');    //abname,name.(名称一致)
            string assetType = nameParts[0];                           //assetname如果是audio，则进入audio类型的文件，否则为CommonSkillEffect
            // The check compares against prefab names gathered by LoadEffect, so a prefab that
            // came in inside another bundle is spawned without loading a bundle of its own.
            if (!loadedAssets.Contains(assetName)) {
                StartCoroutine(StartLoadEffect(assetName, assetName, assetType, session));
            }
            else {
                if (assetType == ResourceType.Audio.ToString()) {
                    OnAudioLoaded(assetName, session);
                }
                else {
                    OnEffectLoaded(assetName, session);
                }
            }
        }

        /// <summary>
        /// LoadEffect runs synchronously, so the spawn and the Lua callback both happen inside the
        /// StartCoroutine call; the closing yield only ends the coroutine a frame later.
        /// </summary>
        IEnumerator StartLoadEffect(string abName, string assetName, string assetType, int session) {
            LoadEffect("skill/" + abName + ".ab");

            if (assetType == ResourceType.Audio.ToString()) {
                OnAudioLoaded(assetName, session);
            }
            else {
                OnEffectLoaded(assetName, session);
            }

            yield return null;
        }

        /// <summary>
        /// 同步加载预加载的资源类型称为“Common”
        /// </summary>
        public void LoadPreloadAbs() {
            if (skillPool == null) {
                CreatePool();
            }
            // If the common folder is missing, the pool is still created but stays empty.
            string filePath = Util.DataPath + "skill/common";   //预加载目录
            if (!Directory.Exists(filePath)) {
                return;
            }
            string[] bundleNames = ResourceManager.GetFiles(filePath);
            for (int i = 0; i < bundleNames.Length; i++) {
                // Each file found in the folder becomes a streaming-relative path, which is then
                // loaded as skill/<that path>.
                string streamingPath = ResourceManager.GetStreamingPath(bundleNames[i]);//预加载目录下所有的目录
                LoadEffect("skill/" + streamingPath);
            }
        }

        /// <summary>
        /// 异步加载预加载目录下的资源
        /// </summary>
        /// <returns>The preload abs async.</returns>
        public IEnumerator LoadPreloadAbsAsync() {
            // The loop contains no yield, so the whole preload runs on the coroutine's first step.
            // Apart from being started as a coroutine, it does the same work as LoadPreloadAbs.
            if (skillPool == null) {
                CreatePool();
            }
            string filePath = Util.DataPath + "skill/common";
            if (!Directory.Exists(filePath)) {
                yield break;
            }
            string[] bundleNames = ResourceManager.GetFiles(filePath);
            for (int bundleIndex = 0; bundleIndex < bundleNames.Length; bundleIndex++) {
                string streamingPath = ResourceManager.GetStreamingPath(bundleNames[bundleIndex]);//预加载目录下所有的目录
                LoadEffect("skill/" + streamingPath);
            }
        }

        /// <summary>
        /// 加载特效到特效对象池中
        /// </summary>
        /// <param name="path">加载特效的途径</param>
        private void LoadEffect(string path) {
            GameObject[] gameObjs = LoadManager.LoadAllAsset(path);
            string abName = path.Split('/')[1];
            abName = abName.Split('.')[0];
            foreach (GameObject go in gameObjs) {
                if (go == null) {
                    continue;
                }
                // Audio prefabs are recorded here as well, so CreateAsset treats them as already
                // loaded.
                loadedAssets.Add(go.name);
                if (go.layer == 11) {
                    go.AddComponent<TriggerHelper>();
                }
                // Making sure the prefab has an Effect component before pooling means every
                // spawned copy carries one.
                Effect effect = go.gameObject.GetComponent<Effect>();
                if (effect == null) {
                    effect = go.gameObject.AddComponent<Effect>();
                }

                // A prefab skips the prefab pool only when its first '_' segment is exactly
                // "audio", compared case-sensitively.
                string[] str = go.name.Split('_'); //分析资源名称，称为"audio","skilleffect"
                if (str[0] != "audio") {
                    PrefabPool newPrefabPool = new PrefabPool(go.transform);
                    newPrefabPool.preloadAmount = preloadAmount;
                    newPrefabPool.cullDespawned = cullDespawned;
                    newPrefabPool.cullAbove = cullAbove;
                    newPrefabPool.cullDelay = cullDelay;
                    newPrefabPool.limitInstances = limitInstances;
                    newPrefabPool.limitAmount = limitAmount;
                    newPrefabPool.limitFIFO = limitFIFO;
                    // The pool is recorded in _perPrefabPoolOptions, which ClearAllSkills walks to
                    // cull despawned instances, and is then registered with the spawn pool.
                    skillPool._perPrefabPoolOptions.Add(newPrefabPool);
                    skillPool.CreatePrefabPool(newPrefabPool);
                }
            }
        }

        private void OnAudioLoaded(string assetName, int session) {
            // Position and scale are reset because a reused instance may still carry values from
            // its last use. The instance is renamed to exactly the asset name.
            Transform skill = skillPool.Spawn(assetName);
            skill.localScale = new Vector3(1, 1, 1);
            skill.localPosition = new Vector3(0, 0, 0);
            skill.name = assetName;
            // Only spawns made while inBattle is set are tracked for ClearAllSkills; any others
            // must be returned one by one through DestroyEffect.
            if (inBattle) {
                spawnSkills.Add(skill.gameObject);
            }
            Audio audio = skill.gameObject.GetComponent<Audio>();
            if (audio == null) {
                audio = skill.gameObject.AddComponent<Audio>();
            }
            audio.audioType = GameAudioType.Skill;
            audio.playAudio = playAudio;
            // The spawned object goes back to Lua together with the session number the caller
            // passed in.
            CallBackLuaMethod(skill.gameObject, session);
        }

        private void OnEffectLoaded(string assetName, int session) {
            Transform skill = skillPool.Spawn(assetName);
            // Unlike the audio path, this resets rotation rather than scale.
            skill.localRotation = Quaternion.identity;
            skill.localPosition = new Vector3(0, 0, 0);
            skill.name = assetName;
            if (inBattle) {
                spawnSkills.Add(skill.gameObject);
            }
            CallBackLuaMethod(skill.gameObject, session);
        }

        /// <summary>
        /// 获得公共部分的预制体
        /// </summary>
        public GameObject GetCommonAsset(string assetName) {
            // The instance's transform is not reset and it is not added to spawnSkills, so it
            // comes back only through DestroyEffect.
            Transform skill = skillPool.Spawn(assetName);
            return skill.gameObject;
        }

        /// <summary>
        /// 动态加载卸载 
        /// </summary>
        public void UnLoadAssetBundles() {
            // The pool GameObject is destroyed outright instead of despawning its instances one by
            // one, and the tracked list is simply emptied.
            GameObject.Destroy(skillPool.gameObject);
            skillPool = null;
            spawnSkills.Clear();

            LoadManager loadManager = AppFacade.Instance.GetManager<LoadManager>("LoadManager");
            // Bundle paths are rebuilt from prefab names, so a prefab named Fx_Slash maps to
            // skill/fx_slash.ab.
            for (int i = loadedAssets.Count - 1; i >= 0; i--) {
                loadManager.UnLoadAssetBundle("skill/" + loadedAssets[i].ToLower() + ".ab", false);
            }
            // The list is emptied before reloading so the common bundles get recorded afresh;
            // LoadPreloadAbs then creates a new pool under the next poolCount name.
            loadedAssets.Clear();

            //重新加载预加载资源
            LoadPreloadAbs();
        }

        /// <summary>
        /// 清除所有激活的技能特效
        /// </summary>
        public void ClearAllSkills() {
            // Despawns the skills still showing, then starts each prefab pool's CullDespawned
            // coroutine. The culling finishes over later frames, not within this call.
            for (int i = spawnSkills.Count - 1; i >= 0; i--) {
                // The loop runs backwards because DestroyEffect removes each entry from
                // spawnSkills while the loop is still walking it.
                DestroyEffect(spawnSkills[i]);
            }
            // This drops any null entries, which DestroyEffect only logs and leaves in the list.
            spawnSkills.Clear();
            // One cull coroutine runs for each prefab pool that LoadEffect recorded.
            for (int i = skillPool._perPrefabPoolOptions.Count - 1; i >= 0; i--) {
                StartCoroutine(skillPool._perPrefabPoolOptions[i].CullDespawned());
            }
        }

        /// <summary>
        /// 返回技能根节点
        /// </summary>
        public GameObject GetSkillPoolRoot() {
            return skillPool.gameObject;
        }

        /// <summary>
        /// 将在ui上的坐标转换为3D的坐标
        /// </summary>
        public Vector3 GetWorldPosition(Vector3 uiPosition) {
            // The UI point is projected to screen space through the UI camera and then back into
            // the world through Camera.main.
            Transform root = this.SceneManager.GetUIRoot("Camera").transform;
            Camera uiCamera = root.GetComponent<Camera>();
            Vector3 pos = uiCamera.WorldToScreenPoint(uiPosition);
            // ScreenToWorldPoint treats pos.z, the depth measured from the UI camera, as the
            // distance in front of the main camera.
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(pos);
            return worldPos;
        }

        /// <summary>
        /// 技能伤害发送的怒气的特效移动
        /// </summary>
        public void EffectMove(GameObject target, Vector3 targetPosition, float time) {
            // Two paths end the move: the coroutine despawns the object after `time` seconds, and
            // iTween fires "OnEffectMoveOver" when the tween completes.
            StartCoroutine(EffectMoveOver(time, target));
            // The effect is tracked so that whichever of the two endings runs first despawns it,
            // and the other then finds it already gone.
            angerEffects.Add(target);
            Hashtable ht = new Hashtable();
            ht.Add("time", time);
            ht.Add("position", targetPosition);
            ht.Add("oncomplete", "OnEffectMoveOver");
            iTween.MoveTo(target, ht);
        }

        IEnumerator EffectMoveOver(float time, GameObject go) {
            yield return new WaitForSeconds(time);
            // Remove returns false if OnEffectMoveOver has already taken the object, which keeps
            // it from being despawned twice.
            if (angerEffects.Remove(go)) DestroyEffect(go);
        }


        public void OnEffectMoveOver() {
            if (angerEffects.Count > 0) {
                // The message carries no argument, so the oldest tracked effect at index 0 is the
                // one despawned. RemoveAt is still needed because DestroyEffect removes entries
                // only from spawnSkills.
                DestroyEffect(angerEffects[0]);
                angerEffects.RemoveAt(0);
            }
        }

        /// <summary>
        /// 移除正在播放的技能
        /// </summary>
        public void DestroyEffect(GameObject go) {
            if (go != null) {
                // Reparenting under the pool before Despawn brings the instance back under the
                // pool even if other code moved it elsewhere.
                go.transform.parent = skillPool.transform;
                spawnSkills.Remove(go);
                skillPool.Despawn(go.transform);                        //执行自动回收
            } else {
                Debuger.LogError("skillmanager destroy gameobject is null");
            }
        }
    }
}
