using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Net;
using SimpleFramework;
using SimpleFramework.Manager;
using LuaInterface;
using System.Runtime.InteropServices;

public class Helper
{
	
    public Helper()
    {
    }
    
    public static GameObject FindChild(GameObject parent, String childName)
    {
        if (parent == null)
        {
            Debuger.Log(childName + "***********helper**************");
        }
        Transform[] trans = parent.GetComponentsInChildren<Transform>();
        foreach (Transform t in trans)
        {
            if (t.name == childName)
            {
                return t.gameObject;
            }
        }
        return null;
    }

    public static string[] SplitString(string s1, string s2)
    {
        return s1.Split(s2[0]);
    }

    #region 把parent的所有子对象的layer设为和parent一样，比如ui的layer是UI
    public static void SetChildrenLater(GameObject parent, int layer)
    {
        Transform[] trans = parent.GetComponentsInChildren<Transform>();
        foreach (Transform t in trans)
        {
            t.gameObject.layer = layer;
        }
    }
    #endregion

    #region GameObject Move

    public static void ItemMove(GameObject go, Vector3 targetPosition, float moveTime, string moveEffect)
    {
        ItemMove(go, targetPosition, moveTime, moveEffect, 0);
    }

    public static void ItemMove(GameObject go, Vector3 targetPosition, float moveTime, string moveEffect, float delayTime)
    {
        Hashtable hash = new Hashtable();
        hash.Add("time", moveTime);
        hash.Add("EaseType", moveEffect);
        hash.Add("position", targetPosition);
        hash.Add("delay", delayTime);
        iTween.MoveTo(go, hash);
    }

    public static void ItemMove(GameObject go, Vector3 targetPosition, float moveTime, string moveEffect, float delayTime, bool loop)
    {
        Hashtable hash = new Hashtable();
        hash.Add("time", moveTime);
        hash.Add("EaseType", moveEffect);
        hash.Add("position", targetPosition);
        hash.Add("delay", delayTime);
        if (loop)
        {
            hash.Add("looptype", iTween.LoopType.loop);
        }
        iTween.MoveTo(go, hash);
    }

    #endregion

    #region 加载并且实例化资源

    public static GameObject LoadResource(string path)
    {
        GameObject resource = (GameObject)Resources.Load(path);
        return GameObject.Instantiate(resource);
    }

    #endregion

    #region 清空指定按钮点击事件

    public static void ClearButtonEvent(Button btn)
    {
        btn.onClick.RemoveAllListeners();
    }
    #endregion

    public static void SetAnimatorValue(GameObject go, String name, int value)
    {
        Animator ani = go.GetComponent<Animator>();
        ani.SetInteger(name, value);
    }

    #region  设置指定image 的颜色

    public static void SetImageColor(Image image, float r, float g, float b, float a)
    {
        image.color = new Color(r, g, b, a);
    }
    #endregion

    #region 战预警动画

    /// <summary>
    /// 战预警动画
    /// </summary>
	/// <param name="go">Go.</param>
    /// <param name="targetScale">Target scale.</param>
    /// <param name="scaleTime">Scale time.</param>
    public static void ShowBattleWarn(GameObject go, Vector3 targetScale, float scaleTime)
    {
        Hashtable hash = new Hashtable();
        hash.Add("time", scaleTime);
        hash.Add("EaseType", "easeOutQuart");
        hash.Add("scale", targetScale);
        iTween.ScaleTo(go, hash);

    }

    #endregion

    public static void SetEnabled(Behaviour behaviour, bool bol)
    {
        behaviour.enabled = bol;
    }

    public static void SetSizeFitter(GameObject obj, String type)
    {
        ContentSizeFitter cs = obj.GetComponent<ContentSizeFitter>();
        if (type == "size")
        {
            cs.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        }
        else
        {
            cs.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
        }
    }

    #region 设置碰撞体的开关

    public static void SetColliderEnabled(Collider collider, bool bol)
    {
        collider.enabled = bol;
    }

    #endregion

    #region 复制GameObject
    public static GameObject CopyGameObject(GameObject go)
    {
        return GameObject.Instantiate(go);
    }
    #endregion

    #region 手势与世界坐标转换

