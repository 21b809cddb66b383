/*
 * Drives a loading bar prefab. Init finds a soldier image, two texts and the bar by child name.
 * SetLoadingValue moves the bar's right edge, the soldier and the percent text together from one 0
 * to 1 value. It calls Init itself while loadingBar is null, but SetWarnText does not.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UILoadingCtrl : MonoBehaviour
{
    private GameObject imgSoldier;
    private Text txtLoadingInfo;
    private Text txtWarn;
    private float loadingBarWidth = 1192;
    private RectTransform loadingBar;
    private float runDistance = 1150;
    /// <summary>
    /// 加载条的偏移量对比士兵奔跑的偏移量
    /// </summary>
    private float offset = 5f;
	public void Init()
	{
        imgSoldier = Helper.FindChild(gameObject,"imgSoldier");
        txtLoadingInfo = Helper.FindChild(gameObject, "txtLoadingInfo").GetComponent<Text>();
        txtWarn = Helper.FindChild(gameObject, "txtWarn").GetComponent<Text>();
        txtWarn.text = "资源全力加载中，精彩游戏马上开启~";
        loadingBar = Helper.FindChild(gameObject, "imgLoadingBar").GetComponent<RectTransform>();
	}

	public void SetLoadingInfo(string loadingInfo)
	{

	}
    public void SetWarnText(string warnText)
    {
        txtWarn.text = warnText;
    }
    /// <summary>
    /// 设置加载进度值
    /// </summary>
    /// <param name="loadingValue"></param>
    public void SetLoadingValue(float loadingValue)
    {
        if (loadingBar == null)
        {
            Init();
        }
        ////加载条的宽度是根据士兵的移动位置来定的，而不是加载的进度值
        float width = -(loadingBarWidth + offset - (loadingBarWidth * loadingValue));
        loadingBar.offsetMax = new Vector2(width, loadingBar.offsetMax.y);
        // The soldier moves from x 0 to 1150 over the same value range.
        imgSoldier.transform.localPosition = new Vector3(loadingValue * runDistance, 0, 0);
        // The cast truncates, so 0.999 shows 99%.
        txtLoadingInfo.text = ((int)(loadingValue * 100)).ToString() + "%";
    }
}
