/*
 * Each enabled instance joins a shared list, and enabling or disabling any instance recomputes the
 * static MaxPriority. On Escape, every instance whose Priority equals MaxPriority invokes
 * OnBackButton, so instances tied at the top priority all fire.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// this script does take priority in concern, so use it
/// </summary>
public class BackButton : MonoBehaviour
{
    public static int MaxPriority = 0;
    public static List<BackButton> instances = new List<BackButton>();

    public int Priority = 0;
    public UnityEvent OnBackButton;
    private void OnEnable ()
    {
        instances.Add(this);
        CalculateMaxPriority();
    }
    void OnDisable()
    {
       instances.Remove(this);
        CalculateMaxPriority();
    }
    private void Update ()
    {
        if (Input.GetKeyDown (KeyCode.Escape))
        {
            if (Priority == MaxPriority)
                OnBackButton.Invoke ();
        }
    }

    /// <summary>
    /// A Priority changed while the instance is enabled takes effect only at the next enable or
    /// disable of any instance. An empty list leaves MaxPriority at int.MinValue.
    /// </summary>
    public int CalculateMaxPriority ()
    {
        MaxPriority = int.MinValue;
        for (int i = 0; i < instances.Count; i++)
            MaxPriority = Mathf.Max (MaxPriority, instances [i].Priority);
        return MaxPriority;
    }
}
