using LuaInterface;
using SimpleFramework.Manager;
using UnityEngine;
using System.Collections;

public class Effect : EffectBase
{
    /// <summary>
    /// -1 means no scale has been applied, so ResetEffectScale does nothing.
    /// </summary>
    private float adjustScale = -1;

    public override void OnResCreateFinish(GameObject obj)
    {
        Debuger.Log("MainPlayer OnResCreateFinish" + obj);

        base.OnResCreateFinish(obj);
    }

    /// <summary>
    /// Scales the first child and each particle system's start size and speed. Repeated calls
    /// compound, for example 2 then 3 gives 6, and the product (6) is remembered.
    /// </summary>
    public void SetEffectScale(float scale)
    {
        // Scale 0 would make the later reset divide by zero.
        adjustScale = adjustScale == -1 ? scale : adjustScale * scale;
        Transform tran = gameObject.transform.GetChild(0);
        Vector3 v3 = new Vector3();
        v3.x = tran.localScale.x*scale;
        v3.y = tran.localScale.y*scale;
        v3.z = tran.localScale.z*scale;
        tran.localScale = v3;
        ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particleSystems.Length; ++i)
        {
            particleSystems[i].startSize *= scale;
            particleSystems[i].startSpeed *= scale;
        }
    }

    /// <summary>
    /// Divides by the stored product, undoing every SetEffectScale call since the last reset; the
    /// product is then forgotten, so a second call does nothing.
    /// </summary>
    public void ResetEffectScale()
    {
        if (adjustScale != -1)
        {
            Transform tran = gameObject.transform.GetChild(0);
            Vector3 v3 = new Vector3();
            v3.x = tran.localScale.x/adjustScale;
            v3.y = tran.localScale.y/adjustScale;
            v3.z = tran.localScale.z/adjustScale;
            tran.localScale = v3;
            ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < particleSystems.Length; ++i)
            {
                particleSystems[i].startSize /= adjustScale;
                particleSystems[i].startSpeed /= adjustScale;
            }
            adjustScale = -1;
        }
    }

    public void SetMaterialColor(string param, float r, float g, float b, float a)
    {
        var skins = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (var skin in skins)
        {
            // Reading .material gives each renderer its own material instance, so the colour
            // change does not reach shared materials.
            Material mat = skin.material;
            mat.SetColor(param, new Color(r, g, b, a));
        }
    }

    //延时回收效果
    public void DelayDestroy(float delayTime)
    {
        StartCoroutine(DelayDestroyEffect(delayTime));
    }

    private IEnumerator DelayDestroyEffect(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SkillManager skillManager = AppFacade.Instance.GetManager<SkillManager>("SkillManager");
        skillManager.DestroyEffect(gameObject);
    }
}
