using UnityEngine;

/// <summary>
/// Instance finds the scene's object on first use, and again once that object is destroyed, so it
/// works before the object's own Awake has run.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T> ();
			}
			return instance;
		}
	}
}
