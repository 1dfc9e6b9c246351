/*
 * Turns a path-following object into a free physics body the first time it is hit. It stops path
 * following, plays a crash sound chosen by impact speed, then pushes and spins the body with
 * impulses scaled by the ratio of its mass to the hitter's.
 */
using UnityEngine;

public class CarCrasher : MonoBehaviour {

	public bool crashed;

	public void Crash(Rigidbody crasher, Vector3 vel) 
	{
		// The crashed flag makes any later hit do nothing, and CrashGoal polls it.
		if(!crashed)
		{
			PathFollowerBridge pathFollower = GetComponent<PathFollowerBridge>();
			if(pathFollower != null)
			{
				pathFollower.StopFollow();
			}

			crashed = true;

			if(rigidbody != null)
			{
				// Example: speed 15 plays only Crash_medium, while speed 25 plays both medium and
				// big.
				if(vel.magnitude >= 20f)
				{
					SoundManager.Instance.PlaySound("Crash_medium", gameObject);
					SoundManager.Instance.PlaySound("Crash_big", gameObject);
				}
				else if(vel.magnitude >= 12f)
				{
					SoundManager.Instance.PlaySound("Crash_medium", gameObject);
				}
				else
				{
					SoundManager.Instance.PlaySound("Crash_small", gameObject);
				}


				rigidbody.isKinematic = false;
				rigidbody.useGravity = true;  
				rigidbody.AddForce(vel, ForceMode.Impulse);
				// The upward kick is a third of the impact speed times the mass ratio; speed 12
				// with equal masses gives an impulse of 4 straight up.
				rigidbody.AddForce(Vector3.up * vel.magnitude/3f * rigidbody.mass / crasher.mass, ForceMode.Impulse);

				rigidbody.AddTorque(Quaternion.AngleAxis(90f, transform.up) * Quaternion.AngleAxis(90f, this.transform.right) * vel * rigidbody.mass / crasher.mass, ForceMode.Impulse);

				transform.parent = null; //make gameObject not child of the track
			}
		}
	}
}
