using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game started as example/ starts it, on a fresh save folder, Japanese unless told, with a fixed seed and the server
/// stand-in; what the engine logs is kept in <see cref="log"/>.
/// </summary>
public class Play : IDisposable
{
    static GameServerStandIn server;
    public readonly string data;
    public readonly StringBuilder log = new StringBuilder();
    public Runner r;
    readonly bool offline;
    readonly RuntimePlatform platform;
    readonly SystemLanguage language;

    public Play(bool offline = false, string data = null, RuntimePlatform platform = RuntimePlatform.LinuxPlayer, SystemLanguage language = SystemLanguage.Japanese)
    {
        if (server == null) {
            server = GameServerStandIn.Start(Path.Combine(AppContext.BaseDirectory, "server-settings.txt"), Path.Combine(Path.GetTempPath(), "tower-server-" + Guid.NewGuid().ToString("N")));
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
        }
        this.offline = offline;
        this.platform = platform;
        this.language = language;
        this.data = data ?? Path.Combine(Path.GetTempPath(), "tower-save-" + Guid.NewGuid().ToString("N"));
        Start();
    }

    void Start()
    {
        r = Runner.Start(() => {
            Engine.PersistentDataPath = data;
            Engine.Language = language;
            Engine.Offline = offline;
            Engine.Platform = platform;
            Engine.RandomSeed = 7;
            Engine.Log = s => log.Append(s).Append('\n');
        });
        r.Frames(0.5f);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        var sb = new StringBuilder();
        foreach (var c in commands) sb.Append(r.Run(c)).Append('\n');
        return sb.ToString();
    }

    public T Get<T>() where T : Component => r.scene.Get<T>();

    /// <summary>Quits (which saves) and starts the game again on the same save.</summary>
    public void Restart()
    {
        r.Quit();
        log.Clear();
        Start();
    }

    public void Dispose()
    {
        r.Quit();
        Assert.Empty(Engine.Exceptions);
    }
}
