using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's saved progress in PlayerPrefs: the level reached, coins, power-up charges and the
/// best score of each level. The statics carry the chosen board from one scene to the next.
/// </summary>
public class PlayerData : MonoBehaviour {

	public static int playLevel = 1;
	public static bool isArcade;
	public static string LastScreenName;

	// A new player starts with this many of each power-up.
	const int StartCharges = 3;

	public int[] LevelScore;

	/// <summary>
	/// The highest level unlocked; a new player is on level 1.
	/// </summary>
	public int Level {
		get { return PlayerPrefs.GetInt ("Level", 1); }
	}

	public int GetConfigSound () {
		return PlayerPrefs.GetInt ("ConfigSound", 1);
	}

	public bool UseGrav (int n) {
		return UseCharge ("Grav", n);
	}

	public bool UseLink (int n) {
		return UseCharge ("Link", n);
	}

	public int GetLink () {
		return PlayerPrefs.GetInt ("Link", StartCharges);
	}

	/// <summary>
	/// Spends n charges and saves what is left; refuses, spending nothing, when fewer are left.
	/// </summary>
	bool UseCharge (string key, int n) {
		int myLeft = PlayerPrefs.GetInt (key, StartCharges);
		if (myLeft < n)
			return false;
		PlayerPrefs.SetInt (key, myLeft - n);
		return true;
	}

	public void AddCoins (int n) {
		PlayerPrefs.SetInt ("Coins", PlayerPrefs.GetInt ("Coins", 0) + n);
	}

	public void LevelClear (int level) {
		if (level > Level)
			PlayerPrefs.SetInt ("Level", level);
	}

	public void SetLastLevel (int level) {
		PlayerPrefs.SetInt ("LastLevel", level);
	}

	/// <summary>
	/// One score for every level index that can be played: the shipped levels and the arcade
	/// sizes up to 30.
	/// </summary>
	public void ReloadLevelScore () {
		LevelScore = new int[System.Math.Max (31, GetComponent<UpdateData> ().GetLevelMapJson ().Count)];
		for (int i = 0; i < LevelScore.Length; i++) {
			LevelScore [i] = PlayerPrefs.GetInt (string.Format ("LevelScore{0}", i), 0);
		}
	}

	public void SaveLevelScore () {
		for (int i = 0; i < LevelScore.Length; i++) {
			PlayerPrefs.SetInt (string.Format ("LevelScore{0}", i), LevelScore [i]);
		}
	}

	public void RefreshPanelStats () {
		GameObject.Find ("TxtStatsLevel").GetComponent<Text> ().text = string.Format ("Level {0}", Level);
		GameObject.Find ("TxtStatsCoins").GetComponent<Text> ().text = string.Format ("{0}", PlayerPrefs.GetInt ("Coins", 0));
		RefreshPanelGame ();
	}

	/// <summary>
	/// The menu's stats panel and the game scene show the charges in texts of the same names.
	/// </summary>
	public void RefreshPanelGame () {
		GameObject.Find ("TxtGrav").GetComponent<Text> ().text = string.Format ("{0}", PlayerPrefs.GetInt ("Grav", StartCharges));
		GameObject.Find ("TxtLink").GetComponent<Text> ().text = string.Format ("{0}", GetLink ());
	}
}
