/*
 * Drives a clip material on this object's Image. Init loads the UIClip material from the
 * mBattleCard asset bundle on first use and sets its target position and size; the other methods
 * then adjust alpha and size. SetAlpha and SetRect need Init to have run first, and ResetClip does
 * nothing before it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIClipHelper : MonoBehaviour
{

    private Material mClip;

    int gameWidth = 1334;       //场景中场景画板大小，（以纵向为标准）
    int gameHeight = 750;

    float offsetY = 292;        //卡牌与英雄放置点的距离（主要是为了解决纵向不同机型的屏幕坐标不同的问题） 以场景卡牌栏的左上角为原点

    public void Init(Vector3 targetPosition, float width, float height)
    {
        if (mClip == null)
        {
            SimpleFramework.Manager.LoadManager loadMgr = AppFacade.Instance.GetManager<SimpleFramework.Manager.LoadManager>("LoadManager");
            AssetBundle bundle = loadMgr.GetAssetBundle("mBattleCard");
            mClip = bundle.LoadAsset("UIClip") as Material;
            Image im = this.gameObject.GetComponent<Image>();
            im.material = mClip;
        }
        else
        {
            Image im = this.gameObject.GetComponent<Image>();
            im.material = mClip;
        }

        float offsetRate = offsetY / gameWidth;
        // With offsetRate = 292 / 1334 ≈ 0.219, y maps linearly onto 0.219 to 0.781, e.g. 0 gives
        // 0.219 and 0.5 gives 0.5.
        float positionY = (1 - 2 * offsetRate) * targetPosition.y + offsetRate;

        mClip.SetVector("_TargetPosition", new Vector4(targetPosition.x , positionY, targetPosition.z , 1));
        mClip.SetFloat("_Width", width);
        mClip.SetFloat("_Height", height);
    }

    public void SetAlpha(float value)
    {
        mClip.SetFloat("_Alpha", value);
    }

    public void SetRect(float width,float height)
    {
        mClip.SetFloat("_Width", width);
        mClip.SetFloat("_Height", height);
    }

    public void ResetClip()
    {
        if (mClip != null)
        {
            mClip.SetFloat("_Width", 0f);
            mClip.SetFloat("_Height", 0f);
        }
    }
}
