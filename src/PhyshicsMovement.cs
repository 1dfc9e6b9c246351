/*
 * Pushes the rigidbody along world forward with impulses each frame while GameManager says
 * accelerating. Above speed 1 it also turns the body around the up axis by the accumulated wheel
 * rotation, clamped to 200 and scaled by speed.
 */
using UnityEngine;

public class PhyshicsMovement : MonoBehaviour {

	Rigidbody myRigidBody;
	public float speed =  50000f ;
	
	public float steeringSpeed = 0.00001f;
	private const float MAX_STEER_ANG = 200f;
	private const float STEER_ADJUSTMENT_FACTOR = 0.05f;
	private const float DEFAULT_BRAKE_TORQUE = 10;
	// Use this for initialization
	void Start () {
		myRigidBody = GetComponent<Rigidbody>();
	}
	
	// Update is called once per frame
	void Update () {
		//>>Forward acceleration		
		if(Singleton<GameManager>.Instance.accelerating){
			myRigidBody.AddForce(speed * Time.deltaTime * Vector3.forward, ForceMode.Impulse);
		}

		//>>lateral movement
		if(rigidbody.velocity.magnitude > 1.0f)
		{
			float steer = Mathf.Sign(Singleton<GameManager>.Instance.acumWheelRotation);
			float steerVal = Mathf.Abs(Singleton<GameManager>.Instance.acumWheelRotation);
			// Example: wheel 300 at speed 10 gives -1*200*0.00001*10 = -0.02, so positive wheel
			// values give negative angles.
			float angle = -1 * steer * Mathf.Clamp(steerVal, 0f, MAX_STEER_ANG) * steeringSpeed * rigidbody.velocity.magnitude;
			transform.RotateAround(Vector3.up, angle);
		}
	}

	public void PressBrake () {
		myRigidBody.velocity = Vector3.zero;
	}
}
