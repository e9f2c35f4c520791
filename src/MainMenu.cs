/*
 * Shows the main menu with the last and best scores on Start and on each OnReload, and starts a
 * run from StartGame. Before a run has started, it offers a native yes/no dialog to quit. The
 * dialog's texts are localization terms, and the localized yes is kept in a field because
 * OnQuitRequest compares the returned button label against it.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using DoozyUI;
using VoxelBusters.NativePlugins;

public class MainMenu : MonoBehaviour
{
    public GameController gameController;

    public static MainMenu instance;
    public Text HighScoreText;
    public Text LastScoreText;
    public Toggle AudioToggle;
    string stringYes;
    public string startAudioID = "buttonPress";

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        OnReload();
    }

    public void OnReload()
    {
        DoozyUI.UIManager.ShowUiElement("MainMenu");

        LastScoreText.text = gameController.lastScore.ToString();
        HighScoreText.text = gameController.highScore.ToString();

        int runsTotal = gameController.runsTotal;
        if(runsTotal > 0 && runsTotal % 5 == 0)
        {
            Vector2 pos = KetchappSquarePosition.Instance.GetPixelPosition();
        }
    }

    public void StartGame()
    {
        gameController.StartGame();
        SingletonMonoBehaviour<AudioController>.Instance.PlaySound (startAudioID);
        KetchappPromo.RemoveKetchappSquare();
    }

    public void OnClosePrompt()
    {
        // Ignore once the game has started
        if (gameController.IsStarted)
            return;

        string title = I2.Loc.LocalizationManager.GetTermTranslation("quit targets");
        string message = I2.Loc.LocalizationManager.GetTermTranslation("are you sure you want to stop playing targets");
        
        stringYes = I2.Loc.LocalizationManager.GetTermTranslation("yes"); 
        string stringCancel = I2.Loc.LocalizationManager.GetTermTranslation("no");
        string[] buttons = new [] {stringYes, stringCancel}; 

        NPBinding.UI.ShowAlertDialogWithMultipleButtons(title, message, buttons, OnQuitRequest);
    }

    void OnQuitRequest(string answer)
    {
        // Quits only when the chosen label equals the yes text from the latest prompt; any other
        // answer, including no, does nothing.
        if(answer == stringYes)
        {
            Application.Quit();
        }
    }

    public void OpenAdPanel()
    {
        Debug.Log("Opening ad panel");
        gameController.ads.OpenConsole();
    }
}
