/*
 * Opens the finish panel with the score and moves, then plays finish and particle sounds.
 */
using UnityEngine;

public class CompleteWindow : MonoBehaviour
{
	public void OpenWindow(int score, int move)
	{
		Singleton<HudManager>.Instance.OpenFinishPanel (score, move);
		SingletonPrefab<SoundManager>.Instance.PlayFinishSound ();
		SingletonPrefab<SoundManager>.Instance.PlayParticleSound ();
	}
}
