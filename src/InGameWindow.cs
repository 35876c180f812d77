/*
 * Asks the HudManager to open the in-game panel.
 */
using UnityEngine;

public class InGameWindow : MonoBehaviour
{
	public void OpenWindow()
	{
		Singleton<HudManager>.Instance.OpenInGamePanel ();
	}
}
