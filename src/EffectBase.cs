/*
 * Base for effect objects: it caches its own transform in OnInit and reads and writes position,
 * forward direction and rotation through that cache, so OnInit must run before those properties
 * are used. A loaded resource object is parented under the effect at zero local offset and
 * rotation. Release clears every child trail renderer, then hands the object to the SkillManager.
 */
using UnityEngine;
using SimpleFramework.Manager;

public class EffectBase : SceneObject
{
    private SkillManager skillManager;
    private Transform trans;

    protected override void OnInit()
    {
        trans = transform;
        
    }

    public Vector3 Position
    {
        get
        {
            return trans.position;
        }
        set
        {
            trans.position = value;
        }
    }

    public Vector3 Direction
    {
        get
        {
            return trans.forward;
        }
        set
        {
            // The assigned direction is normalised before it becomes the forward vector.
            trans.forward = value.normalized;
        }
    }

    public Quaternion Rot
    {
        get
        {
            return trans.rotation;
        }
        set
        {
            trans.rotation = value;
        }
    }

    public virtual void OnResCreateFinish(GameObject ob)
    {
        ob.transform.parent = transform;
        ob.transform.localPosition = Vector3.zero;
        ob.transform.localRotation = Quaternion.identity;
    }

    public virtual void ClearEffect()
    {
        TrailRenderer[] trails = gameObject.GetComponentsInChildren<TrailRenderer>();

        for (int i = 0; i < trails.Length; i++ )
        {
            trails[i].Clear();
        }
    }


    public override void Release()
    {
        ClearEffect();

        // The manager is looked up on the first release and cached for later ones.
        if (skillManager == null)
            skillManager = AppFacade.Instance.GetManager<SkillManager>("SkillManager");

        skillManager.DestroyEffect(gameObject.transform.gameObject);
    }

}
