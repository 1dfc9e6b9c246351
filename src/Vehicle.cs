/*
 * Handles the player vehicle's collisions using the velocity recorded before contact. An
 * InstantDeath hit plays a crash effect and later brings defeat. Hitting a CarCrasher, on the
 * object or its parent, knocks that car loose, and fast obstacle hits play a crash sound.
 */
using UnityEngine;
using System.Collections;

public class Vehicle : MonoBehaviour 
{
	const float INSTANT_LOSE_SPEED_THREASHOLD = 150f; //in Km/h
	const float MAX_HEALTH = 3f;
	const float DAMAGE_PER_HIT = 1f;

	private float currentHealth = MAX_HEALTH;
	private float speed;

	//Variables for camera target and transform
	public GameObject cameraTarget;
	public GameObject cameraTargetReverse;
	public Transform cameraTransform1;
	public Transform cameraTransform2;
	public Transform cameraTransform3;
	public Transform cameraTransformReverse;
	
	//Tractor and chasis renderers
	public Renderer chasisRenderer;

	private PlayerVehicle playerVehicle;

	//variables for determining the speed of the vehicle just before contact
	private Vector3 lastVel = Vector3.zero;
	private bool crashTriggered = false; //will be true for INSTANT_DEATH collisions
	private bool hasCollided = false;

	// Use this for initialization
	void Start () 
	{
		currentHealth = MAX_HEALTH;
		playerVehicle = GetComponent<PlayerVehicle>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!hasCollided)
		{
			// lastVel holds the velocity from the last Update, so collisions use the speed from
			// before impact.
			lastVel = rigidbody.velocity;
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		if(other.transform.tag == "InstantDeath" && !crashTriggered)
		{
			EffectManager.PlayUnparentedEffect(Singleton<GameManager>.Instance.prefabs.fxCrash, this.transform.position);
			// crashTriggered stops repeated contacts from starting the defeat coroutine twice.
			crashTriggered = true;
			StartCoroutine(CrashCoroutine());
		} 

		CarCrasher crasher = other.gameObject.GetComponent<CarCrasher>();
		PathFollowerBridge pathFollower = other.gameObject.GetComponent<PathFollowerBridge>();
		if(crasher == null && other.transform.parent != null)
		{
			crasher = other.transform.parent.gameObject.GetComponent<CarCrasher>();
		}

		if(pathFollower == null && other.transform.parent != null)
		{
			pathFollower = other.transform.parent.gameObject.GetComponent<PathFollowerBridge>();
		}

		if(crasher != null && !crasher.crashed)
		{
			Vector3 dir = Vector3.zero;
			if(pathFollower != null)
			{
				dir = other.transform.forward * pathFollower.speed;
			}

			float sinoid = 0f;
			if(pathFollower != null)
			{
				// sinoid is 0 when the cars meet head-on and 1 when they face the same way or
				// cross at right angles (dot 0), which adds the other car's full path velocity.
				sinoid = 1f - Mathf.Clamp01(-Vector3.Dot(this.transform.forward, other.transform.forward));
			}

			crasher.Crash(this.rigidbody, (lastVel + sinoid * dir));
			// Pushes the player back by the other car's path velocity in proportion to how head-on
			// the hit is, the complement of sinoid.
			this.rigidbody.AddForce(dir * Mathf.Clamp01(-Vector3.Dot(this.transform.forward, other.transform.forward)), ForceMode.Impulse );
		}

		if(lastVel.magnitude >= 10f && other.gameObject.tag == "OBSTACLE")
		{
			SoundManager.Instance.StopLoopedSound();
			SoundManager.Instance.PlaySound("crash", gameObject);
		}
	}

	void OnCollisionExit()
	{
		hasCollided = false;
	}
	
	void OnCollisionStay()
	{
	}
	
	IEnumerator CrashCoroutine()
	{
		// Defeat is pushed one second after the hit, then the looped sound stops and the camera
		// index resets to 0.
		yield return new WaitForSeconds(1);
		Singleton<GameManager>.Instance.stateManager.PushState(Singleton<GameManager>.Instance.gameStates.defeat);
		SoundManager.Instance.StopLoopedSound();
		Singleton<GameManager>.Instance.SetCurrentCameraIndex(0);
	}
}
