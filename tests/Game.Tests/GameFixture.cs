// Shared test fixture: a fresh stand-in server (its own seed state) in-process on a local port, the proxy pointed at it,
// a temporary data folder, the singletons cleared, and the scene loaded as the host loads it. RunUntil runs frames in real time.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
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

    public GameFixture(bool loadScene = true)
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
