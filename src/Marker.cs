using UnityEngine;

public class Marker : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Scale pulses between 0.5 and 1.0 once per second while spinning 75 degrees per second.
		float f =  0.5f + Mathf.PingPong(Time.time, 0.5f);
		transform.localScale = new Vector3(f,f,f);
		float r = Time.deltaTime * 75f;
		transform.rotation *= Quaternion.Euler(r, r, r);
	}
}
