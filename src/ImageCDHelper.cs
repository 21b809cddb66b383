/*
 * Shows a skill icon's cooldown by greying it through a material and covering it with a radial
 * fill mask. Init(maskName) must run first: it creates the mask as the last sibling of this icon
 * so it draws on top, sets it to fill and hides it. SkillCDStart runs a timed cooldown that Update
 * drains, then resets and calls OnCDOver with imgIndex. SetImageCD sets the fill from energy
 * values the caller passes. The material's _Lerp is 1 for grey and 0 for normal.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LuaInterface;
using SimpleFramework.Manager;

/// <summary>
/// 获取技能图标灰白切换
/// </summary>
public class ImageCDHelper : MonoBehaviour
{
    /// <summary>
    /// Clearing this pauses the countdown in Update without losing the remaining time.
    /// </summary>
    public bool battleStart = true;
    public float maskScale = 1.0f;

    private GameObject imgMask;

    public LuaFunction OnCDOver;

    public int imgIndex;
    public Image targetImage;
    // 切换时间
    public float cdTime;

    /// <summary>
    /// 技能CD使用时间
    /// </summary>
    public float skillCD;
    public float sumSkillCD;

    /// <summary>
    /// SetImageCD and SetImangeInCD load the material only while this is true; SkillCDStart loads
    /// it on every call.
    /// </summary>
    private bool addMaterial = true;

    private UnityEngine.UI.MaskableGraphic localImage;

    private LoadManager loadManager;

    void Awake()
    {
        localImage = this.gameObject.GetComponent<MaskableGraphic>();
    }

    public void Init()
    {
       
    }
    public void Init(string maskName)
    {
        loadManager = AppFacade.Instance.GetManager<LoadManager>("LoadManager");

        UIManager uiManager = AppFacade.Instance.GetManager<UIManager>("UIManager");
        imgMask = uiManager.CreateUI(maskName);
        imgMask.transform.SetParent(this.gameObject.transform.parent);
        imgMask.transform.SetAsLastSibling();

        imgMask.transform.localPosition = new Vector3(0f, 0f, 0f);
        imgMask.transform.localScale = new Vector3(1, 1, 1);

        this.targetImage = imgMask.GetComponent<Image>();
        this.targetImage.type = Image.Type.Filled;
        this.targetImage.fillClockwise = false;

        this.targetImage.raycastTarget = false;
        this.targetImage.gameObject.SetActive(false);
        RectTransform rectTransform = this.targetImage.GetComponent<RectTransform>();
        // Both sizes come from the mask itself, so a 100 by 100 mask with maskScale 1.2 becomes
        // 120 by 120.
        imgMask.GetComponent<RectTransform>().sizeDelta = rectTransform.sizeDelta * maskScale;
    }


    // 骨骼使用技能开始cd计时
    public void SkillCDStart(float time)
    {
        AssetBundle cardBundle = loadManager.GetAssetBundle("mBattleCard");
        if (cardBundle == null)
        {
            Debug.LogError("null " + imgIndex);
        }
        // Requires Init(maskName) to have run, because loadManager and targetImage are set there.
        // The material name depends on imgIndex, for example ui_card3. Without the bundle the
        // icon is not greyed, but the cooldown still runs.
        else
        {
            this.localImage.material = cardBundle.LoadAsset("ui_card" + imgIndex) as Material;

            this.localImage.material.SetFloat("_Lerp", 1);
        }
        this.targetImage.gameObject.SetActive(true);

        this.skillCD = time;
        this.sumSkillCD = time;

    }

    public void SetImageCD(float energy, float cost, bool resetCD)
    {
        // cdTime is captured as the deficit on first use or on reset. Cost 5 and energy 2 give
        // cdTime 3 and a full mask; energy 3.5 later gives 1.5 / 3 = 0.5.
        if (cdTime <= 0 || resetCD)
        {
            cdTime = cost - energy;
        }

        if(addMaterial)
        {
            AssetBundle cardBundle = loadManager.GetAssetBundle("mBattleCard");
            this.localImage.material = cardBundle.LoadAsset("ui_card" + imgIndex) as Material;
            addMaterial = false;
        }
        this.localImage.material.SetFloat("_Lerp", 1);
        this.targetImage.gameObject.SetActive(true);
        this.targetImage.fillAmount = (cost - energy)/ cdTime;
    }

    public void SetMaskSize(int x, int y)
    {
        RectTransform rectTransform = this.imgMask.GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(x, y);
    }

    public void ResetCD()
    {
        this.localImage.material.SetFloat("_Lerp", 0);
        cdTime = 0;
        this.targetImage.raycastTarget = false;
        this.targetImage.gameObject.SetActive(false);
        this.targetImage.fillAmount = 0;
    }

    #region 新系统逻辑
    private void Update()
    { 
        if (battleStart && this.skillCD > 0)
        {
            skillCD -= Time.deltaTime;
            // With time 4, one second later the fill is 3 / 4 = 0.75.
            this.targetImage.fillAmount = this.skillCD / this.sumSkillCD;
            if (this.skillCD <= 0)
            {
                // skillCD is now zero or below, so this branch, and the callback, run once per
                // cooldown.
                ResetCD();

                if (OnCDOver != null)
                {
                    OnCDOver.Call(imgIndex);
                }
            }
        }
    }

    /// <summary>
    /// Changes only the grey material; the mask and timers are left as they are.
    /// </summary>
    public void SetImangeInCD(bool inCD)
    {
        if (addMaterial)
        {
            AssetBundle cardBundle = loadManager.GetAssetBundle("mBattleCard");
            this.localImage.material = cardBundle.LoadAsset("ui_card" + imgIndex) as Material;
            addMaterial = false;
        }

        if(inCD)
        {
            this.localImage.material.SetFloat("_Lerp", 1);
        }
        else
        {
            this.localImage.material.SetFloat("_Lerp", 0);
        }
    }
    #endregion

}
