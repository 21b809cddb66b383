/*
 * Measures frame rate in one-second windows and, while recording, keeps each window's average.
 * Turning recording off averages all kept samples, saves the result to player prefs as AveFPS and
 * passes it, with the QualitySet pref, to the SceneManager's quality setup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShowFPS : MonoBehaviour
{
    private float updateInterval = 1.0f;
    private Text txtFPS;
    public List<float> recordFPS = new List<float>();

    private float accum = 0;
    private int frames = 0;
    private float timeLeft = 0;
    private int aveFPS = 0;
    private bool startRecord = false;

    public bool StartRecord
    {
        set
        {
            startRecord = value;
            if (value == false)
            {
                float fpsNum = 0;
                for (int i = 0; i < recordFPS.Count; i++)
                {
                    fpsNum += recordFPS[i];
                }
                // The sum is cast to int before dividing, so 58.7 and 61.2 give 119/2 = 59. With no
                // sample yet the average is 0 (not measured). The list is never cleared.
                aveFPS = recordFPS.Count > 0 ? (int)fpsNum / recordFPS.Count : 0;
                Helper.SetPlayerPrefs("AveFPS", aveFPS);

                SimpleFramework.Manager.SceneManager sceneMgr = AppFacade.Instance.GetManager<SimpleFramework.Manager.SceneManager>("SceneManager");
                sceneMgr.InitGameQuality(Helper.GetPlayerPrefs("QualitySet"), aveFPS);
            }
        }
    }

    public ShowFPS()
    {
    }

    void Start()
    {
        txtFPS = this.transform.gameObject.GetComponent<Text>();
        if (!txtFPS)
        {
            // Without a Text on this object the component turns itself off, so no samples are
            // taken.
            enabled = false;
            return;
        }

        timeLeft = updateInterval;

        aveFPS = Helper.GetPlayerPrefs("AveFPS");
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;
        // Each frame adds timeScale / deltaTime, so 60 real frames per second at timeScale 0.5
        // count as 30; a zero deltaTime adds 0 but still counts as a frame.
        accum += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
        ++frames;

        if (timeLeft <= 0.0)
        {
            // The mean of the per-frame rates in the window, not frames divided by elapsed time.
            float fps = accum / frames;

            if (startRecord)
            {
                recordFPS.Add(fps);
            }

            timeLeft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}
