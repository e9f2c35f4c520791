// Stand-in for Unity's engine: the player that boots the game, runs its frames and reads commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine;

public static class Host
{
    // Set by a native dialog; the answer command calls it once and clears it.
    public static Action<string> dialog;

    static readonly Type uiElement = typeof(Host).Assembly.GetType("DoozyUI.UIElement");

    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Boot();
        string line;
        // Frames advance only as commands are read, until quit or the end of input; a Unity player
        // runs its frames continuously.
        while ((line = Console.ReadLine()) != null && Execute(line)) { }
    }

    // The initialize methods before the first scene load, the load, those after, then one frame.
    public static void Boot()
    {
        Application.quitting = false;
        var methods = new List<(MethodInfo, RuntimeInitializeLoadType)>();
        foreach (Type t in typeof(Host).Assembly.GetTypes())
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() is RuntimeInitializeOnLoadMethodAttribute a)
                    methods.Add((m, a.loadType));
        methods.FindAll(m => m.Item2 == RuntimeInitializeLoadType.BeforeSceneLoad).ForEach(m => Engine.Call(null, m.Item1, null));
        SceneManager.Load(0);
        methods.FindAll(m => m.Item2 == RuntimeInitializeLoadType.AfterSceneLoad).ForEach(m => Engine.Call(null, m.Item1, null));
        Frame();
    }

    // One frame of 1/60 s.
    public static void Frame()
    {
        Time.Advance();
        Input.BeginFrame();
        Engine.RunStarts();
        while (Time.NextFixedStep())
        {
            Time.inFixedStep = true;
            Engine.Broadcast("FixedUpdate");
            if (Physics.autoSimulation)
                Physics.Step(Time.fixedDeltaTime);
            Time.inFixedStep = false;
        }
        Engine.Broadcast("Update");
        Invocation.RunDue();
        Coroutine.RunDue();
        Engine.Broadcast("LateUpdate");
        Engine.EndFrame();
        Input.EndFrame();
    }

    // One command, then one frame (wait runs its own frames); false once the run has ended.
    public static bool Execute(string line)
    {
        string[] parts = line.Trim().Split(' ', 2);
        string command = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
        int last = rest.LastIndexOf(' ');
        float[] n;
        Action action = null;
        switch (command)
        {
            case "":
                return true;
            case "quit":
                return false;
            case "wait" when Numbers(rest, 1, out n):
                for (int i = Mathf.RoundToInt(n[0] * 60); i > 0 && !Application.quitting; i--)
                    Frame();
                return !Application.quitting;
            case "tap" when Numbers(rest, 2, out n):
                action = () => Input.Tap(new Vector3(n[0], n[1], 0));
                break;
            case "mouse" when Numbers(rest, 2, out n):
                action = () => Input.mousePosition = new Vector3(n[0], n[1], 0);
                break;
            case "key" when Enum.TryParse(rest, true, out KeyCode key):
                action = () => Input.keysDown.Add(key);
                break;
            case "click" when rest != "":
                action = () => Click(rest);
                break;
            case "drag" when last > 0 && Numbers(rest.Substring(last + 1), 1, out n):
                action = () => Drag(rest.Substring(0, last), n[0]);
                break;
            case "pause":
            case "resume":
                action = () => Engine.scripts.FindAll(s => s.live).ForEach(s => Engine.Send(s, "OnApplicationPause", command == "pause"));
                break;
            case "answer":
                action = () => Answer(rest);
                break;
            case "show":
                action = Show;
                break;
            case "look":
                action = Look;
                break;
        }
        try
        {
            (action ?? (() => Debug.Log("unknown command: " + line)))();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        Frame();
        return !Application.quitting;
    }

    static bool Numbers(string text, int count, out float[] values)
    {
        string[] words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        values = new float[count];
        for (int i = 0; i < count; i++)
            if (words.Length != count || !float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                return false;
        return true;
    }

    // The first active object of that name that has the component.
    static T Active<T>(string name) where T : Component =>
        Engine.objects.Find(go => go.name == name && go.activeInHierarchy && go.GetComponent<T>() != null)?.GetComponent<T>();

    static void Click(string name)
    {
        if (Active<Button>(name) is Button button)
        {
            if (button.interactable)
                button.onClick.Invoke();
            else
                Debug.Log(name + " is not interactable");
        }
        else if (Active<EventTrigger>(name) is EventTrigger trigger)
        {
            // Each click entry gets a bare BaseEventData; in Unity the event system passes a
            // PointerEventData.
            foreach (EventTrigger.Entry entry in trigger.triggers.ToArray())
                if (entry.eventID == EventTriggerType.PointerClick)
                    entry.callback.Invoke(new BaseEventData());
        }
        else
            Debug.Log("nothing to click: " + name);
    }

    static void Drag(string name, float dx)
    {
        ScrollRect scroll = Active<ScrollRect>(name);
        if (scroll == null)
        {
            Debug.Log("nothing to drag: " + name);
            return;
        }
        // Shifts the content straight by dx, without the axis check, clamping or elasticity of a
        // real ScrollRect drag.
        scroll.content.anchoredPosition += new Vector2(dx, 0);
        scroll.velocity = Vector2.zero;
    }

    static void Answer(string text)
    {
        Action<string> callback = dialog;
        dialog = null;
        if (callback == null)
            Debug.Log("no dialog open");
        else
            callback(text);
    }

    static void Show()
    {
        Debug.Log("--- screen ---");
        Engine.objects.FindAll(go => go.transform.parent is null).ForEach(ShowTree);
    }

    static void ShowTree(GameObject go)
    {
        if (!go.activeInHierarchy)
            return;
        foreach (Component c in go.components)
            if (c is Text text)
                Debug.Log(go.name + ": " + text.text);
            else if (c is TextMesh mesh)
                Debug.Log(go.name + ": " + mesh.text);
            else if (uiElement != null && uiElement.IsInstanceOfType(c))
                Debug.Log("[element] " + uiElement.GetField("elementName").GetValue(c));
            else if (c is Button button)
                Debug.Log("[button] " + go.name + (button.interactable ? "" : " (not interactable)"));
        foreach (Transform child in go.transform.children.ToArray())
            ShowTree(child.gameObject);
    }

    // Each active object with a renderer, at its screen pixel (UI objects are in pixels already), and its material.
    static void Look()
    {
        Camera cam = Camera.main;
        foreach (GameObject go in Engine.objects.ToArray())
            if (cam != null && go.activeInHierarchy && go.GetComponent<Renderer>() is Renderer r)
            {
                Vector3 p = go.transform is RectTransform ? go.transform.position : cam.WorldToScreenPoint(go.transform.position);
                Debug.Log(go.name + " at (" + Mathf.RoundToInt(p.x) + ", " + Mathf.RoundToInt(p.y) + "): " + r.sharedMaterial?.name);
            }
    }
}
