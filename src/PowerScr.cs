/*
 * Power pickup that slides left at carSpeed units per second once moveNow is set, and removes
 * itself after a delay or when LevelManagerScr raises OnSpawnStop.
 */
using UnityEngine;
using System.Collections;

public class PowerScr : MonoBehaviour {
	public bool moveNow;
	public float carSpeed = 1;
	
	void OnEnable(){
		LevelManagerScr.OnSpawnStop += OnSpawnStop;
	}
	/// <summary>
	/// Unsubscribing keeps the static event from calling a disabled object.
	/// </summary>
	void OnDisable(){
		LevelManagerScr.OnSpawnStop -= OnSpawnStop;
	}
	
	IEnumerator DestroyCor(int delayTime){
		yield return new WaitForSeconds(delayTime);
		Destroy(gameObject);
	}
	public void DestroyLater(int delayPass){
		StartCoroutine(DestroyCor(delayPass));
	}
	
	void OnSpawnStop(int eventId){
		Destroy(gameObject);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if ( moveNow == true ){
			transform.Translate(-1*carSpeed*Time.deltaTime,0,0);
		}
		
	}
}
