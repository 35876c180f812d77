/*
 * Asks the HudManager to open the themes panel.
 */
using UnityEngine;

public class ThemesWindow : MonoBehaviour
{
	public void OpenWindow()
	{
		Singleton<HudManager>.Instance.OpenThemesPanel ();
	}
}
