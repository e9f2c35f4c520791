/*
 * Holds the in-game HUD texts and the score total. AddScore adds to currentScore, writes it to
 * both zoneText and roomCountText, and replays the score tween; the ball and currency counts are
 * written as given. When balls run out, the revive menu is shown only if a rewarded ad is
 * available and the game allows a revive; otherwise the out-of-balls menu is shown.
 */
using DoozyUI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.SocialPlatforms;
using Facebook.Unity;
using Sirenix.OdinInspector;


public class LevelUI : MonoBehaviour
{
    public static LevelUI instance;

    public Text roomCountText;
    public Text ballAmountLeftText;
    public Text currencyCountText;
    public Text zoneText;
    public Text zoneMainText;
    public WaitForAnimations menuOutOfBalls;
    public MenuRevive menuRevive;
    public DOTweenAnimation ballNrAnimation;
    public DOTweenAnimation scoreAnimation;

    public int currentScore = 0;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        currentScore = 0;
        UpdateScore();
    }

    public void SetCurrencyCount(int amount)
    {
        currencyCountText.text = amount.ToString();
    }

    public void SetBallAmount(int amount)
    {
        ballAmountLeftText.text = amount.ToString();
    }

    public void TriggerBallAddAnimation()
    {
        // Rewinding first makes the tween restart from its beginning even if it is still playing.
        ballNrAnimation.DORewind();
        ballNrAnimation.DOPlay();
    }

    public void TriggerScoreAddAnimation()
    {
        scoreAnimation.DORewind();
        scoreAnimation.DOPlay();
    }

    public void AddScore(int score)
    {
        currentScore += score;
        UpdateScore();
        TriggerScoreAddAnimation();
    }

    void UpdateScore()
    {
        zoneText.text = currentScore.ToString();
        roomCountText.text = currentScore.ToString();
    }

    public void AnimateOutOfBalls()
    {
        AudioController.Play("outOfBalls");
        
        if (AdController.IsIncentivizedAvailable() && GameController.gameController.CanRevive)
        {
            menuRevive.Show();
        }
        else
        {
            menuOutOfBalls.Show();
        }
    }
}
