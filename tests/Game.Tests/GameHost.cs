using System;
using System.IO;
using System.Net;
using System.Threading;
using SimpleFramework;
using UnityEngine;
using Xunit;

// The player is one process-wide loop: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the game as the start example does, on a fresh data folder, and serves resource
    /// folders over HTTP as the hot-update server does.
    /// </summary>
    public static class GameHost
    {
        public static string StreamingAssets => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>A clean player, statics and data folder (Application.persistentDataPath).</summary>
        public static string Fresh()
        {
            Player.Reset();
            GlobalGenerator.loginTextInfo.Clear();
            AppFacade.Instance.RestartGame();
            Debug.logger.logEnabled = true;
            string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            Application.persistentDataPath = data;
            return data;
        }

        /// <summary>The first scene with GlobalGenerator, as `dotnet run` starts it.</summary>
        public static void Boot()
        {
            Player.Initialize(Launcher.LoadFirstScene);
        }

        /// <summary>
        /// The state after the loader's unpacking and update: the shipped data in the data folder,
        /// the given Lua files put over it (name -> source, e.g. "Entry/ClientMain"), the login
        /// texts read, then AppFacade.StartUp as GlobalGenerator.InitGameManager does it.
        /// </summary>
        public static void StartGame(params (string name, string source)[] lua)
        {
            CopyFolder(StreamingAssets, Util.DataPath);
            foreach (var (name, source) in lua) WriteLua(Util.DataPath, name, source);
            foreach (string entry in File.ReadAllText(Path.Combine(StreamingAssets, "lua/GameText/login_text.txt")).Split('#'))
            {
                string[] pair = entry.Trim().Split('|');
                if (pair.Length == 2) GlobalGenerator.loginTextInfo[pair[0]] = pair[1];
            }
            Player.Initialize(() => Launcher.CreateSceneObjects());
            AppFacade.Instance.StartUp();
            Player.RunFor(0.1f);
        }

        /// <summary>A file of the data folder (Util.DataPath + path), e.g. a bundle in the text form.</summary>
        public static void WriteData(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Util.DataPath + path));
            File.WriteAllText(Util.DataPath + path, text);
        }

        /// <summary>The first result of the Lua function (dotted names too), or null.</summary>
        public static object Call(string func, params object[] args)
        {
            object[] results = LuaScriptMgr.Instance.CallLuaFunction(func, args);
            return results.Length > 0 ? results[0] : null;
        }

        public static void WriteLua(string root, string name, string source)
        {
            string path = Path.Combine(root, "lua", name + ".lua");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, source);
        }

        public static void CopyFolder(string from, string to)
        {
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target, true);
            }
        }

        /// <summary>files.txt for a folder, in the loader's `path|md5|size` form.</summary>
        public static void WriteFileList(string folder)
        {
            var lines = new System.Text.StringBuilder();
            foreach (string file in Directory.GetFiles(Path.Combine(folder, "lua"), "*", SearchOption.AllDirectories))
            {
                string name = Path.GetRelativePath(folder, file).Replace('\\', '/');
                lines.Append(name + "|" + Util.md5file(file) + "|" + new FileInfo(file).Length + "\n");
            }
            File.WriteAllText(Path.Combine(folder, "files.txt"), lines.ToString());
        }
    }

    /// <summary>A static file server on 127.0.0.1, standing for `python3 -m http.server`.</summary>
    public sealed class ResourceServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string Url;

        public ResourceServer(string folder)
        {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch { return; }
                    string path = Path.Combine(folder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath.TrimStart('/')));
                    if (File.Exists(path))
                    {
                        byte[] body = File.ReadAllBytes(path);
                        context.Response.ContentLength64 = body.Length;
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    else context.Response.StatusCode = 404;
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() { listener.Close(); }
    }
}
