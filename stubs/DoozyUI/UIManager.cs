// Replacement for DoozyUI's UIManager: shows and hides UI elements by name and category.
using UnityEngine;

namespace DoozyUI
{
    public static class UIManager
    {
        public static void ShowUiElement(string elementName, string elementCategory = "Uncategorized")
        {
            foreach (var element in Object.FindObjectsOfType<UIElement>(true))
            {
                if (!element.Matches(elementName, elementCategory) || element.gameObject.activeSelf)
                    continue;
                // Activates the object at once; DoozyUI plays the element's show animation
                // instead.
                element.gameObject.SetActive(true);
                element.onShow.Invoke();
            }
        }

        public static void HideUiElement(string elementName, string elementCategory = "Uncategorized")
        {
            foreach (var element in Object.FindObjectsOfType<UIElement>(true))
            {
                if (!element.Matches(elementName, elementCategory) || !element.gameObject.activeSelf)
                    continue;
                element.onHide.Invoke();
                element.gameObject.SetActive(false);
            }
        }
    }
}