    public static Vector3 GestureToWorldPoint(Gesture gesture)
    {
        SceneManager sceneManager = AppFacade.Instance.GetManager<SceneManager>("SceneManager");
        Camera cmr = sceneManager.GetUIRoot("Camera").GetComponent<Camera>();
        return cmr.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, 0));
    }
    #endregion

    #region
    //1,代表灰色,其他是正常
    public static void SetMaterial(GameObject gameObject, int flag)
    {
        Graphic graphic = gameObject.GetComponent<Graphic>();
        if (flag == 1)
        {
            LoadManager loadManager = AppFacade.Instance.GetManager<LoadManager>("LoadManager");
            AssetBundle cardBundle = loadManager.GetAssetBundle("mBattleCard");
            graphic.material = cardBundle.LoadAsset("ui_card8") as Material;
            graphic.material.SetFloat("_Lerp", flag);
        }
        else
        {
            graphic.material = null;
        }
    }
    #endregion

    #region

    public static void SetColor(GameObject obj, int num)
    {
        Graphic graphic = obj.GetComponent<Graphic>();
        if (num == 1)
        {
            graphic.color = Color.gray;
        }
        else
        {
            graphic.color = Color.white;
        }
    }

    #endregion
    #region
    /// <summary>
    /// Sets the local.
    /// </summary>
    /// <returns>The local space coordinates based on supplied local coordinates</returns>
    /// <param name="obj">Object.</param>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    /// <param name="z">The z coordinate.</param>
    public static Vector3 SetLocal(GameObject obj, float x, float y, float z)
    {
        return obj.transform.TransformPoint(x, y, z);
    }
    #endregion

    #region 销毁指定的GameObject对象

    public static void DestoryGameObject(GameObject gameObject)
    {
        GameObject.Destroy(gameObject);
    }

    #endregion

    #region 停止ITween播放

    public static void StopITweenMove(GameObject gameObject)
    {
        if (gameObject != null)
        {
            iTween tween = gameObject.GetComponent<iTween>();
            if (tween != null)
            {
                tween.isRunning = false;
                GameObject.Destroy(tween);
            }
        }

    }
    #endregion

    public static void SetPlayerPrefs(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static int GetPlayerPrefs(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public static void SetPlayerPrefsString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static string GetPlayerPrefsString(string key)
    {
        if(PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key);
        }
        return string.Empty;
    }

    public static void SetBattleImageColor(UnityEngine.UI.Image image, float r, float g, float b, float a)
    {
        image.color = new UnityEngine.Color(r, g, b, a);
    }

    public static void SetModelAlpha(GameObject model, float a)
    {
        GameObject scaleNode = Helper.FindChild(model, "ScaleNode");
        if (scaleNode != null)
        {
            for (int i = 1; i < scaleNode.transform.childCount; i++)
            {
                SkinnedMeshRenderer skin = scaleNode.transform.GetChild(i).gameObject.GetComponent<SkinnedMeshRenderer>();
                if (skin != null)
                {
                    skin.material.SetFloat("cutoff", a);
                }
            }
        }
    }

    public static void SetModelShadowEnable(GameObject model, bool enable)
    {
        SkinnedMeshRenderer[] skins = model.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < skins.Length; i++)
        {
            if(enable)
            {
                skins[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
            }
            else
            {
                skins[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            }
        }
    }

    public static void SetModelShader(GameObject model, string shaderName)
    {
        GameObject scaleNode = Helper.FindChild(model, "ScaleNode");
        if (scaleNode != null)
        {
            for (int i = 0; i < scaleNode.transform.childCount; i++)
            {
                SkinnedMeshRenderer skin = scaleNode.transform.GetChild(i).gameObject.GetComponent<SkinnedMeshRenderer>();
                if (skin != null)
                {
                    skin.material.shader = Shader.Find(shaderName);
                }
            }
        }
    }

    public static void SetMaterialProperty(GameObject model, string property, float number)
    {
 
        for (int i = 1; i < model.transform.childCount; i++)
        {
            SkinnedMeshRenderer skin = model.transform.GetChild(i).gameObject.GetComponent<SkinnedMeshRenderer>();
            if (skin != null)
            {
                skin.material.SetFloat(property, number);
            }
        }

    }

    public static float GetDistance(Vector3 p1, Vector3 p2)
    {
        return Vector3.Distance(p1, p2);
    }

    public static void AddBoxCollider(GameObject go)
    {
        BoxCollider2D boxCollider = go.AddComponent<BoxCollider2D>();
        RectTransform rectTransform = go.GetComponent<RectTransform>();
        boxCollider.size = new Vector2(rectTransform.sizeDelta.x, rectTransform.sizeDelta.y);
    }


    public static Vector3 GetNormalized(Vector3 p1, Vector3 p2)
    {
        return (p2 - p1).normalized;
    }

    public static GameObject GetSceneRoot()
    {
        return GameObject.Find("@SceneRoot");
    }


    #region 写入到txt文件中
    public static void WriteToFile(String txtName, string str)
    {

        System.IO.StreamWriter sw = System.IO.File.CreateText(Util.DataPath + txtName + ".txt");
        sw.WriteLine(str);
        sw.Close();

    }
    #endregion


    #region 获取游戏版本
    public static string GetVersion()
    {
        GameManager gameManager = AppFacade.Instance.GetManager<GameManager>("GameManager");
        return gameManager.GetCurrentVersion();
    }
    #endregion

    #region 检查游戏版本
    public static void CheckGameVersion(LuaFunction funCallBack)
    {
        GameManager gameManager = AppFacade.Instance.GetManager<GameManager>("GameManager");
        gameManager.CheckVersion(funCallBack);
    }
    #endregion

    #region 读取保存到JSON文件信息
    public static string GetDataToFile(String txtName)
    {
        if (System.IO.File.Exists(Util.DataPath + txtName + ".txt"))
        {
            System.IO.StreamReader sr = System.IO.File.OpenText(Util.DataPath + txtName + ".txt");
            sr.DiscardBufferedData();
            String str = sr.ReadLine();
            sr.Close();
            if (str != null)
            {
                return str;
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }
    #endregion

    #region 生成GUID
    public static String GetNewGuid()
    {
        return System.Guid.NewGuid().ToString();
    }
    #endregion

    #region 获取手机信息
    public static String GetDeviceInfo()
    {
        String device_uuid = "ANDROID" + SystemInfo.deviceUniqueIdentifier;
        if (device_uuid == null)
            device_uuid = "";
        return device_uuid;
    }

    public static int GetDeviceSysten()
    {
        int deviceOS = (int)OSType.APPLE;
#if UNITY_IOS
        deviceOS = (int)OSType.APPLE;
#elif UNITY_ANDROID
		deviceOS = (int)OSType.ANDROID;
#endif
        return deviceOS;
    }

    public static int GetChannelId(string channelTypeName)
    {
        ChannelType channelType = (ChannelType)Enum.Parse(typeof(ChannelType), channelTypeName);
        return channelType.GetHashCode();
    }

    public static float GetBatteryLevel()
    {
        return -1;
    }

    #endregion
    public static void SetChildName(GameObject obj)
    {
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            obj.transform.GetChild(i).name = (i + 1).ToString();
        }
    }

    #region 获取网络连接状态
    public static string GetInterState()
    {
        NetworkReachability reachability = Application.internetReachability;
        switch (reachability)
        {
            case NetworkReachability.NotReachable:
                return "0";
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return "1";
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return "2";
        }
        return "3";
    }
    #endregion
    #region 字符串切割并保存到数组里
    public static String[] GetStringChilden(String str)
    {
        string[] setName = new string[str.Length + 1];
        setName[0] = str.Length.ToString();
        for (int i = 0; i < str.Length; i++)
        {
            setName[i + 1] = str[i].ToString();
        }

        return setName;
    }
    #endregion

    #region 添加button
    public static Button AddButton(GameObject go)
    {
        if (go != null)
        {
           return go.AddComponent<Button>();
        }
        return null;
    }
    #endregion
    #region 网络连接
    //是否是Wifi网络
    public static Boolean UsingWifi()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //在移动设备上
    public static Boolean InMobileDevice()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    //判断 是否跑在IPV6 的网络上
    public static Boolean IsIPv6Net(string ip)
    {
        IPAddress[] hostAddrs = Dns.GetHostAddresses(ip);
        if (hostAddrs[0].AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
        {
            return true;
        }
        return false;
    }
    #endregion
    #region
    //打开webview
    public static void OpenWebView(string url)
    {
        Application.OpenURL(url);
    }
    #endregion
}
