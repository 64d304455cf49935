using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a new install: static state of the game and the stand-ins back to its
/// first values, an empty prefs file, and the scenes registered as the start does.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();
    readonly TextWriter _Out = Console.Out;

    protected Play()
    {
        Reset();
        ObscuredPrefs.path = Path.GetTempFileName();
        Console.SetOut(Log);
    }

    /// <summary>Every static field of the game and the stand-ins, with its value before any test ran.</summary>
    static readonly (FieldInfo field, object value)[] Initial = new[] { typeof(GameManager).Assembly, typeof(Engine).Assembly }
        .SelectMany(a => a.GetTypes()).Where(t => !t.Name.StartsWith("<") && !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    /// <summary>Values go back as they were; collections and service objects start anew.</summary>
    static void Reset()
    {
        foreach ((FieldInfo field, object value) in Initial)
            field.SetValue(null, value == null || value is string || value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType(), true));
        UnityEngine.Random.InitState(7);
    }

    /// <summary>No test may leave an exception from the game's code behind.</summary>
    public void Dispose()
    {
        Console.SetOut(_Out);
        File.Delete(ObscuredPrefs.path);
        Assert.Empty(Engine.errors);
    }

    /// <summary>Loads the splash and goes on to the game scene, as after a launch, and looks at the menu for a second.</summary>
    protected void Launch(bool waitForSplash = false)
    {
        Scenes.Register();
        if (waitForSplash)
            Engine.Run(6.2f);
        else
            SceneManager.LoadScene(1);
        Wait(1);
    }

    /// <summary>The next launch: the process-wide state goes, the prefs file stays.</summary>
    protected void Relaunch()
    {
        string prefs = ObscuredPrefs.path;
        Reset();
        ObscuredPrefs.path = prefs;
        Launch();
    }

    /// <summary>A round with the given number of starting followers.</summary>
    protected void Round(int followers)
    {
        ObscuredPrefs.SetInt("StartClone", followers);
        ObscuredPrefs.SetInt("T", 1);
        ObscuredPrefs.Save();
        Launch();
        StartRound();
    }

    /// <summary>Takes every segment off the track and lays the given ones end to end from z.</summary>
    protected static void Track(float z, params string[] keys)
    {
        foreach (LevelManager l in UnityEngine.Object.FindObjectsOfType<LevelManager>())
            l.gameObject.SetActive(false);
        foreach (string key in keys)
        {
            GameObject g = ObjectPooling.instance.GetObject(key, false);
            g.transform.position = new Vector3(0, 0, z);
            g.SetActive(true);
            z = g.GetComponent<LevelManager>()._End.position.z;
        }
    }

    protected static GameObject Child(Component parent, string name) =>
        Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).gameObject).First(g => g.name == name);

    /// <summary>A UI object of that name, shown or not.</summary>
    protected static GameObject Ui(string name) => Engine._Objects.First(g => g.name == name && g.transform is RectTransform);

    protected static MoveTowardsObject[] Followers => GameManager.instance._Followers.ToArray();

    /// <summary>Names of the pooled objects of that key now in use.</summary>
    protected static int InUse(string key) => ObjectPooling.instance.CountActive(key);

    protected static void Click(string name) => Assert.True(Host.Click(name), "no button " + name);
    protected static void Wait(float seconds) => Engine.Run(seconds);
    protected static string Screen() => Host.ScreenText();

    /// <summary>What the first shown text of that name says.</summary>
    protected static string Line(string name)
    {
        string line = Screen().Split('\n').First(l => l.Trim().StartsWith(name + ":"));
        return line.Substring(line.IndexOf(": ") + 2);
    }

    /// <summary>A round from the start menu: Play, then the instructions' or the booster popup's button.</summary>
    protected static void StartRound()
    {
        Click("Play");
        if (MenuManager.instance._CurrentState != GameState.InGame)
            Click(Screen().Contains("[BoostStart]") ? "BoostStart" : "Go");
        Wait(0.4f);
        Assert.Equal(GameState.InGame, MenuManager.instance._CurrentState);
    }
}
