using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: the scenes of example/, a fresh save folder, and short ways to reach objects
/// and give the host's input.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Scenes.Register();
        Time.timeScale = 1;
        Host.QuitRequested = false;
        Application.persistentDataPath = dir;
    }

    public void Dispose()
    {
        Time.timeScale = 1;
        if (Directory.Exists(dir))
        {
            Directory.Delete(dir, true);
        }
    }

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Run(1);
    }

    /// <summary>"Canvas/mwp/bag": the first name is an active object, the rest a path under it.</summary>
    protected static GameObject Find(string path)
    {
        int i = path.IndexOf('/');
        GameObject go = GameObject.Find(i < 0 ? path : path.Substring(0, i));
        return i < 0 || go == null ? go : go.transform.Find(path.Substring(i + 1))?.gameObject;
    }

    protected static T Get<T>(string path)
    {
        return Find(path).GetComponent<T>();
    }

    protected static void Wait(float seconds)
    {
        Host.Run((int)Math.Round(seconds / 0.02f));
    }

    protected static void Click(string path)
    {
        Host.Click(Find(path));
        Host.Run(1);
    }

    protected static void Click(GameObject go)
    {
        Host.Click(go);
        Host.Run(1);
    }

    /// <summary>The newest button that the scripts put in group_operation.</summary>
    protected static GameObject OpButton()
    {
        Transform group = Find("Canvas/group_operation").transform;
        return group.childCount == 0 ? null : group.GetChild(group.childCount - 1).gameObject;
    }

    /// <summary>A new object in Room1, as a scene would hold it, with the given components.</summary>
    protected static GameObject Place(string name, GameObject parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent((parent ?? Find("RoomList/Room1")).transform);
        foreach (Type t in components)
        {
            go.AddComponent(t);
        }
        return go;
    }

    protected static GameObject Player { get { return GameObject.Find("PlayerObj"); } }
    protected static PlayerControl Pc { get { return Player.GetComponent<PlayerControl>(); } }
    protected static PlayerInfo Pi { get { return Player.GetComponent<PlayerInfo>(); } }
    protected static Mwp Bag { get { return Get<Mwp>("Canvas/mwp"); } }
}
