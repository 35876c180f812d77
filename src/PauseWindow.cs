using UnityEngine;

/// <summary>
/// Stops the game first; OpenPausePanel keeps the stopped time.
/// </summary>
public class PauseWindow : MonoBehaviour
{
	public void OpenWindow()
	{
		Singleton<GameplayManager>.Instance.PauseGame ();
		Singleton<HudManager>.Instance.OpenPausePanel ();
	}
}
