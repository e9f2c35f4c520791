/*
 * Turns consecutive target hits into a streak level from 1 to 5. AddScoredForSequence raises the
 * level by one, up to 5, plays the matching streak sound, shows effects, and returns the level,
 * which Target adds as score. ResetSequence drops the level to 0 and pushes that value to every
 * active ball and to the streak panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScoringSequence : MonoBehaviour
{
    #region Public Variables

    [System.Serializable]
    public struct ScoreSequence
    {
        public int scoringCount;
        public int bonusScore;
        public GameObject particleEffect;
    }

    public static ScoringSequence instance;

    public List<ScoreSequence> scoringSequences;
    public List<GameObject> scoreStreakParticles;
    public GameObject scoringPrefab;

    #endregion

    #region Private Variables

    int scoringCount = -1; // The amount the ball has already scored
    int currentSequence = 0; // The current index of the scoring sequence
    bool isInSequence = false; // If the current score is in a potential sequence of scores

    #endregion

    #region MonoBehaviour Methods

    void Awake()
    {
        instance = this;
    }

    #endregion

    public void ResetScore()
    {
        scoringCount = 0;
    }

    public void ResetSequence()
    {
        scoringCount = -1;
        currentSequence = 0;
        isInSequence = false;

        for (int i = 0; i < Ball.activeBalls.Count; i++)
        {
            Ball.activeBalls[i].SetStreakParticles(currentSequence);
        }

        if (StreakPanel.Instance != null)
        {
            StreakPanel.Instance.OnScoreStreakChange(currentSequence);
        }
    }

    public void AddScoreForSequenceTest()
    {
        AddScoredForSequence(null);
    }

    /// <summary>
    /// Adds a score and sets the current sequence
    /// </summary>
    /// <returns>Current score sequence</returns>
    public int AddScoredForSequence(Target target)
    {
        if (!isInSequence)
        {
            scoringCount = -1;
            isInSequence = true;
        }

        scoringCount++;

        CheckSequence();

        // The sound name is multiplierStreak followed by the level, so each level from 1 to 5 has
        // its own name.
        AudioController.Play("multiplierStreak" + currentSequence);
        ShowScoringEffects(target);

        // Example: six hits after a reset return 1, 2, 3, 4, 5 and 5, adding 20 points in total.
        return currentSequence;
    }

    void CheckSequence()
    {
        if (currentSequence < 5)
        {
            currentSequence++;
        }
    }

    void ShowScoringEffects(Target target)
    {
        // A null target, as passed by AddScoreForSequenceTest, skips all effects, including the
        // ball and panel updates.
        if (target != null)
        {
            // Level n uses entry n - 1, clamped to the list, so a list with three entries serves
            // levels 3 to 5 with its last entry.
            int index = Mathf.Clamp(currentSequence - 1, 0, scoringSequences.Count - 1);
            GameObject particleObj = Instantiate(scoringSequences[index].particleEffect);
            particleObj.transform.position = target.door.transform.position;
            particleObj.transform.parent = target.ringRend.transform;

            GameObject textObj = Instantiate(scoringPrefab);
            textObj.transform.position = target.door.transform.position;
            var textMeshScore = textObj.GetComponent<TextMeshScore>();
            textMeshScore.SetScore("" + currentSequence);

            for (int i = 0; i < Ball.activeBalls.Count; i++)
            {
                Ball.activeBalls[i].SetStreakParticles(currentSequence);
            }

            if (StreakPanel.Instance != null)
            {
                StreakPanel.Instance.OnScoreStreakChange(currentSequence);
            }
        }
    }
}
