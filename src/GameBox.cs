using UnityEngine;

public class GameBox : MonoBehaviour {

	public int gridX;
	public int gridY;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Stores the cell indices only; the transform is not moved.
	/// </summary>
	public void SetGridPos(int x, int y){
		this.gridX = x;
		this.gridY = y;
	}
}
