/*
 * Watches this object's CarCrasher and, 2.5 seconds after it crashes, ends the level once: it
 * stops acceleration, freezes the VEHICLE body except vertical movement, advances the level and
 * pushes the victory state.
 */
using UnityEngine;

public class CrashGoal : MonoBehaviour {

	private CarCrasher crasher;

	private float goalDelay;

	private bool goal = false;

	// Use this for initialization
	void Start () 
	{
		crasher = GetComponent<CarCrasher>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!crasher.crashed)
		{
			// The deadline keeps moving forward while not crashed, so the delay counts from the
			// crash.
			goalDelay = Time.time + 2.5f;
		}
		else if(goalDelay < Time.time && !goal)
		{
			goal = true;
			Singleton<GameManager>.Instance.accelerating = false;
			GameObject.FindGameObjectWithTag("VEHICLE").rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
			Singleton<GameManager>.Instance.IncrementLevel();
			Singleton<GameManager>.Instance.stateManager.PushState(Singleton<GameManager>.Instance.gameStates.victory);
		}
	}
}
