/*
 * Holds the window objects that GameplayManager opens and the raw panels they switch between. Most
 * Open methods deactivate every panel and then activate one, so only a single panel shows. Opening
 * the pause panel hides only the in-game panel and leaves the rest alone. The finish panel also
 * shows the score and moves and keeps the best score in PlayerPrefsX.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudManager : Singleton<HudManager> {
    public MainMenuWindow mainMenuWindow;
    public SettingsWindow settingsWindow;
    public CompleteWindow completeWindow;
    public PauseWindow pauseWindow;
    public LoseWindow loseWindow;
    public InGameWindow inGameWindow;
    public RateUsWindow rateUsWindow;
    public ThemesWindow themesWindow;

    [Space (10)]
    public GameObject mainMenuPanel;

    public GameObject settingsGamePanel;
    public GameObject winGamePanel;
    public GameObject losePanel;
    public GameObject pausePanel;
    public GameObject rateUsPanel;
    public GameObject themesPanel;
    public GameObject inGamePanel;

    [Header ("Game field")]
    public Text movesText;
    public Text scoreText;

    [Header ("Complete popup")]
    public Text scoreCompleteText;
    public Text moveCompleteText;
    public Text bestScoreCompleteText;

    private void HideAllPanels () {
        // Resets the time scale, so opening any panel through here also ends a pause made with
        // Time.timeScale = 0.
        Time.timeScale = 1;

        mainMenuPanel.SetActive (false);
        settingsGamePanel.SetActive (false);
        winGamePanel.SetActive (false);
        losePanel.SetActive (false);
        pausePanel.SetActive (false);
        rateUsPanel.SetActive (false);
        themesPanel.SetActive (false);
        inGamePanel.SetActive (false);
    }

    public void OpenMainMenu () {
        HideAllPanels ();
        mainMenuPanel.SetActive (true);
    }

    public void OpenSettingsPanel () {
        HideAllPanels ();
        settingsGamePanel.SetActive (true);
    }

    public void OpenThemesPanel () {
        HideAllPanels ();
        themesPanel.SetActive (true);
    }

    public void OpenFinishPanel (int score, int move) {
        HideAllPanels ();
        winGamePanel.SetActive (true);

        scoreCompleteText.text = score.ToString ();
        moveCompleteText.text = move.ToString ();

        // Saved scores are found only under the key "bestSCore" spelled exactly so. Example: with
        // a best of 100, a score of 120 is stored and shown, a score of 80 shows 100 and leaves it
        // stored, and a tie rewrites the same value.
        var bestScore = PlayerPrefsX.GetInt ("bestSCore", 0);

        if (score >= bestScore) {
            bestScore = score;
            PlayerPrefsX.SetInt ("bestSCore", bestScore);
        }

        bestScoreCompleteText.text = bestScore.ToString ();
    }

    public void OpenLosePanel () {
        HideAllPanels ();
        losePanel.SetActive (true);
    }

    public void OpenPausePanel () {
        // Skips HideAllPanels, so Time.timeScale is not reset here and the other panels keep their
        // state.
        inGamePanel.SetActive (false);
        pausePanel.SetActive (true);
    }

    public void OpenRateUsPanel () {
        HideAllPanels ();
        rateUsPanel.SetActive (true);
    }

    public void OpenInGamePanel () {
        HideAllPanels ();
        inGamePanel.SetActive (true);
    }

    public void UpdateScore (int score) {
        scoreText.text = score.ToString ();
    }

    public void UpdateMoves (int moves) {
        movesText.text = moves.ToString ();
    }
}
