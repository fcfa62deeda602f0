/*
 * Sets up the main menu scene and its localization. Awake writes default preferences, fills the
 * language buttons with native names, picks the language from the saved choice or the supported
 * system language, and sets the button texts. setTexts is run again whenever changeLanguage is
 * called by a language button. Start, which runs after Awake, finds the language dialog, lays out
 * the loading screen, restores the joystick layout and ticks completed levels before hiding the
 * dialog. dialogShown is read by MenuButton to ignore menu presses while the dialog is open.
 */
using System.Collections;
using System.Globalization;
using SmartLocalization;
using ArabicSupport;
using UnityEngine;

public class MenuStart : MonoBehaviour {
	public Font normal;
	public Font hindi;
	public Font thai;
	public Font other;
	/// <summary>
	/// True while the language dialog is open. It is cleared one short delay after closing, so the
	/// click that closes the dialog still sees it as open in MenuButton.
	/// </summary>
	public bool dialogShown; 
	private GameObject languageDialog;
	/// <summary>
	/// Each row holds the scene object name, the native display name and the language code; the
	/// loops below assume exactly 38 rows.
	/// </summary>
	private string[,] languages;
	public Material tick;
	
	GameObject restore;
	LanguageManager lm;
	
	GameObject loadingScreen;
	GameObject title;
	GameObject loading;
	
	void Awake () {
		if (!PlayerPrefs.HasKey("gyroscopeOn")) {
			PlayerPrefs.SetInt("gyroscopeOn", 1);
		}
		
		title = GameObject.Find ("Title");
		loading = GameObject.Find ("loading");
		
		if (!PlayerPrefs.HasKey("Sensitivity")) {
			// Default 50; JoystickCamera multiplies the stored value by 0.1, giving a sensitivity
			// of 5.
			PlayerPrefs.SetInt("Sensitivity",50);
		}
		
		GameObject.Find("Percent").GetComponent<TextMesh>().text = PlayerPrefs.GetInt("Sensitivity").ToString() + " %";
		
		languages = new string[,] {
			{"English", "English", "en"}, {"Spanish", "español", "es"}, {"French", "français", "fr"},
			{"German", "Deutsch", "de"}, {"Arabic", "العربية", "ar"},
			{"Italian", "italiano", "it"}, {"Portuguese", "português", "pt"},
			{"Farsi", "فارسی", "fa"}, {"Chinese", "中国的", "zh-CHS"}, {"Japanese", "日本の", "ja"},
			{"Korean", "한국의", "ko"}, {"Vietnamese", "Việt", "vi"}, {"Turkish", "Türk", "tr"},
			{"Hindi", "हिंदी", "hi"}, {"Thai", "ภาษาไทย", "th"}, {"Russian", "русский", "ru"}, 
			{"Swahili", "Kiswahili", "sw"}, {"Romanian","român","ro"}, {"Malaysian", "Melayu", "ms"},
			{"Greek", "ελληνικά", "el"}, {"Indonesian", "Indonesia",  "id"}, {"Polish", "polski", "pl"},
			{"Dutch", "Nederlands", "nl"}, {"Belarusian", "беларускі", "be"}, {"Danish", "dansk", "da"},
			{"Hungarian", "magyar", "hu"}, {"Latvian", "Latvijas", "lv"}, {"Lithuanian", "Lietuvos", "lt"},
			{"Norwegian", "norsk", "no"}, {"Slovak", "slovenská", "sk"}, {"Slovenian", "slovenščina", "sl"},
			{"Ukrainian", "Український", "uk"}, {"Swedish", "Svenska", "sv"}, {"Bulgarian", "български", "bg"},
			{"Czech", "čeština", "cs"},{"Croatian",  "hrvatski", "hr"}, {"Finnish", "suomalainen", "fi"},
			{"Estonian", "eesti", "et"}
		};
		
		for (int i=0;i<38;i++) {
			GameObject.Find(languages[i,0]).transform.FindChild("name").GetComponent<TextMesh>().text = languages[i,1];
		}
		
		// Arabic and Farsi names are reshaped with Fix so their letters join correctly in the
		// TextMesh.
		GameObject.Find("Arabic").transform.FindChild("name").GetComponent<TextMesh>().text = GameObject.Find("Arabic").transform.FindChild("name").GetComponent<TextMesh>().text.Fix ();
		GameObject.Find("Farsi").transform.FindChild("name").GetComponent<TextMesh>().text = GameObject.Find("Farsi").transform.FindChild("name").GetComponent<TextMesh>().text.Fix ();
		
		lm = LanguageManager.Instance;
		
		// On first run the system language is saved only if supported; otherwise no "language" key
		// is written and the manager keeps its current language.
		if (!PlayerPrefs.HasKey("language")) {
			string userLang = lm.GetSupportedSystemLanguage().languageCode;
				
			if (lm.IsLanguageSupported(userLang)) {
				lm.ChangeLanguage(userLang);
				PlayerPrefs.SetString("language", userLang);
			}
		} else {
			lm.ChangeLanguage(PlayerPrefs.GetString ("language"));
		}
		
		setTexts();
	}
	
