// Stand-in for Unity's engine: UI components as plain values (the host's show, click and drag use them).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI;

public class Text : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class Image : MonoBehaviour
{
    public float fillAmount = 1;
    public Color color = Color.white;
}

public class Button : MonoBehaviour
{
    [Serializable]
    public class ButtonClickedEvent : UnityEvent { }

    public bool interactable = true;
    public ButtonClickedEvent onClick = new ButtonClickedEvent();
}

public class Toggle : MonoBehaviour
{
    [Serializable]
    public class ToggleEvent : UnityEvent<bool> { }

    bool on;
    public ToggleEvent onValueChanged = new ToggleEvent();

    // A change raises onValueChanged.
    public bool isOn
    {
        get => on;
        set
        {
            if (on != value)
                onValueChanged.Invoke(on = value);
        }
    }
}

public class ScrollRect : MonoBehaviour
{
    public RectTransform content;
    public Vector2 velocity;
}
