using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleFramework.Manager;

namespace SimpleFramework
{

    public class GlobalGenerator : MonoBehaviour
    {
        /// <summary>
        /// 版本号中用于判断是否需要重新下载安装包的段索引
        /// </summary>
        private int downLoadIndex = 1;
        /// <summary>
        /// 服务器version.txt中服务器状态的段索引
        /// </summary>
        private int versionStateIndex = 2;

        /// <summary>
        /// Bundle版本号
        /// </summary>
        private int bundleVersionCodeIndex = 3;
        /// <summary>
        /// StreamingAssets下的版本信息
        /// </summary>
        private string streamingVersionText = string.Empty;

        /// <summary>
        /// 获取数据包下的版本信息
        /// </summary>
        private string dataVersionText = string.Empty;

        /// <summary>
        /// 资源服务器上的资源文件列表
        /// </summary>
        private string remoteFilesInfo = string.Empty;

        /// <summary>
        /// 数据包文件列表
        /// </summary>
        private string dataFilesInfo = string.Empty;

        /// <summary>
        /// 获取当前版本号
        /// </summary>
		[SerializeField]
        private string currentVersion = string.Empty;

        /// <summary>
        /// 获取更新信息
        /// </summary>
        private List<string> needDownFiles = new List<string>();
        private List<string> downloadFiles = new List<string>();
        private string updateInfo = string.Empty;
        private string updateShowInfo = string.Empty;
        private int updateWarnSize = 5;

        public static UILoadingCtrl loadingCtrl;

        private GameObject clientMain;
        private GameObject uiLoading;

        public static Dictionary<string, string> loginTextInfo = new Dictionary<string, string>();
        private float updateBundleSize;

        private UIUpdateWarn uiUpdateWarn;
        private GameObject updateWarn;
        private ThreadManager threadManager;
        private float updateFileTime;
        private float downloadSpeed;
        private float downLoadSize;
        private GameChannel gameChannel;
        public static bool isReStart = false;
        void Awake()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            if (Helper.GetPlayerPrefs("IsRestart") == (int)ReStartState.END)
            {
                Helper.SetPlayerPrefs("IsRestart",(int)ReStartState.NONE);
                Destroy(this.gameObject);
                return;
            }

            #if UNITY_ANDROID || UNITY_IPHONE 
            string movieName = ChannelType.TalreNia.ToString() + ".mp4";
            Handheld.PlayFullScreenMovie(movieName, Color.black, FullScreenMovieControlMode.Hidden);
            #endif
           
            //加载线程管理
            threadManager = this.gameObject.AddComponent<ThreadManager>();  
            #region 加载渠道
                    GameObject gameChannelRoot = new GameObject("GameChannel");
                    DontDestroyOnLoad(gameChannelRoot);
                    gameChannel = gameChannelRoot.AddComponent<TalreNia>();
                        //直接进入游戏
                    gameChannel.Init();
                    //游戏开始
                    gameChannel.LoadingStart();
                    gameChannel.OnEvent("GameStart");
                    InitBugly();
                    InitGameMusic();
                    DontDestroyOnLoad(this.gameObject);
                    //检测是否初始化
                    StartCoroutine(CheckExtractResource());
            #endregion
        }