	/// <summary>
	/// Same lookup and Arabic or Farsi reshaping as LanguageHelper, but through the cached manager.
	/// </summary>
	public string getText(string t) {
		string s = lm.GetTextValue(t);
		if (PlayerPrefs.GetString("language").Equals("ar") || PlayerPrefs.GetString("language").Equals("fa")) {
			s = s.Fix();
		}
		return s;
	}
	
	void setTexts () {
		// Activates the dialog briefly because GameObject.Find only finds active objects. During
		// Awake languageDialog is still null, since Start assigns it, so the flags must already be
		// active then.
		if (languageDialog) {
			languageDialog.SetActive (true);
		}
		for (int i=0;i<38;i++) {
			if (languages[i,2].Equals (PlayerPrefs.GetString ("language"))) {
				// The menu's language button shows the flag material of the row whose code matches
				// the saved language.
				GameObject.Find("LanguageButton").transform.FindChild("LanguagePlane").GetComponent<Renderer>().material = GameObject.Find(languages[i,0]).transform.FindChild("flag").GetComponent<Renderer>().material;
			}
		}
		if (languageDialog) {
			languageDialog.SetActive (false);
		}
		
		// The gyro button's text key follows the current setting, but the object it writes to is
		// always the one named Gyroscope.
		string t = "Gyroscope";
		if (PlayerPrefs.GetInt("gyroscopeOn") != 1) {
			t = "Joystick";
		}
		
		// Columns are the text key, the target object name and the default label scale.
		string[,] names = new string[,] {{"Play","Play","0.014"}, {"Audio","Audio","0.008"}, 
			{"Music", "Music","0.008"}, {"Sensitivity","Sensitivity","0.004"}, 
			{t, "Gyroscope","0.008"}, {"Menu","BackButton","0.005"}};
		
		Font f = normal;
		if (PlayerPrefs.GetString("language").Equals ("th")) {
			f = thai;
		} else if (PlayerPrefs.GetString("language").Equals ("hi")) {
			f = hindi;
		}
		for (int i=0; i<6; i++) {
			string q = lm.GetTextValue(names[i,0]);
			if (PlayerPrefs.GetString("language").Equals ("ar") || PlayerPrefs.GetString("language").Equals ("fa")) {
				q = q.Fix();
			}
			GameObject go = GameObject.Find (names[i,1]);
			bool isLatin = false;
			string[] latin = new string[] { "en", "es", "it", "fr", "de", "nl", "da", "no", "sv", "fi", "et" };
			for (int j=0; j < latin.Length; j++) {
				if (latin[j].Equals (PlayerPrefs.GetString("language"))) {
					isLatin = true;			
				}
			}
			// Latin-script languages use the other font, replacing any choice made above; Thai and
			// Hindi keep their own fonts.
			if (isLatin) {
				f = other;
			}
			go.GetComponent<TextMesh>().font = f;
			go.GetComponent<TextMesh>().GetComponent<Renderer>().material = f.material;
			go.GetComponent<TextMesh>().text = q;
			float size = float.Parse(names[i,2], CultureInfo.InvariantCulture);
			// Rows are the language code, the row index in names and the override scale. For
			// example, "de","0","0.010" shrinks the German Play label from 0.014 to 0.010.
			string[,] exceptions = new string [,] {
				{"es", "4", "0.005"}, {"fr", "4", "0.006"}, {"de","0","0.010"}, {"de","3","0.003"},
				{"ar","3","0.006"}, {"it", "0","0.010"},{"fa","3","0.006"},{"ja","4","0.006"},
				{"ja","1","0.007"}, {"vi","4","0.006"},{"ru","3","0.003"},{"sw","0","0.010"},
				{"id","0","0.010"},{"nl","0","0.012"},{"nl","3","0.0035"},{"be","3","0.0035"},
				{"hu","3","0.0035"},{"lv","0","0.010"},{"uk","4","0.005"},{"bg","3","0.0035"},
				{"fi","0","0.012"},{"et","0","0.009"}
			};
			
			// The loop runs over 22 rows; a later match would overwrite an earlier one.
			for (int j=0; j < 22; j++) {
				if (PlayerPrefs.GetString("language").Equals (exceptions[j,0]) && i == int.Parse(exceptions[j,1])) {
					size = float.Parse(exceptions[j,2], CultureInfo.InvariantCulture);
				}
			}
			// z scale is 0 because the labels are flat text.
			go.transform.localScale = new Vector3(size,size,0);
		}
		
		// The title and loading objects show only in English.
		if (PlayerPrefs.GetString("language").Equals ("en")) {
			title.SetActive (true);
			loading.SetActive (true);
		} else {
			title.SetActive (false);
			loading.SetActive (false);
		}
	}
	
