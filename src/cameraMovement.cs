using UnityEngine;

/// <summary>
/// Camera movement.
/// 
/// Rotates the vehicle's camera if the user clicks and drags on an empty area of the screen.
/// </summary>
public class cameraMovement : MonoBehaviour {
	
	// the mouse position in the previous frame
	private float mouseX = 0;
	private float mouseY = 0;
	
	// maximum angle that can be rotated border
	public float turnSpeedLimit;
	 
	/// <summary>
	/// Clearing on release makes the next drag start without a jump.
	/// </summary>
	void OnPress(bool isPressed){
		if(!isPressed){
			this.mouseX = this.mouseY = 0;	
		}
	}

	void OnDoubleClick(){
		SmoothFollow.Instance.lockedView = true;
	}
	
	void OnDrag () {
		//stops locking when manually rotating camera
		SmoothFollow.Instance.lockedView = false;
		
		// The first drag frame only records the position, since zero means no previous sample.
		if(this.mouseX != 0 && this.mouseY != 0){
			// calculate how much the mouse has moved since the last frame and update the position of the camera accordingly
			float turnX = Input.mousePosition.x - this.mouseX;
			
			
			// limit the rotation per frame to turnSpeedLimit
			if(turnX >= turnSpeedLimit){
				// Clamps horizontal drag to turnSpeedLimit per frame, e.g. a 40 pixel move with
				// limit 15 adds 15.
				turnX = this.turnSpeedLimit;
			}
				
			else if(turnX <= -turnSpeedLimit){
				turnX = -this.turnSpeedLimit;
			}
			
			SmoothFollow.Instance.userRotationY += turnX;
		}
		
		// store the new position of the mouse
		this.mouseX = Input.mousePosition.x;
		// Stored so the zero check above tells that a sample exists.
		this.mouseY = Input.mousePosition.y;
		
	}
}
