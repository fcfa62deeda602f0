using UnityEngine;

public class FollowCam : MonoBehaviour {

	// One per part of the handle: where the camera shows that part.
	public Transform[] finalPositions;

	public void SetFinalPos (int n) {
		transform.position = finalPositions[n].position;
		transform.rotation = finalPositions[n].rotation;
	}
}