        /// <summary>
        /// 初始化游戏背景音效
        /// </summary>
        private void InitGameMusic()
        {
            var aveFPS=Helper.GetPlayerPrefs("AveFPS");
            if(aveFPS!=0)
            {
                var musicState=Helper.GetPlayerPrefs("togMusic");
                if(musicState==0)
                {
                    GameObject audio=Helper.FindChild(this.gameObject,"Audio");
                    audio.SetActive(false);
                }
            }
        }
        /// <summary>
        /// 刷新下载进度
        /// </summary>
        void Update()
        {
            if (loadingCtrl != null&&updateInfo!=string.Empty)
            {
                string[] arrSize=updateInfo.Split('|');
                if(updateFileTime<=0)
                {
                    downloadSpeed = float.Parse(arrSize[1]);
                    updateFileTime=1;
                }
                else
                {
                    updateFileTime -= Time.deltaTime;
                }
                downLoadSize = float.Parse(arrSize[2]);
                if(downLoadSize/1024/1024>updateBundleSize)
                {   //当下载量大于等于文件总量的时候
                    updateShowInfo = string.Format(loginTextInfo["90153"], updateBundleSize, updateBundleSize,downloadSpeed);
                    loadingCtrl.SetLoadingValue(1);
                }
                else
                {
                   updateShowInfo = string.Format(loginTextInfo["90153"], downLoadSize/1024/1024, updateBundleSize,downloadSpeed);
                   loadingCtrl.SetLoadingValue(downLoadSize/1024/1024 / updateBundleSize);
                }
                loadingCtrl.SetWarnText(updateShowInfo);
            }
        }
        //初始化bugly
        private void InitBugly()
        {
            BuglyAgent.ConfigDebugMode(true);
            BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");   
            BuglyAgent.EnableExceptionHandler();
        }

        /// <summary>
        /// 获取数据包和沙盒下的 Version.txt信息，对比两个版本号，如果沙盒下的版本号小
        /// </summary>
        /// <returns></returns>
        IEnumerator GetVersionInfo()
        {
            //获取沙盒下的版本信息
            StreamReader reader = new StreamReader(Util.DataPath + "version.txt");
            dataVersionText = reader.ReadToEnd();
            reader.Close();
            currentVersion = dataVersionText.Split('|')[0];

            //产生的内容是 http://localhost/StreamingAssets/version.txt 这是ios下的内容，Android下是文件URL，不是网络的URL
            //ios下是AssetBundles/Android
            //android下 jar:file:///data/app/package-1.apk
            string sourceVersionPath = Util.StreamingPath() + "version.txt";
            WWW www = new WWW(sourceVersionPath);
            yield return www;
            streamingVersionText = www.text;
            yield return null;
        }

