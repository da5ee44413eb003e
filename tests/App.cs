using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the app as the player does, in a load context of its own, so each start is a new
/// process as far as the scripts' static state goes; gives what the player printed.
/// </summary>
public static class App
{
    static readonly string dir = Path.GetDirectoryName(typeof(App).Assembly.Location);

    class Context : AssemblyLoadContext
    {
        public Context() : base(true) { }
        protected override Assembly Load(AssemblyName name) =>
            name.Name == "UnityEngine" || name.Name == "Assembly-CSharp" || name.Name == "Player"
                ? LoadFromAssemblyPath(Path.Combine(dir, name.Name + ".dll")) : null;
    }

    /// <summary>A port of 127.0.0.1 that nothing listens on now.</summary>
    public static int FreePort()
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>The gateway stand-in on a free port of this machine; its log is kept.</summary>
    public static Gateway.Server StartGateway(string latestVersion = null)
    {
        int port = FreePort();
        var server = new Gateway.Server { latestVersion = latestVersion, log = new StringWriter() };
        server.accounts["13800000000"] = "123456";
        server.Start(port);
        return server;
    }

    /// <summary>Player options that point the hosts the code names at the gateway.</summary>
    public static string Options(Gateway.Server server, string data) =>
        "--data " + data + " --host gateway.example=127.0.0.1:" + server.Port + " --host static.example=127.0.0.1:" + server.Port;

    /// <summary>Runs frames in real time until the condition holds, for at most that many seconds.</summary>
    public static void RunUntil(Func<bool> done, float seconds)
    {
        UnityEngine.Engine.RealTime = true;
        for (float t = 0; t < seconds && !done(); t += 0.05f) UnityEngine.Engine.Run(0.05f);
    }

    /// <summary>Called when the player reads a comment line of the commands, between two commands;
    /// what it gives is handed to the player in the comment's place.</summary>
    public static Func<string, string> onComment;

    class Script : TextReader
    {
        readonly System.Collections.Generic.Queue<string> lines;
        public Script(string[] lines) { this.lines = new System.Collections.Generic.Queue<string>(lines); }
        public override string ReadLine()
        {
            if (lines.Count == 0) return null;
            string line = lines.Dequeue();
            return line.StartsWith("#") && onComment != null ? onComment(line) : line;
        }
    }

    public static string NewDataFolder() => Directory.CreateTempSubdirectory("firear").FullName;

    /// <summary>What the player printed: [0] at the start, [i] after the i-th command.</summary>
    public static string[] Run(string options, params string[] commands)
    {
        var context = new Context();
        Type host = context.LoadFromAssemblyName(new AssemblyName("Player")).GetType("Player.Host");
        var output = new StringWriter();
        host.GetMethod("Run").Invoke(null, new object[] { options.Split(' ', StringSplitOptions.RemoveEmptyEntries), new Script(commands), output });
        context.Unload();
        onComment = null;
        return ("\n" + output).Split("\n> ").Select(part => part + "\n").ToArray();
    }
}
