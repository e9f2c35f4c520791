// Stand-in for Unity's engine: the EventTrigger of the event system (the host's click raises PointerClick).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems;

public class BaseEventData { }

public enum EventTriggerType { PointerClick = 4 }

public class EventTrigger : MonoBehaviour
{
    [Serializable]
    public class TriggerEvent : UnityEvent<BaseEventData> { }

    [Serializable]
    public class Entry
    {
        public EventTriggerType eventID = EventTriggerType.PointerClick;
        public TriggerEvent callback = new TriggerEvent();
    }

    public List<Entry> triggers = new List<Entry>();
}
