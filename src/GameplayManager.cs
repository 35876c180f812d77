/*
 * Central game flow. ChangeState records the current state and opens the matching HUD window, and
 * entering Play also deals a new game with the suit count that the chosen difficulty selects.
 * Restart, resume and continue set the Play state directly, bypassing ChangeState, and unpause
 * time and the field. Hints take a move from the field and, every so often, show an ad before
 * revealing it, with both counters kept in PlayerPrefsX.
 */
using UnityEngine;

public class GameplayManager : Singleton<GameplayManager> {
    public Gamefield gameField;
    public GameState gameState;
    /// <summary>
    /// Suit counts indexed by the GameDifficult value cast to int.
    /// </summary>
    public int[] countSuitDifficulty = new int[] { 1, 2, 4 };
    public int lowerLimitAdsForHint = 10;
    private int decksSuitDifficulty = 1;

    private void Start () {
        ChangeState (GameState.MainMenu);
    }

    private void Update () {
        // GetKey is true on every frame while Escape is held; only Play reacts, so once the state
        // is Pause the following frames do nothing.
        if (Input.GetKey (KeyCode.Escape)) {
            switch (gameState) {
                case GameState.Play:
                    ChangeState (GameState.Pause);
                    break;
            }
        }
    }

    public void SetDifficult (GameDifficult difficult) {
        // Example with the default array: a difficulty whose int value is 2 gives 4 suits, and a
        // value outside 0..2 throws IndexOutOfRangeException. The new count takes effect at the
        // next StartGame.
        decksSuitDifficulty = countSuitDifficulty[(int) difficult];
    }

    public void ChangeState (GameState state) {
        // Setting the current state again is ignored, so no window reopens and Play does not deal
        // again.
        if (gameState != state) {
            gameState = state;
            switch (gameState) {
                case GameState.None:
                    break;
                case GameState.MainMenu:
                    HudManager.Instance.mainMenuWindow.OpenWindow ();
                    break;
                case GameState.Settings:
                    HudManager.Instance.settingsWindow.OpenWindow ();
                    break;
                case GameState.Themes:
                    HudManager.Instance.themesWindow.OpenWindow ();
                    break;
                case GameState.Win:
                    HudManager.Instance.completeWindow.OpenWindow (gameField.GetScore (), gameField.GetMove ());
                    break;
                case GameState.Lose:
                    HudManager.Instance.loseWindow.OpenWindow ();
                    break;
                case GameState.RateUs:
                    HudManager.Instance.rateUsWindow.OpenWindow ();
                    break;
                case GameState.Play:
                    gameField.StartGame (decksSuitDifficulty);
                    HudManager.Instance.inGameWindow.OpenWindow ();
                    break;
                case GameState.Pause:
                    HudManager.Instance.pauseWindow.OpenWindow ();
                    break;
                case GameState.Animation:
                    break;
            }
        }
    }

    public void ShowAvailableMove () {
        var possibleMovesPair = gameField.GetPossibleMoves ();

        if (possibleMovesPair != null && possibleMovesPair.Count > 0) {
            // The counter and limit persist across sessions; the limit starts at
            // lowerLimitAdsForHint.
            var countShowingAds = PlayerPrefsX.GetInt ("countShowingAdsForHints", 0);
            var limitAds = PlayerPrefsX.GetInt ("limitHintForAds", lowerLimitAdsForHint);
            // The move is read before any ad, so every path reveals the same move.
            var currentPossibleMove = possibleMovesPair.MoveNext;

            countShowingAds++;
            PlayerPrefsX.SetInt ("countShowingAdsForHints", countShowingAds);

            // Example with the default limit of 10: the tenth hint resets the count and raises the
            // limit to 20, so the next ad comes twenty hints later, then forty.
            if (countShowingAds >= limitAds) {
                countShowingAds = 0;
                limitAds *= 2;
                PlayerPrefsX.SetInt ("countShowingAdsForHints", countShowingAds);
                PlayerPrefsX.SetInt ("limitHintForAds", limitAds);
                //show ads
                AdManager.Instance.ShowVideoSkippableOrFull (() => {
                    // Runs from the first or the third callback given to the ad call; the second
                    // is null.
                    gameField.ShowPossibleMoveHint (currentPossibleMove);
                }, null, () => {
                    gameField.ShowPossibleMoveHint (currentPossibleMove);
                });
            } else {
                gameField.ShowPossibleMoveHint (currentPossibleMove);
            }
        }
    }

    public void RestartGame () {
        UnpausedGame ();
        gameField.StartGame (decksSuitDifficulty);
        // Assigned directly, because ChangeState would deal a second time. Unpausing first
        // restores Time.timeScale before the new deal.
        gameState = GameState.Play;
        HudManager.Instance.inGameWindow.OpenWindow ();
    }

    public void PauseGame () {
        gameField.isPaused = true;
        Time.timeScale = 0;
    }

    public void UnpausedGame () {
        gameField.isPaused = false;
        Time.timeScale = 1;
    }

    public void ResumeGame () {
        // Assigning the field directly avoids ChangeState's Play branch, which would deal again,
        // so the paused game goes on as it was.
        gameState = GameState.Play;
        HudManager.Instance.inGameWindow.OpenWindow ();
        UnpausedGame ();
    }

    public void ContinueGame () {
        // The field's loseLater flag is set before the current game resumes.
        gameField.loseLater = true;
        ResumeGame ();
    }

    public GameState GetGameState () {
        return gameState;
    }
}
