/*
 * Drives the game through Game.Load and Game.Do as a player would, then checks objects by name,
 * the saved PlayerPrefs and engine statics such as AudioListener.volume and Application.quit.
 * Before each test the constructor points PlayerPrefs at a new empty temp file and resets the UI
 * culture, the language, held input and the quit flag. Play loads a scene, including its first
 * frame, and then feeds it commands, so each assert sees the state after the last command's frame.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using Xunit;

// One class, so that the tests, which share the engine's static state, run one at a time.
public class GameTests {

	public GameTests () {
		PlayerPrefs.file = Path.GetTempFileName();
		CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
		LanguageManager.Instance.ChangeLanguage("en");
		Input.held.Clear();
		Application.quit = false;
	}

	/// <summary>
	/// First throws when the name is missing and also finds inactive objects, so hidden pages and
	/// dialogs can still be checked.
	/// </summary>
	static GameObject Get (string name) => GameObject.all.First(g => g.name == name);
	static TextMesh Text (string name) => Get(name).GetComponent<TextMesh>();
	static string Material (GameObject g) => g.GetComponent<Renderer>().material.name;
	static string Tick (int level) => Material(Get("level" + level).transform.FindChild("tick").gameObject);
	static Vector3 Position (string name) => Get(name).transform.position;

	static void Play (int level, params string[] commands) {
		Game.Load(level);
		foreach (var c in commands) {
			Game.Do(c);
		}
	}

	[Fact]
	public void MenuStartShowsSavedSettings () {
		// Saved before Play, so the values are already in the file when the menu's scripts start.
		PlayerPrefs.SetInt("gyroscopeOn", 0);
		PlayerPrefs.SetInt("Sensitivity", 70);
		PlayerPrefs.SetString("language", "ar");
		PlayerPrefs.SetInt("3", 1);
		Play(0);
		Assert.Equal("70 %", Text("Percent").text);
		// The expected strings are in the shaped, reversed form that ArabicFixer.Fix produces.
		Assert.Equal("ﺔﻴﺑﺮﻌﻟﺍ", Get("Arabic").transform.FindChild("name").GetComponent<TextMesh>().text);
		Assert.Equal(("ﺐﻌﻟﺍ", "ﻢﻜﺤﺘﻟﺍ ﺎﺼﻋ"), (Text("Play").text, Text("Gyroscope").text));
		Assert.Equal("Arabic flag", Material(Get("LanguagePlane")));
		Assert.False(Get("Title").activeInHierarchy || Get("Languages").activeInHierarchy || Get("loadingScreen").activeInHierarchy);
		Assert.Equal(108, Get("loading").GetComponent<GUIText>().fontSize);
		Assert.Equal(new Rect(-962, -542, 1924, 1084), Get("screen").GetComponent<GUITexture>().pixelInset);
		Assert.Equal((0.65f, 0.34f), (Get("gyro").transform.localScale.x, Position("sens").x));
		Assert.Equal(("tick", "untick"), (Tick(3), Tick(4)));
	}

	[Fact]
	public void FirstRunTakesTheMachineLanguageOnlyWhenSupported () {
		Play(0);
		// The invariant culture's two-letter name is "iv"; the test expects it to be passed over,
		// with no language saved and English texts.
		Assert.False(PlayerPrefs.HasKey("language"));
		Assert.Equal(("Play", 50, 1), (Text("Play").text, PlayerPrefs.GetInt("Sensitivity"), PlayerPrefs.GetInt("audioOn")));
		CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
		Play(0);
		Assert.Equal(("de", "Spielen"), (PlayerPrefs.GetString("language"), Text("Play").text));
	}

	[Theory]
	[InlineData("German", "Play", 0.010f, "other")]
	[InlineData("Japanese", "Audio", 0.007f, "normal")]
	[InlineData("Thai", "Play", 0.014f, "thai")]
	[InlineData("Hindi", "Sensitivity", 0.004f, "hindi")]
	public void LabelsTakeTheSizeAndFontOfTheLanguage (string language, string label, float size, string font) {
		Play(0);
		Get("Main Camera").GetComponent<MenuStart>().changeLanguage(language);
		Assert.Equal((size, font), (Get(label).transform.localScale.x, Text(label).font.name));
	}

	[Fact]
	public void PressHighlightsTheLabelUntilRelease () {
		Play(0);
		// Sent directly rather than through 'tap', so the colour can be read between press and
		// release with no frame in between.
		Get("AudioCube").SendMessage("OnMouseDown");
		Assert.Equal(Color.cyan, Text("Audio").color);
		Get("AudioCube").SendMessage("OnMouseUp");
		Assert.Equal(Color.white, Text("Audio").color);
	}

	[Fact]
	public void PressesAreIgnoredWhileConsentOrTheDialogShows () {
		Play(0);
		// The constructor adds Consent to the scene list; while it is there, taps change nothing,
		// and once it is removed the next tap opens the dialog.
		var consent = new GameObject("Consent");
		Game.Do("tap AudioCube");
		Game.Do("tap LanguageButton");
		Assert.Equal((1, false), (PlayerPrefs.GetInt("audioOn"), Get("Languages").activeInHierarchy));
		GameObject.all.Remove(consent);
		Game.Do("tap LanguageButton");
		// With the dialog open, neither this press nor the tap below may highlight Music or change
		// musicOn.
		Get("MusicCube").SendMessage("OnMouseDown");
		Game.Do("tap MusicCube");
		Assert.Equal((Color.white, 1), (Text("Music").color, PlayerPrefs.GetInt("musicOn")));
	}

	[Fact]
	public void PlayAndBackSlideThePages () {
		// 'wait 1.2' is 60 frames; the first assert checks the slid positions, the second the
		// start positions after Back.
		Play(0, "tap PlayCube", "wait 1.2");
		Assert.Equal((4.6f, 0.2754031f, -3.230825f), (Position("menu").y, Position("levels").x, Position("levels").z));
		Play(0, "tap PlayCube", "wait 1.2", "tap BackCube", "wait 1.2");
		Assert.Equal((3.332852f, 1.006108f, -2.823857f), (Position("menu").y, Position("levels").x, Position("levels").z));
	}

	[Fact]
	public void SteeringToggleSwitchesLabelSettingAndLayout () {
		Play(0, "tap GyroCube", "wait 0.8");
		Assert.Equal(("Joystick", 0, 0.65f, 0.34f), (Text("Gyroscope").text, PlayerPrefs.GetInt("gyroscopeOn"), Get("gyro").transform.localScale.y, Position("sens").x));
		Game.Do("tap GyroCube");
		Game.Do("wait 0.8");
		Assert.Equal(("Gyroscope", 1, 1f, 1f), (Text("Gyroscope").text, PlayerPrefs.GetInt("gyroscopeOn"), Get("gyro").transform.localScale.y, Position("sens").x));
	}

	[Fact]
	public void PressesAreDroppedUntilTheTweenEnds () {
		// The second tap comes 0.5 s into the switch, sooner than the 0.8 s the other test waits,
		// and must leave the setting at 0.
		Play(0, "tap GyroCube", "wait 0.5", "tap GyroCube");
		Assert.Equal(0, PlayerPrefs.GetInt("gyroscopeOn"));
	}

	[Fact]
	public void AudioToggleSetsTickSettingAndVolume () {
		Play(0, "tap AudioCube");
		Assert.Equal(("unticked", 0, 0f), (Get("AudioCube").GetComponent<MenuButton>().audioMat.mainTexture.name, PlayerPrefs.GetInt("audioOn"), AudioListener.volume));
		Game.Do("tap AudioCube");
		Assert.Equal(("ticked", 1, 1f), (Get("AudioCube").GetComponent<MenuButton>().audioMat.mainTexture.name, PlayerPrefs.GetInt("audioOn"), AudioListener.volume));
	}

	[Fact]
	public void MusicToggleSetsTickAndSetting () {
		Play(0, "tap MusicCube");
		Assert.Equal(("unticked", 0), (Get("MusicCube").GetComponent<MenuButton>().musicMat.mainTexture.name, PlayerPrefs.GetInt("musicOn")));
	}

	[Fact]
	public void QuitEndsTheGame () {
		Play(0, "tap QuitCube");
		Assert.True(Application.quit);
	}

	[Fact]
	public void LevelButtonShowsLoadingSavesTheLevelAndLoadsTheRun () {
		Play(0);
		// Only the release is sent; the run scene is built at the end of the next frame, so 'wait
		// 0.02' is enough for Player to exist.
		Get("level7Cube").SendMessage("OnMouseUp");
		Assert.Equal((true, 7), (Get("loadingScreen").activeInHierarchy, PlayerPrefs.GetInt("level")));
		Game.Do("wait 0.02");
		Assert.NotNull(Get("Player"));
	}

	[Fact]
	public void JoystickButton14StartsLevel1 () {
		Play(0, "key joystick button 14");
		Assert.Equal((1, "Player"), (PlayerPrefs.GetInt("level"), Get("Player").name));
	}

	[Fact]
	public void LanguageChoiceClosesTheDialogAndRelabelsTheMenu () {
		Play(0, "tap LanguageButton");
		Assert.True(Get("Languages").activeInHierarchy);
		Get("German").SendMessage("OnMouseUp");
		Get("PlayCube").SendMessage("OnMouseUp");
		Game.Do("wait 0.1");
		Assert.Equal((false, "de", "Spielen", "German flag"), (Get("Languages").activeInHierarchy, PlayerPrefs.GetString("language"), Text("Play").text, Material(Get("LanguagePlane"))));
		Assert.Equal(3.332852f, Position("menu").y);
		// An unknown language name leaves both the saved code and the texts as they were.
		Get("Main Camera").GetComponent<MenuStart>().changeLanguage("Klingon");
		Assert.Equal(("de", "Spielen"), (PlayerPrefs.GetString("language"), Text("Play").text));
	}

	[Fact]
	public void FinishedRunTicksItsLevelOnTheNextStart () {
		// Leaves the run through the end zone, so the next menu must show level 7 ticked and level
		// 6 not.
		Play(0, "tap level7Cube", "enter start");
		Assert.True(Get("Player").GetComponent<StartGame>().getStarted());
		Game.Do("enter end");
		Play(0);
		Assert.Equal(("tick", "untick"), (Tick(7), Tick(6)));
	}

	[Fact]
	public void WireTouchMarksFailsOnceAndShowsThePart () {
		// A touch on wire2 with part 2, then one on wire1 with part 1: a single marker at the
		// first contact point and the camera at final2 show that only the first touch counts.
		Play(1, "touch wire2 2 0.5 0.2 3", "touch wire1 1 0 0 0");
		Assert.Single(GameObject.all, g => g.name == "Marker(Clone)");
		Assert.Equal((0.5f, 3f), (Position("Marker(Clone)").x, Position("Marker(Clone)").z));
		Assert.True(Get("Player").GetComponent<StartGame>().getFinished());
		Assert.Equal(Position("final2"), Position("Main Camera"));
	}

	[Fact]
	public void JoystickTurnsTheCameraBySensitivityUntilLifted () {
		PlayerPrefs.SetInt("Sensitivity", 50);
		// The first finger frame sets the joystick origin at (100, 100); moving to 150 is half the
		// stub's 100-pixel radius, so each later frame reports (0.5, 0, 0).
		Play(1, "finger 100 100", "finger 150 100", "finger 150 100");
		Assert.Equal(2.5f, Get("Main Camera").transform.eulerAngles.y, 3);
		Game.Do("lift");
		Game.Do("wait 0.1");
		// After the lift and six more frames, the expected turn doubles to 5 degrees.
		Assert.Equal(5f, Get("Main Camera").transform.eulerAngles.y, 3);
	}

	[Fact]
	public void MarkerPulsesAndSpins () {
		Play(1, "touch wire1 0 0 0 0");
		var marker = Get("Marker(Clone)").transform;
		var before = marker.rotation;
		Game.Do("wait 0.02");
		// The scale follows a 0.5-to-1 ping-pong of Time.time, and each frame adds a 1.5-degree
		// turn about every axis.
		Assert.Equal(0.5f + Mathf.PingPong(Time.time, 0.5f), marker.localScale.x);
		Assert.Equal((before * Quaternion.Euler(1.5f, 1.5f, 1.5f)).eulerAngles.y, marker.rotation.eulerAngles.y, 3);
	}

	[Fact]
	public void LanguageHelperGivesTheSavedLanguageShaped () {
		PlayerPrefs.SetString("language", "fa");
		Play(0);
		Assert.Equal("ﯼﺯﺎﺑ", LanguageHelper.GetTextValue("Play"));
	}
}
