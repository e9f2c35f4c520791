using UnityEngine;

/// <summary>
/// Shows the tutorial during the first run, until the first tap.
/// </summary>
public class TutorialScript : MonoBehaviour
{
    public static TutorialScript instance;

    public GameObject tutorial;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Called after the run is counted, so the first run has a total of 1.
    /// </summary>
    public void ShowTutorial()
    {
        if (GameController.gameController.runsTotal == 1)
            tutorial.SetActive(true);
    }

    void Update()
    {
        if (tutorial.activeSelf && Input.GetMouseButtonDown(0))
            tutorial.SetActive(false);
    }
}
