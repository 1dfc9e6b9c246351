using UnityEngine;

/// <summary>
/// Drives a traffic car along its forward at speed units a second, until it is stopped.
/// </summary>
public class PathFollowerBridge : MonoBehaviour {

	public float speed;

	void Update ()
	{
		transform.position += transform.forward * speed * Time.deltaTime;
	}

	public void StopFollow()
	{
		enabled = false;
	}
}
