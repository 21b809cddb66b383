// Stand-in for the "Scene Manager" asset (SMSceneManager, SMTransition, ...): LoadScreen puts up a
// transition (the prefab named, loaded through Resources, else a plain SMTransition) that runs its
// states Out -> Hold -> In over frames; during Hold it loads the level through
// UnityEngine.SceneManagement.SceneManager.LoadScene, which destroys what is not kept with
// DontDestroyOnLoad. The configuration only carries its name: screens are levels of that name.
using System.Collections;
using UnityEngine;

public delegate void OnSceneLoading(SMTransition transition);
public delegate void OnSceneLoaded(SMTransition transition);

public enum SMTransitionState { None, Out, Hold, In }

public class SMSceneConfiguration
{
    public readonly string name;

    public SMSceneConfiguration(string name) { this.name = name; }
}

public static class SMSceneConfigurationLoader
{
    public static SMSceneConfiguration LoadActiveConfiguration(string name) { return new SMSceneConfiguration(name); }
}

public class SMSceneManager
{
    public OnSceneLoading onSceneLoading;
    public OnSceneLoaded onSceneLoaded;
    private readonly SMSceneConfiguration configuration;

    public SMSceneManager(SMSceneConfiguration configuration) { this.configuration = configuration; }

    public void LoadScreen(string screenId, string transitionPrefab)
    {
        LoadScreen(screenId, transitionPrefab, string.Empty, string.Empty, 0f);
    }

    public void LoadScreen(string screenId, string transitionPrefab, string loading, string gameWarn, float loadingSumTime)
    {
        GameObject prefab = string.IsNullOrEmpty(transitionPrefab) ? null : Resources.Load(transitionPrefab) as GameObject;
        SMTransition transition = null;
        if (prefab != null)
        {
            GameObject go = (GameObject)Object.Instantiate(prefab);
            go.name = prefab.name;
            transition = go.GetComponent<SMTransition>();
        }
        if (transition == null)
        {
            if (!string.IsNullOrEmpty(transitionPrefab))
                Debug.LogWarning("SMSceneManager: no transition \"" + transitionPrefab + "\", a plain one is used");
            transition = new GameObject("SMTransition").AddComponent<SMTransition>();
        }
        transition.screenId = screenId;
        transition.loading = loading;
        transition.gameWarn = gameWarn;
        transition.loadingSumTime = loadingSumTime;
        transition.onSceneLoading = onSceneLoading;
        transition.onSceneLoaded = onSceneLoaded;
        transition.InitBg();
    }
}

/// A transition screen. Subclasses override Process (and DoTransition) for their own look.
public class SMTransition : MonoBehaviour
{
    public SMTransitionState state = SMTransitionState.None;
    public string screenId;
    public string loading;
    public string gameWarn;
    public float loadingSumTime;
    public OnSceneLoading onSceneLoading;
    public OnSceneLoaded onSceneLoaded;

    // A subclass with its own Start starts DoTransition itself.
    void Start() { StartCoroutine(DoTransition()); }

    public virtual void InitBg() { }

    protected virtual void Prepare() { }

    /// Returns true while the current state still runs.
    protected virtual bool Process(float elapsedTime) { return false; }

    protected virtual IEnumerator DoTransition()
    {
        state = SMTransitionState.Out;
        Prepare();
        float time = 0f;
        while (Process(time)) { time += Time.deltaTime; yield return null; }

        state = SMTransitionState.Hold;
        DontDestroyOnLoad(gameObject);
        yield return null;
        IEnumerator load = DoLoadLevel();
        while (load.MoveNext()) yield return load.Current;
        if (onSceneLoading != null) { onSceneLoading(this); onSceneLoading = null; }

        state = SMTransitionState.In;
        Prepare();
        time = 0f;
        while (Process(time)) { time += Time.deltaTime; yield return null; }
        if (onSceneLoaded != null) { onSceneLoaded(this); onSceneLoaded = null; }
        Destroy(gameObject);
    }

    protected virtual IEnumerator DoLoadLevel()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(screenId);
        yield return null;
    }
}
