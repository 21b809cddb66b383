/*
 * Looks up the framework managers once in Init and then, on a coroutine, preloads the common
 * bundles of the UI, model, skill and music managers one after another. When they are done it
 * calls the Lua callback and sets the UI camera to clear depth only. Init must run before anything
 * else here, because every method reads the manager fields it fills. LoadAssets does the same
 * sequence synchronously, and LoadResource and LoadResourceAsync pass every ".ab" file directly
 * under DataPath "common" to LoadManager.LoadAllAsset by the short name GetStreamingPath builds.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ResourceManager : MonoBehaviour {
    private SimpleFramework.Manager.LoadManager loadManager;
    private SimpleFramework.Manager.UIManager uiManager;
    private SimpleFramework.Manager.ModelManager modelManager;
    private SimpleFramework.Manager.SkillManager skillManager;
    private SimpleFramework.Manager.SceneManager sceneManager;
    private SimpleFramework.Manager.MusicManager musicManager;

    /// <summary>
    /// Lua callback run once all four managers have preloaded; if it is left null, the call is
    /// skipped.
    /// </summary>
    public LuaInterface.LuaFunction onPoolManagerCreated;

    public void Init() {
        loadManager = AppFacade.Instance.GetManager<SimpleFramework.Manager.LoadManager>("LoadManager");
        uiManager = AppFacade.Instance.GetManager<SimpleFramework.Manager.UIManager>("UIManager");
        modelManager = AppFacade.Instance.GetManager<SimpleFramework.Manager.ModelManager>("ModelManager");
        skillManager = AppFacade.Instance.GetManager<SimpleFramework.Manager.SkillManager>("SkillManager");
        sceneManager = AppFacade.Instance.GetManager<SimpleFramework.Manager.SceneManager>("SceneManager");
        musicManager = AppFacade.Instance.GetManager<SimpleFramework.Manager.MusicManager>("MusicManager");

        // Returns at once and loading begins half a second later, so this callback, not Init's
        // return, marks the end of preloading.
        StartCoroutine(LoadAssetsAsync());
    }

    private void LoadAssets() {
        uiManager.LoadPreloadAbs();
        modelManager.LoadPreloadAbs();
        skillManager.LoadPreloadAbs();
        musicManager.LoadPreloadAbs();

        if (onPoolManagerCreated != null) onPoolManagerCreated.Call();
        GameObject uiCamera = sceneManager.GetUIRoot("Camera");
        uiCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
    }

    private void LoadResource() {
        string filepath = SimpleFramework.Util.DataPath + "common";
        string[] bundleNames = GetFiles(filepath);
        for (int bundleIndex = 0; bundleIndex < bundleNames.Length; bundleIndex++) {
            string streamingPath = GetStreamingPath(bundleNames[bundleIndex]);
            loadManager.LoadAllAsset(streamingPath);
        }
    }

    IEnumerator LoadAssetsAsync() {
        // 这里耽误0.5秒，让poolmanager先进去。然后其他的对象池就会先进去
        yield return new WaitForSeconds(0.5f);
        // Each yield waits for that manager's preload coroutine to end before the next starts,
        // which fixes the order as UI, model, skill, music.
        yield return StartCoroutine(uiManager.LoadPreloadAbsAsync());
        yield return StartCoroutine(modelManager.LoadPreloadAbsAsync());
        yield return StartCoroutine(skillManager.LoadPreloadAbsAsync());
        yield return StartCoroutine(musicManager.LoadPreloadAbsAsync());

        if (onPoolManagerCreated != null)
            onPoolManagerCreated.Call();
        GameObject uiCamera = sceneManager.GetUIRoot("Camera");
        // Depth clears only the depth buffer, so the UI camera draws over what earlier cameras
        // rendered instead of wiping it.
        uiCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.Depth;
    }

    /// <summary>
    /// 线程预加载线程
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadResourceAsync() {
        string filepath = SimpleFramework.Util.DataPath + "common";
        string[] bundleNames = GetFiles(filepath);
        for (int bundleIndex = 0; bundleIndex < bundleNames.Length; bundleIndex++) {
            string streamingPath = GetStreamingPath(bundleNames[bundleIndex]);
            loadManager.LoadAllAsset(streamingPath);
        }
        // All bundles are loaded synchronously before this first yield; the coroutine only lingers
        // one frame afterwards.
        yield return null;
    }

    public string GetStreamingPath(string fullPath) {
        string newPath = fullPath.Replace('\\', '/');
        string[] pathItems = newPath.Split('/');
        string file = pathItems[pathItems.Length - 1];
        string streamingPath = pathItems[pathItems.Length - 2] + "/" + file;
        return streamingPath;
    }

    public string[] GetFiles(string filepath)
    {
        // Lists only files ending in ".ab" directly in the folder, as full paths; a missing folder
        // makes Directory.GetFiles throw, and MusicManager checks Directory.Exists before calling.
        return Directory.GetFiles(filepath, "*.ab", SearchOption.TopDirectoryOnly);
    }
}
