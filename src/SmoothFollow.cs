using UnityEngine;

/// <summary>
/// Places the camera at the vehicle's view for the camera index, turned about the camera target by
/// the user's rotation, which a locked view clears.
/// </summary>
public class SmoothFollow : Singleton<SmoothFollow> {

	public Vehicle vehicle;
	public bool lockedView = true;
	public float userRotationY; //in degrees

	void LateUpdate ()
	{
		if(lockedView)
		{
			userRotationY = 0;
		}

		int index = Singleton<GameManager>.Instance.currentCameraIndex;
		Transform view = new Transform[] { vehicle.cameraTransform1, vehicle.cameraTransform2, vehicle.cameraTransform3, vehicle.cameraTransformReverse }[index];
		Transform target = (index == 3 ? vehicle.cameraTargetReverse : vehicle.cameraTarget).transform;
		Quaternion turn = Quaternion.AngleAxis(userRotationY, Vector3.up);
		transform.position = target.position + turn * (view.position - target.position);
		transform.rotation = turn * view.rotation;
	}
}
