/*
 * Shows one level on the map: locked if beyond the saved "level" progress, red if it is the saved
 * "active" level. A tap relayed by MapScr calls NodePick, which makes this node the only red one,
 * saves it as active and opens an OnGUI entry screen whose buttons load the level scene or cancel,
 * each reporting to MapScr.OnConfirm.
 */
using UnityEngine;

public class MapNodeScr : MonoBehaviour {
	
	public GameObject nodeImgObj;
	public GameObject padlock;
	public GameObject mapObj;
	public int levelNum = 1;
	public Texture2D greenTex;
	public Texture2D redTex;
	public bool activeNode;
	
	
	public bool showLevelEnter;
	private bool origActState;
	public GUISkin guiSkin;
	public int buttSize = 50;
	public int fontSize = 14;
	
	
	/// <summary>
	/// Tests the short side of the screen (width in portrait, height otherwise); at 640 pixels or
	/// more the button and font sizes go from 50 and 14 to 100 and 24.
	/// </summary>
	private void CheckHD(){
		if ( Screen.orientation == ScreenOrientation.Portrait){
			if ( Screen.width >= 640 ){
				buttSize = 100;
				fontSize = 24;
			}
		}
		else{
			if ( Screen.height >= 640 ){
				buttSize = 100;
				fontSize = 24;
			}
		}
	}
	
	private void NodePick(){
		if ( !showLevelEnter ){
			CheckHD ();
			mapObj.GetComponent<MapScr>().SoundPlay();
			// Every node, this one included, is reset to green first, so the red texture set next
			// ends up on this node alone.
			mapObj.GetComponent<MapScr>().DeactivateNodes();
			nodeImgObj.renderer.material.mainTexture = redTex;
			PlayerPrefs.SetInt("active", levelNum);
			CenterCam();
			activeNode = true;
			showLevelEnter = true;
			
			mapObj.GetComponent<MapScr>().OnConfirm( true );
		}
	}
	
	public void Deactivate(){
		activeNode = false;
		nodeImgObj.renderer.material.mainTexture = greenTex;
	}
	
	void CenterCam(){
		Camera.main.transform.position = transform.position;
		// Translate works in the camera's own space here, so it steps back three units along its
		// facing direction.
		Camera.main.transform.Translate(0,0,-3);
	}
	
	// Use this for initialization
	void Start () {
		if ( levelNum > PlayerPrefs.GetInt("level") ){
			nodeImgObj.renderer.enabled = false;
			collider.enabled = false;
			padlock.renderer.enabled = true;
		}
		else{
			padlock.renderer.enabled = false;
		}
		
		if ( PlayerPrefs.HasKey("active") ){
			if ( PlayerPrefs.GetInt("active") == levelNum ){
				CenterCam();
				nodeImgObj.renderer.material.mainTexture = redTex;
			}
			else{
				nodeImgObj.renderer.material.mainTexture = greenTex;
			}
		}
		else{
			if ( levelNum == 1 ){
				PlayerPrefs.SetInt("active", 1);
				CenterCam ();
				nodeImgObj.renderer.material.mainTexture = redTex;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void OnGUI(){
		if ( showLevelEnter ){
			if ( guiSkin != null ){
				GUI.skin = guiSkin;
			}
			
			GUI.skin.button.fontSize = fontSize;
			GUI.Box(new Rect(10,10,Screen.width-20,Screen.height - 20), "LEVEL " + levelNum);
			// Both buttons are buttSize*2 wide and centred; with buttSize 50 on an 800x480 screen
			// this one sits at x 350, y 190 and Cancel at y 290.
			if ( GUI.Button( new Rect( Screen.width/2 - buttSize, Screen.height/2 - buttSize, buttSize*2, buttSize ), "Let's Go!" ) ){
				Application.LoadLevel("Level"+levelNum);
			}
			if ( GUI.Button( new Rect( Screen.width/2 - buttSize, Screen.height/2 + buttSize, buttSize*2, buttSize ), "CANCEL" ) ){
				showLevelEnter = false;
				
				mapObj.GetComponent<MapScr>().OnConfirm( false );
			}
		}
	}
}
