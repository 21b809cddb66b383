// The start example: does Unity's part of starting the game and no more. It creates the first
// scene's objects that the code finds by name, adds SimpleFramework.GlobalGenerator and runs the
// player loop until Application.Quit() or the time limit.
//   dotnet run --project Game.csproj -- [--data <folder>] [--seconds <n>] [--pref key=value] [--pref-int key=n]
//   --data       Application.persistentDataPath (Util.DataPath, PlayerPrefs.txt); default ./data
//   --seconds    real seconds to run; default 60
//   --pref       a PlayerPrefs string set before the start (e.g. ResourceURL=http://127.0.0.1:8000/)
//   --pref-int   a PlayerPrefs int set before the start
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Launcher
{
    // The first scene in the text form read by UnityEngine.TextForm (see CoreAssets.cs).
    const string FirstScene = @"
GlobalGenerator
  Audio : AudioSource
Canvas : Canvas, AudioListener
  Camera : Camera
    tag = GuiCamera
    orthographic = true
  txtFPS : Text
  @UIPanel : RectTransform
";

    // The objects that every level holds (the first one too), created again after each scene load:
    // the main camera, the battle masks and fogs, the scene root.
    const string LevelScene = @"
Main Camera : Camera
  tag = MainCamera
@SceneMask
  LeftMask
  RightMask
  LeftFog : Animation
  RightFog : Animation
@SceneRoot
";

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        string data = "data";
        float seconds = 60f;
        var prefs = new System.Collections.Generic.List<string[]>();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string value = args[i + 1];
            if (args[i] == "--data") data = value;
            else if (args[i] == "--seconds") seconds = float.Parse(value, CultureInfo.InvariantCulture);
            else if ((args[i] == "--pref" || args[i] == "--pref-int") && value.Contains("=")) prefs.Add(new[] { args[i], value });
            else { Console.Error.WriteLine("unknown option " + args[i] + " " + value); return 2; }
        }
        Application.persistentDataPath = data;
        foreach (string[] p in prefs)
        {
            int eq = p[1].IndexOf('=');
            string key = p[1].Substring(0, eq), value = p[1].Substring(eq + 1);
            if (p[0] == "--pref") PlayerPrefs.SetString(key, value);
            else PlayerPrefs.SetInt(key, int.Parse(value, CultureInfo.InvariantCulture));
        }
        Player.Initialize(LoadFirstScene);
        Player.Run(seconds);
        return 0;
    }

    public static void LoadFirstScene()
    {
        GameObject generator = CreateSceneObjects();
        Type type = TextForm.FindType("SimpleFramework.GlobalGenerator");
        if (type == null) throw new InvalidOperationException("SimpleFramework.GlobalGenerator not found");
        generator.AddComponent(type);
    }

    // The first scene's named objects; returns the GlobalGenerator object (tests start from here too).
    // The Canvas is kept across scene loads (SceneManager keeps its children from the start).
    public static GameObject CreateSceneObjects()
    {
        GameObject generator = null;
        foreach (GameObject go in Create(FirstScene))
        {
            if (go.name == "GlobalGenerator") generator = go;
            if (go.name == "Canvas") UnityEngine.Object.DontDestroyOnLoad(go);
        }
        UnityEngine.SceneManagement.SceneManager.LevelObjects = () => Create(LevelScene);
        Create(LevelScene);
        return generator;
    }

    static System.Collections.Generic.List<GameObject> Create(string scene)
    {
        var objects = new System.Collections.Generic.List<GameObject>();
        foreach (UnityEngine.Object asset in TextForm.Load(scene))
        {
            var go = (GameObject)UnityEngine.Object.Instantiate(asset);
            go.name = asset.name;
            objects.Add(go);
        }
        return objects;
    }
}
