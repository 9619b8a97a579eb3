/*
 * Plays the game through the Host's text commands and checks what the scripts print, which scenes
 * they ask for, which PlayerPrefs they write and what the UI and board show. The constructor
 * resets PlayerPrefs and the PlayerData statics, then starts the Host, so each test begins from a
 * new player on the main menu. Run sends commands and captures the console output; the other
 * helpers read UI text, object presence, the board and the music. Tests that change prefs after
 * construction call Host.Start again so the menu reads them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts share static state (PlayerData's statics, PlayerPrefs, the scene).
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each job of shared/JOBS.md played through the example's scenes and commands, from a new player
/// on the main menu.
/// </summary>
public class GameTests {

	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every one; without it,
	/// levels, coins and power-up counts would leak from one test into the next.
	/// </summary>
	public GameTests () {
		PlayerPrefs.DeleteAll ();
		PlayerData.isArcade = false;
		PlayerData.LastScreenName = null;
		Host.Start ();
	}

	/// <summary>
	/// Types the commands and returns what was printed.
	/// </summary>
	static string Run (params string[] commands) {
		// A new writer for each call means the returned text holds only what these commands
		// printed, not earlier output from the constructor or other Run calls.
		StringWriter myOut = new StringWriter ();
		Console.SetOut (TextWriter.Synchronized (myOut));
		foreach (string c in commands)
			Host.Command (c);
		return myOut.ToString ();
	}

	static string Text (string name) {
		return GameObject.Find (name).GetComponent<Text> ().text;
	}

	static string Texts (string name) {
		// Joins every Text component with that name, in the order FindObjectsOfType returns them,
		// so score dialog rows can be compared as one string such as "50|100|7|157".
		return string.Join ("|", UnityEngine.Object.FindObjectsOfType<Text> ().Where (t => t.name == name).Select (t => t.text));
	}

	/// <summary>
	/// An object counts as shown when GameObject.Find can find it by name; dialogs and buttons are
	/// tested this way.
	/// </summary>
	static bool Shown (string name) {
		return GameObject.Find (name) != null;
	}

	static string Board () {
		// Removing spaces and turning rows into "|" gives one-line boards, where "." is an empty
		// cell and "*" follows a marked box.
		return Host.Board ().Replace (" ", "").Replace ("\n", "|");
	}

	static bool Music () {
		return ManageMusic.Instance.GetComponent<AudioSource> ().isPlaying;
	}

	[Fact]
	public void MenuOpensWithStatsAndSound () {
		// A non-empty LevelMap shows the menu's start stored level data that later "play" commands
		// read.
		Assert.NotEqual ("", PlayerPrefs.GetString ("LevelMap"));
		Assert.Equal ("Level 1|0|3|3", string.Join ("|", Text ("TxtStatsLevel"), Text ("TxtStatsCoins"), Text ("TxtGrav"), Text ("TxtLink")));
		Assert.False (Shown ("BtnRateApp"));
		Assert.True (Shown ("BtnTutorial"));
		Assert.False (Shown ("ImgDisableSound"));
		Assert.True (Music ());
		Assert.Contains ("PlayOneShot AudioButton\nLoadLevel Upgrade", Run ("click BtnStatsUpgrade"));
		Assert.Equal ("Menu", PlayerData.LastScreenName);
	}

	[Theory]
	[InlineData (40, 0, false, false)]
	[InlineData (41, 0, true, false)]
	[InlineData (41, 1, false, false)]
	public void MenuRateAndTutorialButtonsFollowTheLevel (int level, int rated, bool rate, bool tutorial) {
		PlayerPrefs.SetInt ("Level", level);
		PlayerPrefs.SetInt ("AppRated", rated);
		// The constructor already started the menu with default prefs, so it is started again to
		// read the level and rated flag set above.
		Host.Start ();
		Assert.Equal (rate, Shown ("BtnRateApp"));
		Assert.Equal (tutorial, Shown ("BtnTutorial"));
	}

	[Fact]
	public void MenuButtonsAskForTheirScenes () {
		string myOut = Run ("click BtnLevels", "click BtnArcade", "click BtnUpgrade", "click BtnTutorial");
		Assert.Contains ("PlayOneShot AudioButton\nLoadLevel 2\nscene 2 is not in this code\nPlayOneShot AudioButton\nLoadLevel 4\n", myOut);
		Assert.Contains ("PlayOneShot AudioButton\nLoadLevel 3\n", myOut);
		Assert.Contains ("PlayOneShot AudioButton\nLoadLevel Tutorial\n", myOut);
		Assert.Equal ("Menu", PlayerData.LastScreenName);
		Assert.Equal ("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void SoundFlipsAndSilencesClicks () {
		Run ("click BtnSound");
		Assert.Equal (0, PlayerPrefs.GetInt ("ConfigSound"));
		Assert.False (Music ());
		Assert.True (Shown ("ImgDisableSound"));
		// Once sound is off, neither the level button nor the sound button's own click plays a
		// one-shot sound.
		Assert.DoesNotContain ("PlayOneShot", Run ("click BtnLevels", "click BtnSound"));
		Assert.Equal (1, PlayerPrefs.GetInt ("ConfigSound"));
		Assert.True (Music ());
		Assert.False (Shown ("ImgDisableSound"));
	}

	[Fact]
	public void RateAppOpensTheStore () {
		PlayerPrefs.SetInt ("Level", 41);
		Host.Start ();
		Assert.Contains ("OpenURL market://details?id=", Run ("click BtnRateApp"));
		Assert.Equal (1, PlayerPrefs.GetInt ("AppRated"));
	}

	[Fact]
	public void BackKeyQuitsFromTheMenu () {
		Assert.Contains ("Quit", Run ("back"));
		Assert.False (Music ());
	}

	[Fact]
	public void LevelBoardShowsTheLevelMap () {
		// The board starts with a header row and then one row per height, highest first; each row
		// begins with its index.
		Run ("play 1");
		Assert.Equal ("x210|2PYR|1BGR|0BGG|", Board ());
		Assert.Equal ("Level : 1|0|/10|BRIX LEFT: 9|3|3", string.Join ("|", Text ("TxtLevel"), Text ("TxtProgress"), Text ("TxtGoal"), Text ("TxtBrixLeft"), Text ("TxtGrav"), Text ("TxtLink")));
		Assert.Equal (500f, GameObject.Find ("pnlGame").GetComponent<RectTransform> ().sizeDelta.x);
		// A column shorter than the others leaves empty cells (-1) at its top.
		PlayerPrefs.SetString ("LevelMap", "[null, { \"targetscore\": 4, \"map\": [[0, 0, -1], [1, 1, 4]] }]");
		Run ("play 1");
		Assert.Equal ("x10|2Y.|1GR|0GR|", Board ());
		Assert.Equal ("BRIX LEFT: 5", Text ("TxtBrixLeft"));
	}

	[Fact]
	public void ArcadeBoardIsRandomAndGrowsThePanel () {
		Run ("arcade 6");
		GameBox[] myBoxes = UnityEngine.Object.FindObjectsOfType<GameBox> ();
		// Six rows are assumed, so the width is the box count over six; for example 42 boxes gives
		// width 7 and a panel of 750 by 650.
		int myWidth = myBoxes.Length / 6;
		Assert.InRange (myWidth, 6, 8);
		Assert.Equal (myWidth * 6, myBoxes.Length);
		// Each of the six rows must hold only colour letters, so an arcade board starts with no
		// empty cells.
		Assert.Matches ("^x[0-9]+(\\|[0-5][RGBPY]+){6}\\|$", Board ());
		Assert.Equal ("Arcade Mode", Text ("TxtLevel"));
		Assert.False (Shown ("TxtGoal") || Shown ("SliderScore"));
		Assert.Equal (new Vector2 (myWidth * 100f + 50f, 650f), GameObject.Find ("pnlGame").GetComponent<RectTransform> ().sizeDelta);
	}

	[Fact]
	public void TapMarksAGroupOfTwoOrMore () {
		Run ("play 1", "tap 1 2");
		Assert.DoesNotContain ("*", Board ());
		// Tapping one box of a group marks it; here three boxes get a star and the plan slider
		// shows 6.
		Assert.Contains ("PlayOneShot AudioChecked", Run ("tap 0 0"));
		Assert.Equal ("x210|2PYR|1BG*R|0BG*G*|", Board ());
		Assert.Equal (6f, GameObject.Find ("SliderScorePlan").GetComponent<Slider> ().value);
		// Tapping a box outside the marked group clears the marks instead of clearing boxes.
		Run ("tap 2 2");
		Assert.DoesNotContain ("*", Board ());
	}

	[Fact]
	public void ClearingAGroupScoresAndLetsBoxesFallAndColumnsClose () {
		Run ("play 1", "tap 0 0");
		// A second tap on a marked group clears it; the three boxes go, boxes above fall and
		// progress rises by 6.
		Assert.Contains ("PlayOneShot AudioDestroy", Run ("tap 0 0"));
		Assert.Equal ("x210|2P..|1B.R|0BYR|", Board ());
		Assert.Equal ("6|BRIX LEFT: 6|+6", string.Join ("|", Text ("TxtProgress"), Text ("TxtBrixLeft"), Text ("ScoreHit")));
		Assert.False (Shown ("DlgSuccess") || Shown ("DlgFailed"));
		Run ("tap 0 0", "tap 0 0");
		Assert.Equal ("x10|2P.|1B.|0BY|", Board ());
		Assert.Equal ("8", Text ("TxtProgress"));
	}

	[Fact]
	public void WinningARoundUnlocksTheNextLevelAndPaysCoins () {
		// These taps clear level 1 down to two boxes, reaching the goal of 10 and opening the
		// success dialog.
		Run ("play 1", "tap 0 0", "tap 0 0", "tap 0 0", "tap 0 0", "tap 1 0", "tap 1 0");
		Assert.Equal ("x10|0PY|", Board ());
		Assert.Equal ("Next Level", Text ("BtnSuccessNextTxt"));
		Assert.Equal ("Completed|New Level|Brix Destroyed|Total", Texts ("TxtScoreLabel"));
		// Nine boxes minus the two left gives 7 destroyed; 50 for completion plus 100 for a new
		// level plus 7 gives 157 coins.
		Assert.Equal ("50|100|7|157", Texts ("TxtScoreVal"));
		Assert.Equal (157, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (2, PlayerPrefs.GetInt ("Level"));
		Assert.Equal (10, PlayerPrefs.GetInt ("LevelScore1"));
		Assert.Contains ("LoadLevel 2", Run ("click BtnSuccessExit"));
		Run ("click BtnSuccessNext");
		Assert.Equal ("Level : 2", Text ("TxtLevel"));
		// LastLevel is read after Next Level loads level 2, when it already reads 3.
		Assert.Equal (3, PlayerPrefs.GetInt ("LastLevel"));
	}

	[Fact]
	public void ReplayingAClearedLevelGivesNoBonusAndKeepsAHigherBest () {
		PlayerPrefs.SetInt ("Level", 3);
		PlayerPrefs.SetInt ("LevelScore1", 50);
		PlayerPrefs.SetInt ("Coins", 5);
		// Level 3 is already unlocked, so clearing level 1 again earns no New Level row.
		Run ("play 1", "tap 0 0", "tap 0 0", "tap 0 0", "tap 0 0", "tap 1 0", "tap 1 0");
		Assert.Equal ("50|7|57", Texts ("TxtScoreVal"));
		// Coins start at 5, and 5 plus the 57 total gives 62.
		Assert.Equal (62, PlayerPrefs.GetInt ("Coins"));
		Assert.Equal (3, PlayerPrefs.GetInt ("Level"));
		// The stored best of 50 is above this round's 10, so it is kept.
		Assert.Equal (50, PlayerPrefs.GetInt ("LevelScore1"));
	}

	[Fact]
	public void LosingARoundOffersExitAndRestart () {
		Run ("play 2", "tap 0 0", "tap 0 0");
		Assert.Equal ("x10|1G.|0PG|", Board ());
		Assert.True (Shown ("DlgFailed"));
		Assert.False (Shown ("DlgSuccess"));
		// The default of 1 covers a new player who has no Level key; a loss must not unlock
		// anything.
		Assert.Equal (1, PlayerPrefs.GetInt ("Level", 1));
		Assert.Contains ("LoadLevel 2", Run ("click BtnFailedExit"));
		Assert.Contains ("LoadLevel Game", Run ("click BtnFailedRestart"));
		Assert.Equal ("0", Text ("TxtProgress"));
	}

	[Fact]
	public void GravityMakesBoxesRiseAndColumnsClose () {
		// Turning gravity on uses one of the three starting charges, leaving 2.
		Run ("play 3", "click BtnGrav");
		Assert.Equal (2, PlayerPrefs.GetInt ("Grav"));
		Run ("tap 0 0", "tap 0 0");
		Assert.Equal ("x10|2PB|1YG|0P.|", Board ());
	}

	[Fact]
	public void LinkJoinsAGroupOfAnyColourAndFallsWithItsBox () {
		// Placing a link at column 0, row 4 adds a "W+" box to the top row and uses one of three
		// link charges.
		Run ("play 5", "click BtnLink", "tap 0 4");
		Assert.EndsWith ("W+", Board ().Split ('|') [1]);
		Assert.Equal ("2", Text ("TxtLink"));
		Assert.False (GameObject.Find ("BtnLink").GetComponent<Toggle> ().isOn);
		Run ("tap 0 0", "tap 0 0", "tap 0 2");
		Assert.Equal ("x43210|4YB...|3RGRY*W+|2YYPGY*|1GRYRR|0PGYYG|", Board ());
		// The marked group includes the link box "W+", and the slider reads 12.
		Assert.Equal (12f, GameObject.Find ("SliderScorePlan").GetComponent<Slider> ().value);
	}

	[Fact]
	public void PowerUpsWithNoneLeftAreRefused () {
		PlayerPrefs.SetInt ("Grav", 0);
		PlayerPrefs.SetInt ("Link", 0);
		// With no charges left, neither toggle turns on and the tap on a lone box changes nothing.
		Run ("play 1", "click BtnGrav", "click BtnLink", "tap 1 2");
		Assert.False (GameObject.Find ("BtnGrav").GetComponent<Toggle> ().isOn || GameObject.Find ("BtnLink").GetComponent<Toggle> ().isOn);
		Assert.Equal ("x210|2PYR|1BGR|0BGG|", Board ());
		// Normal play still works, giving the same board as a plain first clear.
		Run ("tap 0 0", "tap 0 0");
		Assert.Equal ("x210|2P..|1B.R|0BYR|", Board ());
	}

	[Fact]
	public void BackKeyInAGameAsksToExit () {
		// The back key opens the exit dialog and pauses the game, so the next tap marks nothing.
		Run ("play 1", "back", "tap 0 0");
		Assert.True (GameObject.Find ("GameManager").GetComponent<GameScore> ().isPaused);
		Assert.DoesNotContain ("*", Board ());
		// Answering No closes the dialog and unpauses, so the same tap now marks a group.
		Run ("click BtnExitNo", "tap 0 0");
		Assert.False (Shown ("DlgExit"));
		Assert.Contains ("*", Board ());
		Assert.Contains ("LoadLevel 2", Run ("back", "click BtnExitYes"));
	}

	[Fact]
	public void GoalDialogPausesUntilSubmitted () {
		Run ("play 1");
		GameScore myScore = GameObject.Find ("GameManager").GetComponent<GameScore> ();
		// Calling the dialog directly sets its text from the given count and pauses play until
		// BtnSubmit is clicked.
		myScore.ShowDialogGoal (5);
		Assert.Equal ("Destroy\n 5 Brix", Text ("DlgText"));
		Assert.True (myScore.isPaused);
		Run ("click BtnSubmit");
		Assert.False (myScore.isPaused);
		Assert.False (Shown ("DlgGoal"));
	}

	[Fact]
	public void FinishedRoundPostsItsScore () {
		// The posted line gives the level, the final score, the board map and the gravity and link
		// counts as they stand when the round ends.
		string myOut = Run ("play 3", "click BtnGrav", "click BtnGrav", "click BtnLink", "tap 2 2", "tap 0 0", "tap 0 0");
		Assert.Contains ("score saved: level 3, score 20, map 000,120,343, gravity 2, link 1", myOut);
	}
}
