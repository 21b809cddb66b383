/*
 * Plays game sounds from pooled objects and handles recorded voice messages. Audio bundles are
 * read through LoadManager; every GameObject in them becomes a prefab pool inside one spawn pool,
 * and each bundle's file name goes into loadedAudios. CreateAudio spawns and caches one Audio
 * component per name. PlayAudio plays a name that is already loaded, deactivating the others when
 * it is the background track, or first loads "audio/<name>.ab" through LoadNewAudio. On the voice
 * side, recordings go to numbered files and are uploaded, downloads are queued and started one at
 * a time from Update, which also polls the engine, and each engine completion is passed on to a
 * Lua callback.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using SimpleFramework;
using SimpleFramework.Manager;
using LuaInterface;
using PathologicalGames;

namespace SimpleFramework.Manager {
    public class MusicManager : View {
        /// <summary>
        /// Created on demand by CreatePool; UnLoadAssetBundles destroys it, and the reload right
        /// after builds a new one.
        /// </summary>
        private PathologicalGames.SpawnPool audioPool;              //对象池
        private AudioListener gameListener;
        /// <summary>
        /// One spawned Audio per name, reused on every later play; emptied when the pool is
        /// destroyed.
        /// </summary>
        private Dictionary<string, Audio> audios = new Dictionary<string, Audio>();
        /// <summary>
        /// Bundle file names with no folder or extension, such as "click"; PlayAudio uses it to
        /// choose between playing now and loading first. LoadAudio appends on every load, so a name
        /// can occur twice.
        /// </summary>
        private List<string> loadedAudios = new List<string>();

        /// 是否播放
        public bool playAudio = true;
        /// <summary>
        /// Governs the background track only; playAudio covers all other sounds.
        /// </summary>
        private bool playBgMusic = true;
        /// <summary>
        /// Key into audios for the background track; it is empty until one plays, and while it is
        /// not in audios the PlayBgMusic setter only stores the flag.
        /// </summary>
        private string currentBgMusic = string.Empty;

        // pool相关设置
        public int preloadAmount;
        private bool cullDespawned = false;
        public int cullAbove;
        public int cullDelay;
        private bool limitInstances = false;
        public int limitAmount = 0;
        private bool limitFIFO = false;

        /// <summary>
        /// Stays null in the macOS editor; Update, OnApplicationPause and OnDestroy check for that.
        /// </summary>
        private gcloud_voice.IGCloudVoice voiceEngine;
        /// <summary>
        /// Set by StartTalk and SetRecordPath, and read by StopTalk as the file to upload.
        /// </summary>
        private string recordPath;
        private string downloadPath;

        public string preload;

        /// <summary>
        /// Lua handlers for the engine's upload, download and playback results, and for an upload
        /// request that returns a nonzero code.
        /// </summary>
        public LuaFunction luaOnUploadReccordFileComplete;
        public LuaFunction luaOnDownloadRecordFileComplete;
        public LuaFunction luaOnPlayRecordFilComplete;
        public LuaFunction luaOnVoiceDefeated;

        /// <summary>
        /// Download queue from file id to local path; a repeated file id replaces its path.
        /// </summary>
        private Dictionary<string, string> dicNeedDownloadAudio = new Dictionary<string, string>();

        private int poolCount = 0;

        /// <summary>
        /// Counters that give each download and recording its own file, for example
        /// "download1.dat", then "download2.dat".
        /// </summary>
        private int downloadPathNum = 0;
        private int recordPathNum = 0;

        /// <summary>
        /// Only one voice download runs at a time; the flag is cleared in
        /// OnDownloadRecordFileComplete, or at once when the engine refuses to start it.
        /// </summary>
        private bool isDownloading = false;

        public bool PlayBgMusic {
            get {
                return playBgMusic;
            }
            set {
                if (audios.ContainsKey(currentBgMusic)) {
                    if (value) {
                        if (!playBgMusic) {
                            // Set before calling PlayAudio so that it sees the flag on and
                            // activates the track; turning the flag on when it is already on does
                            // nothing.
                            playBgMusic = value;
                            // BgMusic is the background music path in PlayAudio.
                            PlayAudio(currentBgMusic, (int)GameAudioType.BgMusic);
                        }
                    } else {
                        // Turning it off only pauses the current track; the object stays active.
                        audios[currentBgMusic].Pause();
                    }
                }

                playBgMusic = value;
            }
        }

        // 对象池设置
        public string CullDespawned {
            set {
                // Only the exact string "true" turns it on; "True" or any other value turns it
                // off. LimitInstances and LimitFIFO follow the same rule.
                if (value == "true") {
                    this.cullDespawned = true;
                } else {
                    this.cullDespawned = false;
                }
            }
        }

        public string LimitInstances {
            set {
                if (value == "true") {
                    this.limitInstances = true;
                } else {
                    this.limitInstances = false;
                }
            }
        }

        public string LimitFIFO {
            set {
                if (value == "true") {
                    this.limitFIFO = true;
                } else {
                    this.limitFIFO = false;
                }
            }
        }

        void Start() {
            // The engine is set up once and its result handlers subscribed; each handler is
            // removed again in OnDestroy.
            if (voiceEngine == null && Application.platform != RuntimePlatform.OSXEditor) {
                voiceEngine = gcloud_voice.GCloudVoice.GetEngine();
                voiceEngine.SetAppInfo("YOUR_VOICE_APP_ID", "YOUR_VOICE_APP_KEY", "udp://sg.voice.gcloudcs.com:8700");
                voiceEngine.Init();
                voiceEngine.SetMode(gcloud_voice.GCloudVoiceMode.Messages);
                voiceEngine.ApplyMessageKey(60000);
                voiceEngine.OnApplyMessageKeyComplete += OnApplyMessageKeyComplete;
                voiceEngine.OnUploadReccordFileComplete += OnUploadReccordFileComplete;
                voiceEngine.OnDownloadRecordFileComplete += OnDownloadRecordFileComplete;
                voiceEngine.OnPlayRecordFilComplete += OnPlayRecordFilComplete;
            }

            // Reads the saved sound settings after the engine setup.
            InitGameMusic();
        }

        private void InitGameMusic() {
            int aveFPS = Helper.GetPlayerPrefs("AveFPS");
            // Saved choices apply only when "AveFPS" holds a nonzero value; otherwise both sound
            // switches keep their default of on.
            if (aveFPS != 0) {
                int playMusic = Helper.GetPlayerPrefs("togMusic");
                if (playMusic == 0) {
                    // A stored 0 switches music off; with no background track loaded yet, the
                    // setter only records the flag.
                    this.PlayBgMusic = false;
                }

                int playSoundEffect = Helper.GetPlayerPrefs("togSoundEffect");
                if (playSoundEffect == 0) {
                    this.playAudio = false;
                }
            }
        }

        void Update() {
            if (voiceEngine != null)
                voiceEngine.Poll();

            // Starts at most one queued download at a time, and only when none is running.
            if (dicNeedDownloadAudio.Count > 0 && isDownloading == false) {
                isDownloading = true;
                foreach (KeyValuePair<string, string> kv in dicNeedDownloadAudio) {
                    int nRet = voiceEngine.DownloadRecordedFile(kv.Key, kv.Value, 60000);
                    if (nRet != 0) isDownloading = false;
                    // The entry is removed whether or not the start succeeded, and the break ends
                    // the enumeration right after that change. A refused start clears the flag at
                    // once, so the next entry is tried next frame and the refused one is not
                    // retried.
                    dicNeedDownloadAudio.Remove(kv.Key);
                    break;
                }
            }
        }

        /// <summary>
        /// 启动线程预加载资源
        /// </summary>
        /// <returns></returns>
        public IEnumerator LoadPreloadAbsAsync() {
            // The pool must exist before LoadAudio adds prefab pools to it.
            if (audioPool == null) CreatePool();
            string filepath = Util.DataPath + "audio/common";
            if (!Directory.Exists(filepath)) yield break;
            string[] bundleNames = ResourceManager.GetFiles(filepath);
            // Nothing yields inside this loop, so the whole load runs within the coroutine's first
            // step.
            for (int bundleIndex = 0; bundleIndex < bundleNames.Length; bundleIndex++) {
                // Example: ".../audio/common/click.ab" gives "common/click.ab" and then
                // "audio/common/click.ab".
                string streamingPath = "audio/" + this.ResourceManager.GetStreamingPath(bundleNames[bundleIndex]);
                LoadAudio(streamingPath);
            }
        }

        private void CreatePool() {
            // The counter gives every new pool a distinct name: "Audio0", then "Audio1" after a
            // reload.
            audioPool = PoolManager.Pools.Create("Audio" + poolCount);
            // The pool's group sits under this object at its origin, with no rotation.
            audioPool.group.parent = gameObject.transform;
            audioPool.group.localPosition = new Vector3(0f, 0f, 0f);
            audioPool.group.localRotation = Quaternion.identity;
            poolCount++;
        }

        private void LoadAudio(string path) {
            GameObject[] objects = LoadManager.LoadAllAsset(path);

            // The file's name: "audio/click.ab" and "audio/common/click.ab" both give "click".
            string audioName = path.Substring(path.LastIndexOf('/') + 1);
            audioName = audioName.Split('.')[0];
            // Added even when the name is already present.
            loadedAudios.Add(audioName);

            foreach (GameObject go in objects) {
                // Assets that are not GameObjects come back null from LoadAllAsset.
                if (go == null) continue;

                PrefabPool prefabPool = new PrefabPool(go.transform);           // 生成预制对象池
                // Each prefab pool takes the settings that are current at load time.
                prefabPool.preloadAmount = preloadAmount;
                prefabPool.cullDespawned = cullDespawned;
                prefabPool.cullAbove = cullAbove;
                prefabPool.cullDelay = cullDelay;
                prefabPool.limitInstances = limitInstances;
                prefabPool.limitAmount = limitAmount;
                prefabPool.limitFIFO = limitFIFO;
                audioPool._perPrefabPoolOptions.Add(prefabPool);
                audioPool.CreatePrefabPool(prefabPool);
            }
        }

        /// <summary>
        /// 预载下一关的模型文件
        /// </summary>
        public void LoadPreloadAbs() {
            // Same loading as LoadPreloadAbsAsync, done without a coroutine.
            if (audioPool == null) CreatePool();

            string filepath = Util.DataPath + "audio/common";
            if (!Directory.Exists(filepath)) return;
            string[] bundleNames = this.ResourceManager.GetFiles(filepath);
            for (int bundleIndex = 0; bundleIndex < bundleNames.Length; bundleIndex++) {
                string streamingPath = "audio/" + this.ResourceManager.GetStreamingPath(bundleNames[bundleIndex]);
                LoadAudio(streamingPath);
            }
        }

        /// <summary>
        /// 开始卸载所有模型包
        /// </summary>
        public void UnLoadAssetBundles() {
            // Destroying the pool object removes every spawned audio with it, so the audios cache
            // is cleared to match.
            Destroy(audioPool.gameObject);
            audioPool = null;
            audios.Clear();
            LoadManager loadManager = AppFacade.Instance.GetManager<LoadManager>("LoadManager");
            for (int i = loadedAudios.Count - 1; i >= 0; i--) {
                // Lower-cased to match LoadManager's keys; false keeps assets already taken from
                // the bundles.
                loadManager.UnLoadAssetBundle("audio/" + loadedAudios[i].ToLower() + ".ab", false);
            }
            loadedAudios.Clear();

            // audioPool is null at this point, so the reload starts by creating a new pool.
            StartCoroutine(LoadPreloadAbsAsync());
            LoadPreloadAbs();
        }

        public Audio CreateAudio(string audioName) {
            Audio audio = null;

            // A cached Audio is reused, so a name has at most one spawned instance here.
            if (audios.ContainsKey(audioName)) {
                audio = audios[audioName];
            } else {
                Transform audioTransform = audioPool.Spawn(audioName);
                // No prefab pool by that name: logs an error and returns null without caching
                // anything.
                if (audioTransform == null) {
                    Debuger.LogError("PoolManager中不存在" + audioName);
                    return null;
                }
                audioTransform.localRotation = Quaternion.identity;
                audioTransform.localPosition = new Vector3(0f, 0f, 0f);
                
                // Renamed to its key so that the object's name matches its entry in audios.
                audioTransform.name = audioName;

                audio = audioTransform.gameObject.GetComponent<Audio>();
                // Added when the prefab does not carry the component itself.
                if (audio == null) audio = audioTransform.gameObject.AddComponent<Audio>();

                audios.Add(audioName, audio);
            }


            // Applied on every call, so the current sound switch also reaches cached instances.
            audio.playAudio = playAudio;
            return audio;
        }

        public void PlayAudio(string audioName) {
            PlayAudio(audioName, 5);
        }

        public void PlayAudio(string musicName, int audioType) {
            // A name not yet loaded goes to LoadNewAudio instead.
            if (loadedAudios.Contains(musicName)) {
                Audio audio = CreateAudio(musicName);
                // BgMusic deactivates every other loaded audio and marks this one as the current
                // background track.
                if (audioType == (int)GameAudioType.BgMusic) {
                    // Example: playing "battle" as background while "menu" and "click" are cached
                    // deactivates both and makes "battle" current.
                    foreach (KeyValuePair<string, Audio> kv in audios) {
                        if (kv.Key != musicName) {
                            kv.Value.gameObject.SetActive(false);
                        }
                    }
                    currentBgMusic = musicName;
                    // With background music switched off, the track is left inactive and its
                    // playAudio is set false.
                    if (PlayBgMusic) {
                        audios[musicName].gameObject.SetActive(true);
                    }
                    audios[musicName].playAudio = playBgMusic;
                } else {
                    audios[musicName].gameObject.SetActive(true);
                    audios[musicName].playAudio = playAudio;
                }
                audio.Play();
            } else {
                // The int type is cast back to GameAudioType for the loader.
                StartCoroutine(LoadNewAudio(musicName, (GameAudioType)audioType));
            }
        }

        IEnumerator LoadNewAudio(string audioName, GameAudioType audioType) {
            // Example: "click" loads "audio/click.ab"; the body does not yield before its end, so
            // the sound starts within this call.
            LoadAudio("audio/" + audioName + ".ab");
            Audio audio = CreateAudio(audioName);
            audio.audioType = audioType;
            if (!loadedAudios.Contains(audioName)) loadedAudios.Add(audioName);
            if (audioType == GameAudioType.BgMusic) {
                audio.playAudio = playBgMusic;
                // Only the previous background track is deactivated here, whereas PlayAudio
                // deactivates every other cached audio.
                if (audios.ContainsKey(currentBgMusic)) audios[currentBgMusic].gameObject.SetActive(false);
                currentBgMusic = audioName;
            } else if (audioType == GameAudioType.Guide) {
                // Every Guide audio is paused, including the new one whose type was set above;
                // Play is then called on it below.
                foreach (KeyValuePair<string, Audio> loadedAudio in audios) {
                    if (loadedAudio.Value.audioType == GameAudioType.Guide) {
                        loadedAudio.Value.Pause();
                    }
                }
            } else {
                audio.playAudio = playAudio;
            }
            audio.Play();
            yield return null;
        }

        public void CloseGameSound() {
            // The listener on the UI root "Canvas" is looked up once and kept.
            if (gameListener == null) gameListener = SceneManager.GetUIRoot("Canvas").GetComponent<AudioListener>();
            gameListener.enabled = false;
        }

        public void DestroyAudio(GameObject go) {
            // Hands the object back to the pool rather than destroying it.
            audioPool.Despawn(go.transform);
        }

        public void StopTalk() {
            Debug.Log("stoprecord btn click");
            // The upload starts only when stopping succeeded; its result arrives later in
            // OnUploadReccordFileComplete.
            int nRet = voiceEngine.StopRecording();
            Debug.Log("stoprecord result ret=" + nRet);
            if (0 == nRet) {
                int retUpload = voiceEngine.UploadRecordedFile(this.recordPath, 60000);
                if(retUpload != 0) {
                    // A nonzero result from the upload request is passed to luaOnVoiceDefeated.
                    this.luaOnVoiceDefeated.Call(retUpload);
                }
                Debug.Log("start upload record file to svr...ret=" + retUpload);
            }
        }

        public void StartTalk(string playerID) {
            this.recordPathNum++;
            // Example: the third recording in a session goes to DataPath + "recording3.dat".
            this.recordPath = Util.DataPath + "recording" + this.recordPathNum + ".dat";
            Debug.Log("startrecord btn click, recordpath=" + this.recordPath);
            int nRet = voiceEngine.StartRecording(this.recordPath);
            // The result is only logged; a failed start is not reported to Lua.
            Debug.Log("startrecord result ret=" + nRet);
        }

        public void DownloadFile(string fileId) {
            this.downloadPathNum++;
            this.downloadPath = Util.DataPath + "download" + this.downloadPathNum + ".dat";
            // Only queued here; Update starts the download when no other download is running.
            dicNeedDownloadAudio[fileId] = this.downloadPath;
        }

        public void PlayReocrdFile(string downloadPath) {
            voiceEngine.PlayRecordedFile(downloadPath);
        }

        public void StopPlayRecordFile() {
            voiceEngine.StopPlayFile();
        }

        /// <summary>
        /// Sets fixed recording and download file names and creates the files empty if they are
        /// absent; Close releases the handle that File.Create opens. StartTalk and DownloadFile
        /// later replace these paths with numbered ones.
        /// </summary>
        public void SetRecordPath() {
            this.recordPath = Util.DataPath + "recording.dat";
            if (!File.Exists(this.recordPath)) {
                File.Create(this.recordPath).Close();
            }

            this.downloadPath = Util.DataPath + "download.dat";
            if (!File.Exists(this.downloadPath)) {
                File.Create(this.downloadPath).Close();
            }
        }

        public void OnApplyMessageKeyComplete(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code) {
            Debug.Log("OnApplyMessageKeyComplete " + code);
        }

        public void OnUploadReccordFileComplete(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string filepath, string fileid) {
            Debug.Log("OnUploadReccordFileComplete " + code);
            this.luaOnUploadReccordFileComplete.Call(code, filepath, fileid);
        }

        public void OnDownloadRecordFileComplete(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string filepath, string fileid) {
            // Clearing the flag lets Update start the next queued download.
            this.isDownloading = false;
            Debug.Log("OnDownloadRecordFileComplete " + code);
            this.luaOnDownloadRecordFileComplete.Call(code, filepath, fileid);
        }

        public void OnPlayRecordFilComplete(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string filepath) {
            Debug.Log("OnPlayRecordFilComplete " + code);
            this.luaOnPlayRecordFilComplete.Call(code, filepath);
        }

        public void OnApplicationPause(bool pauseStatus) {
            Debug.Log("Voice OnApplicationPause: " + pauseStatus);
            // The engine is paused while the app is in the background and resumed when the app
            // returns.
            if (pauseStatus) {
                if (voiceEngine == null)
                    return;
                voiceEngine.Pause();
            } else {
                if (voiceEngine == null)
                    return;
                voiceEngine.Resume();
            }
        }

        void OnDestroy() {
            // Unsubscribing keeps the engine from calling handlers on this destroyed component.
            if (voiceEngine != null) {
                voiceEngine.OnApplyMessageKeyComplete -= OnApplyMessageKeyComplete;
                voiceEngine.OnUploadReccordFileComplete -= OnUploadReccordFileComplete;
                voiceEngine.OnDownloadRecordFileComplete -= OnDownloadRecordFileComplete;
                voiceEngine.OnPlayRecordFilComplete -= OnPlayRecordFilComplete;
            }
        }
    }
}
