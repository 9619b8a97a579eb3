using UnityEngine;
using SimpleJSON;

/// <summary>
/// The level maps: UpdateMap loads the ones that ship with the game into PlayerPrefs, where the
/// UpdateData of any scene reads them back.
/// </summary>
public class UpdateData : MonoBehaviour {

	public void UpdateMap () {
		string myPath = System.IO.Path.Combine (System.AppContext.BaseDirectory, "LevelMap.json");
		PlayerPrefs.SetString ("LevelMap", System.IO.File.ReadAllText (myPath));
	}

	/// <summary>
	/// An array indexed by level number, each entry with "targetscore" and "map", map[x][y] a
	/// colour 0 to 4 with x the column.
	/// </summary>
	public JSONNode GetLevelMapJson () {
		return JSON.Parse (PlayerPrefs.GetString ("LevelMap"));
	}
}
