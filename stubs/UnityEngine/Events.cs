// Stand-in for Unity's engine: UnityEvent and its runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();
public delegate void UnityAction<T0>(T0 arg0);
public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

// Runtime listeners only: Instantiate gives a copied component a fresh, empty event.
[Serializable]
public abstract class UnityEventBase { }

[Serializable]
public class UnityEvent : UnityEventBase
{
    readonly List<UnityAction> calls = new List<UnityAction>();

    public void AddListener(UnityAction call) => calls.Add(call);
    public void Invoke() => Array.ForEach(calls.ToArray(), call => call());
}

[Serializable]
public class UnityEvent<T0> : UnityEventBase
{
    readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

    public void AddListener(UnityAction<T0> call) => calls.Add(call);
    public void Invoke(T0 arg0) => Array.ForEach(calls.ToArray(), call => call(arg0));
}
