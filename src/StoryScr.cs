/*
 * Plays a timed caption cutscene and then loads the Map scene. animStat, set before Start, picks
 * the story: 0 runs the opening and 4 the ending. Each StoryTeller pass raises animStat, waits six
 * seconds, shows that step's caption and camera spot, and starts itself again, so from 0 the
 * captions change at 6 and 12 seconds and Map loads at 18.
 */
using UnityEngine;
using System.Collections;

public class StoryScr : MonoBehaviour {
	public GameObject spartan;
	public GameObject spartandead1;
	public GameObject spartandead2;
	public GameObject lyt;
	public GameObject storyText;
	public TextMesh storyTextMesh;
	public int animStat;
	
	IEnumerator StoryTeller(){
		animStat++;
		
		yield return new WaitForSeconds(6);
		
		if ( animStat == 1 ){
			storyTextMesh.text = "He went in search of\nhis 299 comrades";
			Camera.main.transform.position = new Vector3(12.8f,2.5f,-5);
			Camera.main.transform.rotation = Quaternion.identity;
		}
		if ( animStat == 2 ){
			storyTextMesh.text = "But instead found a glowing light\nthat brought him to our time";
			Camera.main.transform.position = new Vector3(25f,2.5f,-5);
			Camera.main.transform.rotation = Quaternion.identity;
		}
		if ( animStat == 3 ){
			Application.LoadLevel("Map");
		}
		
		if ( animStat == 5 ){
			storyTextMesh.text = "back to his time,\nhe raised his sword!";
			Camera.main.transform.position = new Vector3(12.8f,2.5f,-5);
			Camera.main.transform.rotation = Quaternion.identity;
		}
		if ( animStat == 6 ){
			storyTextMesh.text = "But found out..\nSpartans were already dead";
			Camera.main.transform.position = new Vector3(25f,2.5f,-5);
			Camera.main.transform.rotation = Quaternion.identity;
			
			spartandead1.animation.Play("die");
			spartandead2.animation.Play("diehard");
			
		}
		if ( animStat == 7 ){
			Application.LoadLevel("Map");
		}
		
		StartCoroutine(StoryTeller());
		
	}
	
	void Start () {
		// The screen stays on through the unattended cutscene.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		storyTextMesh = storyText.GetComponent<TextMesh>();
		if ( animStat == 0 ){
			storyTextMesh.text = "On the morning of the great battle,\n1 of the 300 spartans overslept";
			
			spartan.animation.Play("die");
			// Jumping to the end of the clip leaves the character lying in its final die pose from
			// the start.
			spartan.animation["die"].time = spartan.animation["die"].length;
			
			Camera.main.transform.position = new Vector3(1.8f,2.5f,-5);
			// Tilts the camera down 30 degrees around x; later steps reset rotation to identity.
			Camera.main.transform.Rotate(30,0,0);
			StartCoroutine(StoryTeller());
		}
		// The ending keeps the camera's current rotation, unlike the opening's tilt.
		if ( animStat == 4 ){
			storyTextMesh.text = "He found another\nat the end of the city";
			Camera.main.transform.position = new Vector3(1.8f,2.5f,-5);
			StartCoroutine(StoryTeller());
		}
		
	}
	
	void Update () {
	
	}
}
