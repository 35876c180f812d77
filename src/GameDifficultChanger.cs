/*
 * Toggle that, when switched on, sets GameplayManager's difficulty to its chosen value and plays a
 * menu click; switching off does nothing. Each instance's Awake resets difficulty to Easy.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameDifficultChanger : MonoBehaviour {
    private Toggle _toggle;
    public GameDifficult _target;

    private void Awake () {
        _toggle = gameObject.GetComponent<Toggle> ();
        _toggle.onValueChanged.AddListener (OnClick);

        GameplayManager.Instance.SetDifficult (GameDifficult.Easy);
    }

    private void OnClick (bool isOn) {
        if (isOn) {
            GameplayManager.Instance.SetDifficult (_target);
            SoundManager.Instance.PlayMenuClickSound ();
        }
    }
}
