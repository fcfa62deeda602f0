using UnityEngine;

public class JoystickCamera : MonoBehaviour {

	private CNJoystick joystick;
	
	private float joystickX = 0f;
	
	private float joystickY = 0f;
	
	// Sensitivity for adjusting the speed of the horizontal rotation
	float sensitivityX = 5f;
	
	// Sensitivity for adjusting the speed of the vertical rotation
	float sensitivityY = 5f;

	void Start() {
		// The stored percent is scaled by 0.1, so the menu default of 50 gives 5, matching the
		// field defaults. A missing key gives 0 and no rotation.
		float s = PlayerPrefs.GetInt("Sensitivity") * 0.1f;
		sensitivityX = s;
		sensitivityY = s;
		
		// Set the joystick instance from global scope
		joystick = GameObject.Find("JoystickControl").GetComponent<CNJoystick>();
		
		// Register our class function for JoysticksMoveEvents
		joystick.JoystickMovedEvent += new JoystickMoveEventHandler(AnimateMovement);
		
		// Register our class function for when the joystick is no longer touched
		joystick.FingerLiftedEvent += new FingerLiftedEventHandler(StoppedMoving);
	}
	
	void Update () {
		float horizontal = joystickX * sensitivityX;
		float vertical = joystickY * sensitivityY;
		// Rotation is added per frame without deltaTime, so turn speed follows frame rate.
		// Joystick y tilts about the x axis, x turns about y.
		transform.eulerAngles += new Vector3(vertical, horizontal, 0);
	}
	
	// Event declaration for the CNJoystick
	void AnimateMovement(Vector3 relativeMovement) {
				joystickX = relativeMovement.x;
				joystickY = relativeMovement.y;
		}
	
	// The finger is no longer on the joystick so
	// set these values to zero.
	void StoppedMoving() {
		joystickX = 0;
		joystickY = 0;
	}
}
