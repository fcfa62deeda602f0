// Small working replacement of the CNJoystick asset, written from the game's calls: while a finger
// (mouse button 0) is down, every frame raises the movement from where it went down over the radius,
// at most 1 long; when it lifts, FingerLiftedEvent.
using UnityEngine;

public delegate void JoystickMoveEventHandler (Vector3 relativeVector);
public delegate void FingerLiftedEventHandler ();

public class CNJoystick : MonoBehaviour {
	public float radius = 100f;
	public event JoystickMoveEventHandler JoystickMovedEvent;
	public event FingerLiftedEventHandler FingerLiftedEvent;
	bool down;
	Vector3 origin;

	void Update () {
		if (Input.GetMouseButton(0)) {
			if (!down) {
				down = true;
				origin = Input.mousePosition;
			}
			Vector3 v = (Input.mousePosition - origin) * (1 / radius);
			JoystickMovedEvent?.Invoke(v.magnitude > 1 ? v * (1 / v.magnitude) : v);
		} else if (down) {
			down = false;
			FingerLiftedEvent?.Invoke();
		}
	}
}
