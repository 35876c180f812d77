/*
 * Button that asks GameplayManager to switch to the configured state on each click; ChangeState
 * ignores a click for the state already current.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Button))]
public class GameStateChanger : MonoBehaviour {
    private Button      _button;
    public  GameState _target;

    private void Awake () {
        _button = gameObject.GetComponent<Button> ();
        _button.onClick.AddListener (OnClick);
    }

    public void OnClick () {
        GameplayManager.Instance.ChangeState (_target);
    }
}
