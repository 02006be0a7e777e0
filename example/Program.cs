using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: starts the game server's stand-in (unless GAME_SERVER_URL points elsewhere), builds the scene,
/// then runs frames on the commands typed on standard input, one a line; the end of input quits.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        GameServerStandIn server = null;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_URL"))) {
            server = GameServerStandIn.Start(Path.Combine(AppContext.BaseDirectory, "server-settings.txt"), Engine.PersistentDataPath + "-server");
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.BaseUrl);
        }
        var runner = Runner.Start();
        runner.Frames(0.5f);
        string line;
        while (!runner.quit && !Engine.QuitRequested && (line = Console.ReadLine()) != null) {
            string output = runner.Run(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
        runner.Quit();
        if (server != null) server.Stop();
        return 0;
    }
}
