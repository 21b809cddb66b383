using UnityEngine;
using System.Collections;
using LuaInterface;
using System.Collections.Generic;
using SimpleFramework.Manager;

/// <summary>
/// Script-facing model component: holds Lua callbacks for birth, drop and arrival, runs drop-in and
/// scale tweens, and drives navigation with the main camera following.
/// </summary>
public class Model : ModelBase
{
    /// <summary>
    /// model类型
    /// </summary>
    public string modelType;
    /// <summary>
    /// entityID
    /// </summary>
    public int entityID;
    /// <summary>
    /// 使用者id
    /// </summary>
    public int userID;

    /// <summary>
    /// 玩家的头像
    /// </summary>
    public string resPlayerIcon;

    public LuaFunction OnPlayerBirth;
    public LuaFunction OnDropDown;
    public LuaFunction OnPlayerArrive;
    public int createIndex;
    /// <summary>
    /// 是否正在走路
    /// </summary>
    public bool isWalking = false;
    /// <summary>
    /// Compared in StartNavMeshAgent, so calling it again with the current target does nothing.
    /// </summary>
    private Vector3 targetPosition = new Vector3(0, 0, 0);
    /// <summary>
    /// Position seen on the previous physics step; five equal readings in a row count as stopped.
    /// </summary>
    private Vector3 lastPosition = new Vector3(0, 0, 0);
    /// <summary>
    /// 走路状态
    /// </summary>
    private int stepCount=0;
    /// <summary>
    /// Stop threshold in FixedUpdate steps; at the default 0.02 s fixed step, 5 steps is about 0.1
    /// s without movement.
    /// </summary>
    private int maxStepCount=5;

    private NavMeshAgent navMeshAgent;

    public float dropTime = 0.25f;
    public float scaleTime =0.7f;
    public float scaleY = 0.4f;
    public float scaleX = 0.4f;
    /// <summary>
    /// "-1" means no walk sound; OnWalk plays nothing for it.
    /// </summary>
    public string walkAudioName="-1";
    /// <summary>
    /// 部件的缓存
    /// </summary>
    private Dictionary<string, GameObject> pivots = new Dictionary<string, GameObject>();
    /// <summary>
    /// 摄像机跟随
    /// </summary>
    private CameraFollow cameraFollow;

    public override void OnResCreateFinish(GameObject obj)
    {
        base.OnResCreateFinish(obj);
    }

