/*
 * Reacts to the character's trigger contacts by tag and reports them to LevelManagerScr: cars are
 * resisted while charging and hurt otherwise, puddles hurt and push it forward for a second unless
 * charging, and power pickups start charging with an attached effect.
 */
using UnityEngine;
using System.Collections;

public class SpartanScr : MonoBehaviour {
	public GameObject levelMan;
	public GameObject powerEff;
	private bool slide;
	public float slideSpeed = 4;
	
	void OnTriggerEnter(Collider other){
		if ( other.tag == "car" ){
			if ( levelMan.GetComponent<LevelManagerScr>().isCharging ){
				levelMan.GetComponent<LevelManagerScr>().ResistNow();
				other.gameObject.SendMessage("ExplodeResist");
			}
			else{
				levelMan.GetComponent<LevelManagerScr>().HitBy();
			}
		}
		
		if ( other.tag == "puddle" ){
			if ( levelMan.GetComponent<LevelManagerScr>().isCharging == false ){
				StartCoroutine(SlideCor());
				levelMan.GetComponent<LevelManagerScr>().HitBy();
			}
		}
		
		if ( other.tag == "power" ){
			Destroy(other.gameObject);
			if ( !levelMan.GetComponent<LevelManagerScr>().isDead && levelMan.GetComponent<LevelManagerScr>().isCharging == false ){
				levelMan.GetComponent<LevelManagerScr>().ChargeNow();
				
				// The effect is parented to this object so it follows the character, and is
				// removed after ten seconds.
				GameObject powerEffObj = Instantiate(powerEff, transform.position, Quaternion.identity) as GameObject;
				powerEffObj.transform.parent = transform;
				
				StartCoroutine( DestroyLater(powerEffObj) );
			}
		}
		
	}
	
	IEnumerator DestroyLater( GameObject objPass ){
		yield return new WaitForSeconds(10);
		Destroy( objPass );
	}
	
	void Start () {
	
	}
	
	IEnumerator SlideCor(){
		slide = true;
		yield return new WaitForSeconds(1);
		slide = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Set for one second by SlideCor; the character slides toward positive x at slideSpeed
		// units per second.
		if ( slide == true ){
			transform.Translate(slideSpeed*Time.deltaTime,0,0);
		}
	}
}
