// Shared test fixture: a fresh stand-in server (its own seed state) in-process on a local port, the proxy pointed at it,
// a temporary data folder, the singletons cleared, and the scene loaded as the host loads it. RunUntil runs frames in real time.
// Also the helpers the test classes share (`using static GameFixture;`): a player past the tutorial, Tap, Toasts, Scene, User.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading;
using data;
using manager;
using Microsoft.AspNetCore.Builder;
using Server;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameFixture : IDisposable
{
    public const string SceneName = "GameScene";
    static int port;
    public readonly ServerState State;
    readonly WebApplication app;
    readonly string dataPath;

    // pastTutorial: the saved preference "tutorial_passed" is set before the scene loads.
    public GameFixture(bool loadScene = true, bool pastTutorial = false)
    {
        if (port == 0)
        {
            var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            l.Start(); port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
        }
        string url = "http://127.0.0.1:" + port;
        State = ServerState.FromSeed();
        app = ServerApp.Build(new[] { "--urls", url }, State);
        app.StartAsync().GetAwaiter().GetResult();
        var proxy = new WebProxy(url);
        HttpClient.DefaultProxy = proxy;
        WebRequest.DefaultWebProxy = proxy;
        EngineLoop.Reset();
        GlobalScene.RestartGame();
        dataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Application.SetPersistentDataPath(dataPath);
        if (pastTutorial)
        {
            PreferenceManager.getInstance().SetTutorialPassed(true);
        }
        if (loadScene)
        {
            Application.LoadLevel(SceneName);
        }
    }

    // Runs frames (pausing a little real time between them, so network answers can arrive) until the condition holds.
    public bool RunUntil(Func<bool> condition, float realSeconds = 15f)
    {
        var end = DateTime.UtcNow.AddSeconds(realSeconds);
        while (DateTime.UtcNow < end)
        {
            EngineLoop.Frame();
            if (condition()) return true;
            Thread.Sleep(2);
        }
        return false;
    }

    // A player past the tutorial: `seed` may change the server's player before the scene loads, then frames run until
    // the scene (and `until`, if given) is ready; if it is not, the fixture is disposed and the assertion fails.
    public static GameFixture PastTutorial(Action<JsonObject> seed = null, Func<bool> until = null)
    {
        var game = new GameFixture(loadScene: false, pastTutorial: true);
        try
        {
            seed?.Invoke(game.SeedUser);
            game.LoadScene(until);
        }
        catch
        {
            game.Dispose();
            throw;
        }
        return game;
    }

    // Loads the scene and runs frames until it (and `until`, if given) is ready.
    public void LoadScene(Func<bool> until = null)
    {
        Application.LoadLevel(SceneName);
        Assert.True(RunUntil(() => SceneLoaded() && (until == null || until())), "scene loaded");
    }

    // The stand-in server's player ("1", the player the game logs in as).
    public JsonObject SeedUser => State.UserById("1");

    public static GameScene Scene => GameScene.instance;
    public static UserData User => DataManager.GetInstanse().userData;
    public static string[] Toasts() => Scene.anchor.GetComponentsInChildren<ToastLabel>().Select(t => t.label.text).ToArray();

    // Taps the object as a player would, then runs two frames.
    public static void Tap(GameObject go)
    {
        UICamera.Tap(go);
        EngineLoop.Frames(2);
    }

    public static void Tap(Component c) => Tap(c.gameObject);

    // Tap, after asserting that the object is shown.
    public static void TapShown(GameObject go)
    {
        Assert.True(go.activeInHierarchy, go.name + " shown");
        Tap(go);
    }

    public static void TapShown(Component c) => TapShown(c.gameObject);

    public bool SceneLoaded() => GameScene.instance != null && DataManager.GetInstanse().userData != null
        && DataManager.GetInstanse().cageInited && DataManager.GetInstanse().birdObjects.Count == DataManager.GetInstanse().GetUserCurCage().birds.Count;

    public void Dispose()
    {
        EngineLoop.Reset();
        GlobalScene.RestartGame();
        app.StopAsync().GetAwaiter().GetResult();
        ((IDisposable)app).Dispose();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
