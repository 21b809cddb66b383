using UnityEngine;

public class Shadow2D : MonoBehaviour
{
    public Shadow2D()
    {
    }

    /// <summary>
    /// Kept active only at GameQuality.good. This is checked once at Start, so later quality
    /// changes do not apply.
    /// </summary>
    void Start()
    {
        SimpleFramework.Manager.SceneManager sceneMgr = AppFacade.Instance.GetManager<SimpleFramework.Manager.SceneManager>("SceneManager");
        int quality = sceneMgr.GetGameQuality();
        if (quality != (int)SimpleFramework.Manager.GameQuality.good)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    void Update()
    {

    }
}
