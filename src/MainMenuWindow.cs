using UnityEngine;

/// <summary>
/// Also hides the game field; Gamefield.StartGame shows it again.
/// </summary>
public class MainMenuWindow : MonoBehaviour
{
	public void OpenWindow()
	{
		Singleton<HudManager>.Instance.OpenMainMenu ();
		Singleton<GameplayManager>.Instance.gameField.gameObject.SetActive (false);
	}
}
