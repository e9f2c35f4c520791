using System.Diagnostics;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The built game run as a user runs it: a child process in its own working directory (so its own
/// save folder), fed commands a batch at a time.
/// </summary>
sealed class GameSession : IDisposable
{
    const string End = "__end__";
    readonly Process process;
    public readonly string folder;

    public GameSession(string folder = null)
    {
        this.folder = folder ?? Directory.CreateTempSubdirectory("game").FullName;
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Game.dll"))
        {
            WorkingDirectory = this.folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        process = Process.Start(start);
    }

    /// <summary> Runs the commands and returns what the game printed meanwhile. </summary>
    public string Do(params string[] commands)
    {
        foreach (string command in commands)
            process.StandardInput.WriteLine(command);
        process.StandardInput.WriteLine("click " + End);
        var output = new StringBuilder();
        for (string line; (line = process.StandardOutput.ReadLine()) != null && line != "nothing to click: " + End;)
            output.AppendLine(line);
        return output.ToString();
    }

    /// <summary> The screen positions of the unhit targets of the room in view. </summary>
    public List<(int x, int y)> TargetsInView()
    {
        var targets = new List<(int, int)>();
        foreach (Match m in Regex.Matches(Do("look"), @"Target Ring at \((\d+), (\d+)\): Target\r?$", RegexOptions.Multiline))
            if (int.Parse(m.Groups[2].Value) < Screen.height)
                targets.Add((int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value)));
        return targets;
    }

    /// <summary> Taps each target of the room in view, one ball at a time. </summary>
    public string HitRoom()
    {
        var output = new StringBuilder();
        foreach (var (x, y) in TargetsInView())
            output.Append(Do($"tap {x} {y}", "wait 2"));
        return output.ToString();
    }

    /// <summary> Starts a run and lets the empty first room give way. </summary>
    public string Play() => Do("click Play", "wait 1.5");

    /// <summary> Shoots the balls left into the pit at the room's end and waits for game over. </summary>
    public string RunOut(int balls = 3)
    {
        var output = new StringBuilder();
        for (int i = 0; i < balls; i++)
            output.Append(Do("tap 540 1560", "wait 1"));
        return output.Append(Do("wait 1", "show")).ToString();
    }

    public void Dispose()
    {
        process.StandardInput.Close();
        process.WaitForExit();
    }
}

/// <summary> For rule tests that run the engine in this process. </summary>
static class InProcess
{
    /// <summary> Destroys what earlier tests left in the scene. </summary>
    public static void NewScene()
    {
        SceneManager.LoadScene(0);
        Host.Frame();
    }

    /// <summary> What the action logged. </summary>
    public static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    public static void Run(float seconds)
    {
        for (int i = Mathf.RoundToInt(seconds * 60); i > 0; i--)
            Host.Frame();
    }
}
