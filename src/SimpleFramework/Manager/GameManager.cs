/*
 * Runs resource startup and hot update. It copies packaged files into the data directory, compares
 * the local version and file list with the server, downloads changed files through the thread
 * manager, and then starts the Lua managers and panels. CheckExtractResource is the entry point,
 * and startDownLoad decides whether it extracts, uses local files or checks the server.
 * CheckBundleSize fills needDownFiles, OnUpdateResource downloads those files and OnResourceInited
 * clears the list. Thread callbacks fill downloadFiles and updateInfo, which the download wait
 * loop and Update then read. A server check ends in OnResourceInited, a warning panel, or a player
 * choice handled by OnUpdateWarnClick.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using LuaInterface;


namespace SimpleFramework.Manager {
    /// <summary>
    /// 游戏管理器，包括了渠道中心
    /// </summary>
    public class GameManager : LuaBehaviour {

        public OnCheckAssetOver onCheckAssetOver;       //资源检查完毕回调
        public LuaFunction onCheckingAsset;
        public LuaScriptMgr uluaMgr;
        /// <summary>
        /// Index of the dot-separated version component that, when local and server versions differ
        /// in it, sends the player to the store instead of a file update: local 1.2.5 and server
        /// 1.3.0 differ at index 1 (2 vs 3).
        /// </summary>
        private int downLoadIndex = 1;
        private int updateIndex = 2;
        private int testIndex;
        /// <summary>
        /// Pending update size in megabytes once CheckBundleSize finishes; starts at -1 and is
        /// reset to 0 when a size check begins.
        /// </summary>
        private float updateBundleSize = -1;
        /// <summary>
        /// Latest progress report from the thread manager, fields separated by '|'; Update reads
        /// field 1 as speed and field 2 as downloaded bytes, then empties it so each report is
        /// shown once.
        /// </summary>
        private string updateInfo = string.Empty;
        private string url = string.Empty;
        private UIUpdateWarn uiUpdateWarn;
        /// <summary>
        /// Local resource version, set by CheckGameResource or on demand by GetCurrentVersion;
        /// CheckVersionInGame compares the server version with it.
        /// </summary>
        private string currentVersion;
        private float downLoadSize;
        private float updateStartSize;   //bytes the thread manager had downloaded before this update
        /// <summary>
        /// Countdown in seconds that limits how often the displayed download speed changes.
        /// </summary>
        private float updateTime;
        private float downloadSpeed;
        private static Dictionary<string, int> rn;
        private LuaFunction versionCallBack;
        /// <summary>
        /// Selects the branch in CheckExtractResource: true goes to the server check; false makes
        /// it use or extract local files first and then set itself.
        /// </summary>
        private bool startDownLoad = false;
        private GameObject updateWarn;

        /// <summary>
        /// Relative paths that CheckBundleSize found missing or changed; OnUpdateResource downloads
        /// them and OnResourceInited clears the list.
        /// </summary>
        private List<string> needDownFiles = new List<string>();
        /// <summary>
        /// Local paths the thread manager has reported as finished; the download loop waits until
        /// each file it started appears here.
        /// </summary>
        private List<string> downloadFiles = new List<string>();

		/// <summary>
		/// Builds the base address from a host value, using the Android folder on Android and in
		/// the Windows editor and the IOS folder otherwise. The result ends with a slash, so names
		/// such as version.txt are appended directly. Every server request reads url, so set this
		/// first.
		/// </summary>
		public string ResourceURL { set {
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    url = "http://" + value + "/GameResource/Android/ClientStreamingAssets/";
                }
                else {
                    url = "http://" + value + "/GameResource/IOS/ClientStreamingAssets/";
                }
			}
		}

        /// <summary>
        /// Seconds the app may stay unfocused before regaining focus sends the player back to
        /// login.
        /// </summary>
        private int restartTime = 300;
        /// <summary>
        /// Realtime at which focus was lost; 0 means the app is not away. It is static, so all
        /// instances share it.
        /// </summary>
        private static float offlineTime = 0;

        void Awake() {
            Init();
        }

        void Init() {
            DontDestroyOnLoad(gameObject);  //防止销毁自己
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            // Turning off the Unity logger silences Debug output for the whole app from this point
            // on.
            Debug.logger.logEnabled = false;
            // GlobalGenerator has unpacked and updated before the managers start, so the next
            // CheckExtractResource (the in-game check) asks the server.
            startDownLoad = true;
            OnResourceInited();
        }

        /// <summary>
        /// Missing data directory, lua folder or files.txt always forces a fresh extraction.
        /// Otherwise, startDownLoad chooses between the server check and the first local pass,
        /// where the ExtractOver preference shows whether an earlier extraction completed.
        /// </summary>
        public void CheckExtractResource()
        {
            bool isExists = Directory.Exists(Util.DataPath) && Directory.Exists(Util.DataPath + "lua/") && File.Exists(Util.DataPath + "files.txt");
            if (!isExists)
            {
                GlobalGenerator.loadingCtrl.SetWarnText(GlobalGenerator.loginTextInfo["90154"]);
                StartCoroutine(OnExtractResource());//启动释放协成 
                return;
            }
            if (startDownLoad)
            {
                StartCoroutine(CheckGameResource());
            }
            else {
                startDownLoad = true;
                if (Helper.GetPlayerPrefs("ExtractOver") == 1)
                {
                    OnResourceInited();
                }
                else {
                    GlobalGenerator.loadingCtrl.SetWarnText(GlobalGenerator.loginTextInfo["90158"]);
                    StartCoroutine(OnExtractResource());//启动释放协成 
                }
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        IEnumerator OnExtractResource()
        {
            // Rebuilds the data directory from the package. It copies files.txt and version.txt,
            // then every path listed in files.txt, and reports progress as index over count. On
            // Android the package content is read through WWW instead of File, one request per
            // file.
            string dataPath = Util.DataPath;    //数据目录
            string resPath = Util.AppContentPath(); //游戏包资源目录

            // Deleting the whole directory drops any previously downloaded files, so extraction
            // always restarts from the packaged content.
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
            Directory.CreateDirectory(dataPath);

            string infile = resPath + "files.txt";
            string outfile = dataPath + "files.txt";

            string versionInFile = resPath + "version.txt";
            string versionOutFile = dataPath + "version.txt";

            if (File.Exists(outfile)) File.Delete(outfile);

            string message = "正在解包文件:>files.txt";
            if (Application.platform == RuntimePlatform.Android)
            {
                WWW www = new WWW(infile);
                yield return www;
                if (www.isDone)
                {
                    File.WriteAllBytes(outfile, www.bytes);
                }

                WWW versionFile = new WWW(versionInFile);
                yield return versionFile;
                if (versionFile.isDone)
                {
                    File.WriteAllBytes(versionOutFile, versionFile.bytes);
                }
            }
            else {
                File.Copy(infile, outfile, true);
                File.Copy(versionInFile, versionOutFile, true);
            }

            //释放所有文件到数据目录
            string[] files = File.ReadAllLines(outfile);
            // Only the first '|' field of each line is used here: a line whose first field is
            // lua/a.lua copies lua/a.lua from the package to the data path.
            for (int i = 0; i < files.Length; i++) {
                // Progress runs from 0 up to (n-1)/n; for 4 files it shows 0, 0.25, 0.5 and 0.75.
                GlobalGenerator.loadingCtrl.SetLoadingValue((float)i / files.Length);
                string[] fs = files[i].Split('|');
                infile = resPath + fs[0];
                outfile = dataPath + fs[0];

                message = "正在解包文件:>" + fs[0];
                facade.SendMessageCommand(NotiConst.UPDATE_MESSAGE, message);

                string dir = Path.GetDirectoryName(outfile);
                // Listed paths may sit in subfolders that do not yet exist in the freshly created
                // data directory.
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
            // Set only after every listed file is copied; the first pass of CheckExtractResource
            // reads it to decide whether to extract again.
            Helper.SetPlayerPrefs("ExtractOver", 1);
            message = "解包完成!!!";
            facade.SendMessageCommand(NotiConst.UPDATE_MESSAGE, message);
            yield return new WaitForEndOfFrame();

            message = string.Empty;
            // The next CheckExtractResource call now goes to the server check.
            startDownLoad = true;
            OnResourceInited();
        }

        /// <summary>
        /// Compares the local version with the server's version.txt, read as '|' fields where field
        /// 0 is the version and field 2 the server state. State 0 or a request error opens the
        /// failure panel. A difference at component downLoadIndex opens the store-download warning,
        /// and any other case moves on to the per-file checks. For local 1.2.5 and server 1.2.7,
        /// component 1 matches, so CheckBundleSize runs.
        /// </summary>
        IEnumerator CheckGameResource() {
            yield return null;

            string oldVersion =  GetResourcesVersion();

            string[] oldVersionInfo = oldVersion.Split('.');

            //获取当前服务器信息(如果为1，版本有效；如果为0，则提示游戏停服最终url)
            string versionUrl = url + "version.txt";
            WWW versionRequest = new WWW(versionUrl);
            yield return versionRequest;
            if (versionRequest.error != null)
            {
                OnUpdateFailed(versionUrl);
                yield break;
            }
            string serverState = versionRequest.text.Split('|')[2];
            string newVersion = versionRequest.text.Split('|')[0];
            // Stores the local version, not the server one, so CheckVersionInGame later reports
            // whether the server still matches it.
            currentVersion = oldVersion;
            if (serverState == "0")
            {
                OnUpdateFailed(versionUrl);
                yield break;
            }
            string[] newVersionInfo= newVersion.Split('.');
            if (newVersionInfo[downLoadIndex] != oldVersionInfo[downLoadIndex])
            {
                OpenUpdateWarnPanel(UpdateWarnType.WarnDownload);
            }
            else {
                StartCoroutine(CheckBundleSize());
            }
        }

        /// <summary>
        /// Calls the Lua callback with true when the server version equals currentVersion; if
        /// currentVersion was never set, the comparison gives false. A request error opens the
        /// failure panel instead, and the callback is not called.
        /// </summary>
        public void CheckVersion(LuaFunction versionCallBack) 
        {
            this.versionCallBack = versionCallBack;
            StartCoroutine(CheckVersionInGame());
        }

        //在游戏入口界面进行检测版本更新
        IEnumerator CheckVersionInGame()
        {
            string versionUrl = url + "version.txt";
            WWW versionRequest = new WWW(versionUrl);
            yield return versionRequest;
            if (versionRequest.error != null)
            {
                OnUpdateFailed(versionUrl);
                yield break;
            }
            string newVersion = versionRequest.text.Split('|')[0];
            versionCallBack.Call(newVersion.Equals(currentVersion));
        }

        /// <summary>
        /// Reads version.txt only on first use; File.ReadAllText throws if the data directory has
        /// no version.txt.
        /// </summary>
        public string GetCurrentVersion()
        {
            if (currentVersion == null)
            {
                currentVersion = GetResourcesVersion();
            }
            return currentVersion;
        }

        /// <summary>
        /// Yes starts the download for an update warning, or opens the store through the
        /// GameChannel object for a download warning; No and Sure both quit the app.
        /// </summary>
        public void OnUpdateWarnClick(UpdateClickInfo clickInfo) {
            switch (clickInfo) {
                case UpdateClickInfo.Yes:
                    if (uiUpdateWarn.currentWarnType == UpdateWarnType.WarnUpdate)
                    {
                        StartCoroutine(OnUpdateResource());
                    }
                    else if (uiUpdateWarn.currentWarnType == UpdateWarnType.WarnDownload) {
                        GameObject gameChannelRoot =  GameObject.Find("GameChannel");
                        if (gameChannelRoot != null) {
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

        //检查更新包大小
        IEnumerator CheckBundleSize() {
            // Builds needDownFiles from the server files.txt and adds up their sizes. Each line
            // path|md5|size is marked for download when the local data file is missing or its MD5
            // differs from the listed one.
            string dataPath = Util.DataPath;
            string listUrl = url + "files.txt";

            updateBundleSize = 0;

            WWW www = new WWW(listUrl);
            yield return www;
            if (www.error != null)
            {
                OnUpdateFailed(listUrl);
                yield break;
            }
            if (!Directory.Exists(dataPath))
            {
                Directory.CreateDirectory(dataPath);
            }
            string filesText = www.text;
            string localFilesPath = Util.StreamingPath() + "files.txt";
            string localFilesInfo = string.Empty;

            WWW requestFilesInfo = new WWW(localFilesPath);

            yield return requestFilesInfo;
            localFilesInfo = requestFilesInfo.text;
            // Exact text comparison with the packaged streaming copy: any difference, even in line
            // endings, leads to the per-file MD5 check, while a match skips it and continues
            // startup.
            if (localFilesInfo == filesText)
            {
                OnResourceInited();
                yield break;
            }

            string[] files = filesText.Split('\n');
            for (int i = 0; i < files.Length; i++)
            {
                // Skips empty entries, such as the one after a trailing newline.
                if (string.IsNullOrEmpty(files[i])) continue;
                string[] keyValue = files[i].Split('|');
                string f = keyValue[0];
                string localfile = (dataPath + f).Trim();
                string path = Path.GetDirectoryName(localfile);
                if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                bool canUpdate = !File.Exists(localfile);
                if (!canUpdate) {
                    string remoteMd5 = keyValue[1].Trim();
                    string localMd5 = Util.md5file(localfile);
                    canUpdate = !remoteMd5.Equals(localMd5);
                }
                if (canUpdate) {
                    // Sizes are in bytes; a size field that is not an integer throws and ends the
                    // coroutine.
                    updateBundleSize += int.Parse(keyValue[2]);
                    needDownFiles.Add(f);
                }
            }
            // Bytes to megabytes: 524288 + 1048576 bytes give 1.5 MB.
            updateBundleSize = updateBundleSize / 1024f / 1024f;
            if (onCheckingAsset == null) //代表登录界面 
            {
                // needDownFiles keeps its entries here, so OnResourceInited reports that an update
                // is available.
                OnResourceInited();
            }
            else if (updateBundleSize > 1) {
                OpenUpdateWarnPanel(UpdateWarnType.WarnUpdate);
            }
            else if (updateBundleSize == 0) {
                OnResourceInited();
            }
            else {
                StartCoroutine(OnUpdateResource());
            }
        }
        /// <summary>
        /// 启动更新下载
        /// </summary>
        IEnumerator OnUpdateResource() {
            // Downloads the files in needDownFiles one by one, then writes the server version.txt
            // and files.txt into the data directory and finishes startup. updateStartSize captures
            // the thread manager's running byte count, so Update shows only this update's bytes.
            updateStartSize = downLoadSize;
            downloadFiles.Clear();
            string dataPath = Util.DataPath;
            string message=string.Empty;
            string listUrl = url + "files.txt";
            string versionUrl = url + "version.txt";

            // The server version and file list are fetched again and kept until the end, so the
            // files written later come from this run.
            WWW versionRequest = new WWW(versionUrl);
            yield return versionRequest;
            if (versionRequest.error != null)
            {
                OnUpdateFailed(versionUrl);
                yield break;
            }
            WWW www = new WWW(listUrl);
            yield return www;
            if (www.error != null)
            {
                OnUpdateFailed(versionUrl);
                yield break;
            }
            for (int i = 0; i < needDownFiles.Count; i++)
            {
                string localfile = (dataPath + needDownFiles[i]).Trim();
                string fileUrl = url + needDownFiles[i];
                //这里都是资源文件，用线程下载
                if (File.Exists(localfile))
                {
                    File.Delete(localfile);
                }
                message = "downloading>>" + fileUrl;
                facade.SendMessageCommand(NotiConst.UPDATE_MESSAGE, message);
                BeginDownload(fileUrl, localfile);
                // Polls once per frame until OnThreadCompleted has added this exact local path to
                // downloadFiles.
                while (!(IsDownOK(localfile)))
                {
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForEndOfFrame();
            }
            // Written only after every file has arrived, so the local version and file list change
            // only once the whole update is present.
            string versionPath = dataPath + "version.txt";
            File.WriteAllText(versionPath,versionRequest.text);
            File.WriteAllBytes(dataPath + "files.txt", www.bytes);
            message = "更新完成!!";
            facade.SendMessageCommand(NotiConst.UPDATE_MESSAGE, message);

            // The channel object is optional; without it, startup still continues.
            GameObject gameChannelRoot =  GameObject.Find("GameChannel");
            if (gameChannelRoot != null)
            {
                GameChannel gameChannel = gameChannelRoot.GetComponent<GameChannel>();
                if (gameChannel != null)
                {
                    gameChannel.UpdateAssetsOver();
                }
            }
            OnResourceInited();
        }

        /// <summary>
        /// Creates the panel once from the UIUpdateWarn resource and reuses it afterwards;
        /// updateBundleSize is passed only at creation, and later calls just switch the warning
        /// type.
        /// </summary>
        void OpenUpdateWarnPanel(UpdateWarnType warnType) {
	        if (uiUpdateWarn == null) {
	            updateWarn= Resources.Load("UIUpdateWarn") as GameObject;
				GameObject uiUpdateItem=Instantiate(updateWarn);
	            uiUpdateWarn =uiUpdateItem.AddComponent<UIUpdateWarn>();
                uiUpdateWarn.onUpdateWarnClick = OnUpdateWarnClick;
				uiUpdateWarn.updateBundleSize = updateBundleSize;
	        }
	        uiUpdateWarn.Init(warnType);
	    }

		private string GetResourcesVersion()
		{
			//以此方式获取到版本信息
			string localVersionPath = Util.DataPath + "version.txt";
			string localInfo = File.ReadAllText(localVersionPath);
			return localInfo.Split ('|')[0];
		}

        private void OnUpdateFailed(string file) {
            OpenUpdateWarnPanel(UpdateWarnType.UpdateFail);
            string message = "更新失败!>" + file;
            facade.SendMessageCommand(NotiConst.UPDATE_MESSAGE, message);
        }

        /// <summary>
        /// 是否下载完成
        /// </summary>
        bool IsDownOK(string file) {
            return downloadFiles.Contains(file);
        }

        /// <summary>
        /// 线程下载
        /// </summary>
        void BeginDownload(string url, string file) {     
            // Both queued events carry the same url and local path, one for progress and one for
            // the download itself, and both report back through OnThreadCompleted.
            object[] param = new object[] { url, file };

            ThreadEvent progressEvent = new ThreadEvent();
            progressEvent.Key = NotiConst.UPDATE_PROGRESS;
            progressEvent.evParams.AddRange(param);
            ThreadManager.AddEvent(progressEvent, OnThreadCompleted);     //线程下载进度

            ThreadEvent downloadEvent = new ThreadEvent();
            downloadEvent.Key = NotiConst.UPDATE_DOWNLOAD;
            downloadEvent.evParams.AddRange(param);
            ThreadManager.AddEvent(downloadEvent, OnThreadCompleted);    //线程下载
        }

        /// <summary>
        /// 线程完成
        /// </summary>
        /// <param name="data"></param>
        void OnThreadCompleted(NotiData data) {
            if (data.evName == NotiConst.UPDATE_PROGRESS)
            {
                updateInfo = data.evParam.ToString();
            }

            switch (data.evName)
            {
                case NotiConst.UPDATE_EXTRACT: //解压一个完成
                    break;
                case NotiConst.UPDATE_PROGRESS:  //更新下载进度
                    updateInfo = data.evParam.ToString();
                    break;
                case NotiConst.UPDATE_DOWNLOAD: //下载完成一个
                    // IsDownOK matches this value against the local path passed to BeginDownload,
                    // so the download event's parameter must be that same path for the wait loop
                    // to end.
                    downloadFiles.Add(data.evParam.ToString());
                    break;
            }
        }

        /// <summary>
        /// With onCheckAssetOver set, it reports whether files were needed and clears both
        /// callbacks, so later calls take the other branch; it then reloads the Network and
        /// GameManager scripts. Without it, the same scripts load, and the network, loading and Lua
        /// panels are initialised as well.
        /// </summary>
        public void OnResourceInited()
        {
            if (onCheckAssetOver != null) {
                // True when CheckBundleSize left entries, as when it ran without onCheckingAsset
                // and returned without downloading.
                bool isCanUpdate = needDownFiles.Count == 0 ? false : true;
                onCheckAssetOver(isCanUpdate);
                onCheckingAsset = null;
                onCheckAssetOver = null;
                needDownFiles.Clear();
                LuaManager.Start();
                LuaManager.DoFile("Logic/Network");
                LuaManager.DoFile("Logic/GameManager");
            }
            else {
                needDownFiles.Clear();
                LuaManager.Start();
                LuaManager.DoFile("Logic/Network");
                LuaManager.DoFile("Logic/GameManager");
                // initialize gates the per-frame Lua calls in Update, LateUpdate and FixedUpdate;
                // only this branch sets it.
                initialize = true;
                NetManager.OnInit();
                LoadManager.Initialize();
                InitUIPanel();
            }
        }

        /// <summary>
        /// Lua's LuaScriptPanel returns panel names; each trimmed, non-empty name gets Panel
        /// appended and is loaded from View/, so Main loads View/MainPanel. OnInitOK runs after all
        /// of them are loaded.
        /// </summary>
        void InitUIPanel() {
            object[] panels = CallMethod("LuaScriptPanel");
            foreach (object obj in panels)
            {
                string str = obj.ToString().Trim();
                if (string.IsNullOrEmpty(str)) continue;
                str += "Panel";
                LuaManager.DoFile("View/" + str);
                Debuger.LogWarning("LoadLua---->>>>" + str + ".lua");
            }
            CallMethod("OnInitOK");   //初始化完成
        }

        void Update() {
            if (LuaManager != null && initialize)
            {
                LuaManager.Update();
            }
            if (updateInfo != string.Empty)
            {
                string[] infos = updateInfo.Split('|');
                // Speed refreshes at most once a second, while downloaded bytes update on every
                // report.
                if (updateTime <= 0)
                {
                    downloadSpeed = float.Parse(infos[1]);
                    updateTime = 1.0f;
                }
                else {
                    updateTime -= Time.deltaTime;
                }
                downLoadSize = float.Parse(infos[2]);
                // Counts only bytes since this update started: with updateStartSize 2097152 and a
                // report of 3145728, 1 MB of a 4 MB update is shown and the ratio passed to Lua is
                // 0.25.
                string loadText = string.Format(GlobalGenerator.loginTextInfo["90153"],((downLoadSize - updateStartSize) / 1024 / 1024),updateBundleSize,downloadSpeed);
                if (onCheckingAsset != null)
                {
                    onCheckingAsset.Call(loadText,((downLoadSize - updateStartSize) / 1024 / 1024)/updateBundleSize);
                }
                updateInfo = string.Empty;
            }
        }

        void LateUpdate() {
            if (LuaManager != null && initialize)
            {
                LuaManager.LateUpate();
            }
        }

        void FixedUpdate() {
            if (LuaManager != null && initialize)
            {
                LuaManager.FixedUpdate();
            }
        }

        /// <summary>
        /// Losing focus stores the realtime. Regaining focus more than restartTime seconds later
        /// reloads login: away from 100 s to 450 s is 350 s, which is over 300. The arena award
        /// panel's render images are released on every focus return.
        /// </summary>
        void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus) {
                if (offlineTime != 0 && Time.realtimeSinceStartup - offlineTime > restartTime) {
                    Util.CallMethod("UILoginCtrl", "LoadLogin",string.Empty);
                }
                offlineTime = 0;
                Util.CallMethod("UIArenaAwardPanel", "DestroyRenderImages", string.Empty);
            }
            else{
                offlineTime = Time.realtimeSinceStartup;
            }
        }

        /// <summary>
        /// Unloads the network manager and destroys the Lua state when this persistent object is
        /// destroyed.
        /// </summary>
        void OnDestroy() {
            if (NetManager != null) {
                NetManager.Unload();
            }
            if (LuaManager != null) {
                LuaManager.Destroy();
                LuaManager = null;
            }
            Debuger.Log("~GameManager was destroyed");
        }
    }
}
