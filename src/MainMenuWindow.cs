using UnityEngine;
using DG.Tweening;

/// <summary>
/// Also hides the game field and stops its tweens; Gamefield.StartGame shows it again.
/// </summary>
public class MainMenuWindow : MonoBehaviour
{
	public void OpenWindow()
	{
		Singleton<HudManager>.Instance.OpenMainMenu ();
		Singleton<GameplayManager>.Instance.gameField.gameObject.SetActive (false);
		DOTween.KillAll ();
	}
}
