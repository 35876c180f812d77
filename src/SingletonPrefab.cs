/// <summary>
/// A Singleton for the objects that come from a prefab; subclasses override Awake and call the base.
/// </summary>
public class SingletonPrefab<T> : Singleton<T> where T : UnityEngine.MonoBehaviour
{
	protected virtual void Awake ()
	{
	}
}
