/*
 * Drives the ball-skin carousel, where panel 0 is the random-skin panel and panel i is skin i - 1
 * in BallManager's list. CreateBallPanels builds one panel per skin. Each Update then finds the
 * nearest panel, selects it if unlocked, and eases the scroll toward a snap target once dragging
 * slows. Buying spends ballPrice and runs UnlockBallSequence, which spins the scroll with
 * selection suspended and then unlocks a random locked skin. Skins tied to the like or follow
 * buttons are granted on the next application pause.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DoozyUI;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class BuyMenu : MonoBehaviour
{
    #region Singleton
    public static BuyMenu instance;
    #endregion

    public CanvasGroup buttonCanvasGroup;
    public Button buyButton;
    /// <summary>
    /// Holds the button's original text, with its "[value]" placeholder, from the first
    /// UpdateIndicators call. Later calls then substitute into this template rather than into a
    /// number already written in.
    /// </summary>
    string buyButtonTextContent;
    public Button likeButton;
    public Button followButton;
    public Text buyButtonText;
    RectTransform _rectTransform;
    public RectTransform rectTransform
    {
        get
        {
            if (_rectTransform != null)
                return _rectTransform;
            return _rectTransform = GetComponent<RectTransform>();
        }
    }
    public int buyPrice => GameSettings.instance.ballBuyPrice;
    InfiniteScrollrect _infiniteScroll;
    InfiniteScrollrect infiniteScroll
    {
        get
        {
            if (_infiniteScroll != null)
                return _infiniteScroll;
            return _infiniteScroll = scrollView.GetComponent<InfiniteScrollrect>();
        }
    }
    public ScrollRect scrollView;
    public RectTransform scrollRect;      
    public Transform indicator;

    public BallPanelRandom randomPanel;
    public GameObject ballPanel;
    public Material lockedMaterial;

    public float snapSpeed;
    public float snapSensitivity;
    public AnimationCurve animationCurve;

    [Header("Debug (editor only)")]
    [InfoBox("Deletes save data and sets currency to specified amount. Only active in the editor, for testing purposes only", InfoMessageType.Info)]
    public bool debugUnlockTest = false;


    #region Private Variables

    bool hasStarted = false;

    float scrollPos;
    float scrollSize;

    /// <summary>
    /// firstUpdate makes Update skip one frame after the panels are built. firstRealUpdate then
    /// runs the one-time scroll init and repositioning. CreateBallPanels sets both back to true.
    /// </summary>
    bool firstUpdate = true;
    bool firstRealUpdate = true;

    /// <summary>
    /// Uses the panel numbering. UnlockBall sets it to -1 so that the next Update treats the
    /// current panel as a new selection.
    /// </summary>
    int activePanelID = -1; // set any non positive to overwrite
    int localCurrencyCounter = -1;
    /// <summary>
    /// Panel index that SetTarget steers the scroll to, or -1 for none. While set, it overrides the
    /// snap target, and Update clears it once that panel is the nearest.
    /// </summary>
    int isMovingTowardsTarget = -1;
    bool hasOpenedFacebook = false;
    bool hasOpenedInstagram = false;

    /// <summary>
    /// Price of a random unlock: ballBuyPrice plus ballBuyPriceAddition for each unlocked currency
    /// skin with a price above zero. With base 100, addition 50 and two such skins unlocked, the
    /// price is 200.
    /// </summary>
    int ballPrice = 0;

    /// <summary>
    /// While true, Update returns after the first-frame setup, so neither selection nor snapping
    /// interferes with the coroutine's scroll.
    /// </summary>
    bool isPlayingUnlockAnimation = false;
    #endregion


    [Header("Unlock animation")]
    public float animationDuration = 5f;
    public int loops = 3;

    public int debugCurrency = 9999;

    #region MonoBehaviour Methods

    void OnEnable()
    {
        // Skips the enable that comes before Start. Start sets hasStarted and calls this method
        // itself, so panels are built at startup and again on each later re-enable.
        if (!hasStarted)
            return;

        CreateBallPanels();
        UpdateIndicators();
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        hasStarted = true;
        OnEnable();
    }

    void Update()
    {
        if(firstUpdate)
        {
            firstUpdate = false;
            return;
        }

        if(firstRealUpdate) // Needs to be in update so that the panels have time to spawn
        {
            infiniteScroll.Init();

            // Move to the current selected ball
            int current = PlayerPrefs.GetInt("ballSelected", 1);
            // The saved selection uses the panel numbering, and the default of 1 is the first
            // skin. The content is placed with the same formula that snapPos uses, and velocity is
            // zeroed so leftover inertia does not move it.
            float pos =  current == 0 ? randomPanel.rectTransform.anchoredPosition.x : BallManager.instance.GetBall(current - 1).panel.rectTransform.anchoredPosition.x;
            scrollRect.anchoredPosition = new Vector2(-pos - infiniteScroll._recordOffsetX + 300f, scrollRect.anchoredPosition.y);

            scrollView.velocity = Vector2.zero;
        }

        if(isPlayingUnlockAnimation)
            return;

        scrollPos = -scrollRect.anchoredPosition.x;
        scrollSize = scrollRect.sizeDelta.x;

        // Checks all Count + 1 panels and keeps the one whose x is closest to s. On a tie the
        // lower index wins, because only a strictly smaller distance replaces the current best.
        int newIndex = -1;
        float distance = float.MaxValue;
        for(int i = 0;i <= BallManager.instance.ballSkinsList.Count;i ++)
        {
            float ballPos = i == 0 ? randomPanel.rectTransform.anchoredPosition.x : BallManager.instance.GetBall(i-1).panel.rectTransform.anchoredPosition.x;
            float s = infiniteScroll._recordOffsetX + scrollPos - 300f;
            float horizontalDistance = Mathf.Abs(ballPos - s);
            if(horizontalDistance < distance)
            {
                distance = horizontalDistance;
                newIndex = i;
            }
        }

        if(newIndex == isMovingTowardsTarget)
            isMovingTowardsTarget = -1;

        // Runs only when the nearest panel changes. Leaving a panel clears the social flags, so a
        // later pause grants nothing for a button pressed on another panel.
        if(newIndex != activePanelID)
        {
            hasOpenedFacebook = false;
            hasOpenedInstagram = false;
            if(newIndex == 0) // Random
            {
                if(BallManager.instance.randomSkin == false)
                {
                    BallManager.instance.randomSkin = true;
                    BallPanelRandom.instance.OnSelect();
                    UpdateButtons(null);
                }
                BallManager.instance.selectedSkin = null;
                PlayerPrefs.SetInt("ballSelected", newIndex);
            }
            else
            {
                BallManager.instance.randomSkin = false;
                var ball = BallManager.instance.GetBall(newIndex-1);
                if(ball != BallManager.instance.selectedSkin)
                {
                    if(ball.isUnlocked)
                    {
                        BallManager.instance.selectedSkin = ball;
                        BallManager.instance.selectedSkin.panel.OnSelect();
                        PlayerPrefs.SetInt("ballSelected", newIndex);
                    }
                }
                UpdateButtons(ball);
            }
            activePanelID = newIndex;
        }

        int snapIndex = newIndex;

        // When a locked skin is nearest, searches outward from it for the closest unlocked skin.
        // At each distance it tries the higher index first and skips nulls from GetBall. Example:
        // panel 6 (skin 5) is locked and skins 4 and 6 are unlocked; at i = 1, skin 6 is found
        // first, so snapIndex becomes 7. If nothing is found, snapIndex stays at newIndex.
        if(GameSettings.instance.snapToUnlockedBall && newIndex > 0 && !BallManager.instance.GetBall(newIndex-1).isUnlocked)
        {
            for(int i = 0;i <= BallManager.instance.ballSkinsList.Count;i ++)
            {
                int up = newIndex-1 + i;
                int down = newIndex-1 - i;
                if(BallManager.instance.GetBall(up) != null && BallManager.instance.GetBall(up).isUnlocked)
                {
                    snapIndex = up+1;
                    break;
                }
                else if(BallManager.instance.GetBall(down) != null && BallManager.instance.GetBall(down).isUnlocked)
                {
                    snapIndex = down+1;
                    break;
                }
            }
        }

        // A pending SetTarget panel takes precedence over both the nearest panel and the
        // unlocked-skin search.
        if(isMovingTowardsTarget != -1)
            snapIndex = isMovingTowardsTarget;

        // Snap speed
        float snapPos = -(snapIndex == 0 ? randomPanel.rectTransform.anchoredPosition.x : BallManager.instance.GetBall(snapIndex-1).panel.rectTransform.anchoredPosition.x) - infiniteScroll._recordOffsetX + 300f;
        // Snapping waits until the drag speed falls below snapSensitivity. It then cancels the
        // remaining velocity and closes a snapSpeed fraction of the gap each frame; for example,
        // 0.2 closes 20% per frame.
        if(Mathf.Abs(scrollView.velocity.x) < snapSensitivity)
        {
            scrollView.velocity = Vector2.zero;
            scrollRect.anchoredPosition = new Vector2(Mathf.Lerp(scrollRect.anchoredPosition.x, snapPos, snapSpeed), scrollRect.anchoredPosition.y);
        }

        if (localCurrencyCounter != Currency.currentCurrency)
        { 
            localCurrencyCounter = Currency.currentCurrency;
            UpdateIndicators();
        }

        firstRealUpdate = false;
    }

    #endregion

    #region Buttons

    public void OnBuyButtonPressed ()
    {
        // ballPrice is the value last computed by CreateBallPanels or UpdateIndicators. When
        // affordable, the price is deducted before the unlock animation starts.
        if (ballPrice > Currency.currentCurrency)
        {
            NotEnoughCurrencyMenu.Instance.SetNotEnoughCurrency();
            UIManager.ShowUiElement("NotEnoughCurrencyScreen", "UI");
        }
        else
        {
            Currency.instance.AddCurrency(-ballPrice, true);
            UnlockRandomBall();
        }
    }

    public void OnLikeButtonPressed()
    {
        SettingsMenu.instance.OpenFacebook();
        hasOpenedFacebook = true;
    }
    public void OnFollowButtonPressed()
    {
        SettingsMenu.instance.OpenInstagram();
        hasOpenedInstagram = true;
    }

    /// <summary>
    /// On a pause, every still-locked skin whose criteria matches a flag set by the like or follow
    /// button is unlocked, and the scroll is steered to it. If several skins qualify, the last one
    /// in list order wins. The flags are then cleared, so one press grants at most once.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus)
        {
            foreach (var item in BallManager.instance.ballSkinsList)
            {
                if(item == null || item.isUnlocked)
                    continue;
                
                if(hasOpenedFacebook && item.unlockCriteria == BallManager.UnlockCriteria.LikeFacebook)
                {
                    UnlockBall(item);
                    SetTarget(item.panel);
                }
                
                if(hasOpenedInstagram && item.unlockCriteria == BallManager.UnlockCriteria.FollowInstagram)
                {
                    UnlockBall(item);
                    SetTarget(item.panel);
                }
            }

            hasOpenedFacebook = false;
            hasOpenedInstagram = false;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Hides the template panel and replaces the old panels with one panel per skin, instantiated
    /// under the same parent and laid out again on the next update.
    /// </summary>
    public void CreateBallPanels()
    {
        // Destroy Old Panels
        Transform parent = ballPanel.transform.parent;
        foreach (var skin in BallManager.instance.ballSkinsList)
            if (skin.panel != null) Destroy(skin.panel.gameObject);
        ballPanel.SetActive(false);
        // Makes Update wait a frame and then redo the scroll setup for the new panels.
        firstUpdate = firstRealUpdate = true;

        bool buyable = false;

        ballPrice = GameSettings.instance.ballBuyPrice;

        // Generate new panels
        foreach (var skin in BallManager.instance.ballSkinsList)
        {
            GameObject obj = Instantiate(ballPanel, ballPanel.transform.parent);
            obj.SetActive(true);
            BallPanel panel = obj.GetComponent<BallPanel>();

            if(BallManager.instance.BallIsUnlocked(skin))
            {
                if(skin.unlockCriteria == BallManager.UnlockCriteria.Currency && skin.price > 0)
                    ballPrice += GameSettings.instance.ballBuyPriceAddition;

                skin.isUnlocked = true;
            }
            else if(skin.unlockCriteria == BallManager.UnlockCriteria.Currency)
            {
                buyable = true;
            }
            
            panel.Activate(skin);
            
            if(!skin.isUnlocked)
            {

                panel.renderer.material = lockedMaterial;
                panel.renderer.material.mainTexture = skin.material.mainTexture;
                panel.mirrorRenderer.material = lockedMaterial;
                panel.mirrorRenderer.material.mainTexture = skin.material.mainTexture;
            }
            else
            {
                panel.renderer.material = skin.material;
                panel.mirrorRenderer.material = skin.material;
            }
        }

        buyButton.gameObject.SetActive(buyable);
    }

    public void UpdateButtons(BallManager.BallSkin skin)
    {
        // A null skin (the random panel) or an unlocked skin hides both buttons. A locked skin
        // shows only the button that matches its unlock criteria.
        bool locked = skin != null && !skin.isUnlocked;
        likeButton.gameObject.SetActive(locked && skin.unlockCriteria == BallManager.UnlockCriteria.LikeFacebook);
        followButton.gameObject.SetActive(locked && skin.unlockCriteria == BallManager.UnlockCriteria.FollowInstagram);
    }

    public void UpdateIndicators()
    {
        bool buyable = false;

        ballPrice = GameSettings.instance.ballBuyPrice;

        foreach (var skin in BallManager.instance.ballSkinsList)
        {
            if(skin.isUnlocked && skin.unlockCriteria == BallManager.UnlockCriteria.Currency && skin.price > 0)
                ballPrice += GameSettings.instance.ballBuyPriceAddition;

            if(!skin.isUnlocked && skin.unlockCriteria == BallManager.UnlockCriteria.Currency)
            {
                buyable = true;
            }
        }

        // The indicator needs currency strictly above the price: with a price of 200 it shows at
        // 201 but not at 200.
        indicator.gameObject.SetActive(buyable && ballPrice < Currency.currentCurrency);
        buyButton.gameObject.SetActive(buyable);

        if(buyButtonTextContent == null)
            buyButtonTextContent = buyButtonText.text;

        buyButtonText.text = buyButtonTextContent.Replace("[value]", ballPrice.ToString());


    }

    /// <summary>
    /// Maps the panel to its carousel index: the random panel becomes 0 and skin i becomes i + 1. A
    /// panel that matches neither leaves the previous target in place.
    /// </summary>
    public void SetTarget(BallPanel panel)
    {
        if (panel == randomPanel)
        {
            isMovingTowardsTarget = 0;
        }

        for (int i = 0; i < BallManager.instance.ballSkinsList.Count; i++)
        {
            if (panel == BallManager.instance.ballSkinsList[i].panel)
            {
                isMovingTowardsTarget = i + 1;
            }
        }
    }

    void UnlockBall(BallManager.BallSkin ball)
    {
        AudioController.Play("ballUnlocked");

        // Forces the next Update to redo the selection, so the newly unlocked skin is selected if
        // it is the nearest panel.
        activePanelID = -1;

        BallManager.instance.UnlockBall(ball);
        ball.isUnlocked = true;
        ball.panel.OnUnlock();
        UpdateButtons(ball);

        UpdateIndicators();
    }

    void UnlockRandomBall()
    {
        BallManager.BallSkin ball = BallManager.instance.GetRandomLockedSkin();

        if (ball != null)
        {
            StartCoroutine(UnlockBallSequence(ball));
        }
        else
        {
            Debug.LogWarning("No ball available to unlock!");
        }
    }

    IEnumerator UnlockBallSequence(BallManager.BallSkin ball)
    {
        // Suspends Update's selection and snapping for the whole animation. The buy button is made
        // non-interactive until the animation ends.
        isPlayingUnlockAnimation = true;

        // Disable buy button
        buyButton.interactable = false;

        // Play animation sound

        AudioController.Play("ballUnlocking");

        UpdateIndicators();

        float startPos = scrollRect.anchoredPosition.x;
        // Moves left by loops passes of (300 + scrollSize), plus the gap from the scroll offset to
        // the chosen panel. Example: loops 3, scrollSize 2000, panel x 500 and scroll x -100 give
        // -(2300 * 3 + 400) = -7300.
        float travelDistance = -((300f + scrollSize) * loops + (ball.panel.rectTransform.anchoredPosition.x - -scrollRect.anchoredPosition.x));

        // Eases along animationCurve by elapsed time, and velocity is zeroed every frame so
        // ScrollRect inertia adds nothing. The last frame evaluates the curve just below 1.
        for(float t = 0f;t < animationDuration;t += Time.deltaTime)
        {
            scrollView.velocity = Vector2.zero;
            scrollRect.anchoredPosition = new Vector2(startPos + travelDistance * animationCurve.Evaluate(t/animationDuration), scrollRect.anchoredPosition.y);
            yield return null;
        }
        
        UnlockBall(ball);

        isPlayingUnlockAnimation = false;

        // Enable buy button
        buyButton.interactable = true;
    }

    #endregion

}