    /// <summary>
    /// GM工具设置颜色
    /// </summary>
    public void SetMaterialColor(string param, float r, float g, float b)
    {
        // Renderer.material gives a per-renderer material instance, so the color change stays on
        // this model and does not touch the shared asset.
        SkinnedMeshRenderer[] renderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer item in renderers)
        {
            Material mt = item.material;
            mt.SetColor(param, new Color(r, g, b));
        }
    }

    /// <summary>
    /// GM工具设置float
    /// </summary>
    public void SetMaterialFloat(string param, float value)
    {
        SkinnedMeshRenderer[] renderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer item in renderers)
        {
            Material mt = item.material;
            mt.SetFloat(param, value);
        }
    }

    public void ChangeClothesColor(string path)
    {
        SkinnedMeshRenderer[] renderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer item in renderers)
        {
            // The manager and bundle lookups repeat for every renderer; every skinned mesh ends up
            // with the same material from the clothes bundle.
            LoadManager lm = AppFacade.Instance.GetManager<LoadManager>("LoadManager");
            AssetBundle skinAsset = lm.GetAssetBundle("mPlayerClothes.ab");
            item.material = skinAsset.LoadAsset(path) as Material;
        }
    }
    /// <summary>
    /// 获取部件
    /// </summary>
    public GameObject GetPivot(string pivotName)
    {
        GameObject res;
        // Only reads the cache and never adds to it, so a miss searches the child hierarchy on
        // each call.
        if (pivots.ContainsKey(pivotName))
        {
            res = pivots[pivotName];
        }
        else
        {
            res = Helper.FindChild(gameObject, pivotName);
        }
        return res;
    }
    /// <summary>
    /// 播放走路声音
    /// </summary>
    public void OnWalk()
    {
        // Each call spawns or reuses a pooled Audio through ModelManager; CreateAudio may return
        // null when the sound's bundle is not loaded.
        if (walkAudioName != "-1")
        {
            ModelManager modelManager = AppFacade.Instance.GetManager<ModelManager>("ModelManager");
            Audio audio = modelManager.CreateAudio(walkAudioName);
            if (audio != null) audio.Play();
        }
    }
    
    public void SetClickEnable(bool enable)
    {
        CharacterController con = gameObject.GetComponent<CharacterController>();
        // Throws if the object has no CharacterController; ModelBase.OnInit adds one when it is
        // missing.
        con.enabled = enable;
    }

    /// <summary>
    /// 身体缩放动作
    /// </summary>
    public void DoBodyScale(float targetScale)
    {
        // Scales the child named "ScaleNode" over 0.6 s rather than the root, so root scale tweens
        // from the landing bounce are left alone.
        GameObject bodyNode = GetPivot("ScaleNode");
        iTween.ScaleTo(bodyNode, new Vector3(targetScale, targetScale, targetScale), 0.6f);
    }
    /// <summary>
    /// 掉落,创建出来模型
    /// </summary>
    public void DropDown(int index)
    {
        // Stored so OnDropDown and OnPlayerArrive can report which spawn this was.
        createIndex = index;
        Vector3 pos = gameObject.transform.position;
        // Keeps x and z and drops the model to y = 0.
        pos = new Vector3(pos.x, 0, pos.z);
        Hashtable tempHashtable = new Hashtable();
        tempHashtable.Add("time", dropTime);
        tempHashtable.Add("EaseType", "easeInQuart");
        tempHashtable.Add("position", pos);
        // iTween sends "OnComplete" by name to this GameObject when the move ends.
        tempHashtable.Add("oncomplete", "OnComplete");
        iTween.MoveTo(gameObject, tempHashtable);
    }

    /// <summary>
    /// 出生动画结束回调
    /// </summary>
    public void OnPlayBirthOver()
    {
        if (OnPlayerBirth != null)
        {
            OnPlayerBirth.Call(entityID);
        }
    }

    /// <summary>
    /// 掉落回调
    /// </summary>
    public void OnComplete()
    {
        if (OnDropDown != null)
        {
            // The Lua handler runs before the squash tween starts.
            OnDropDown.Call(createIndex);
        }
        Vector3 localScale = gameObject.transform.localScale;
        // Squash-and-stretch on landing: from a scale of 1 with the defaults it starts at (1.4,
        // 0.6, 1.4) and returns to 1 over scaleTime.
        iTween.ScaleFrom(gameObject, new Vector3(localScale.x+scaleX, localScale.y-scaleY, localScale.z+scaleX), scaleTime);
    }

    /// <summary>
    /// 暂停动画
    /// </summary>
    public void PauseAnimator()
    {
        Animator ani = gameObject.GetComponent<Animator>();
        ani.enabled = false;
    }
    public void PlayAnimator()
    {
        Animator ani = gameObject.GetComponent<Animator>();
        // Turns the Animator back on after PauseAnimator; throws if the object has no Animator.
        if(!ani.isActiveAndEnabled)
        {
            ani.enabled = true;
        }
    }
    /// <summary>
    /// 开启寻路
    /// </summary>
    public void StartNavMeshAgent(Vector3 position, bool isSelf)
    {
        // Calling again with the current target does nothing. StopNavMesh zeroes the target, so
        // any nonzero position passes after it.
        if (targetPosition != position)
        {
            targetPosition = position;
            navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
            if (navMeshAgent == null)
            {
                navMeshAgent = gameObject.AddComponent<NavMeshAgent>();
                // Zero radius, so this agent is not pushed apart by other agents.
                navMeshAgent.radius = 0.0f;
            }

            if (navMeshAgent.enabled == false)
                navMeshAgent.enabled = true;
            navMeshAgent.angularSpeed = 500;
            navMeshAgent.speed = 8.5f;
            navMeshAgent.acceleration = 50.0f;
            navMeshAgent.SetDestination(targetPosition);            
            if (isSelf)
            {
                // Only the player's own model drives the camera and the arrival check; other
                // models walk without Update or FixedUpdate doing anything.
                isWalking = true;
            }
        }
    }
    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// 每帧更新摄像机位置
    /// </summary>
    void Update()
    {
        if (isWalking)
        {
            if (cameraFollow == null)
            {
                // Looked up once and cached; if the main camera has no CameraFollow, the lookup
                // runs again every frame. Found, it is put behind this model to follow it.
                cameraFollow = Camera.main.gameObject.GetComponent<CameraFollow>();
                if (cameraFollow != null) cameraFollow.Init(gameObject.transform.position);
            }
            if (cameraFollow != null)
            {
                cameraFollow.UpdateCameraPosition(gameObject.transform.position);
                // Uses the target's height so only horizontal distance counts.
                Vector3 curPosition = new Vector3(gameObject.transform.position.x, targetPosition.y, gameObject.transform.position.z);
                float distance = Vector3.Distance(targetPosition, curPosition);
                // Exact float equality: an agent that stops a little short stays in walking state
                // here, and FixedUpdate's stall check handles that case.
                if (distance == 0.0f)
                {
                    this.isWalking = false;
                    Arrive();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// This function is called every fixed framerate frame, if the MonoBehaviour is enabled.
    /// 发送寻路通知相关逻辑
    /// </summary>
    void FixedUpdate()
    {
        if (isWalking)
        {
            // Counts physics steps with no movement in a row; any movement resets the reference
            // position and stepCount.
            if (lastPosition == gameObject.transform.position)
            {
                this.stepCount++;
                if (this.stepCount == maxStepCount)
                {
                    Vector3 curPosition = new Vector3(gameObject.transform.position.x, targetPosition.y, gameObject.transform.position.z);
                    float distance = Vector3.Distance(targetPosition, curPosition);
                    // Arrival is reported when the model has stopped away from the target, after
                    // maxStepCount still steps; an exact hit is handled by Update instead.
                    if (distance > 0)
                    {
                        Arrive();
                        //当前位置和目标位置不相同的情况下，重置步数，重置目标位置
                        this.stepCount = 0;
                        // Zeroing lastPosition makes the next step read as movement, so counting
                        // starts again from 0 and the callback can fire again after another stall.
                        this.lastPosition = Vector3.zero;
                    }
                }
            }
            else
            {
                this.lastPosition = gameObject.transform.position;
                this.stepCount = 0;
            }
        }
    }

    void Arrive()
    {
        if (OnPlayerArrive != null)
        {
            // createIndex 0 is treated as unset, so the callback is called with no
            // arguments.
            if (createIndex != 0)
            {
                OnPlayerArrive.Call(createIndex);
            }
            else
            {
                OnPlayerArrive.Call();
            }
        }
    }

    /// <summary>
    /// 在导航过程中，人物移动方式为Transform
    /// 当导航时，禁用导航网络
    /// </summary>
    public void StopNavMesh()
    {
        isWalking = false;
        if (navMeshAgent != null)
        {
            // Clearing the target makes the next StartNavMeshAgent call pass the target check.
            targetPosition = Vector3.zero;
            navMeshAgent.enabled = false;
        }
    }

    /// <summary>
    /// 清除人物导航到达的通知
    /// </summary>
    public void ClearArriveEvent()
    {
        OnPlayerArrive = null;
    }
    /// <summary>
    /// 清除出生动画通知
    /// </summary>
    public void ClearBirthEvent()
    {
        OnPlayerBirth = null;
    }
    /// <summary>
    /// 设置模型的CullingMode
    /// </summary>
    public void SetCullingType(int cullingType )
    {
        Animator ani = gameObject.GetComponent<Animator>();
        if (ani != null)
        {
            // The int is cast to AnimatorCullingMode without a range check.
            ani.cullingMode = (AnimatorCullingMode)cullingType;
        }
    }

    public override void Release()
    {
        base.Release();
    }
}
