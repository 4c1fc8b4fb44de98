/*
 * Lets the player pan the map camera sideways by dragging and pick a level node by tapping. While
 * the button is held the camera follows horizontal mouse movement within x of -8 to 8, and on
 * release a press that moved little in total is raycast and sent to the hit object as NodePick.
 * Saved score and level defaults of 0 and 1 are created on Awake when missing.
 */
using UnityEngine;

public class MapScr : MonoBehaviour {
	public float moveSpeed = 1;
	public float moveSpeedIos = 1;
	public int score;
	public int level;
	public bool onDrag;
	public float wasDragX;
	public float wasDragY;
	public float xPosOrig;
	public float yPosOrig;
	public float xDelta;
	public float yDelta;
	public float deltaSafe = 5;
	public GameObject[] nodeObjs;
	public GameObject soundSelect;
	
	
	void IniPlayerPref(){
		if (PlayerPrefs.HasKey("score") ) {
			score = PlayerPrefs.GetInt("score");
		} 
		else {
			PlayerPrefs.SetInt("score", 0);
			score = PlayerPrefs.GetInt("score");		
		}
		
		if (PlayerPrefs.HasKey("level") ) {
			level = PlayerPrefs.GetInt("level");
		} 
		else {
			PlayerPrefs.SetInt("level", 1);
			level = PlayerPrefs.GetInt("level");		
		}
	}
	
	void Awake(){
		IniPlayerPref();
	}
	
	
	/// <summary>
	/// Called by MapNodeScr with true when its entry screen opens and false when it is cancelled,
	/// so the two 15-unit moves along z cancel out.
	/// </summary>
	public void OnConfirm( bool confirm){
		if ( confirm )
			transform.Translate(0,0,-15);
		else
			transform.Translate(0,0,15);
	}
	
	public void DeactivateNodes(){
		foreach( GameObject nodeObj in nodeObjs ){
			nodeObj.GetComponent<MapNodeScr>().Deactivate();
		}
	}
	
	void CheckHit(float xCoord, float yCoord){
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(xCoord, yCoord,0));
		if ( Physics.Raycast (ray, out hit) ) {
			if ( hit.collider != null ){
				hit.collider.SendMessage("NodePick");
			}
		}
	}
	
	public void SoundPlay(){
		soundSelect.audio.Play();		
	}
	
	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if ( Input.GetKey(KeyCode.Escape) ){
			Application.Quit();
		}
		
		if ( onDrag ){
			xDelta = Input.mousePosition.x - xPosOrig;
			yDelta = Input.mousePosition.y - yPosOrig;
			
			// The move is applied only while the camera is inside the range, and the clamps below
			// pull back any overshoot from this frame.
			if ( Camera.main.transform.position.x <= 8 ){
				if (Camera.main.transform.position.x >= -8 ){
					Camera.main.transform.Translate(xDelta*Time.deltaTime*moveSpeed*-1, 0,0,Space.Self);
					
				}
			}
			if ( Camera.main.transform.position.x > 8 ){
				Camera.main.transform.position = new Vector3( 8, Camera.main.transform.position.y, Camera.main.transform.position.z );
			}
			if ( Camera.main.transform.position.x < -8 ){
				Camera.main.transform.position = new Vector3( -8, Camera.main.transform.position.y, Camera.main.transform.position.z );
			}
			xPosOrig = Input.mousePosition.x;
			yPosOrig = Input.mousePosition.y;
			
			// Absolute movement is summed per axis for the whole press; y counts here though it
			// never moves the camera.
			if ( xDelta != 0 ){
				if ( xDelta < 0 ){
					xDelta = xDelta*-1;
				}
				wasDragX += xDelta;
			}
			if ( yDelta != 0 ){
				if ( yDelta < 0 ){
					yDelta = yDelta*-1;
				}
				wasDragY += yDelta;
			}
			
		}
		
		if ( Input.GetMouseButtonDown(0) ){
			onDrag = true;
			wasDragX = 0;
			wasDragY = 0;
			xPosOrig = Input.mousePosition.x;
			yPosOrig = Input.mousePosition.y;
		}
		if ( Input.GetMouseButtonUp(0) ){
			// A press counts as a tap only if neither total exceeds deltaSafe: with 5, moves of +3
			// and -2 pixels sum to 5 and still tap, while one more pixel makes it a drag.
			if ( wasDragX <= deltaSafe && wasDragY <= deltaSafe ){
				CheckHit(Input.mousePosition.x, Input.mousePosition.y);
			}
			onDrag = false;
		}
	}
	
	
}
