/*
 * Asks the HudManager to open the rate-us panel.
 */
using UnityEngine;

public class RateUsWindow : MonoBehaviour
{
	public void OpenWindow()
	{
		Singleton<HudManager>.Instance.OpenRateUsPanel ();
	}
}
