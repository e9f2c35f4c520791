using UnityEngine;
using UnityEngine.SceneManagement;

public class Restart : MonoBehaviour
{
    public static Restart instance;

    /// <summary> Seconds of scaled time, so the wait holds while an ad has stopped time. </summary>
    public float restartDelay = 0.5f;

    void Awake()
    {
        instance = this;
    }

    public void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void DelayedRestart()
    {
        Invoke(nameof(RestartGame), restartDelay);
    }
}
