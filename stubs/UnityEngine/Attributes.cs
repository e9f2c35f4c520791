// Stand-in for Unity's engine: attributes (only RuntimeInitializeOnLoadMethod has an effect, at Host.Boot).
using System;

namespace UnityEngine;

/// <summary>
/// Unity also defines AfterAssembliesLoaded, BeforeSplashScreen and SubsystemRegistration, which do
/// not exist here.
/// </summary>
public enum RuntimeInitializeLoadType { AfterSceneLoad = 0, BeforeSceneLoad = 1 }

[AttributeUsage(AttributeTargets.Method)]
public class RuntimeInitializeOnLoadMethodAttribute : Attribute
{
    public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType = RuntimeInitializeLoadType.AfterSceneLoad)
    {
        this.loadType = loadType;
    }

    public RuntimeInitializeLoadType loadType { get; }
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class TooltipAttribute : Attribute
{
    public TooltipAttribute(string tooltip) { }
}

public class SerializeField : Attribute { }

public class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class RequireComponent : Attribute
{
    public RequireComponent(Type requiredComponent) { }
}

public class DefaultExecutionOrder : Attribute
{
    public DefaultExecutionOrder(int order) { }
}

public class ContextMenu : Attribute
{
    public ContextMenu(string itemName) { }
}
