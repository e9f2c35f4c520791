// Replacement for DoozyUI's UIElement: a named UI panel, shown while its object is active.
using UnityEngine;
using UnityEngine.Events;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public string elementName;
        public string elementCategory = "Uncategorized";
        public UnityEvent onShow = new UnityEvent();
        public UnityEvent onHide = new UnityEvent();

        internal bool Matches(string name, string category)
        {
            return elementName == name && elementCategory == category;
        }
    }
}
