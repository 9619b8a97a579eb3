/*
 * Runs a tap-to-clear block puzzle on a grid of coloured boxes. Start sizes the grid from the
 * level JSON, or at random for arcade play. StartGame fills myMap and spawns one box per non-empty
 * cell, and Update turns taps into a two-step select-then-destroy cycle. myMap, PrefabBoxArr,
 * CheckedArr and LinkedArr are parallel gridX by gridY arrays indexed the same way, with -1 in
 * myMap marking an empty cell. After a destroy, SortBox rearranges the arrays at once, while
 * Update slides each box toward its new GridToPosition spot over later frames.
 */
using UnityEngine;
using SimpleJSON;
using System.Security.Cryptography;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour
{
	public GameObject myGM;
    public RectTransform PrefabBox;
    public Transform PfbScoreHit;
	public AudioClip AudioChecked;
	public AudioClip AudioDestroy;
	public AudioClip AudioButton;
	public AudioClip AudioFinished;

	/// <summary>
	/// Column and row indices of a cell, as read from a tapped box's GameBox component.
	/// </summary>
	private struct GridPos
	{
		public int x;
		public int y;
		
		public GridPos (int vx, int vy)
		{
			this.x = vx;
			this.y = vy;
		}
	}
	
	/// <summary>
	/// Size of the group found by the last CheckHit flood fill; reset to 0 before each fill.
	/// </summary>
	private int cntChecked = 0;
	/// <summary>
	/// Boxes removed by the current tap; reset before ExecuteHit and used for the n*(n-1) score.
	/// </summary>
	private int cntDestroyed = 0;
	/// <summary>
	/// Link and gravity skill uses in this game, passed to GameScore when the board finishes.
	/// </summary>
	private int cntSkLink = 0;
	private int cntSkGrav = 0;
	
	/// <summary>
	/// These defaults are replaced in Start before any array is allocated.
	/// </summary>
	private int gridX = 10;
	private int gridY = 10;
	
	/// <summary>
	/// Box type per cell, 0 to 4 for the five colours, and -1 once the cell is empty.
	/// </summary>
	private int[,] myMap;
	private GameScore gameScore;
	
	private RectTransform[,] PrefabBoxArr;
	/// <summary>
	/// Cells of the group marked by the first tap; a second tap on any of them destroys the whole
	/// group.
	/// </summary>
	private bool[,] CheckedArr;
	/// <summary>
	/// Cells turned into links, which match any type during the flood fill.
	/// </summary>
	private bool[,] LinkedArr;
	private float boxSize;
    

	private JSONNode jLevel;
	private int playLevel;

	/// <summary>
	/// False keeps boxes against the bottom edge and true against the top; GridToPosition,
	/// PositionToGrid, SortBox and the Update animation all branch on it.
	/// </summary>
	private bool gravityUp;
    private bool btLinkPressed;
    
    private Vector3[] pnlGameCorners = new Vector3[4];

    private PlayerData pData;
    private GameSetting gamesetting;
	
    /// <summary>
    /// Grid position of the last box removed by ExecuteHit in scan order; the score popup spawns
    /// there.
    /// </summary>
    private Vector2 lastposDestroyed;

	// Use this for initialization
	void Start ()
	{
		Screen.fullScreen = false;
		UpdateData mUpdater = (UpdateData) GetComponent(typeof(UpdateData));
        pData = (PlayerData)GetComponent(typeof(PlayerData));
        pData.RefreshPanelGame();

		gameScore = (GameScore) myGM.GetComponent(typeof(GameScore));
		gamesetting = (GameSetting) myGM.GetComponent (typeof(GameSetting));
		playLevel = PlayerData.playLevel;
		
		PrefabBox.localScale = new Vector2 (1.0f, 1.0f);
		// boxSize is the step between cells in every position calculation, so it must be read
		// before any box is placed.
		boxSize = PrefabBox.GetComponent<RectTransform> ().rect.width;

        pnlGameCorners = new Vector3[4];
        GameObject.Find("pnlGame").GetComponent<RectTransform>().GetWorldCorners(pnlGameCorners);


		jLevel = mUpdater.GetLevelMapJson ();
		
		// Arcade levels up to 30 get a random grid: Random.Range excludes its upper bound, so
		// level 5 gives 5 to 7 columns and 5 rows. Other play takes the size from the level's map,
		// columns first.
		if (PlayerData.isArcade && playLevel <= 30) {
			gridX = Random.Range (playLevel, playLevel + 3);
			gridY = playLevel;
		} else {
			gridX = jLevel [playLevel] ["map"].Count;
			gridY = jLevel [playLevel] ["map"] [0].Count;
		}
		
		StartGame ();
		
	}
	
	void StartGame ()
	{
		int myValGoal = 0;

		// All four arrays are sized here from gridX and gridY, so every later loop over gridX and
		// gridY stays in range.
		myMap = new int[gridX, gridY];
		PrefabBoxArr = new RectTransform[gridX, gridY];
		CheckedArr = new bool[gridX, gridY];
		LinkedArr = new bool[gridX, gridY];
		
		GenerateMap ();
		GenerateBox ();
		ResizePnlGame ();
		
		// Arcade play keeps a goal of 0.
		if (!PlayerData.isArcade) {
			myValGoal = jLevel [playLevel] ["targetscore"].AsInt;
		}

        
		// The level is loaded into the score panel only after the boxes exist, because GetBrixLeft
		// and MapToString read the finished map.
		gameScore.LoadLevel (playLevel, myValGoal, GetBrixLeft(), MapToString());

    }
	
	// Update is called once per frame
	void Update ()
	{

        // Escape is handled before the pause check, so the exit dialog can open while paused.
        if (Input.GetKeyDown (KeyCode.Escape)) {
			gamesetting.OnShowExitDlg();
        }
		
        // While paused, neither taps nor the box animation run.
        if (gameScore.isPaused)
			return;
		
		if (Input.GetMouseButtonDown (0)) {
            
			// A zero direction makes the ray a point test at the tapped world position; only boxes
			// tagged Tag0 count.
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
			if (hit.collider != null && hit.collider.tag == "Tag0") {
				GridPos myGridPos = new GridPos (hit.transform.GetComponent<GameBox> ().gridX, hit.transform.GetComponent<GameBox> ().gridY);
				cntDestroyed = 0;
				
				// ExecuteHit returns true only when the tapped box belongs to the marked group;
				// otherwise it has already unmarked the old group before a new fill starts.
				if (ExecuteHit (myGridPos.x, myGridPos.y)) {
					
					if (pData.GetConfigSound() == 1)
						GetComponent<AudioSource> ().PlayOneShot (AudioDestroy);

					// Score grows with the square of the group size: 4 boxes give 4*3 = 12, and 6
					// boxes give 30.
					int scorePlus = cntDestroyed * (cntDestroyed - 1);
					Transform PfbHit = (Transform) Instantiate(PfbScoreHit,lastposDestroyed,Quaternion.identity);
					
					PfbHit.SetParent (GameObject.Find ("pnlGame").transform, false);
					PfbHit.SetAsLastSibling();

					PfbHit.GetComponent<Text>().text = "+"+scorePlus;


					gameScore.AddScore (scorePlus, GetBrixLeft());
					// Finished means no two neighbouring boxes share a type, so no group of two or
					// more remains.
					if (HasFinished ()) {
                        StartCoroutine(gameScore.ShowFinishDialog(GetBrixDestroyed(), cntSkGrav, cntSkLink));
					}
				} else {
					cntChecked = 0;
					// The fill starts from the tapped box's type; in link mode it only turns that
					// box into a link and leaves cntChecked at 0.
					CheckHit (myMap [myGridPos.x, myGridPos.y], myGridPos.x, myGridPos.y);
					
					if (cntChecked > 1) { //min 2 grid
                	    
						if (pData.GetConfigSound() == 1)
							GetComponent<AudioSource> ().PlayOneShot (AudioChecked);
						MarkHit ();
						// Previews what the marked group would add, using the same n*(n-1) rule.
						gameScore.PlanScore (cntChecked * (cntChecked - 1));
					} else {
						//no match
						for (int x = 0; x < gridX; x++) {
							for (int y = 0; y < gridY; y++) {
								// A lone box is never marked, so its flag is dropped and the next
								// tap starts fresh.
								CheckedArr [x, y] = false;
							}
						}
						
					}
					
				}
			}
		
		}
		
		//gravitate
		bool nodeMoved = false;
		// Box speed in units per second, and the distance within which a box snaps to its exact
		// spot instead of moving.
		float gravSpeed = 10.0f;
		float errRate = 10.0f;


		//Y-axis

		for (int x = 0; x < gridX; x++) {
				for (int y = 0; y < gridY; y++) {
                    if (myMap [x, y] != -1) {

                        //posisi sebenarnya pada map
                        Vector2 properPos = GridToPosition (x, y);
						// Offset of the box from its cell's spot; with gravity down, a positive y
						// means the box is still above the lower slot SortBox gave it.
						Vector2 mypos = PrefabBoxArr [x, y].anchoredPosition - properPos; //current pos - proper pos


						if (!gravityUp) {
							if (mypos.y > errRate) {

								PrefabBoxArr [x, y].Translate (0, -Time.deltaTime * gravSpeed, 0);
								nodeMoved = true;
							} else {
							// Within errRate the box snaps to its exact row, which ends its
							// vertical slide.
							PrefabBoxArr [x, y].anchoredPosition = new Vector2 (PrefabBoxArr [x, y].anchoredPosition.x, properPos.y);
						}
						} else {
							//posiition is inverted when gravityUp
							if (mypos.y < -errRate) {

								// With gravity up, rows hang from the top anchor, so a box below
								// its slot moves up.
								PrefabBoxArr [x, y].Translate (0, Time.deltaTime * gravSpeed, 0);
								nodeMoved = true;
							} else {
							PrefabBoxArr [x, y].anchoredPosition = new Vector2 (PrefabBoxArr [x, y].anchoredPosition.x, properPos.y);
						}
					}
				}	
			}
		}
		
		//X-axis
		if (!nodeMoved) {
			// Columns slide only in frames where no box moved vertically, so falling and sideways
			// moves don't mix. Slot x values grow more negative with column index, so a box left
			// of its slot moves toward positive x.
			for (int x = 0; x < gridX; x++) {
				for (int y = 0; y < gridY; y++) {
					if (myMap [x, y] != -1) {
						
						Vector2 properPos = GridToPosition (x, y);
						if ((PrefabBoxArr [x, y].anchoredPosition - properPos).x < -errRate) {
							PrefabBoxArr [x, y].Translate (Time.deltaTime * gravSpeed, 0, 0);
						} else {
                            PrefabBoxArr [x, y].anchoredPosition = new Vector2(properPos.x, PrefabBoxArr [x, y].anchoredPosition.y);
						}
					}
				}
			}
		}
		
	}
	
	void FixedUpdate ()
	{
	
	}
	
	/// <summary>
	/// If (x, y) is marked, removes every marked box, clears its link flag, sets the cell to -1,
	/// counts it in cntDestroyed and compacts the grid with SortBox. If not, it unmarks the
	/// previous group and hides its check icons, returning false so Update can start a new
	/// selection.
	/// </summary>
	bool ExecuteHit (int x, int y)
	{
		if (CheckedArr [x, y]) {
			
			for (int x1 = 0; x1 < gridX; x1++) {
				for (int y1 = 0; y1 < gridY; y1++) {
					if (CheckedArr [x1, y1] && myMap [x1, y1] != -1) {
						CheckedArr [x1, y1] = false;
						LinkedArr [x1, y1] = false;
						myMap [x1, y1] = -1;
						cntDestroyed ++;
						Destroy (PrefabBoxArr [x1, y1].gameObject);
                        lastposDestroyed = GridToPosition(x1, y1);
                    }
					
				}
			}
			
			// SortBox runs after all removals so it sees the final set of empty cells.
			SortBox ();
			return true;
			
		} else {
			//clear marked
			for (int x1 = 0; x1 < gridX; x1++) {
				for (int y1 = 0; y1 < gridY; y1++) {
					if (CheckedArr [x1, y1] && myMap [x1, y1] != -1) {
						CheckedArr [x1, y1] = false;
						PrefabBoxArr [x1, y1].transform.Find ("imgCheck").gameObject.SetActive (false);
					}
				}
			}
			
		}
		
		return false;
		
	}
	
	/// <summary>
	/// Maps a cell to its anchored position: columns step toward negative x, and rows step up from
	/// the bottom or, with gravity up, down from the top, each inset by boxSize/1.8. With boxSize
	/// 90 and gravity down, cell (2, 3) gives (-230, 320).
	/// </summary>
	Vector2 GridToPosition (int x, int y)
	{
		float setX;
		float setY;
		
		float posOffset = boxSize / 1.8f;
		
		if (gravityUp) {
			setX = (float)System.Math.Round (-boxSize * x - posOffset, 2);
			setY = (float)System.Math.Round (-boxSize * (gridY - y - 1) - posOffset, 2);
		} else {
			
			setX = (float) System.Math.Round(-boxSize * x - posOffset ,2);
			setY = (float) System.Math.Round(boxSize * y + posOffset ,2);
		}

		return new Vector2 (setX, setY);


	}
	
	/// <summary>
	/// Turns an anchored position back into cell indices by dividing by boxSize and rounding; with
	/// gravity up, y is first shifted by the full grid height.
	/// </summary>
	GridPos PositionToGrid (float x, float y)
	{
		GridPos myPos;
		
		myPos.x = (int) System.Math.Round (-x / boxSize);

		if (gravityUp) {
			myPos.y = (int) System.Math.Round ((-(gridY * boxSize) + y) / boxSize) - 1;
		} else {
			myPos.y = (int)System.Math.Round (y / boxSize);
		}

        return myPos;
	}
	
	/// <summary>
	/// Exchanges the contents of two cells in myMap, PrefabBoxArr and LinkedArr, leaving the box
	/// objects where they are for Update to animate. Only the box from (x2, y2) gets a new GameBox
	/// grid position, since SortBox passes an emptied cell as (x1, y1).
	/// </summary>
	void SwapBox (int x1, int y1, int x2, int y2)
	{
		//swap gridPos
		PrefabBoxArr [x2, y2].GetComponent<GameBox> ().SetGridPos (x1, y1);

		//swap
		RectTransform tempPrefabBox = PrefabBoxArr [x1, y1];
		PrefabBoxArr [x1, y1] = PrefabBoxArr [x2, y2];
		PrefabBoxArr [x2, y2] = tempPrefabBox;

		//swapMap
		int tempTypeBox = myMap [x1, y1];
		myMap [x1, y1] = myMap [x2, y2];
		myMap [x2, y2] = tempTypeBox;

		//swapLink
		bool tempLinked = LinkedArr [x1, y1];
		LinkedArr [x1, y1] = LinkedArr [x2, y2];
		LinkedArr [x2, y2] = tempLinked;
		
	}
	
	/// <summary>
	/// In link mode the tapped box becomes a link: it turns white, shows its link icon, matches any
	/// type from then on and costs one link from PlayerData. Otherwise it flood-fills recursively
	/// over the four neighbours, counting and marking every cell of spriteNum's type or linked.
	/// CheckedArr stops a cell being counted twice, and the recursion can go as deep as
	/// gridX*gridY.
	/// </summary>
	void CheckHit (int spriteNum, int x, int y)
	{

        if (btLinkPressed) {
            PrefabBoxArr[x, y].GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            PrefabBoxArr[x, y].transform.Find("imgLink").gameObject.SetActive(true);
            LinkedArr[x, y] = true;
			GameObject.Find("BtnLink").GetComponent<Toggle>().isOn = false;
            
            pData.UseLink(1);
            cntSkLink ++;
            pData.RefreshPanelGame();

        } else {

			// Empty cells hold -1, so they stop the fill unless flagged as linked.
			if (myMap [x, y] != spriteNum && !LinkedArr [x, y])
				return;
			if (CheckedArr [x, y])
				return;
			
			cntChecked++;
			CheckedArr [x, y] = true;
			if (x < gridX - 1)
				CheckHit (spriteNum, x + 1, y);
			if (x > 0)
				CheckHit (spriteNum, x - 1, y);
			if (y < gridY - 1)
				CheckHit (spriteNum, x, y + 1);
			if (y > 0)
				CheckHit (spriteNum, x, y - 1);
		}
		

	}
	
	/// <summary>
	/// Compares each cell with its lower-index neighbour in x and in y; any matching non-empty pair
	/// means a group of two can still be cleared. An all-empty board counts as finished.
	/// </summary>
	bool HasFinished ()
	{
		for (int x = 0; x < gridX; x++) {
			for (int y = 0; y < gridY; y++) {
				if (x > 0 && myMap [x, y] == myMap [x - 1, y] && myMap [x, y] != -1)
					return false;
				if (y > 0 && myMap [x, y] == myMap [x, y - 1] && myMap [x, y] != -1)
					return false;
			}
		}
		return true;
	}
	
	int GetBrixLeft(){
		
		int myVal = 0;
		for (int x = 0; x < gridX; x++) {
			for (int y = 0; y < gridY; y++) {
				if(myMap[x,y] != -1)
					myVal ++;
			}
		}
		return myVal;
	}

    int GetBrixDestroyed()
    {

        int myVal = 0;
        for (int x = 0; x < gridX; x++)
        {
            for (int y = 0; y < gridY; y++)
            {
                if (myMap[x, y] == -1)
                    myVal++;
            }
        }
        return myVal;
    }


    /// <summary>
    /// Linked cells keep their link icon instead of a check mark.
    /// </summary>
    void MarkHit ()
	{
		for (int x = 0; x < gridX; x++) {
			for (int y = 0; y < gridY; y++) {
				if (CheckedArr [x, y] && !LinkedArr [x, y])
					PrefabBoxArr [x, y].transform.Find ("imgCheck").gameObject.SetActive (true);
			}
		}
	}
	
	/// <summary>
	/// Level maps are read as map[x][y], so the JSON lists columns, and a negative value leaves
	/// that cell blank. Arcade types are random in 0 to 4, one per colour in GenerateBox.
	/// </summary>
	void GenerateMap ()
	{
		
		JSONNode mMap = null;
		if (!PlayerData.isArcade) {
			mMap = jLevel [playLevel] ["map"];
		}

		int mType;
		
		for (int x = 0; x < gridX; x++) {
			for (int y = 0; y < gridY; y++) {
				if (PlayerData.isArcade) {
					mType = Random.Range (0, 5);
				} else {
					mType = mMap [x] [y].AsInt;
				}
				myMap [x, y] = mType;
			}
		}
		
	}
	
	void GenerateBox ()
	{

        // Indexed by box type, so non-negative map values must stay in 0 to 4.
        Color32[] arrColor = { new Color32(255, 066, 066,255),//red
                                new Color32(66, 255, 75,255),//green
                                new Color32(66, 175, 255,255),//blue
                                new Color32(255, 66, 255,255),//pink
                            new Color32(255, 255, 66,255)};//etc
		
		for (int x = 0; x < gridX; x++) {
			for (int y = 0; y < gridY; y++) {
				int spriteNum = myMap [x, y];
				
				//still blank
				if (spriteNum < 0)
					continue;

				Vector2 properPos = GridToPosition (x, y);
				PrefabBoxArr [x, y] = Instantiate (PrefabBox, properPos, Quaternion.identity) as RectTransform;

                // Passing false keeps local values, so the anchored position set below applies
                // inside pnlGame.
                PrefabBoxArr [x, y].SetParent (GameObject.Find ("pnlGame").transform, false);
                
                PrefabBoxArr [x, y].GetComponent<Image> ().color = arrColor [spriteNum];

				PrefabBoxArr [x, y].transform.Find ("imgCheck").gameObject.SetActive (false);
				PrefabBoxArr [x, y].transform.Find ("imgLink").gameObject.SetActive (false);
				// The GameBox grid position lets Update map a tapped box back to its cell.
				PrefabBoxArr [x, y].GetComponent<GameBox> ().SetGridPos (x, y);
				PrefabBoxArr [x, y].anchoredPosition = properPos;



			}
		}
		
	}
	
	/// <summary>
	/// Makes pnlGame at least the size of pnlScroll, and larger, with half a box of margin, when
	/// the grid overflows. With boxSize 90, 12 columns need 1080, which gives 1125 if pnlScroll is
	/// narrower.
	/// </summary>
	void ResizePnlGame ()
	{
		RectTransform pnlGame = GameObject.Find ("pnlGame").GetComponent<RectTransform> ();
		RectTransform pnlScroll = GameObject.Find ("pnlScroll").GetComponent<RectTransform> ();
		float pnlGameWidth = pnlScroll.rect.width;
		float pnlGameHeight = pnlScroll.rect.height;
		
		if (pnlGameWidth < boxSize * gridX) {
			pnlGameWidth = boxSize * gridX + boxSize * 0.5f;
		}
		if (pnlGameHeight < boxSize * gridY) {
			pnlGameHeight = boxSize * gridY + boxSize * 0.5f;
		}
		pnlGame.sizeDelta = new Vector2 (pnlGameWidth, pnlGameHeight);
	}
	
	/// <summary>
	/// Compacts the grid in two passes. First, each column pulls its boxes toward row 0, or toward
	/// the top row with gravity up, keeping their order. Then any column whose anchor-side row is
	/// empty, meaning the whole column is empty after the first pass, swaps with the next non-empty
	/// column of higher index, closing gaps between columns.
	/// </summary>
	void SortBox ()
	{
		for (int x = 0; x < gridX; x++) {
			//remove the empty square in y axis
			if (gravityUp) {
				for (int y = gridY - 1; y > 0; y--) {
					if (myMap [x, y] == -1) {
						//move valid
						for (int position = y; position >= 0; position--) {
							if (myMap [x, position] != -1) {
								SwapBox (x, y, x, position);
								break;
							}
						}
					}
				}
				
			} else {
				for (int y = 0; y < gridY; y++) {
					if (myMap [x, y] == -1 && y < gridY - 1) {
						//move valid
						for (int position = y; position < gridY; position++) {
							if (myMap [x, position] != -1) {
								SwapBox (x, y, x, position);
								break;
							}
						}
					}
				}
			}
		}
		
		
		//remove the empty square in x axis

		for (int x = 0; x < gridX - 1; x++) {
			int position;
			if (gravityUp) {
				position = gridY - 1;
			} else {
				position = 0;
			}
			
			if (myMap [x, position] == -1) {
				//move valid
				for (int positionX = x; positionX < gridX; positionX++) {
					if (myMap [positionX, position] != -1) {
						for (int y = 0; y < gridY; y++) {
							if (myMap [x, y] != -1 || myMap [positionX, y] != -1) {
								SwapBox (x, y, positionX, y);
							}
						}
						break;
					}
				}
			}
		}
		
	}

	/// <summary>
	/// Spends one gravity skill, or resets the toggle and stops if PlayerData refuses. It then
	/// moves each box's anchors between the bottom-right and top-right corners to match
	/// GridToPosition's sign for y, flips gravityUp and recompacts with SortBox, and Update slides
	/// the boxes.
	/// </summary>
	public void OnClickGrav(){

        if (!pData.UseGrav(1))
        {
            GameObject.Find("BtnGrav").GetComponent<Toggle>().isOn = false;
            return;
        }
        cntSkGrav ++;


        if (gravityUp)
        {
            for (int x = 0; x < gridX; x ++)
            {
                for (int y = 0; y < gridY; y++)
                {

                    if(myMap[x, y] != -1)
                    {
                        PrefabBoxArr[x, y].anchorMin = new Vector2(1, 0);
                        PrefabBoxArr[x, y].anchorMax = new Vector2(1, 0);
                    }
                }
            }
            gravityUp = false;

        }
        else
        {
            for (int x = 0; x < gridX; x++)
            {
                for (int y = 0; y < gridY; y++)
                {
                    if (myMap[x, y] != -1)
                    {
                        PrefabBoxArr[x, y].anchorMin = new Vector2(1, 1);
                        PrefabBoxArr[x, y].anchorMax = new Vector2(1, 1);
                    }
                }
            }
            gravityUp = true;
        }


        SortBox ();
        
	}

	/// <summary>
	/// With no links left, the toggle is reset and link mode is left unchanged. Otherwise link mode
	/// flips, and the next tap makes a link instead of selecting a group.
	/// </summary>
	public void OnClickLink(){
        if (pData.GetLink() <= 0)
        {
            GameObject.Find("BtnLink").GetComponent<Toggle>().isOn = false;
            return;
        }

        if (!btLinkPressed)
        {
            btLinkPressed = true;
        }
        else
        {
            btLinkPressed = false;
        }

    }

    /// <summary>
    /// Writes each column's types in row order, separates columns with commas and drops the final
    /// comma: a 2 by 2 map [[0, 1], [2, 3]] gives "01,23". Empty cells appear as -1.
    /// </summary>
    string MapToString(){
		string myText = string.Empty;

		for (int x = 0; x < gridX; x++) {
			for (int y = 0; y < gridY; y++) {
				myText += myMap [x, y].ToString();
			}
			myText += ",";
		}
		return myText.Remove(myText.Length -1);

	}

}
