/*
 * Language dialog entry: its name label turns cyan while pressed, and on release it closes the
 * dialog and applies its own object name as the language.
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour {

	void Update () {
	
	}
	
	void OnMouseDown () {
		transform.FindChild("name").GetComponent<TextMesh>().color = Color.cyan;
	}
	
	void OnMouseUp () {
		transform.FindChild("name").GetComponent<TextMesh>().color = Color.white;
		GameObject.Find ("Main Camera").GetComponent<MenuStart>().showLanguages(false);
		// The object name must equal a first-column entry of MenuStart's language table; otherwise
		// no language changes.
		GameObject.Find ("Main Camera").GetComponent<MenuStart>().changeLanguage(this.gameObject.name);
	}

}