        IEnumerator CheckExtractResource()
        {
            string loginTextPath = Util.StreamingPath() + "lua/GameText/login_text.txt";
            string loginText = string.Empty;
            WWW loginTextRequest = new WWW(loginTextPath);
            yield return loginTextRequest;
            loginText = loginTextRequest.text;
            string[] splitString = loginText.Split('#');
            for (int i = 0; i < splitString.Length; i++)
            {
                if (splitString[i].Split('|').Length == 1)
                    break;//最后一条信息是空行，当捡到第一解空行的时候，跳出
                string ID = splitString[i].Split('|')[0];
                ID = ID.Replace("\r\n", string.Empty);
                string data = splitString[i].Split('|')[1];
                loginTextInfo.Add(ID.Trim(), data);
            }
            //检测加载条是否存在
            InitLoadingBar();
            //資源是否过时
            bool isExists = Directory.Exists(Util.DataPath) && Directory.Exists(Util.DataPath + "lua/") && File.Exists(Util.DataPath + "files.txt");
            //资源服务器上本平台的目录，与 GameManager.ResourceURL 相同
            string platformDir = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor ? "Android" : "IOS";
            if (isExists)
            {
                //判断资源是否完整
                if (Helper.GetPlayerPrefs("ExtractOver") == 0)
                {
                    Helper.SetPlayerPrefsString("ResourceURL", "http://patch.example/GameResource/" + platformDir + "/StreamingAssets/");
                    StartCoroutine(OnExtractResource());
                }
                else
                {
                    //资源完整执行此逻辑，检查版本
                    StartCoroutine(CheckDataPathVersion());
                }
            }
            else
            {
                //没有找到资源，首次运行执行此逻辑
                Helper.SetPlayerPrefsString("ResourceURL", "http://patch.example/GameResource/" + platformDir + "/StreamingAssets/");
                StartCoroutine(OnExtractResource());
            }
            yield return null;
        }
        /// <summary>
        /// 检测数据包版本
        /// </summary>
        IEnumerator CheckDataPathVersion()
        {
            yield return StartCoroutine(GetVersionInfo());
            //得到 StreamingAssets 的版本号长度 ，判断Version.txt文件是否存在
            if (dataVersionText.Split('|').Length != streamingVersionText.Split('|').Length)
            {
                StartCoroutine(OnExtractResource());
            }
            else
            {
                //判断Bundle里的版本号 如果 dataVersioText版本小于streaming版本 强制访问资源服务器
                if (streamingVersionText.Split('|').Length > bundleVersionCodeIndex)
                {
                    if (Convert.ToInt32(dataVersionText.Split('|')[bundleVersionCodeIndex]) < Convert.ToInt32(streamingVersionText.Split('|')[bundleVersionCodeIndex]))
                    {
                        StartCoroutine(OnExtractResource());
                    }
                    else
                    {
                        StartCoroutine(CheckGameResource());
                    }
                }
                else
                {
                    StartCoroutine(CheckGameResource());
                }
            }
            yield return null;
        }
        /// <summary>
        /// 检测数据包version里的版本，和Streamging里的版本，如果Streaming里的版本跟新，删除DataPath下的内容
        /// </summary>
        /// <returns></returns>
        IEnumerator OnExtractResource()
        {
            //重新获取此时的两个路径，程序运行期间不会改变。仅做标识作用
            string dataPath = Util.DataPath;
            string resPath = Util.AppContentPath();
            //如果数据包下的路径存在则删除，实质是检测游戏是否更新，检测完毕重新创建数据包下的路径
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
            Directory.CreateDirectory(dataPath);

            string infile = resPath + "files.txt";
            string outfile = dataPath + "files.txt";
            string versionInFile = resPath + "version.txt";
            string versionOutFile = dataPath + "version.txt";

            //下面是版本号的对比
            //文件存在则删除，将资源包下的文件复制到数据包下
            if (File.Exists(outfile))
            {   //在pc上是这个路径Assets/AssetBundles/Windows
                //在android 上是 /data/data/Android文件名下，需要把资源包里的文件拿出来，放置到数据包下
                File.Delete(outfile);
            }
            loadingCtrl.SetWarnText(loginTextInfo["90154"]);

            if (Application.platform == RuntimePlatform.Android)
            {   //在安卓平台下，是通过file协议访问的File.Copy方法无法读取 
                WWW www = new WWW(infile);
                yield return www;
                //从资源包copy到数据包路径下
                if (www.isDone)
                {
                    File.WriteAllBytes(outfile, www.bytes);
                }
                //解压版本文件
                WWW versionFile = new WWW(versionInFile);
                yield return versionFile;
                File.WriteAllBytes(versionOutFile, versionFile.bytes);
            }
            else
            {
                File.Copy(infile, outfile, true);
                File.Copy(versionInFile, versionOutFile, true);
            }

            string[] files = File.ReadAllLines(outfile);
            for (int i = 0; i < files.Length; i++)
            {   //这里需要解压资源
                //刷新加载进度
                loadingCtrl.SetLoadingValue((float)i / Math.Max(1, files.Length - 1));
                string[] fs = files[i].Split('|');
                infile = resPath + fs[0];
                outfile = dataPath + fs[0];

                string dir = Path.GetDirectoryName(outfile);
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

                if (Application.platform == RuntimePlatform.Android)
                {
                    WWW www = new WWW(infile);
                    yield return www;
                    if (www.isDone)
                    {
                        File.WriteAllBytes(outfile, www.bytes);
                    }
                } 
                else {
                    if (File.Exists(outfile)) File.Delete(outfile);
                    File.Copy(infile, outfile, true);
                }
            }
            //解压成功，将解压状态重置为1
            Helper.SetPlayerPrefs("ExtractOver", 1);
            dataVersionText = string.Empty;   //沙盒下的version.txt已被覆盖，CheckGameResource重新读取
            StartCoroutine(CheckGameResource());
        }

