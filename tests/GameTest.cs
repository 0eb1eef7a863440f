using System;
using System.IO;
using System.Reflection;
using Stubs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes as a player would, with the prefs in a fresh folder, and reads
/// what the screen shows and what the game printed.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter mConsole = Console.Out;
    protected readonly StringWriter Output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(Output);
        Application.persistentDataPath = Directory.CreateTempSubdirectory("eggs").FullName;
        Application.platform = RuntimePlatform.Android;
        AdsController.Instance().NewGameADReady = true;
        AdsController.Instance().MoreLifeADReady = true;
        Scenes.Register();
        NewProcess();
    }

    // A new process of the game: its lazy singletons start afresh.
    protected static void NewProcess()
    {
        foreach (var type in new[] { typeof(SceneController), typeof(TFrame.App) })
        {
            type.GetField("sInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }

    public void Dispose()
    {
        Console.SetOut(mConsole);
        Directory.Delete(Application.persistentDataPath, true);
    }

    // A launch of the app: EntryScene and its first frame.
    protected static void Launch()
    {
        FrameLoop.Launch("EntryScene");
        FrameLoop.Step();
    }

    // Past the splash screen, the start button.
    protected static void Start()
    {
        FrameLoop.Run(1);
        Click("StartButton");
    }

    protected static void Click(string name) => Assert.True(Player.Touch("click", name), "click " + name);

    protected static void Touch(string action, string name) => Assert.True(Player.Touch(action, name), action + " " + name);

    // The active object of that name, or null.
    protected static GameObject Shown(string name) => GameObject.Find(name);

    protected static string Text(string name) => Shown(name).GetComponent<Text>().text;

    protected static int Number(string name) => int.Parse(Text(name).Split(' ')[1]);

    protected static string Sprite(string name) => Shown(name).GetComponent<SpriteRenderer>().sprite.name;

    protected static Vector3 Position(string name) => Shown(name).transform.position;

    // Plays frames until the object shows, for at most half a minute.
    protected static void PlayUntilShown(string name)
    {
        for (int frame = 0; frame < 30 * 60 && Shown(name) == null; frame++)
        {
            FrameLoop.Step();
        }
        Assert.NotNull(Shown(name));
    }
}
