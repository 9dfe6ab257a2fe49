// Runs the game in this process through the example host, with the commands a player types,
// against the spreadsheet service stand-in on a free loopback port. One session at a time: the
// engine is static.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

sealed class GameSession : IDisposable
{
    public static readonly string[] toGarage = { "wait 3", "click play", "wait 1" };
    public static readonly string[] toLevels = toGarage.Concat(new[] { "click playButton", "wait 1", "click PackButton(Clone) 0", "wait 1" }).ToArray();

    static readonly Lazy<string> service = new Lazy<string>(() => StartService(Path.Combine(AppContext.BaseDirectory, "data")));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string serviceAddress;
    public readonly string dataFolder = Directory.CreateTempSubdirectory().FullName;

    public GameSession(string serviceAddress = null)
    {
        this.serviceAddress = serviceAddress ?? service.Value;
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataFolder);
        Console.SetOut(output);
        Start();
    }

    /// <summary>A new run on the same saved data; returns what it printed.</summary>
    public string Start() => Printed(() => Program.Start(serviceAddress));

    public string Run(params string[] commands) => Printed(() => { foreach (var command in commands) Program.Command(command); });

    /// <summary>The race on a level of pack 0, from the title screen, past the countdown.</summary>
    public string Race(int level) => Run(toLevels.Concat(new[] { "click LevelButton(Clone) " + level, "wait 5" }).ToArray());

    public string Printed(Action action)
    {
        int from = output.GetStringBuilder().Length;
        action();
        return output.ToString().Substring(from);
    }

    public static string StartService(string dataFolder)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        SheetService.Start(port, dataFolder);
        return "http://127.0.0.1:" + port;
    }

    public void Dispose()
    {
        Program.Command("quit");
        Console.SetOut(console);
        Directory.Delete(dataFolder, true);
    }
}
