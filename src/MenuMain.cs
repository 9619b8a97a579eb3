/*
 * Sets up the main menu when the scene starts: it refreshes map and player data, shows or hides
 * buttons by player level, and applies the saved sound setting. Button handlers then play a click
 * sound and load another scene by index or name. Start must assign pData before ManageSound or
 * OnClickSound read it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuMain : MonoBehaviour{

	public Button BtnRateApp;
	public Button BtnTutorial;
	public Transform ImgDisableSound;

	private PlayerData pData;
	
	void Start(){
		UpdateData upd = gameObject.GetComponent<UpdateData> ();
		upd.UpdateMap ();

		// Records the current time, as DateTime.ToBinary text, under lastInterstitial each time
		// this menu starts.
		PlayerPrefs.SetString ("lastInterstitial", System.DateTime.Now.ToBinary().ToString());

		pData = gameObject.GetComponent<PlayerData>();
		pData.RefreshPanelStats ();

		// At exactly level 40 both the rate and tutorial buttons are hidden; at level 41 with no
		// rating saved, only the tutorial button is hidden.
		if (PlayerPrefs.GetInt ("AppRated", 0) == 1 || pData.Level <= 40) {
			BtnRateApp.gameObject.SetActive (false);
		}

		if (pData.Level >= 40) {
			BtnTutorial.gameObject.SetActive (false);		
		}

		ManageSound ();

		StartCoroutine(SetScreen());

		// Found by object name at runtime, so the scene needs an active object called
		// BtnStatsUpgrade with a Button.
		GameObject.Find("BtnStatsUpgrade").GetComponent<Button>().onClick.AddListener(
			delegate {
				ManageMusic.Instance.PlayButton();
				PlayerData.LastScreenName = Application.loadedLevelName;
				Application.LoadLevel("Upgrade");
		});

	}

	void ManageSound(){
		if (pData.GetConfigSound () == 0) {
			ImgDisableSound.gameObject.SetActive (true);
			ManageMusic.Instance.StopMusic();
		} else {
			ImgDisableSound.gameObject.SetActive (false);
			ManageMusic.Instance.PlayMusic();
		}
	}

	void Update(){

		if (RuntimePlatform.Android == Application.platform) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				StartCoroutine(Quit());
			}
		} 

	}
	
	public void OnClickLevels(){
		ManageMusic.Instance.PlayButton();
		Application.LoadLevel (2);
	}

	public void OnClickArcade(){
		ManageMusic.Instance.PlayButton();
		Application.LoadLevel (4);
	}

	public void OnClickUpgrade(){
		ManageMusic.Instance.PlayButton();
		Application.LoadLevel (3);
	}

	public void OnClickTutorial(){
		ManageMusic.Instance.PlayButton();
		PlayerData.LastScreenName = Application.loadedLevelName;
		Application.LoadLevel ("Tutorial");
	}

	public void OnClickSound(){
		ManageMusic.Instance.PlayButton();
		// Any nonzero setting counts as on and is saved as 0.
		if (pData.GetConfigSound () == 0) {
			PlayerPrefs.SetInt("ConfigSound", 1);
		} else {
			PlayerPrefs.SetInt("ConfigSound", 0);
		}

		ManageSound ();
	}

	public void OnClickRateApp(){
		ManageMusic.Instance.PlayButton();
		PlayerPrefs.SetInt ("AppRated", 1);
		Application.OpenURL("market://details?id=com.bravaria.brixbreaker");
	}

	IEnumerator SetScreen()
	{
		yield return new WaitForSeconds(0.5f);
		Screen.fullScreen = false;
	}

	/// <summary>
	/// Escape pressed again during the half-second wait starts another Quit coroutine.
	/// </summary>
	IEnumerator Quit()
	{
		ManageMusic.Instance.StopMusic ();
		yield return new WaitForSeconds(.5f);
		Application.Quit();
	}
}
