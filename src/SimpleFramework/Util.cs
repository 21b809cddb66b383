using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

namespace SimpleFramework
{
    /// <summary>
    /// Paths, file hashing and calls into the Lua scripts.
    /// </summary>
    public class Util
    {
        /// <summary>
        /// The writable data folder (downloaded and extracted resources), ending in "/".
        /// </summary>
        public static string DataPath
        {
            get { return Application.persistentDataPath + "/"; }
        }

        /// <summary>
        /// The shipped StreamingAssets folder as a URL that WWW can read, ending in "/". On
        /// Android the folder is already a jar: URL.
        /// </summary>
        public static string StreamingPath()
        {
            if (Application.platform == RuntimePlatform.Android) return Application.streamingAssetsPath + "/";
            return "file://" + Application.streamingAssetsPath + "/";
        }

        /// <summary>
        /// The shipped StreamingAssets folder as a path (read with File on desktop, with WWW on
        /// Android), ending in "/".
        /// </summary>
        public static string AppContentPath()
        {
            return Application.streamingAssetsPath + "/";
        }

        /// <summary>
        /// The MD5 of the file's bytes as 32 lowercase hex digits.
        /// </summary>
        public static string md5file(string file)
        {
            using (FileStream fs = File.OpenRead(file))
            using (MD5 md5 = MD5.Create())
            {
                return Convert.ToHexString(md5.ComputeHash(fs)).ToLowerInvariant();
            }
        }

        /// <summary>
        /// Calls the Lua function "module.func" with the arguments and returns its results, or
        /// null before the Lua manager is registered.
        /// </summary>
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            LuaScriptMgr luaMgr = AppFacade.Instance.GetManager<LuaScriptMgr>(ManagerName.Lua);
            if (luaMgr == null) return null;
            return luaMgr.CallLuaFunction(module + "." + func, args);
        }

        /// <summary>
        /// Releases unused assets and collects garbage (between scenes).
        /// </summary>
        public static void ClearMemory()
        {
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }
}
