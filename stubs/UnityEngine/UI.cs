// Stand-in for Unity's engine: UI components as plain values (the host's show, click and drag use them).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI;

public class Text : MonoBehaviour
{
    public string text = "";
}

public class Image : MonoBehaviour
{
    public float fillAmount = 1;
}

public class Button : MonoBehaviour
{
    [Serializable]
    public class ButtonClickedEvent : UnityEvent { }

    public bool interactable = true;
    public ButtonClickedEvent onClick = new ButtonClickedEvent();
}

public class Toggle : MonoBehaviour { }

public class ScrollRect : MonoBehaviour
{
    public RectTransform content;
    public Vector2 velocity;
}
