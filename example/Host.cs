// The host's part, as the Unity engine would play it: builds the menu and game scenes in code,
// calls Awake, Start and Update, and feeds the taps and keys typed on standard input. Art is blank:
// the colours are the Image colours the scripts set.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host {

	const string Usage = "commands: play N, arcade N, tap X Y, click NAME, back";
	static readonly ScoreServer Server = new ScoreServer ();
	static GameObject music;

	// The box colours of GamePlay, then the white of a linked box.
	static readonly Color[] colors = { new Color32 (255, 66, 66, 255), new Color32 (66, 255, 75, 255),
		new Color32 (66, 175, 255, 255), new Color32 (255, 66, 255, 255), new Color32 (255, 255, 66, 255),
		new Color32 (255, 255, 255, 255) };

	/// <summary>
	/// Arguments KEY=N are saved data, as a device would have it stored: Level=41, say.
	/// </summary>
	public static void Main (string[] args) {
		foreach (string a in args)
			PlayerPrefs.SetInt (a.Split ('=') [0], int.Parse (a.Split ('=') [1]));
		Console.WriteLine (Usage);
		Start ();
		Print ();
		string myLine;
		while ((myLine = Console.ReadLine ()) != null) {
			Command (myLine);
			Print ();
		}
	}

	/// <summary>
	/// The game as it starts: the music object, kept across scenes, and the main menu.
	/// </summary>
	public static void Start () {
		if (music == null) {
			music = Add (null, "Music", typeof(AudioSource), typeof(ManageMusic));
			music.GetComponent<ManageMusic> ().AudioButton = new AudioClip { name = "AudioButton" };
			Send (music.GetComponents<MonoBehaviour> (), "Awake");
		}
		LoadScene ("0");
	}

	public static void Command (string line) {
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		// The score popups fade out before the next command.
		foreach (Text t in Object.FindObjectsOfType<Text> ().Where (t => t.name == "ScoreHit"))
			Object.Destroy (t.gameObject);
		if (w.Length == 3 && w [0] == "tap") {
			GameBox myBox = Object.FindObjectsOfType<GameBox> ().FirstOrDefault (b => b.gridX == int.Parse (w [1]) && b.gridY == int.Parse (w [2]));
			if (myBox == null) {
				Console.WriteLine ("no box there");
				return;
			}
			Input.mousePosition = myBox.transform.position;
			Input.mouseButtonDown = true;
		} else if (w.Length == 2 && (w [0] == "play" || w [0] == "arcade")) {
			// What the level list and the arcade list would do; their scenes are not in this code.
			PlayerData.isArcade = w [0] == "arcade";
			PlayerData.playLevel = int.Parse (w [1]);
			LoadScene ("1");
		} else if (w.Length == 2 && w [0] == "click") {
			GameObject myObj = GameObject.Find (w [1]);
			if (myObj != null && myObj.GetComponent<Button> () != null)
				myObj.GetComponent<Button> ().onClick.Invoke ();
			else if (myObj != null && myObj.GetComponent<Toggle> () != null)
				myObj.GetComponent<Toggle> ().isOn = !myObj.GetComponent<Toggle> ().isOn;
			else
				Console.WriteLine ("no button " + w [1]);
		} else if (w.Length == 1 && w [0] == "back") {
			Input.keyDown = KeyCode.Escape;
		} else {
			Console.WriteLine (Usage);
			return;
		}
		// Frames until the boxes stop moving.
		string myBefore;
		do {
			string myScene = Application.requestedLevel;
			Application.requestedLevel = null;
			if (myScene == "0" || myScene == "1" || myScene == "Game")
				LoadScene (myScene);
			else if (myScene != null)
				Console.WriteLine ("scene " + myScene + " is not in this code");
			myBefore = Positions ();
			Send (Object.FindObjectsOfType<MonoBehaviour> (), "Update");
			Input.mouseButtonDown = false;
			Input.keyDown = KeyCode.None;
		} while (myBefore != Positions ());
	}

	static string Positions () {
		return string.Join (";", Object.FindObjectsOfType<GameBox> ().Select (b => b.transform.position.x + "," + b.transform.position.y));
	}

	static void Send (MonoBehaviour[] behaviours, string message) {
		foreach (MonoBehaviour m in behaviours) {
			MethodInfo myMethod = m.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (myMethod != null)
				myMethod.Invoke (m, null);
		}
	}

	/// <summary>
	/// Scene 0 is the main menu, scene 1 ("Game") the board. The music object stays.
	/// </summary>
	static void LoadScene (string scene) {
		foreach (Transform t in Transform.roots.ToArray ())
			if (t.gameObject != music)
				Object.Destroy (t.gameObject);
		Application.loadedLevelName = scene == "0" ? "Menu" : "Game";
		MonoBehaviour[] myNew = scene == "0" ? BuildMenu () : BuildGame ();
		Send (myNew, "Awake");
		Send (myNew, "Start");
	}

	static GameObject Add (Transform parent, string name, params Type[] types) {
		GameObject myObj = new GameObject (name);
		if (parent != null)
			myObj.transform.SetParent (parent, false);
		foreach (Type t in types)
			myObj.AddComponent (t);
		return myObj;
	}

	static Button AddButton (Transform parent, string name, Action click) {
		Button myButton = Add (parent, name, typeof(Button)).GetComponent<Button> ();
		myButton.onClick.AddListener (click);
		return myButton;
	}

	static void AddTexts (Transform parent, params string[] names) {
		foreach (string n in names)
			Add (parent, n, typeof(Text));
	}

	static MonoBehaviour[] BuildMenu () {
		MenuMain myMenu = Add (null, "MenuMain", typeof(UpdateData), typeof(PlayerData), typeof(MenuMain)).GetComponent<MenuMain> ();
		Transform myCanvas = Add (null, "Canvas").transform;
		AddTexts (myCanvas, "TxtStatsLevel", "TxtStatsCoins", "TxtGrav", "TxtLink");
		Add (myCanvas, "BtnStatsUpgrade", typeof(Button));
		AddButton (myCanvas, "BtnLevels", myMenu.OnClickLevels);
		AddButton (myCanvas, "BtnArcade", myMenu.OnClickArcade);
		AddButton (myCanvas, "BtnUpgrade", myMenu.OnClickUpgrade);
		AddButton (myCanvas, "BtnSound", myMenu.OnClickSound);
		myMenu.BtnRateApp = AddButton (myCanvas, "BtnRateApp", myMenu.OnClickRateApp);
		myMenu.BtnTutorial = AddButton (myCanvas, "BtnTutorial", myMenu.OnClickTutorial);
		myMenu.ImgDisableSound = Add (myCanvas, "ImgDisableSound", typeof(Image)).transform;
		return myMenu.gameObject.GetComponents<MonoBehaviour> ();
	}

	static MonoBehaviour[] BuildGame () {
		Transform myCanvas = Add (null, "Canvas").transform;
		RectTransform myScroll = (RectTransform) Add (myCanvas, "pnlScroll").transform;
		myScroll.sizeDelta = new Vector2 (500f, 500f);
		Add (myScroll, "pnlGame");
		AddTexts (myCanvas, "TxtLevel", "TxtProgress", "TxtGoal", "TxtBrixLeft", "TxtGrav", "TxtLink");
		Add (myCanvas, "ScoreFill", typeof(Image));
		Add (myCanvas, "SliderScore", typeof(Slider));
		Add (myCanvas, "SliderScorePlan", typeof(Slider));

		// GameScore's Start comes before GamePlay's, which loads the level into it.
		GameObject myGM = Add (null, "GameManager", typeof(AudioSource), typeof(UpdateData), typeof(PlayerData),
			typeof(GameSetting), typeof(GameScore), typeof(GamePlay));
		GamePlay myPlay = myGM.GetComponent<GamePlay> ();
		GameScore myScore = myGM.GetComponent<GameScore> ();
		myPlay.myGM = myGM;
		myPlay.AudioChecked = new AudioClip { name = "AudioChecked" };
		myPlay.AudioDestroy = new AudioClip { name = "AudioDestroy" };
		myPlay.AudioButton = new AudioClip { name = "AudioButton" };
		myPlay.AudioFinished = new AudioClip { name = "AudioFinished" };
		myScore.ScoreServerUrl = Server.Url;

		// The toggles' onValueChanged, as the scene's inspector wires them.
		Add (myCanvas, "BtnGrav", typeof(Toggle)).GetComponent<Toggle> ().onValueChanged.AddListener (on => myPlay.OnClickGrav ());
		Add (myCanvas, "BtnLink", typeof(Toggle)).GetComponent<Toggle> ().onValueChanged.AddListener (on => myPlay.OnClickLink ());

		// The prefabs, kept under an inactive holder so that GameObject.Find passes them by.
		Transform myHolder = Add (null, "Prefabs").transform;
		myHolder.gameObject.SetActive (false);
		GameObject myBox = Add (myHolder, "Box", typeof(Image), typeof(GameBox), typeof(Collider2D));
		myBox.tag = "Tag0";
		((RectTransform) myBox.transform).sizeDelta = new Vector2 (100f, 100f);
		Add (myBox.transform, "imgCheck", typeof(Image));
		Add (myBox.transform, "imgLink", typeof(Image));
		myPlay.PrefabBox = (RectTransform) myBox.transform;
		myPlay.PfbScoreHit = Add (myHolder, "ScoreHit", typeof(Text)).transform;
		myScore.PrefabDialogSuccess = Dialog (myHolder, "DlgSuccess", "TxtSuccessTitle", "PnlScoreContent", "BtnSuccessExit", "BtnSuccessNext");
		AddTexts (myScore.PrefabDialogSuccess.Find ("BtnSuccessNext"), "BtnSuccessNextTxt");
		myScore.PrefabDialogFailed = Dialog (myHolder, "DlgFailed", "BtnFailedExit", "BtnFailedRestart");
		myScore.PrefabDialogGoal = Dialog (myHolder, "DlgGoal", "DlgText", "BtnSubmit");
		myScore.PrefabScoreDetail = Dialog (myHolder, "ScoreDetail", "TxtScoreLabel", "TxtScoreVal");
		myGM.GetComponent<GameSetting> ().PrefabDialogExit = Dialog (myHolder, "DlgExit", "BtnExitYes", "BtnExitNo");
		return myGM.GetComponents<MonoBehaviour> ();
	}

	/// <summary>
	/// A dialog prefab: its Btn children are buttons, its Pnl children images, the rest texts.
	/// </summary>
	static Transform Dialog (Transform holder, string name, params string[] children) {
		Transform myDialog = Add (holder, name).transform;
		foreach (string n in children)
			Add (myDialog, n, n.StartsWith ("Btn") ? typeof(Button) : n.StartsWith ("Pnl") ? typeof(Image) : typeof(Text));
		return myDialog;
	}

	/// <summary>
	/// The screen: the board, then every text, slider, toggle and button shown.
	/// </summary>
	public static void Print () {
		Console.WriteLine ("[{0}] music {1}", Application.loadedLevelName, music.GetComponent<AudioSource> ().isPlaying ? "on" : "off");
		Console.Write (Board ());
		foreach (Text t in Object.FindObjectsOfType<Text> ())
			Console.WriteLine ("{0}: {1}", t.name, t.text.Replace ("\n", " "));
		foreach (Slider s in Object.FindObjectsOfType<Slider> ())
			Console.WriteLine ("{0}: {1} of {2}", s.name, s.value, s.maxValue);
		Console.WriteLine ("toggles: " + string.Join (", ", Object.FindObjectsOfType<Toggle> ().Select (t => t.name + (t.isOn ? " on" : " off"))));
		Console.WriteLine ("buttons: " + string.Join (", ", Object.FindObjectsOfType<Button> ().Select (b => b.name)));
	}

	/// <summary>
	/// The board as colour letters, one row a line from the top: x counts from the right as on the
	/// screen, * is marked and + linked.
	/// </summary>
	public static string Board () {
		GameBox[] myBoxes = Object.FindObjectsOfType<GameBox> ();
		if (myBoxes.Length == 0)
			return "";
		int myWidth = myBoxes.Max (b => b.gridX) + 1;
		string myBoard = "  x " + string.Concat (Enumerable.Range (0, myWidth).Reverse ().Select (x => string.Format ("{0,-3}", x))).TrimEnd () + "\n";
		for (int y = myBoxes.Max (b => b.gridY); y >= 0; y--) {
			string myRow = string.Format ("{0,3} ", y);
			for (int x = myWidth - 1; x >= 0; x--) {
				GameBox b = myBoxes.FirstOrDefault (m => m.gridX == x && m.gridY == y);
				myRow += b == null ? ".  " : "RGBPYW" [Array.IndexOf (colors, b.GetComponent<Image> ().color)]
					+ (b.transform.Find ("imgCheck").gameObject.activeSelf ? "* " : b.transform.Find ("imgLink").gameObject.activeSelf ? "+ " : "  ");
			}
			myBoard += myRow.TrimEnd () + "\n";
		}
		return myBoard;
	}
}
