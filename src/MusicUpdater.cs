/*
 * Binds a Toggle to the MUSIC_ON preference and MusicManager, clicking on each user change.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicUpdater : MonoBehaviour {
    private Toggle toggle;
    private bool   isPlaySoundClickOnStart;

    private void Start () {
        toggle = GetComponent<Toggle> ();

        if (toggle == null) {
            return;
        }

        // Added before isOn is set, so loading the saved value can apply it; the click listener
        // comes later, so startup stays silent.
        toggle.onValueChanged.AddListener (ToggleMusic);

        toggle.isOn = PlayerPrefsX.GetBool ("MUSIC_ON", true);
        toggle.onValueChanged.AddListener (
            isOn => {
                SingletonPrefab<SoundManager>.Instance.PlayMenuClickSound ();
            }
        );
    }

    private void ToggleMusic (bool isOn) {
        PlayerPrefsX.SetBool ("MUSIC_ON", isOn);

        SingletonPrefab<MusicManager>.Instance.UpdateMusicStatus ();
    }
}
