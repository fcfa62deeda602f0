/*
 * Handles the player's handle touching the course. A first contact with any "wire" object before
 * the game is finished drops a marker at the contact point, ends the game through StartGame and
 * sends the camera a final position. The "start" and "end" triggers start or win the game on the
 * Player's StartGame.
 */
using UnityEngine;

public class Handle : MonoBehaviour {

	public GameObject marker;
	/// <summary>
	/// Latch so that the collision branch runs at most once for each Handle, even while contact
	/// continues on later frames.
	/// </summary>
	private bool triggered = false;

	void OnCollisionStay(Collision col) {
		if (triggered) {
			return;
		}
		if (col.gameObject.name.StartsWith("wire") && !GameObject.Find ("Player").GetComponent<StartGame>().getFinished()) {
			triggered = true;
			Instantiate(marker,col.contacts[0].point,Quaternion.identity);
			GameObject.Find ("Player").GetComponent<StartGame>().FinishGame(0);
			// The touched collider of this object must be a MeshCollider whose shared mesh name
			// parses as an integer, for example "3", which becomes the camera's final position
			// index.
			GameObject.Find ("Main Camera").GetComponent<FollowCam>().SetFinalPos(int.Parse((col.contacts[0].thisCollider as MeshCollider).sharedMesh.name));
		}
	}

	void OnTriggerEnter(Collider col) {
		if (col.gameObject.name.Equals("start")) {
			if (!GameObject.Find ("Player").GetComponent<StartGame>().getStarted()) {
				GameObject.Find ("Player").GetComponent<StartGame>().StartTheGame();
			}
		} else if (col.gameObject.name.Equals("end")) {
			if (!GameObject.Find ("Player").GetComponent<StartGame>().getFinished()) {
				GameObject.Find ("Player").GetComponent<StartGame>().WinTheGame();
			}
		}
	}
}
