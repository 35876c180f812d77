using UnityEngine;

public static class Utils
{
	/// <summary>
	/// Shuffles the array in place (Fisher-Yates, with UnityEngine.Random) and returns it.
	/// </summary>
	public static T[] Shuffle<T>(T[] array)
	{
		for (int i = array.Length - 1; i > 0; i--) {
			int j = Random.Range (0, i + 1);
			T tmp = array [i];
			array [i] = array [j];
			array [j] = tmp;
		}
		return array;
	}

	/// <summary>
	/// The children go at the end of the frame, as Destroy does.
	/// </summary>
	public static void ClearChildTransforms(Transform parent)
	{
		foreach (Transform child in parent) {
			Object.Destroy (child.gameObject);
		}
	}
}
