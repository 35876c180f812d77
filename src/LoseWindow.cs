/*
 * Opens the lose panel, then plays the lose sound.
 */
using UnityEngine;

public class LoseWindow : MonoBehaviour
{
	public void OpenWindow()
	{
		Singleton<HudManager>.Instance.OpenLosePanel ();
		SingletonPrefab<SoundManager>.Instance.PlayLoseSound ();
	}
}
