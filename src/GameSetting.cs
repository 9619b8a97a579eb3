using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The exit dialog of the back key during a game. Play is paused until it is answered.
/// </summary>
public class GameSetting : MonoBehaviour {

	public Transform PrefabDialogExit;

	public void OnShowExitDlg () {
		GameScore gameScore = GetComponent<GameScore> ();
		Transform dlgExit = (Transform) Instantiate (PrefabDialogExit, new Vector2 (0f, 0f), Quaternion.identity);
		dlgExit.SetParent (GameObject.Find ("Canvas").transform, false);
		dlgExit.localPosition = new Vector2 (0f, 0f);
		gameScore.isPaused = true;

		// Yes leaves the board as the failed dialog's exit does; no resumes play.
		GameObject.Find ("BtnExitYes").GetComponent<Button> ().onClick.AddListener (delegate() {
			gameScore.OnClickFailedExit ();
		});
		GameObject.Find ("BtnExitNo").GetComponent<Button> ().onClick.AddListener (delegate() {
			gameScore.isPaused = false;
			Destroy (dlgExit.gameObject);
		});
	}
}
