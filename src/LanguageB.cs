/*
 * Opens the language dialog on release, unless a Consent object exists.
 */
using UnityEngine;

public class LanguageB : MonoBehaviour {

	void OnMouseUp () {
		if (GameObject.Find ("Consent")) {
			return;
		}
		GameObject.Find ("Main Camera").GetComponent<MenuStart> ().showLanguages (true);
	}

}