	/// <summary>
	/// Matches the object name, such as "German", against the first column and then saves and
	/// applies that row's code.
	/// </summary>
	public void changeLanguage (string objectName) {
		for (int i=0;i<38;i++) {
			if (languages[i,0] == objectName) {
				lm.ChangeLanguage(languages[i,2]);
				PlayerPrefs.SetString("language",languages[i,2]);
				setTexts();
			}
		}
	}
	
	public void OnApplicationFocus () {
	}
	
	IEnumerator Off () {
		yield return new WaitForSeconds(0.01f);
		dialogShown = false;
	}
	
	public void showLanguages (bool b) {
		if (b) {
			dialogShown = true;
		} else {
			StartCoroutine(Off());
		}
		// Closing hides the dialog at once, while dialogShown is reset 0.01 s later by Off.
		languageDialog.SetActive(b);
	}
	
	// Use this for initialization
	void Start () {
		languageDialog = GameObject.Find("Languages");
			
		Time.timeScale = 1f;

		restore = GameObject.Find ("Restore");
		
		loadingScreen = GameObject.Find ("loadingScreen");
		
		// Sizes follow the screen height: at 1080 px the font is 108 and the vertical offset 81.
		loading.GetComponent<GUIText>().fontSize = (int) (Screen.height*0.1f);
		loading.GetComponent<GUIText>().pixelOffset = new Vector2(0,Screen.height*0.075f);
		// Covers the whole screen plus 2 px on every side, centred on the GUI origin.
		GameObject.Find ("screen").GetComponent<GUITexture>().pixelInset = new Rect(0-(Screen.width/2)-2,0-(Screen.height/2)-2,Screen.width+4,Screen.height+4);
 
		loadingScreen.SetActive (false);
		
		// Joystick mode restores the shrunk gyro object and the moved sens object, using the same
		// values MenuButton tweens to.
		if (PlayerPrefs.GetInt("gyroscopeOn") != 1) {
			
			GameObject.Find ("gyro").transform.localScale = new Vector3(0.65f,0.65f,0.65f);
			
			Transform t = GameObject.Find ("sens").transform;
			t.position = new Vector3(0.34f,t.position.y, t.position.z);
		}
		
		// Levels 1 to 18 count as completed when a PlayerPrefs key named by the level number
		// exists, such as "5"; those levels get the tick material.
		for (int i=1; i < 19; i++) {
			if (PlayerPrefs.HasKey (i.ToString ())) {
				GameObject.Find ("level"+i.ToString()).transform.FindChild("tick").gameObject.GetComponent<Renderer>().material = tick;
			}
		}
		// The dialog is hidden only after setTexts and the flag lookups, which need it active.
		languageDialog.SetActive(false);
	}
	
	public void showLoadingScreen () {
		loadingScreen.SetActive (true);
	}
	
	void move (GameObject obj, float f) {
		obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y + f, obj.transform.localPosition.z);
	}
	
	// Update is called once per frame
	void Update () {
		// A press of joystick button 14 starts level 1 directly, skipping the menu.
		if (Input.GetKey("joystick button 14")) {
			PlayerPrefs.SetInt("level",1);
			Application.LoadLevel (1);
		}
	}
}
