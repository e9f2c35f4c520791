/*
 * Draws an in-game hand cursor on a canvas. Each LateUpdate moves it to the mouse and hides the
 * system cursor while the mouse is inside the game view; outside the view, the two inspector flags
 * choose which cursor is shown. The extension method converts screen points to world points for
 * the canvas, and ShowChildren toggles the hand's child objects only when their visibility
 * changes.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public static class RectTransformExtensions
{
    internal static Vector2 ConvertScreenPoint(this Canvas parentCanvas, Vector2 screenPoint)
    {
        Vector2 localPos;
        // Overlay canvases need a null camera here, while other render modes use the canvas's
        // world camera. The local point is then turned into a world position.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentCanvas.transform as RectTransform, screenPoint, parentCanvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : parentCanvas.worldCamera, out localPos);
        return parentCanvas.transform.TransformPoint(localPos);
    }
}
public class CursorHandScript : MonoBehaviour
{
    [Required]
    public Canvas parentCanvas;
    [Required]
    public RectTransform rectTransform;
    [Header("Optional")]
    public Animator animator;
    [Tooltip("Should the normal cursor be shown outside of the gameview?")]
    public bool normalOffScreen = true;
    [Tooltip("Should the ingame cursor be hidden when cursor is outside of the gameview?")]
    public bool hideOffScreen;

    bool childrenVisible;

    void Awake()
    {
        // The flag starts as the opposite of the wanted state, so the ShowChildren call below
        // passes its guard and really applies SetActive once.
        childrenVisible = hideOffScreen;
        ShowChildren(!hideOffScreen);
    }

    void Update()
    {
        if (animator != null)
            animator.SetBool("IsPressing", Input.GetMouseButton(0));
    }

    public bool IsWithinScreen(Vector2 mousepos)
    {
        if (mousepos.x < 0 || mousepos.y < 0)
            return false;

        // Edges count as inside; for example, x equal to Screen.width still returns true.
        if (mousepos.x > Screen.width || mousepos.y > Screen.height)
            return false;

        return true;
    }

    void LateUpdate()
    {
        var mousepos = Input.mousePosition;
        if (IsWithinScreen(mousepos))
        {
            transform.position = parentCanvas.ConvertScreenPoint(mousepos);
            var p = transform.localPosition;
            // Z is zeroed so the hand stays on the canvas plane.
            p.z = 0f;
            transform.localPosition = p;
            Cursor.visible = false;
            ShowChildren(true);
        }
        else
        {
            Cursor.visible = normalOffScreen;
            ShowChildren(!hideOffScreen);
        }
    }

    void ShowChildren(bool show)
    {
        // Skipping when nothing changed avoids calling SetActive on every child each frame.
        if (childrenVisible == show)
            return;
        childrenVisible = show;
        
        foreach(Transform child in transform)
        {
            child.gameObject.SetActive(show);
        }
    }
}
