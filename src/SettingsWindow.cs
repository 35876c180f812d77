/*
 * Asks the HudManager to open the settings panel.
 */
using UnityEngine;

public class SettingsWindow : MonoBehaviour
{
	public void OpenWindow()
	{
		Singleton<HudManager>.Instance.OpenSettingsPanel ();
	}
}
