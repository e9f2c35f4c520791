// Replacement for the InfiniteScrollrect script: a ScrollRect content strip that loops around.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfiniteScrollrect : MonoBehaviour
{
    /// <summary>Spacing of the laid-out children (their width).</summary>
    public float _recordOffsetX;

    RectTransform content;
    readonly List<RectTransform> items = new List<RectTransform>();

    /// <summary>Lays the content's active children side by side from x 0; the content spans them.</summary>
    public void Init()
    {
        content = GetComponent<ScrollRect>().content;
        items.Clear();
        foreach (Transform child in content)
        {
            if (child.gameObject.activeSelf)
                items.Add(child.GetComponent<RectTransform>());
        }
        if (items.Count == 0)
            return;
        _recordOffsetX = items[0].sizeDelta.x;
        for (int i = 0; i < items.Count; i++)
            items[i].anchoredPosition = new Vector2(i * _recordOffsetX, items[i].anchoredPosition.y);
        content.sizeDelta = new Vector2((items.Count - 1) * _recordOffsetX, content.sizeDelta.y);
    }

    /// <summary>Moves a child further than half the strip from the view centre to the other end.</summary>
    void Update()
    {
        if (items.Count == 0)
            return;
        float length = items.Count * _recordOffsetX;
        float centre = -content.anchoredPosition.x;
        foreach (var item in items)
        {
            float offset = item.anchoredPosition.x - centre;
            if (offset > length / 2f)
                item.anchoredPosition -= new Vector2(length, 0f);
            else if (offset < -length / 2f)
                item.anchoredPosition += new Vector2(length, 0f);
        }
    }
}