        IEnumerator CheckGameResource()
        {
            if (dataVersionText == string.Empty)
            {
                yield return StartCoroutine(GetVersionInfo());
            }
            //获取DataPath沙盒路径下的版本
            string oldVersion = dataVersionText.Split('|')[0];

            //拆分版本号，方便对比
            string[] oldVersionInfo = oldVersion.Split('.');
            //跨平台访问通过WWW类访问 取出版本号文件
            string versionUrl = Helper.GetPlayerPrefsString("ResourceURL") + "version.txt";

            WWW www = new WWW(versionUrl);
            yield return www;
            if (www.error != null)
            {   //如果没有访问到文件，说明这个资源是有问题的
                OnUpdateFailed(versionUrl);
                yield break;
            }
            //这个Version.txt文件中包含了 3段版本，在原版本的基础上，还有两段检测内容。
            string serverState = www.text.Split('|')[versionStateIndex];
            //当检测到版本后，会从当前检测的结果来拆分新的版本，并对比新旧版本
            string newVersion = www.text.Split('|')[0];
            currentVersion = oldVersion;
            if (serverState == "0")
            {   //如果版本为维护状态 则默认提示访问失败
                OnUpdateFailed(versionUrl);
                yield break;
            }
            //拆分出新的版本号
            string[] newVersionInfo = newVersion.Split('.');
            //对比新旧版本的 最后两段版本号，如果下载量不等于旧版本，则提示更新
            if (newVersionInfo[downLoadIndex] != oldVersionInfo[downLoadIndex])
            {   //在线下载，需要提示用户下载游戏
                OpenUpdateWarnPanel(UpdateWarnType.WarnDownload);
            }
            else
            {
                StartCoroutine(CheckBundleSize());
            }
        }
        ///<summary>
        /// 检测包体大小
        /// </summary>
        IEnumerator CheckBundleSize()
        {
            string dataPath = Util.DataPath;
            string listUrl = Helper.GetPlayerPrefsString("ResourceURL") + "files.txt";
            WWW www = new WWW(listUrl);
            yield return www;
            if (www.error != null) 
            {   //如果检测不到 则表示资源未上传到服务器上
                OnUpdateFailed(listUrl);
                yield break;
            }
            //检测的大小
            remoteFilesInfo = www.text;
            string localFilesPath = dataPath + "files.txt";
            StreamReader reader = new StreamReader(localFilesPath);
            dataFilesInfo = reader.ReadToEnd();
            reader.Close();
            //数据包的大小等于外网的大小,说明已经加载过整个资源文件了
            if (dataFilesInfo == remoteFilesInfo)
            {
                InitGameManager();
                yield break;
            }
            //当检测到需要下载文件的时候，先获取两个文件的数据字典
            Dictionary<string, string> dicDataFilesInfo = new Dictionary<string, string>();
            string[] dataFiles = dataFilesInfo.Split('\n');
            //遍历files.txt
            for (int i = 0; i < dataFiles.Length; i++)
            {   //防止为空值
                if (dataFiles[i] != string.Empty)
                {
                    string[] fileInfo = dataFiles[i].Split('|');
                    dicDataFilesInfo.Add(fileInfo[0], fileInfo[1]);
                }
            }
            string[] files = remoteFilesInfo.Split('\n');
            for (int i = 0; i < files.Length; i++)
            {   //如果为空值 表示列表中的列表文件遍历完毕，跳出
                if (string.IsNullOrEmpty(files[i])) continue;
                string[] keyValue = files[i].Split('|');
                string f = keyValue[0];
                //本地下载路径
                string localfile = (dataPath + f).Trim();
                //只允许写入数据包目录之内
                if (!IsInsideFolder(dataPath, localfile)) continue;
                string path = Path.GetDirectoryName(localfile);
                //如果路径不存在，创建当前的文件夹，新文件添加进来了会有新文件夹需要创建
                if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                //资源服务器上的文件路径
                string fileUrl = Helper.GetPlayerPrefsString("ResourceURL") + f;
                //如果本地文件不存在，说明这是一个新添加进来的文件，需要下载
                bool canUpdate = !File.Exists(localfile);
                //如果本地文件存在，对比本地文件的MD5值，如果不相同，说明这是一个过时的文件，需要重新下载
                if (!canUpdate)
                {
                    string remoteMd5 = keyValue[1].Trim();
                    if (dicDataFilesInfo.ContainsKey(f))
                    {
                        string localMd5 = dicDataFilesInfo[f];
                        canUpdate = !remoteMd5.Equals(localMd5);
                    }
                        else 
                            canUpdate = true; 
                }
                if (canUpdate)
                {
                    updateBundleSize  += int.Parse(keyValue[2]);

                    needDownFiles.Add(f);
                }
            }
            updateBundleSize =updateBundleSize/1024/1024;
            if(Helper.UsingWifi())
            {
                StartCoroutine(OnUpdateResource());
                yield break;
            }
            if(updateBundleSize>updateWarnSize)
            {
                gameChannel.OnEvent("WarnUpdate");
                OpenUpdateWarnPanel(UpdateWarnType.WarnUpdate);
            }
            else
            {
                StartCoroutine(OnUpdateResource());
            }
        }
        /// <summary>
        /// 下载更新资源
        /// </summary>
        IEnumerator OnUpdateResource()
        {
            string dataPath = Util.DataPath;
            string versionUrl = Helper.GetPlayerPrefsString("ResourceURL") + "version.txt";
            WWW www = new WWW(versionUrl);
            yield return www;
            if (www.error != null)
            {
                OnUpdateFailed(versionUrl);
                yield break;
            }
            for (int i = 0; i < needDownFiles.Count; i++)
            {
                //本地下载路径
                string localfile = (dataPath + needDownFiles[i]).Trim();
                //资源服务器上的文件路径
                string fileUrl = Helper.GetPlayerPrefsString("ResourceURL") + needDownFiles[i];
                //如果本地文件存在，检测本地文件，如果不相同，直接删除
                if (File.Exists(localfile))
                {
                    File.Delete(localfile);
                }
                //下载文件
                BeginDownload(fileUrl,localfile);
                while (!(IsDownOK(localfile)))
                {
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForEndOfFrame();
            }
            //全部下载完毕后，重新写入新的MD5文件和Version.txt
            string versionPath = dataPath + "version.txt";
            File.WriteAllText(versionPath, www.text);
            File.WriteAllBytes(dataPath + "files.txt", System.Text.Encoding.UTF8.GetBytes(remoteFilesInfo));
            updateInfo = string.Empty;
            GameObject gameChannelRoot = GameObject.Find("GameChannel");
            if (gameChannelRoot != null)
            {
                GameChannel gameChannel =gameChannelRoot.GetComponent<GameChannel>();
                if (gameChannel != null)
                {
                    gameChannel.UpdateAssetsOver();
                }

            }
            loadingCtrl.SetWarnText(loginTextInfo["90157"]);
            InitGameManager();
        }

        /// <summary>
        /// 判断文件路径是否位于指定目录之内
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string file)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(file).StartsWith(root, StringComparison.Ordinal);
        }

        /// <summary>
        /// 开始下载
        /// </summary>
        private void BeginDownload(string url,string file)
        {
            object[] param = { url, file };
            //线程事件 检测下载进度
            ThreadEvent progressEvent = new ThreadEvent();
            progressEvent.Key = NotiConst.UPDATE_PROGRESS;
            progressEvent.evParams.AddRange(param);
            threadManager.AddEvent(progressEvent, OnThreadCompleted);

            //线程事件 下载文件
            ThreadEvent downloadEvent = new ThreadEvent();
            downloadEvent.Key = NotiConst.UPDATE_DOWNLOAD;
            downloadEvent.evParams.AddRange(param);
            threadManager.AddEvent(downloadEvent, OnThreadCompleted);
        }
        /// <summary>
        /// 线程完成
        /// </summary>
        /// <param name="data"></param>
        private void OnThreadCompleted(NotiData data)
        {
            switch (data.evName)
            {
                case NotiConst.UPDATE_EXTRACT://解压完成
                    break;
                case NotiConst.UPDATE_DOWNLOAD://下载完成
                    downloadFiles.Add(data.evParam.ToString());
                    break;
                case NotiConst.UPDATE_PROGRESS://下载中
                    updateInfo = data.evParam.ToString();
                    break;
            }
        }
        /// <summary>
        /// 判断文件是否下载完成，录入到downloadFiles中
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        bool IsDownOK(string file)
        {
            return downloadFiles.Contains(file);
        }

        /// <summary>
        /// 更新出现失败
        /// </summary>
        void OnUpdateFailed(string file)
        {
            OpenUpdateWarnPanel(UpdateWarnType.UpdateFail);
        }

        /// <summary>
        /// 打开跟新警告面板
        /// </summary>
        /// <param name="warnType"></param>
        private void OpenUpdateWarnPanel(UpdateWarnType warnType)
        {

            if (uiUpdateWarn == null)
            {
                updateWarn = Resources.Load("UIUpdateWarn") as GameObject;
                GameObject warnPanel = Instantiate(updateWarn);
                uiUpdateWarn = warnPanel.AddComponent<UIUpdateWarn>();
                uiUpdateWarn.onUpdateWarnClick = OnUpdateWarnClick;
                uiUpdateWarn.updateBundleSize = updateBundleSize;
            }
            uiUpdateWarn.Init(warnType);
        }
        //更新面板上，两个按钮的回调方法
        public void OnUpdateWarnClick(UpdateClickInfo clickInfo)
        {
            switch(clickInfo)
            {
                case UpdateClickInfo.Yes:
                    if(uiUpdateWarn.currentWarnType==UpdateWarnType.WarnUpdate)
                    {//资源更新，相当于所谓的热更新
                        gameChannel.OnEvent("EnterUpdate");
                        StartCoroutine(OnUpdateResource());
                    }
                    else if (uiUpdateWarn.currentWarnType == UpdateWarnType.WarnDownload)
                    {//跳转到市场进行重新下载
                        GameObject gameChannelRoot = GameObject.Find("GameChannel");
                        if (gameChannelRoot != null)
                        {
                            GameChannel gameChannel = gameChannelRoot.GetComponent<GameChannel>();
                            gameChannel.GoToStore();
                        }
                    }
                    break;
                case UpdateClickInfo.No:
                    Application.Quit();
                    break;
                case UpdateClickInfo.Sure:
                    Application.Quit();
                    break;
            }
        }
        private void InitLoadingBar()
        {
			GameObject uiPanel = GameObject.Find("@UIPanel");
			GameObject loading = Resources.Load("UILoading") as GameObject;
			GameObject loadingBar = Instantiate(loading);
			loadingBar.name = "ExtractLoading";
            loadingCtrl=loadingBar.AddComponent<UILoadingCtrl>();
            loadingCtrl.Init();

            loadingCtrl.SetWarnText(loginTextInfo["90149"]);
			loadingBar.transform.parent = uiPanel.transform;
			loadingBar.transform.localScale = new Vector3(1,1,1);
			loadingBar.transform.localPosition = new Vector3(0,0,0);
        }


        /// <summary>
        /// 初始化游戏管理器
        /// </summary>
        public void InitGameManager()
        {
            //初始化下载器
            GameObject gameManager = new GameObject("GameManager");
            AppFacade.Instance.StartUp();   //启动游戏
        }
    }
}
