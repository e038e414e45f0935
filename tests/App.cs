using System.IO;
using System.Reflection;
using DrumLearn.Server;
using Microsoft.Extensions.DependencyInjection;
using UnityStandIn;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Hosts the backend stand-in on a free loopback port (once per test run: InterfaceUrl reads
/// DRUMLEARN_API once) and starts the app's first scene through the player's own code.
/// </summary>
public static class App
{
    static App()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DRUMLEARN_CHART_KEY")))
            Environment.SetEnvironmentVariable("DRUMLEARN_CHART_KEY", "t3stk3y8");
        var server = DrumServer.Build(new[] { "--urls", "http://127.0.0.1:0" });
        server.StartAsync().GetAwaiter().GetResult();
        Environment.SetEnvironmentVariable("DRUMLEARN_API", server.Urls.First());
        Store = server.Services.GetRequiredService<Store>();
    }

    /// <summary>The hosted server's state.</summary>
    public static Store Store { get; }

    /// <summary>A first start in an empty data folder, or a second start in the same one.</summary>
    public static string Start(string dataFolder = null)
    {
        dataFolder ??= Directory.CreateTempSubdirectory("drumlearn").FullName;
        Environment.SetEnvironmentVariable("DRUMLEARN_DATA", dataFolder);
        Frames.Reset();
        // A process runs many starts: the last start's listeners and drum link go with its objects.
        foreach (FieldInfo field in typeof(Delegates).GetFields(BindingFlags.Public | BindingFlags.Static))
            if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                field.SetValue(null, null);
        EventDispatcher.global = new EventDispatcher();
        GrobalVariable.DeviceLink = false;
        FirstScene.Build();
        Frames.RunSeconds(0.1f);
        return dataFolder;
    }

    /// <summary>Runs player commands, one a line, and returns what they print.</summary>
    public static string Run(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string command in commands)
            Commands.Execute(command, output);
        return output.ToString();
    }

    public static string Show() => Run("show");

    /// <summary>Account login through the login page, then the intro.</summary>
    public static void LogIn(string account, string password)
    {
        Run("tap Login_UI/ZH_btn", "type Login_UI/Zhanghao/Account " + account,
            "type Login_UI/PasswordBg/InputField " + password, "tap Login_UI/LoginBtn", "wait 1");
    }
}
