/*
 * Base for models placed in the scene. It caches the Transform and makes sure a
 * CharacterController exists when the object wakes, and it exposes position, facing and rotation
 * wrappers. Action calls go to the ModelAction on the resource child that OnResCreateFinish
 * attaches. GetAction, SetActionSpeed, EnableActionOnce and DisableActionOnce need that child set
 * first, while SetAction and EventHappen check for it. Release hands the object back to
 * ModelManager's pool.
 */
using UnityEngine;
using SimpleFramework.Manager;

public  class ModelBase:SceneObject
{
    /// <summary>
    /// Assigned in OnInit, which SceneObject.Awake calls, so the Position, Direction and Rot
    /// properties work only after Awake.
    /// </summary>
    private Transform trans;

    /// <summary>
    /// 移动组件
    /// </summary>
    protected CharacterController controller;

    /// <summary>
    /// 动画回调
    /// </summary>
    protected ModelAction mainModelAction;

    /// <summary>
    /// 声音播放
    /// </summary>
    protected AudioSource audioSource;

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
            // The vertical part is dropped so the model turns only about the Y axis; for example,
            // (3, 4, 0) becomes (3, 0, 0) and then (1, 0, 0).
            Vector3 nextDirection = value;
            nextDirection.y = 0;
            // 转向移动方向
            trans.forward = nextDirection.normalized;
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

    /// <summary>
    /// Override
    /// </summary>
    protected override void OnInit()
    {
        trans = transform;
        controller = gameObject.GetComponent<CharacterController>();
        if (controller == null)
        {
            controller = gameObject.AddComponent<CharacterController>();
        }       
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    public virtual void OnResCreateFinish(GameObject ob)
    {
        // The loaded resource becomes a child placed at this object's origin with no extra
        // rotation.
        ob.transform.parent = transform;
        ob.transform.localPosition = Vector3.zero;
        ob.transform.localRotation = Quaternion.identity;

        // Stays null if the resource has no ModelAction; later action calls depend on this.
        mainModelAction = ob.GetComponent<ModelAction>();       
    }

    public void SetAction(int ac)
    {
        // The Animator is looked up on this object, not on the child, and is re-enabled here after
        // Model.PauseAnimator has switched it off.
        Animator ani = gameObject.GetComponent<Animator>();
        if (!ani.isActiveAndEnabled)
        {
            ani.enabled = true;
        }
        if (mainModelAction != null)
        {
            mainModelAction.SetAction((ModelAction.Action)ac);
        }
    }

    public int GetAction()
    {
        return mainModelAction.GetAction();
    }

    public bool EventHappen(int eventType)
    {
        if (mainModelAction != null)
        {
            return mainModelAction.EventHappen(eventType);
        }
        return false;
    }

    public void Move(Vector3 motion)
    {
        if (controller != null)
        {
            // No-op before OnInit has run; after it, the controller always exists.
            controller.Move(motion);
        }
    }

    public void SetActionSpeed(float speed)
    {
        mainModelAction.SetActionSpeed(speed);
    }

    public void EnableActionOnce()
    {
        mainModelAction.EnableActionOnce();
    }

    public void DisableActionOnce()
    {
        mainModelAction.DisableActionOnce();
    }

    public override void Release()
    {
        // Returns the object to the model pool instead of destroying it, overriding SceneObject's
        // Destroy.
        ModelManager modelManager = AppFacade.Instance.GetManager<ModelManager>("ModelManager");
        modelManager.DestroyModel(this.transform.gameObject);
    }


}
