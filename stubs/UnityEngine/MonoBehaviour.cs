// Stand-in for Unity's engine: MonoBehaviour with its coroutines and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
    internal bool started;

    // Runs the routine to its first yield at once.
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
            return null;
        }
        var c = new Coroutine { owner = this };
        c.stack.Push(routine);
        Coroutine.running.Add(c);
        c.Step();
        return c;
    }

    public void StopAllCoroutines() => Coroutine.running.FindAll(c => c.owner == this).ForEach(c => c.done = true);

    public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
    public void InvokeRepeating(string methodName, float time, float repeatRate) =>
        Invocation.pending.Add(new Invocation { owner = this, method = methodName, at = Time.now + time, repeat = repeatRate });
    public void CancelInvoke(string methodName) => Invocation.pending.RemoveAll(i => i.owner == this && i.method == methodName);
}

// A pending Invoke: scaled time; it waits while its object is inactive.
internal sealed class Invocation
{
    internal static readonly List<Invocation> pending = new List<Invocation>();
    internal MonoBehaviour owner;
    internal string method;
    internal double at;
    internal float repeat;

    internal static void RunDue()
    {
        pending.RemoveAll(i => i.owner.destroyed);
        foreach (Invocation i in pending.ToArray())
            if (pending.Contains(i) && i.owner.gameObject.activeInHierarchy && Time.now + 1e-6 >= i.at)
            {
                if (i.repeat > 0)
                    i.at += i.repeat;
                else
                    pending.Remove(i);
                if (Engine.Find(i.owner.GetType(), i.method) is MethodInfo m)
                    Engine.Call(i.owner, m, null);
                else
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
    }
}

// Scaled time.
public sealed class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// Run as a nested routine: waits while the predicate is true.
public sealed class WaitWhile : IEnumerator
{
    readonly Func<bool> predicate;
    public WaitWhile(Func<bool> predicate) => this.predicate = predicate;
    public object Current => null;
    public bool MoveNext() => predicate();
    public void Reset() { }
}

public sealed class Coroutine
{
    internal static readonly List<Coroutine> running = new List<Coroutine>();
    internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal MonoBehaviour owner;
    internal bool done;
    int frame;
    double until;

    internal Coroutine() { }

    // Runs until a yield that has to wait; a yielded IEnumerator runs nested inside.
    internal void Step()
    {
        while (!done && stack.Count > 0)
        {
            IEnumerator top = stack.Peek();
            try
            {
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                break;
            }
            if (top.Current is IEnumerator inner)
            {
                stack.Push(inner);
                continue;
            }
            frame = Time.frameCount;
            // Any other yield, a Coroutine from StartCoroutine included, resumes next frame; Unity
            // waits until a yielded Coroutine has finished.
            until = top.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
            return;
        }
        done = true;
    }

    // Each resumes after what it yielded: a later frame or its time.
    internal static void RunDue()
    {
        foreach (Coroutine c in running.ToArray())
            if (!c.done && Time.frameCount > c.frame && Time.now + 1e-6 >= c.until)
                c.Step();
        running.RemoveAll(c => c.done);
    }
}
