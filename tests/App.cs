using System;
using System.IO;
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

    public static string NewDataFolder() => Directory.CreateTempSubdirectory("firear").FullName;

    /// <summary>What the player printed: [0] at the start, [i] after the i-th command.</summary>
    public static string[] Run(string options, params string[] commands)
    {
        var context = new Context();
        Type host = context.LoadFromAssemblyName(new AssemblyName("Player")).GetType("Player.Host");
        var output = new StringWriter();
        host.GetMethod("Run").Invoke(null, new object[] { options.Split(' ', StringSplitOptions.RemoveEmptyEntries), new StringReader(string.Join("\n", commands)), output });
        context.Unload();
        return ("\n" + output).Split("\n> ");
    }
}
