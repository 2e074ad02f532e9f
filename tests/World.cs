using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game keeps static state and the engine is one per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, on fresh saved values, and reads what it shows.
static class World
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // The game's static values as at launch, read before any test runs its code.
    static readonly (FieldInfo, object)[] launch = typeof(GamePlayer).Assembly.GetTypes()
        .SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(field => !field.IsLiteral && !field.IsInitOnly)
        .Select(field => (field, field.GetValue(null)))
        .ToArray();

    public static void Start(string scene = null, bool agreed = true)
    {
        Engine.Reset();
        string folder = Directory.CreateTempSubdirectory("game-test").FullName;
        PlayerPrefs.FilePath = Path.Combine(folder, "playerprefs.json");
        TORREREN_AppHelper.ConfigFolder = folder;
        foreach ((FieldInfo field, object value) in launch)
            field.SetValue(null, value);
        if (agreed)
            TORREREN_AppHelper.Instance.AgreePolicy();
        Scenes.Register();
        if (scene != null)
            Load(scene);
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    public static void Do(string command) => Program.Execute(command);
    public static void Wait(float seconds) => Engine.Run(seconds);
    public static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();
    public static GameObject Named(string name) => Engine.Objects.First(go => go.name == name);
    public static T Get<T>(object owner, string field) => (T)owner.GetType().GetField(field, Members).GetValue(owner);
    public static int Count(string line) => Debug.History.Count(logged => logged == line);

    public static void Until(Func<bool> condition, float seconds = 20)
    {
        for (int frames = Mathf.RoundToInt(seconds / Engine.FrameTime); !condition(); frames--)
        {
            Assert.True(frames > 0, "waited too long");
            Engine.Step();
        }
    }

    // A round entered from the lobby, as the player does, after its countdown.
    public static bl_GameManager Round(bool fresh = true)
    {
        if (fresh)
            Start();
        Load("Lobby");
        Load("Game");
        var manager = Find<bl_GameManager>();
        Until(() => manager.isPlaying);
        return manager;
    }

    // Degrees between the ball and the mouse on the ring.
    static float Apart()
    {
        float apart = Math.Abs(Find<bl_Ball>().transform.localEulerAngles.z - Get<RectTransform>(Find<bl_GameManager>(), "MarksObject").localEulerAngles.z);
        return Math.Min(apart, 360 - apart);
    }

    // A tap well away from the mouse, so that the ball cannot reach it within the tap's frame.
    public static void TapOff()
    {
        Until(() => Apart() > 30);
        Do("tap");
    }

    // A tap once the ball's trigger is well inside the mouse's.
    public static void TapOn()
    {
        Until(() => Get<bool>(Find<bl_Ball>(), "isCollider") && Apart() < 8);
        Do("tap");
    }

    // A tap right at the mouse, as the ball would make it.
    public static void Hit(bl_GameManager manager)
    {
        manager.Calculate(Get<RectTransform>(manager, "MarksObject").localEulerAngles.z, true);
        Engine.Step();
    }

    public static void LoseAllLives()
    {
        for (int i = 0; i < 3; i++)
            TapOff();
        Wait(1.1f);
    }
}
