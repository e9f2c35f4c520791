using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A menu that raises whenFullyShown once its show animation of duration seconds has played.
/// whenFullyHidden is raised by subclasses that animate out.
/// </summary>
public class WaitForAnimations : MonoBehaviour
{
    public float duration = 1f;
    public UnityEvent onShow;
    public UnityEvent whenFullyShown;
    public UnityEvent whenFullyHidden;

    public virtual void Show()
    {
        gameObject.SetActive(true);
        onShow.Invoke();
        StartCoroutine(WaitFullyShown());
    }

    /// <summary>
    /// Stops the wait, so whenFullyShown is not raised.
    /// </summary>
    public void Hide()
    {
        StopAllCoroutines();
    }

    IEnumerator WaitFullyShown()
    {
        yield return new WaitForSeconds(duration);
        whenFullyShown.Invoke();
    }
}
