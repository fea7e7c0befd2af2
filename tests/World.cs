using System;
using System.IO;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;

// The stand-in's world is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world, its own PlayerPrefs file, a fixed seed and the example's scenes.</summary>
public abstract class World : IDisposable
{
    readonly string prefs = Path.GetTempFileName();
    readonly TextWriter stdout = Console.Out, stderr = Console.Error;
    protected readonly StringWriter Log = new StringWriter(), Errors = new StringWriter();

    protected World()
    {
        Engine.Reset();
        PlayerPrefs.FilePath = prefs;
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        Console.SetOut(Log);
        Console.SetError(Errors);
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Console.SetError(stderr);
        File.Delete(prefs);
    }

    protected static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Step();
    }

    /// <summary>Runs frames until the condition holds, at most max.</summary>
    protected static void Until(Func<bool> done, int max = 1200)
    {
        for (int i = 0; i < max && !done(); i++) Engine.Step();
        Assert.True(done());
    }

    protected static void Save(params (string key, int value)[] values)
    {
        foreach (var (key, value) in values) PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>Reads a value back from the PlayerPrefs file.</summary>
    protected static int Saved(string key)
    {
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        return PlayerPrefs.GetInt(key);
    }

    /// <summary>Loads GunGame and runs its first frame; the course is built only when asked for.</summary>
    protected static void Game(bool course = false)
    {
        Engine.Load("GunGame");
        if (!course)
            foreach (var spawner in new MonoBehaviour[] { Scenes.Plane.GetComponent<AddBoots>(), Scenes.Plane.GetComponent<AddEnemies>(), Scenes.Plane.GetComponent<PlaneDamage>(), Scenes.Plane.GetComponent<PlaneFireRate>() })
                spawner.enabled = false;
        Engine.Step();
    }

    /// <summary>Game, then the menu click and the camera's transition: the run is on.</summary>
    protected static void Run(bool course = false)
    {
        Game(course);
        Begin();
    }

    /// <summary>The menu click and the camera's transition. What looks up the menu camera must start before it.</summary>
    protected static void Begin()
    {
        Engine.Click(Scenes.MenuText);
        Frames(125);
    }

    protected static GameManager Manager => GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    protected static GunManager Guns => Scenes.GunParent.GetComponent<GunManager>();
    protected static Vector3 Gun => Scenes.GunParent.transform.position;
    protected static string Text(GameObject go) => go.GetComponent<TextMeshProUGUI>().text;
    protected static string[] ActiveGuns => Scenes.GunParent.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();

    protected static GameObject Spawn(GameObject prefab, Vector3 position, float turn = 0)
        => UnityEngine.Object.Instantiate(prefab, position, Quaternion.Euler(0, turn, 0));

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Assert.True((expected - actual).magnitude < tolerance, $"expected {expected}, got {actual}");
    }
}
