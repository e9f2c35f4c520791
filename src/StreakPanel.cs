using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the current score streak; hidden while there is none.
/// </summary>
public class StreakPanel : MonoBehaviour
{
    public static StreakPanel Instance;

    public GameObject panel;
    public Text streakText;

    void Awake()
    {
        Instance = this;
    }

    public void OnScoreStreakChange(int streak)
    {
        panel.SetActive(streak > 0);
        streakText.text = "x" + streak;
    }
}
