using UnityEngine;

/// <summary>
/// Base of the one-of-a-kind components, reached through Instance once they are awake.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	public static T Instance;

	void Awake ()
	{
		Instance = this as T;
	}
}
