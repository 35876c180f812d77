/*
 * Binds a Toggle to the SOUND_ON preference and SoundManager, clicking on each user change.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundUpdater : MonoBehaviour {
    private Toggle _toggle;

    private void Start () {
        _toggle = GetComponent<Toggle> ();

        // Added before isOn is set, so the saved value can apply; the click listener comes later,
        // so startup stays silent. Requires a Toggle on this object.
        _toggle.onValueChanged.AddListener (ToggleSound);

        _toggle.isOn = PlayerPrefsX.GetBool ("SOUND_ON", true);
        _toggle.onValueChanged.AddListener (
            isOn => {
                SingletonPrefab<SoundManager>.Instance.PlayMenuClickSound ();
            }
        );
    }

    private void ToggleSound (bool isOn) {
        PlayerPrefsX.SetBool ("SOUND_ON", isOn);
        SingletonPrefab<SoundManager>.Instance.UpdateSoundStats ();
    }
}
