// Stand-in for Unity's engine: input, screen, cursor, application and log of a portrait phone.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public enum KeyCode { Escape = 27 }

// Fed by the host: a tap holds button 0 for its frame and releases it on the next.
public static class Input
{
    static bool held, down, release;
    internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

    public static Vector3 mousePosition { get; internal set; }

    public static bool GetMouseButton(int button) => button == 0 && held;
    public static bool GetMouseButtonDown(int button) => button == 0 && down;
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

    internal static void Tap(Vector3 position)
    {
        mousePosition = position;
        held = down = true;
        release = false;
    }

    internal static void BeginFrame()
    {
        if (release)
            held = release = false;
    }

    internal static void EndFrame()
    {
        release = down;
        down = false;
        keysDown.Clear();
    }
}

public static class Screen
{
    public static int width => 1080;
    public static int height => 1920;
    public static int sleepTimeout;
}

public static class SleepTimeout
{
    public const int NeverSleep = -1;
}

public static class Cursor
{
    public static bool visible = true;
}

public static class Application
{
    internal static bool quitting;
    public static int targetFrameRate = -1;

    // The folder "save" under the working directory.
    public static string persistentDataPath
    {
        get
        {
            string path = Path.GetFullPath("save");
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

    // Ends the run once the current command is done.
    public static void Quit()
    {
        Debug.Log("Application.Quit");
        quitting = true;
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message ?? "Null");
    public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}
