// Test helpers: each test builds its scenes in code, as the game's scene files would hold them, and runs them
// frame by frame on the engine stand-in with its own PlayerPrefs file.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected Play()
    {
        Engine.Reset();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid());
        StatisticsManagerSceneLoader.statisticsManagerSceneLoaded = false;
    }

    public void Dispose()
    {
        File.Delete(PlayerPrefs.path);
        if (Engine.errors.Count > 0) throw Engine.errors[0];
    }

    protected static T Add<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name, typeof(T));
        go.transform.parent = parent;
        return go.GetComponent<T>();
    }

    protected static T With<T>(string name, params Type[] others) where T : Component =>
        new GameObject(name, others.Append(typeof(T)).ToArray()).GetComponent<T>();

    /// <summary>A UI object with a text child, as buttons have.</summary>
    protected static T Text<T>(string name, params Type[] others) where T : Component
    {
        T component = With<T>(name, others);
        Add<TMPro.TextMeshProUGUI>(name + " Text", component.transform);
        return component;
    }

    protected static Button Button(string name, UnityAction onClick)
    {
        Button button = Text<Button>(name);
        button.onClick.AddListener(onClick);
        return button;
    }

    protected static void Click(string name) => GameObject.Find(name).GetComponent<Button>().OnPointerClick(null);

    protected static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>The example's statistics scene: the manager with its input actions, and the music.</summary>
    protected static void StatisticsScene() => Engine.AddScene("Statistics Manager Scene", Scenes.StatisticsManagerScene);

    /// <summary>A scene whose first object loads the statistics scene, as every scene of the game does.</summary>
    protected static void GameScene(string name, Action build = null) => Engine.AddScene(name, () =>
    {
        Add<StatisticsManagerSceneLoader>("Loader");
        build?.Invoke();
    });

    protected static void Begin(string scene, int frames = 3)
    {
        SceneManager.LoadScene(scene);
        Engine.Run(frames);
    }

    /// <summary>Replaces the current scene, keeping the statistics scene, as FadeControl.ToTarget does.</summary>
    protected static void Go(string scene, int frames = 2)
    {
        SceneManager.UnloadSceneAsync(MusicManager.GetActiveSceneNotStatistics().buildIndex);
        SceneManager.LoadScene(scene, LoadSceneMode.Additive);
        Engine.Run(frames);
    }

    protected static StatisticsManager Manager => GameObject.Find("Statistics Manager").GetComponent<StatisticsManager>();
}
