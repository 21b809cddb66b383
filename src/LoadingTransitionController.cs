/*
 * Runs a scene change behind a loading screen. It picks a background, shows warning and loading
 * text, animates a progress bar and a running figure on a timer, and loads the next level
 * underneath. DoTransition steps through the states Out, Hold and In, and Process tells it whether
 * a phase is still running. During In, Process returns the result flag, which LoadingStart keeps
 * true until its timer reaches loadingSumTime, so the screen stays up at least that long even if
 * the level loads sooner.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingTransitionController : SMTransition
{
    private AsyncOperation async;
    private int showEggIndex = 0;

    private GameObject imgSoldier;
    private Text txtLoadingInfo;

    private RectTransform loadingBar;

    private float flySpeed = 1.5f;
    private float loadingBarWidth = 1192;
    private float runDistance = 1150;
    private float offset = -8;
    private float progress = 1f;

    private Text txtWarn;
    private Text txtLoading;
    private Text txtLoadingNum;

    private bool result;

    void Start()
    {
        imgSoldier = Helper.FindChild(gameObject, "imgSoldier");
        loadingBar = Helper.FindChild(gameObject, "imgLoadingBar").GetComponent<RectTransform>();
        txtWarn = Helper.FindChild(gameObject, "txtWarn").GetComponent<Text>();
        txtLoading = Helper.FindChild(gameObject, "txtLoading").GetComponent<Text>();
        txtLoadingNum = Helper.FindChild(gameObject, "txtLoadingNum").GetComponent<Text>();

        StartCoroutine(DoTransition());
    }

    public override void InitBg()
    {
        // The part before the first underscore picks the background, e.g. a screen id "3_battle"
        // selects "imgBG3"; if there is no such child, "imgBGDefault" is kept.
        string bgID = this.screenId.Split('_')[0];
        GameObject bgParent = Helper.FindChild(gameObject, "BGRoot");
        GameObject bgObj = Helper.FindChild(gameObject, "imgBG" + bgID);

        string curBg = "imgBGDefault";
        if (bgObj != null)
        {
            curBg = "imgBG" + bgID;
        }

        // GetComponentsInChildren returns BGRoot itself and every active descendant at any depth,
        // so the root is skipped and everything not named exactly curBg is switched off.
        foreach (Transform child in bgParent.GetComponentsInChildren<Transform>())        
        {
            if (child.name == "BGRoot") { continue; }
            if (child.name != curBg)
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    void SetGameWarn(string txtWarn)
    {
        this.txtWarn.text = txtWarn;
    }

    void SetLoading(string txtLoading)
    {
        this.txtLoading.text = txtLoading;
    }

    void SetLoadingPercent(int loadingPercent)
    {
        txtLoadingNum.text = loadingPercent + "%";
    }

    protected override IEnumerator DoTransition()
    {
        state = SMTransitionState.Out;
        this.Prepare();

        float time = 0f;
        // In the Out state Process only fills in the texts and returns false, so this loop ends on
        // its first check.
        while (this.Process(time))
        {
            time += (Time.deltaTime);
            yield return 0;
        }
        yield return 0;

        state = SMTransitionState.Hold;

        // Keeps this screen alive while the next level replaces the current scene; it destroys
        // itself at the end.
        DontDestroyOnLoad(gameObject);

        yield return 0;

        // The timer runs alongside the load and sets result, which the In phase below waits on.
        StartCoroutine(LoadingStart());

        var loadLevel = this.DoLoadLevel();
        while (loadLevel.MoveNext())
        {
            yield return loadLevel.Current;
        }

        if (onSceneLoading != null)
        {
            onSceneLoading(this);
            onSceneLoading = null;
        }

        yield return 0;

        state = SMTransitionState.In;
        this.Prepare();

        time = 0f;
        flySpeed *= 5;
        // Waits until LoadingStart clears result; if the timer already ended during the load, the
        // loop exits at once.
        while (this.Process(time))
        {
            time += (Time.deltaTime);
            yield return 0;
        }

        if (onSceneLoaded != null)
        {
            onSceneLoaded(this);
            onSceneLoaded = null;
        }

        yield return 0;

        Destroy(gameObject);
    }

    protected override bool Process(float elapsedTime)
    {
        if (state == SMTransitionState.None) { return this.result; }
        if (state == SMTransitionState.Out)
        {
            this.SetGameWarn(gameWarn);
            this.SetLoading(loading);
            return false;            
        }

        return this.result;
    }

    IEnumerator LoadingStart()
    {
        result = true;

        float timer = 0;
        while (timer <= loadingSumTime)
        {
            // Rounds up, so any time past zero shows at least 1%.
            SetLoadingPercent((int)System.Math.Ceiling((timer / loadingSumTime) * 100));
            SetLoadingValue(timer / loadingSumTime);

            timer += Time.deltaTime;

            yield return null;
        }

        result = false;

        yield return null;
    }

    void SetLoadingValue(float loadingValue)
    {
        // With the defaults, progress 0 gives -1184, 0.5 gives -588 and 1 gives 8, which is
        // clamped to -5, so the right edge always stays at least 5 units inside its anchor.
        float value = -(loadingBarWidth + offset - loadingBarWidth * loadingValue);

        if (value > -5)
        {
            value = -5;
        }
        loadingBar.offsetMax = new Vector2(value, loadingBar.offsetMax.y);

        // The figure moves from x = -70 at progress 0 to x = 1080 at full progress.
        imgSoldier.transform.localPosition = new Vector3(loadingValue * runDistance - 70, 0, 0);
    }
}
