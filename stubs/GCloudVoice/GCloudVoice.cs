// Stand-in for Tencent's GCloud Voice engine (gcloud_voice.GCloudVoice / IGCloudVoice), messages
// mode only. There is no microphone, speaker or voice server: recording leaves an empty placeholder
// file at the path asked, "uploading" copies the file into a folder standing for the voice server
// (Application.persistentDataPath + "/voice-server/") under a new file id, downloading copies it
// back by that id. Completion callbacks are queued and delivered by Poll(), as the engine does.
// The error and mode enums are in src/gcloud_voice/gvoice_api.cs.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace gcloud_voice
{
    public abstract class IGCloudVoice
    {
        public enum GCloudVoiceCompleteCode
        {
            GV_ON_MESSAGE_KEY_APPLIED_SUCC = 7,
            GV_ON_UPLOAD_RECORD_DONE = 11,
            GV_ON_DOWNLOAD_RECORD_DONE = 13,
            GV_ON_DOWNLOAD_RECORD_ERROR = 14,
            GV_ON_PLAYFILE_DONE = 21
        }

        public delegate void ApplyMessageKeyCompleteHandler(GCloudVoiceCompleteCode code);
        public delegate void UploadReccordFileCompleteHandler(GCloudVoiceCompleteCode code, string filepath, string fileid);
        public delegate void DownloadRecordFileCompleteHandler(GCloudVoiceCompleteCode code, string filepath, string fileid);
        public delegate void PlayRecordFilCompleteHandler(GCloudVoiceCompleteCode code, string filepath);

        public abstract event ApplyMessageKeyCompleteHandler OnApplyMessageKeyComplete;
        public abstract event UploadReccordFileCompleteHandler OnUploadReccordFileComplete;
        public abstract event DownloadRecordFileCompleteHandler OnDownloadRecordFileComplete;
        public abstract event PlayRecordFilCompleteHandler OnPlayRecordFilComplete;

        public abstract int SetAppInfo(string appID, string appKey, string openID);
        public abstract int Init();
        public abstract int SetMode(GCloudVoiceMode mode);
        public abstract int Poll();
        public abstract int Pause();
        public abstract int Resume();
        public abstract int ApplyMessageKey(int msTimeout);
        public abstract int StartRecording(string filePath);
        public abstract int StopRecording();
        public abstract int UploadRecordedFile(string filePath, int msTimeout);
        public abstract int DownloadRecordedFile(string fileID, string downloadFilePath, int msTimeout);
        public abstract int PlayRecordedFile(string downloadFilePath);
        public abstract int StopPlayFile();
    }

    public static class GCloudVoice
    {
        private static IGCloudVoice engine;

        public static IGCloudVoice GetEngine() { return engine ?? (engine = new GCloudVoiceEngine()); }
    }

    internal class GCloudVoiceEngine : IGCloudVoice
    {
        public override event ApplyMessageKeyCompleteHandler OnApplyMessageKeyComplete;
        public override event UploadReccordFileCompleteHandler OnUploadReccordFileComplete;
        public override event DownloadRecordFileCompleteHandler OnDownloadRecordFileComplete;
        public override event PlayRecordFilCompleteHandler OnPlayRecordFilComplete;

        private readonly Queue<Action> pending = new Queue<Action>();
        private bool hasAppInfo, initialized, paused;
        private GCloudVoiceMode mode = GCloudVoiceMode.RealTime;
        private string recordingPath;

        private static string ServerFolder { get { return Path.Combine(Application.persistentDataPath, "voice-server"); } }

        private int Check()
        {
            if (!hasAppInfo) return (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_SETAPPINFO;
            if (!initialized) return (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_INIT;
            if (mode != GCloudVoiceMode.Messages) return (int)GCloudVoiceErr.GCLOUD_VOICE_MODE_STATE_ERR;
            return 0;
        }

        public override int SetAppInfo(string appID, string appKey, string openID)
        {
            if (appID == null || appKey == null || openID == null) return (int)GCloudVoiceErr.GCLOUD_VOICE_PARAM_NULL;
            hasAppInfo = true;
            return 0;
        }

        public override int Init()
        {
            if (!hasAppInfo) return (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_SETAPPINFO;
            initialized = true;
            return 0;
        }

        public override int SetMode(GCloudVoiceMode mode)
        {
            if (!initialized) return (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_INIT;
            this.mode = mode;
            return 0;
        }

        /// Delivers the completions queued since the last Poll (none while paused).
        public override int Poll()
        {
            if (!initialized) return (int)GCloudVoiceErr.GCLOUD_VOICE_NEED_INIT;
            int count = paused ? 0 : pending.Count;
            for (int i = 0; i < count; i++) pending.Dequeue()();
            return 0;
        }

        public override int Pause() { paused = true; return 0; }

        public override int Resume() { paused = false; return 0; }

        public override int ApplyMessageKey(int msTimeout)
        {
            int err = Check();
            if (err != 0) return err;
            // The key is granted at the next Poll without any server. msTimeout is ignored here
            // and in the upload and download calls, so no request times out.
            pending.Enqueue(() => OnApplyMessageKeyComplete?.Invoke(GCloudVoiceCompleteCode.GV_ON_MESSAGE_KEY_APPLIED_SUCC));
            return 0;
        }

        public override int StartRecording(string filePath)
        {
            int err = Check();
            if (err != 0) return err;
            if (string.IsNullOrEmpty(filePath)) return (int)GCloudVoiceErr.GCLOUD_VOICE_PARAM_NULL;
            try { File.WriteAllBytes(filePath, new byte[0]); }
            catch (Exception) { return (int)GCloudVoiceErr.GCLOUD_VOICE_PATH_ACCESS_ERR; }
            recordingPath = filePath;
            return 0;
        }

        public override int StopRecording()
        {
            if (recordingPath == null) return (int)GCloudVoiceErr.GCLOUD_VOICE_RECORDING_ERR;
            recordingPath = null;
            return 0;
        }

        public override int UploadRecordedFile(string filePath, int msTimeout)
        {
            int err = Check();
            if (err != 0) return err;
            if (!File.Exists(filePath)) return (int)GCloudVoiceErr.GCLOUD_VOICE_PATH_ACCESS_ERR;
            string fileId = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(ServerFolder);
            File.Copy(filePath, Path.Combine(ServerFolder, fileId), true);
            pending.Enqueue(() => OnUploadReccordFileComplete?.Invoke(GCloudVoiceCompleteCode.GV_ON_UPLOAD_RECORD_DONE, filePath, fileId));
            return 0;
        }

        public override int DownloadRecordedFile(string fileID, string downloadFilePath, int msTimeout)
        {
            int err = Check();
            if (err != 0) return err;
            if (string.IsNullOrEmpty(fileID) || string.IsNullOrEmpty(downloadFilePath)) return (int)GCloudVoiceErr.GCLOUD_VOICE_PARAM_NULL;
            string stored = Path.Combine(ServerFolder, Path.GetFileName(fileID));
            GCloudVoiceCompleteCode code = GCloudVoiceCompleteCode.GV_ON_DOWNLOAD_RECORD_DONE;
            try { File.Copy(stored, downloadFilePath, true); }
            catch (Exception) { code = GCloudVoiceCompleteCode.GV_ON_DOWNLOAD_RECORD_ERROR; }
            pending.Enqueue(() => OnDownloadRecordFileComplete?.Invoke(code, downloadFilePath, fileID));
            return 0;
        }

        /// Nothing is heard: the (empty) file has played to its end by the next Poll.
        public override int PlayRecordedFile(string downloadFilePath)
        {
            int err = Check();
            if (err != 0) return err;
            if (!File.Exists(downloadFilePath)) return (int)GCloudVoiceErr.GCLOUD_VOICE_PATH_ACCESS_ERR;
            pending.Enqueue(() => OnPlayRecordFilComplete?.Invoke(GCloudVoiceCompleteCode.GV_ON_PLAYFILE_DONE, downloadFilePath));
            return 0;
        }

        /// <summary>
        /// Stops nothing and returns 0 in any state, so a play completion that is already queued
        /// still arrives at the next Poll.
        /// </summary>
        public override int StopPlayFile() { return 0; }
    }
}
