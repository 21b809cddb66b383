/*
 * Loads asset bundles from files under Util.DataPath and caches each one by its lower-case name
 * ending in ".ab", so repeated requests return the same bundle. Initialize must run first: it
 * creates the cache and reads the manifest bundle. LoadAssetBundle uses that manifest, through
 * LoadDependencies, to load every dependency before the requested bundle. Assets come out
 * synchronously through LoadAsset and LoadAllAsset, or at the end of the frame through a coroutine
 * that hands the result to a Lua function. Bundles are unloaded singly by name, together when
 * LoadAllAsset handed them out, or all at destroy.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using SimpleFramework;
using SimpleFramework.Manager;
using LuaInterface;
using PathologicalGames;

namespace SimpleFramework.Manager {
    /// <summary>
    /// AssetsBundle管理器
    /// </summary>
    public class LoadManager : View {
        AssetBundleManifest manifest = null;
        AssetBundle shared = null;
        /// <summary>
        /// The manifest bundle itself; once it is set, later Initialize calls return before reading
        /// the file again.
        /// </summary>
        AssetBundle assetbundle = null;                                  //AssetsBundle
        /// <summary>
        /// Cache of loaded bundles keyed by lower-case name with ".ab", for example "ui/main.ab";
        /// it is created in Initialize, so every other method needs Initialize to have run.
        /// </summary>
        private Dictionary<string, AssetBundle> bundles;

        /// <summary>
        /// Preferred variants, earliest first, for RemapVariantName; as set here it is empty, so no
        /// variant matches and dependency names pass through unchanged.
        /// </summary>
        private string[] m_Variants = new string[] { };
        /// <summary>
        /// Bundles handed out by LoadAllAsset; only UnLoadAllAssetBundle unloads these, and it
        /// drops them from bundles so the next load reads the file again.
        /// </summary>
        private List<AssetBundle> abs = new List<AssetBundle>();

        void Awake() {

        }

        /// <summary>
        /// 初始化包
        /// </summary>
        public void Initialize() {
            byte[] stream = null;
            string uri = string.Empty;
            // Runs before the early return below, so each call starts a fresh, empty cache even
            // when the manifest is already loaded; bundles cached earlier drop out of it without
            // being unloaded.
            bundles = new Dictionary<string, AssetBundle>();
            uri = Util.DataPath + "StreamingAssets";
            // Without this file, manifest stays null, and LoadDependencies then logs an error and
            // loads no dependencies.
            if (!File.Exists(uri) || assetbundle != null) return;

            stream = File.ReadAllBytes(uri);

            assetbundle = AssetBundle.LoadFromMemory(stream);
            manifest = assetbundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        }

        /// <summary>
        /// 获取ab包
        /// </summary>
        /// <param name="abName"></param>
        /// <returns></returns>
        public AssetBundle GetAssetBundle(string abName) {
            // Keys are lower-cased here, as in GetFilesInAB and UnLoadAssetBundle.
            abName = abName.ToLower();
            return LoadAssetBundle(abName);
        }

        /// <summary>
        /// 载入资源
        /// </summary>
        /// <param name="abname"></param>
        /// <param name="assetname"></param>
        /// <returns></returns>
        public GameObject LoadAsset(string abname, string assetname) {
            abname = abname.ToLower();
            AssetBundle bundle = LoadAssetBundle(abname);
            // Gives null when the bundle has no GameObject of that name; a missing bundle file
            // makes LoadAssetBundle throw instead.
            return bundle.LoadAsset<GameObject>(assetname);
        }

        /// <summary>
        /// 载入资源
        /// </summary>
        /// <param name="abname"></param>
        /// <param name="assetname"></param>
        /// <param name="func"></param>
        public void LoadAsset(string abname, string assetname, LuaFunction func) {
            abname = abname.ToLower();
            // The asset is loaded at the end of the frame and passed to func, with args left at -1
            // by the default in OnLoadAsset.
            StartCoroutine(OnLoadAsset(abname, assetname, func));
        }

        public GameObject[] LoadAllAsset(string abname) {
            abname = abname.ToLower();
            List<GameObject> goList = new List<GameObject>();
            AssetBundle bundle = LoadAssetBundle(abname);
            // Recorded on every call, even for a bundle already cached, so the same bundle can
            // appear several times; UnLoadAllAssetBundle works through this list.
            abs.Add(bundle);
            string[] allNames = bundle.GetAllAssetNames();
            foreach (string n in allNames) {
                // Assets that are not GameObjects load as null and still take a slot, so callers
                // skip null entries, as MusicManager.LoadAudio does.
                GameObject o = bundle.LoadAsset<GameObject>(n);
                goList.Add(o);
            }
            return goList.ToArray();
        }

        public string[] GetFilesInAB(string abName) {
            abName = abName.ToLower();
            // Only consults the cache: "UI/Main" becomes "ui/main.ab", and a bundle not yet loaded
            // gives null rather than being loaded.
            if (!abName.EndsWith(".ab")) abName += ".ab";
            if (bundles.ContainsKey(abName)) {
                return bundles[abName].GetAllAssetNames();
            }
            return null;
        }

        public void UnLoadAssetBundle(string abName) {
            UnLoadAssetBundle(abName, false);
        }

        public void UnLoadAssetBundle(string abName, bool destroyLoaded) {
            abName = abName.ToLower();
            if (!abName.EndsWith(".ab")) abName += ".ab";
            if (bundles.ContainsKey(abName)) {
                // With destroyLoaded false, only the bundle data is freed and assets already taken
                // from it stay usable; true destroys those assets as well. Removing the key makes
                // the next request read the file again, while the bundle stays in abs if
                // LoadAllAsset handed it out.
                bundles[abName].Unload(destroyLoaded);
                //移除资源
                bundles.Remove(abName);
            }
        }

        public void UnLoadAllAssetBundle() {
            // Walks backwards so that RemoveAt never shifts an entry still to be visited.
            for (int i = abs.Count - 1; i >= 0; i--) {
                if (abs[i] == null) continue;
                abs[i].Unload(false);
                // Keys are copied first because a dictionary cannot change while it is enumerated;
                // every key mapped to this bundle is removed so later loads read the file anew.
                foreach (string key in new List<string>(bundles.Keys)) if (bundles[key] == abs[i]) bundles.Remove(key);
                abs.RemoveAt(i);
            }
            // Null entries are skipped above without removal, so this clears them.
            abs.Clear();
        }

        public void LoadAsset(string abname, string assetname, LuaFunction func, int args) {
            abname = abname.ToLower();
            StartCoroutine(OnLoadAsset(abname, assetname, func, args));
        }

        IEnumerator OnLoadAsset(string abname, string assetName, LuaFunction func, int args = -1) {
            // Defers the load to the end of the current frame, after rendering.
            yield return new WaitForEndOfFrame();
            GameObject go = LoadAsset(abname, assetName);
            // Passes null when the bundle has no such GameObject; args is -1 unless the
            // four-argument overload supplied it.
            if (func != null) func.Call(go, args);
        }

        /// <summary>
        /// 载入素材
        /// </summary>
        AssetBundle LoadAssetBundle(string abname) {
            // Only adds the suffix; lower-casing is left to the public callers, and dependency
            // names are used exactly as the manifest gives them.
            if (!abname.EndsWith(".ab")) {
                abname += ".ab";
            }
            AssetBundle bundle = null;
            if (!bundles.ContainsKey(abname)) {
                byte[] stream = null;
                string uri = Util.DataPath + abname;
                Debuger.LogWarning("LoadFile::>> " + uri);
                // Dependencies are loaded recursively, through this same cache, before the bundle
                // that needs them.
                LoadDependencies(abname);
                // A missing file throws here, before anything is added to the cache.
                stream = File.ReadAllBytes(uri);
                bundle = AssetBundle.LoadFromMemory(stream); //关联数据的素材绑定
                bundles.Add(abname, bundle);
            } else {
                bundles.TryGetValue(abname, out bundle);
            }
            return bundle;
        }

        /// <summary>
        /// 载入依赖
        /// </summary>
        /// <param name="name"></param>
        void LoadDependencies(string name) {
            if (manifest == null) {
                Debuger.LogError("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
                return;
            }
            // Get dependecies from the AssetBundleManifest object..
            string[] dependencies = manifest.GetAllDependencies(name);
            if (dependencies.Length == 0) return;
            for (int i = 0; i < dependencies.Length; i++)
                dependencies[i] = RemapVariantName(dependencies[i]);

            for (int i = 0; i < dependencies.Length; i++) {
                LoadAssetBundle(dependencies[i]);
            }
        }

        string RemapVariantName(string assetBundleName) {
            // Example with m_Variants {"hd", "sd"}: asked for "tex.sd" while the manifest lists
            // "tex.sd" and "tex.hd", both share the base "tex"; "hd" at index 0 beats "sd" at 1,
            // so "tex.hd" is returned. A name with no listed variant, or no match in m_Variants,
            // comes back unchanged.
            string[] bundlesWithVariant = manifest.GetAllAssetBundlesWithVariant();
            // Only bundles that have variants are remapped
            if (System.Array.IndexOf(bundlesWithVariant, assetBundleName) < 0)
                return assetBundleName;

            // Get base bundle name
            string baseName = assetBundleName.Split('.')[0];

            int bestFit = int.MaxValue;
            int bestFitIndex = -1;
            // Loop all the assetBundles with variant to find the best fit variant assetBundle.
            for (int i = 0; i < bundlesWithVariant.Length; i++) {
                string[] curSplit = bundlesWithVariant[i].Split('.');
                string curBaseName = curSplit[0];
                // Names listed with variants take the form base.variant, so a second item exists
                // here.
                string curVariant = curSplit[1];

                if (curBaseName != baseName)
                    continue;

                int found = System.Array.IndexOf(m_Variants, curVariant);

                if (found != -1 && found < bestFit) {
                    bestFit = found;
                    bestFitIndex = i;
                }
            }

            if (bestFitIndex != -1) {
                return bundlesWithVariant[bestFitIndex];
            } else {
                return assetBundleName;
            }
        }

        public void OnDestroy() {
            foreach(string key in bundles.Keys) {
                // Unload(false) frees the bundle data but leaves assets already loaded alive;
                // shared is unloaded with true, which also destroys its assets.
                bundles[key].Unload(false);
            }
            bundles.Clear();
            if (assetbundle != null) assetbundle.Unload(false);
            if (shared != null) shared.Unload(true);
            if (manifest != null) manifest = null;
            Debuger.Log("~LoadManager was destroy!");
        }
    }
}
