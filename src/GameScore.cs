/*
 * Keeps the score panel for one board and closes the level. LoadLevel resets the sliders and
 * texts, AddScore and PlanScore update the real and preview progress, and ShowFinishDialog posts
 * the result and then opens the success or failure dialog. GamePlay reads isPaused to freeze play
 * while a dialog is open. Scene changes go through Application.LoadLevel, and PlayerData.playLevel
 * carries the level into the reloaded scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;
using System.Security.Cryptography;

public class GameScore : MonoBehaviour
{

	//prefabs
	public Transform PrefabDialogSuccess;
	public Transform PrefabDialogFailed;
	public Transform PrefabDialogGoal;
	public Transform PrefabScoreDetail;

	// The score server's address, set in the scene.
	public string ScoreServerUrl;
	
	//int
	public int valScore;
	/// <summary>
	/// Target score; 0 in arcade play, so HasWin holds from the first AddScore onward.
	/// </summary>
	int valGoal;
	int valProgress;
	
	//bool
	public bool isPaused;
	
	//object
	Text TxtProgress;
	Text TxtBrixLeft;
	Slider SliderScore;
	Slider SliderScorePlan;
	/// <summary>
	/// Level index from LoadLevel, used for the level text, the best-score record and the posted
	/// score.
	/// </summary>
	int playLevel;

	/// <summary>
	/// Map snapshot from GamePlay.MapToString, sent with the score.
	/// </summary>
	string levelmap;

    PlayerData pData;
    
    Image myFill;
	Image myFillPlan;

	Transform dlgGoal;

	/// <summary>
	/// LoadLevel and AddScore use these widget references, so Start must have run before them.
	/// </summary>
	void Start ()
	{
		pData = (PlayerData) gameObject.GetComponent(typeof(PlayerData));
		TxtProgress = GameObject.Find ("TxtProgress").GetComponent<Text> ();
		TxtBrixLeft = GameObject.Find ("TxtBrixLeft").GetComponent<Text> ();
		myFill = GameObject.Find ("ScoreFill").GetComponent<Image> ();
		SliderScore = GameObject.Find ("SliderScore").GetComponent<Slider> ();
		SliderScorePlan = GameObject.Find ("SliderScorePlan").GetComponent<Slider> ();
	}
	
	/// <summary>
	/// Resets the panel for a new board: arcade hides the goal slider and text, both sliders take
	/// the goal as their maximum, and AddScore(0, ...) fills in the score, the bricks-left count
	/// and the fill colour.
	/// </summary>
	public void LoadLevel (int vLevel,int vGoal, int vBrixLeft, string vMap)
	{
		playLevel = vLevel;
		levelmap = vMap;
		pData.ReloadLevelScore ();

		Text TxtValGoal = GameObject.Find ("TxtGoal").GetComponent<Text> ();
		if (PlayerData.isArcade) {
			SliderScore.gameObject.SetActive(false);
			TxtValGoal.gameObject.SetActive(false);
			GameObject.Find ("TxtLevel").GetComponent<Text> ().text = "Arcade Mode";
		} else {
			GameObject.Find ("TxtLevel").GetComponent<Text> ().text = string.Format("Level : {0}", playLevel);
		}
		valGoal = vGoal;
		TxtValGoal.text =  string.Format("/{0:n0}", valGoal);
		SliderScore.maxValue = vGoal;
		SliderScorePlan.maxValue = vGoal;

		SliderScore.value = 0;
		SliderScorePlan.value = 0;
		myFill.color = new Color32 (131, 174, 123, 255);
		AddScore (0, vBrixLeft);
	}

	/// <summary>
	/// Pauses play until the dialog's submit button is pressed; the button is found by name, so it
	/// must exist once the dialog is instantiated.
	/// </summary>
	public void ShowDialogGoal(int targetbreak)
	{
		dlgGoal = (Transform) Instantiate (PrefabDialogGoal, new Vector2 (0f, 0f), Quaternion.identity);
		dlgGoal.SetParent(GameObject.Find ("Canvas").transform,false);
		dlgGoal.localPosition  = new Vector2 (0f, 0f);
		isPaused = true;

		GameObject.Find ("DlgText").GetComponent<Text> ().text = string.Format("Destroy\n {0} Brix",targetbreak);

		GameObject.Find ("BtnSubmit").GetComponent<Button> ().onClick.AddListener (delegate() {
			isPaused = false;
			Destroy (dlgGoal.gameObject);
			
		});
	}
	/// <summary>
	/// valScore accumulates across calls; the fill turns green once it reaches the goal and blue
	/// while below it.
	/// </summary>
	public void AddScore (int vScore, int vBrixLeft)
	{
		valScore = valScore + vScore;
		valProgress = valScore;
		
		TxtProgress.text = string.Format("{0:n0}",valProgress);
		TxtBrixLeft.text = string.Format("BRIX LEFT: {0:n0}",vBrixLeft);
		SliderScore.value = valProgress;
		
		if (HasWin ()) {
			myFill.color = new Color32 (55, 200, 55,255);
		} else {
			myFill.color = new Color32 (72, 78, 193,255);
		}	
	}
	
	/// <summary>
	/// The preview slider shows the current score plus what the marked group would add; with 3
	/// boxes marked it shows valScore + 6.
	/// </summary>
	public void PlanScore (int vPlanScore)
	{
		SliderScorePlan.value = valScore + vPlanScore;
	}
	
	public bool HasWin ()
	{
		return valProgress >= valGoal;
	}
	
	/// <summary>
	/// The score is posted first, and after 0.8 seconds HasWin picks the dialog; GamePlay runs this
	/// as a coroutine.
	/// </summary>
	public IEnumerator ShowFinishDialog (int brixDestroyed, int cntSkGrav, int cntSkLink)
	{

		PostScore (cntSkGrav, cntSkLink);

		yield return new WaitForSeconds(0.8f);
		if (HasWin ()) {
			ShowSuccessDlg (brixDestroyed);
		} else {
			ShowFailedDlg ();
		}
	}
	
	void ShowSuccessDlg (int brixDestroyed)
	{
		// Read before LevelClear raises it: the New Level bonus goes to clearing this level.
		int myLevel = pData.Level;

		//post data
		if (!PlayerData.isArcade) {
			// Records the following level in PlayerData; arcade play has no level progression.
			pData.LevelClear (playLevel + 1);
		}
		
		//Show Dialog
		Transform PfbDlgSuccess = (Transform)Instantiate (PrefabDialogSuccess, new Vector2 (0f, 0f), Quaternion.identity);
		PfbDlgSuccess.SetParent (GameObject.Find ("Canvas").transform, false);
		PfbDlgSuccess.localPosition = new Vector2 (0f, 0f);
		
		
		
		// The best score for this level is saved only when it is beaten.
		int lastscore = pData.LevelScore [playLevel];
		if (valScore > lastscore) {
			pData.LevelScore [playLevel] = valScore;
			pData.SaveLevelScore ();
		}
		
		
		Transform pfbScoreDetail;
		// Coins are 50 for a completed level (0 in arcade), 100 more when this was the player's
		// newest level, plus one per destroyed box: a new level with 40 boxes gone totals 190.
		int MoveScore = 0;
		int bonusScore = 0;
		if (!PlayerData.isArcade) {
			MoveScore = 50;
		}
		
		pfbScoreDetail = (Transform)Instantiate (PrefabScoreDetail, new Vector2 (0f, 0f), Quaternion.identity);
		pfbScoreDetail.SetParent (GameObject.Find ("PnlScoreContent").transform, false);
		pfbScoreDetail.Find ("TxtScoreLabel").GetComponent<Text> ().text = "Completed";
		pfbScoreDetail.Find ("TxtScoreVal").GetComponent<Text> ().text = string.Format ("{0:n0}", MoveScore);
		
		if (playLevel == myLevel && !PlayerData.isArcade) {
			bonusScore = 100;
			pfbScoreDetail = (Transform)Instantiate (PrefabScoreDetail, new Vector2 (0f, 0f), Quaternion.identity);
			pfbScoreDetail.SetParent (GameObject.Find ("PnlScoreContent").transform, false);
			pfbScoreDetail.Find ("TxtScoreLabel").GetComponent<Text> ().text = "New Level";
			pfbScoreDetail.Find ("TxtScoreVal").GetComponent<Text> ().text = string.Format ("{0:n0}", bonusScore);
		}

		pfbScoreDetail = (Transform)Instantiate (PrefabScoreDetail, new Vector2 (0f, 0f), Quaternion.identity);
		pfbScoreDetail.SetParent (GameObject.Find ("PnlScoreContent").transform, false);
		pfbScoreDetail.Find ("TxtScoreLabel").GetComponent<Text> ().text = "Brix Destroyed";
		pfbScoreDetail.Find ("TxtScoreVal").GetComponent<Text> ().text = string.Format ("{0:n0}", brixDestroyed);

		int CoinTotal = MoveScore + bonusScore + brixDestroyed;

		pfbScoreDetail = (Transform)Instantiate (PrefabScoreDetail, new Vector2 (0f, 0f), Quaternion.identity);
		pfbScoreDetail.SetParent (GameObject.Find ("PnlScoreContent").transform, false);
		pfbScoreDetail.Find ("TxtScoreLabel").GetComponent<Text> ().text = "Total";
		pfbScoreDetail.Find ("TxtScoreVal").GetComponent<Text> ().text = string.Format ("{0:n0}", CoinTotal);

		// Coins are granted as soon as the dialog opens, before any button is pressed.
		pData.AddCoins (CoinTotal);


		GameObject.Find ("BtnSuccessExit").GetComponent<Button> ().onClick.AddListener (delegate() {
			OnClickSuccessExit (CoinTotal);
		});

		Transform btnSuccessNext = GameObject.Find ("BtnSuccessNext").transform;

		// Arcade reuses the next button to restart the same scene.
		if (PlayerData.isArcade) {
			GameObject.Find ("TxtSuccessTitle").GetComponent<Text> ().text = "Completed!";
			GameObject.Find ("BtnSuccessNextTxt").GetComponent<Text> ().text = "Restart";
			btnSuccessNext.GetComponent<Button> ().onClick.AddListener (delegate() {
				OnClickSuccessRestart ();
			});
		} else {
			GameObject.Find ("BtnSuccessNextTxt").GetComponent<Text> ().text = "Next Level";
			btnSuccessNext.GetComponent<Button> ().onClick.AddListener (delegate() {
				OnClickSuccessNext ();
			});
		}

	}
	
	void ShowFailedDlg ()
	{
		Transform PfbDlgFailed = (Transform)Instantiate (PrefabDialogFailed, new Vector2 (0f, 0f), Quaternion.identity);
		PfbDlgFailed.SetParent (GameObject.Find ("Canvas").transform, false);
		PfbDlgFailed.localPosition = new Vector2 (0f, 0f);
		GameObject.Find ("BtnFailedExit").GetComponent<Button> ().onClick.AddListener (delegate() {
			OnClickFailedExit ();
		});
		
		GameObject.Find ("BtnFailedRestart").GetComponent<Button> ().onClick.AddListener (delegate() {
			OnClickFailedRestart ();
		});
	}
	
	public void OnClickSuccessExit (int myCoins)
	{

        if (PlayerData.isArcade)
        {
            Application.LoadLevel("Arcade");
        }
        else
        {
            Application.LoadLevel(2);
        }
    }
	
	public void OnClickFailedExit ()
	{
		if (PlayerData.isArcade) {
			Application.LoadLevel (0);
		} else {
			Application.LoadLevel (2);
		}
	}
	
	public void OnClickFailedRestart ()
	{
		Application.LoadLevel (Application.loadedLevelName);
	}
	
	/// <summary>
	/// Raises the static level before reloading, so GamePlay.Start builds the next level; the
	/// last-level record is set one past that.
	/// </summary>
	public void OnClickSuccessNext ()
	{
		PlayerData.playLevel ++;
		pData.SetLastLevel(PlayerData.playLevel +1);
		Application.LoadLevel (Application.loadedLevelName);
	}
	
	public void OnClickSuccessRestart ()
	{
		Application.LoadLevel (Application.loadedLevelName);
	}


	/// <summary>
	/// Sends the level, score, map snapshot and skill counts as query parameters of a GET request.
	/// </summary>
	void PostScore (int cntSkGrav, int cntSkLink)
	{
		StartCoroutine (HttpScore (string.Format ("{0}?level={1}&score={2}&map={3}&grav={4}&link={5}",
			ScoreServerUrl, playLevel, valScore, levelmap, cntSkGrav, cntSkLink)));
	}
	
	/// <summary>
	/// Waits for the request and only logs the reply or the error; nothing in the game reads the
	/// result.
	/// </summary>
	IEnumerator HttpScore (string myUrl)
	{
		WWW www = new WWW (myUrl);
		yield return www;
		
		if (www.error == null) {
			Debug.Log (www.text);
		} else {
			Debug.Log (www.error);
		}
	}

}
