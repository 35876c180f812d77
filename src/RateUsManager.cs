/*
 * Counts app launches in PlayerPrefsX and shows the rate buttons only once the count reaches
 * startingAppForRateUS; RateUsAction opens the app's Google Play page.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsManager : Singleton<RateUsManager> {
    public Button[] rateUsButton;

    public int startingAppForRateUS = 3;

    private void Awake () {
        var countStartingApp = PlayerPrefsX.GetInt ("counStartingApp", 0);

        // With the default of 3, launches one to three hide the buttons and store 1, 2 and 3; from
        // the fourth launch on they show and the count stops.
        if (countStartingApp >= startingAppForRateUS) {
            for (int i = 0; i < rateUsButton.Length; i++) {
                rateUsButton[i].gameObject.SetActive (true);
            }
        } else {
            for (int i = 0; i < rateUsButton.Length; i++) {
                rateUsButton[i].gameObject.SetActive (false);
            }
            countStartingApp++;
            PlayerPrefsX.SetInt ("counStartingApp", countStartingApp);
        }
    }

    public void RateUsAction(){
        Application.OpenURL ("http://play.google.com/store/apps/details?id=" + Application.identifier);
    }
}
