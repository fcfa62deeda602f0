/*
 * Play, Back, Gyroscope, Quit, Audio, Music and level buttons each run their own branch of
 * OnMouseUp, chosen by comparing label with scene objects. Presses are ignored while a Consent
 * object exists or MenuStart reports its language dialog open. The loading flag blocks further
 * releases until a coroutine clears it, or for good once a level starts to load. Settings are kept
 * in PlayerPrefs, and missing audio and music keys are written as on.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// One script serves every menu cube; label is the text it highlights, and it decides the action on
/// release.
/// </summary>
public class MenuButton : MonoBehaviour {
	
	public Material audioMat;
	public Material musicMat;
	
	public Texture ticked;
	public Texture unticked;
	
	bool menu;
	
	/// <summary>
	/// Text object that is tinted and that selects the action. Cubes other than the four named ones
	/// use their parent, so a level button's parent must be named "level" followed by its number.
	/// </summary>
	GameObject label;
	
	/// <summary>
	/// True while a menu tween runs or a scene loads; OnMouseUp returns early while it is set.
	/// </summary>
	bool loading = false;
	
	bool audioOn = false;
	
	bool musicOn = false;

	// Use this for initialization
	void Start () {
		// We want the identifier of the button that was pressed
		if (gameObject.name.Equals("MusicCube")) {
			label = GameObject.Find("Music");
		} else if (gameObject.name.Equals("PlayCube")) {
			label = GameObject.Find("Play");
		} else if (gameObject.name.Equals("AudioCube")) {
			label = GameObject.Find("Audio");
		} else if (gameObject.name.Equals("GyroCube")) {
			label = GameObject.Find("Gyroscope");
		} else {
			label = gameObject.transform.parent.gameObject;
		}
		// First run: audio and music default to on (1) before the flags are read.
		if (!PlayerPrefs.HasKey("audioOn")) {
			PlayerPrefs.SetInt("audioOn",1);
		}
		audioOn = PlayerPrefs.GetInt("audioOn") == 1;
		if (!PlayerPrefs.HasKey("musicOn")) {
			PlayerPrefs.SetInt("musicOn",1);
		}
		musicOn = PlayerPrefs.GetInt("musicOn") == 1;
	}
	
	void OnMouseDown () {
		if (GameObject.Find ("Consent")) {
			return;
		}
		if (GameObject.Find ("Main Camera").GetComponent<MenuStart>().dialogShown) {
			return;
		}
		// OnMouseUp sets the label back to white unless one of its early returns fires first.
		label.GetComponent<TextMesh>().color = Color.cyan;
	}
	
	IEnumerator reset() {
		// Matches the 0.75 s length of the gyroscope tweens.
		yield return new WaitForSeconds(0.75f);
		loading = false;
	}
	
	IEnumerator reset2() {
		// 1.15 s covers the 0.4 s delay plus the 0.75 s second tween started with reset2, so input
		// resumes only after both panels have finished moving.
		yield return new WaitForSeconds(1.15f);
		loading = false;
	}
	
	void OnMouseUp () {
		if (GameObject.Find ("Consent")) {
			return;
		}
		if (loading) {
			return;
		}
		if (GameObject.Find ("Main Camera").GetComponent<MenuStart>().dialogShown) {
			return;
		}
		
		// Compared by reference against the current scene objects, so renaming these objects
		// breaks the match.
		if (label == GameObject.Find ("Play")) {
			menu = false;
			loading = true;
			// Menu moves up first, then the level panel slides in 0.4 s later; Back runs the same
			// moves in reverse order.
			iTween.MoveTo(GameObject.Find ("menu"),iTween.Hash ("y",4.6f,"easeType","easeInOutQuad","time",0.75f));
			iTween.MoveTo(GameObject.Find ("levels"),iTween.Hash("x",0.2754031f,"z",-3.230825f,"delay", 0.4f,"easeType","easeInOutQuad","time",0.75f));
			StartCoroutine(reset2());
		} else if (label == GameObject.Find ("BackButton")) {
			menu = true;
			loading = true;
			iTween.MoveTo(GameObject.Find ("levels"),iTween.Hash("x",1.006108f,"z",-2.823857f,"easeType","easeInOutQuad","time",0.75f));
			iTween.MoveTo(GameObject.Find ("menu"),iTween.Hash ("y",3.332852f,"delay", 0.4f,"easeType","easeInOutQuad","time",0.75f));
			StartCoroutine(reset2());
		} else if (label == GameObject.Find ("Gyroscope")) {
			// Flips gyroscopeOn between 1 and 0. The label text switches between the Joystick and
			// Gyroscope strings, and the gyro and sens objects tween to the layout that
			// MenuStart.Start restores on load.
			if (PlayerPrefs.GetInt("gyroscopeOn") == 1) {
				GameObject.Find ("Gyroscope").GetComponent<TextMesh>().text = GameObject.Find ("Main Camera").GetComponent<MenuStart>().getText("Joystick");
				PlayerPrefs.SetInt("gyroscopeOn",0);
				iTween.ScaleTo(GameObject.Find ("gyro"),iTween.Hash("x",0.65f,"y",0.65f,"z",0.65f,"easeType","easeInOutQuad","time",0.75f));
				iTween.MoveTo(GameObject.Find ("sens"),iTween.Hash("x",0.34f,"easeType","easeInOutQuad","time",0.75f));
				loading = true;
				StartCoroutine(reset());
			} else {
				GameObject.Find ("Gyroscope").GetComponent<TextMesh>().text = GameObject.Find ("Main Camera").GetComponent<MenuStart>().getText("Gyroscope");
				PlayerPrefs.SetInt("gyroscopeOn",1);
				iTween.ScaleTo(GameObject.Find ("gyro"),iTween.Hash("x",1.0f,"y",1.0f,"z",1.0f,"easeType","easeInOutQuad","time",0.75f));
				iTween.MoveTo(GameObject.Find ("sens"),iTween.Hash("x",1.0f,"easeType","easeInOutQuad","time",0.75f));
				loading = true;
				StartCoroutine(reset());
			}
		} else if (label == GameObject.Find ("Quit")) {
			Application.Quit();
		} else if (label == GameObject.Find ("Audio")) {
			audioOn = !audioOn;
			if (audioOn) {
				audioMat.mainTexture = ticked;
				PlayerPrefs.SetInt("audioOn",1);
				AudioListener.volume = 1;
			} else {
				audioMat.mainTexture = unticked;
				PlayerPrefs.SetInt("audioOn",0);
				AudioListener.volume = 0; 
			}
		} else if (label == GameObject.Find ("Music")) {
			// Only the tick texture and the stored preference change here; unlike Audio, no volume
			// is set.
			musicOn = !musicOn;
			if (musicOn) {
				musicMat.mainTexture = ticked;
				PlayerPrefs.SetInt("musicOn",1);
			} else {
				musicMat.mainTexture = unticked;
				PlayerPrefs.SetInt("musicOn",0);
			}
		}
		
		// Checked separately from the chain above. A label "level7" stores 7 under "level" and
		// then loads scene index 1; loading stays true because the scene is replaced.
		if (label.name.StartsWith("level")) {
			loading = true;
			GameObject.Find ("Main Camera").GetComponent<MenuStart>().showLoadingScreen();
			PlayerPrefs.SetInt("level",int.Parse(label.name.Replace("level","")));
			Application.LoadLevel(1);
		}
		
		label.GetComponent<TextMesh>().color = Color.white;
	}
	
	void Update () {
	}
}
