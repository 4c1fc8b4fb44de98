/*
 * Drives one jet enemy that moves left along x while moveNow is set, reporting to the level
 * manager through levelMan. A sword event, or the manager's isCharging flag once the jet reaches x
 * 15, blows it up for 20 points. If it passes x -8 intact, it calls DiePlane and later turns back.
 * A spawn-stop event makes it climb unless it has already passed.
 */
using UnityEngine;
using System.Collections;

public class JetScr : MonoBehaviour {

	public float carSpeed = 1f;
	public bool moveNow;
	public bool moveBack;
	public GameObject explosiveFab;
	public bool belowRoad;
	public GameObject levelMan;
	public bool isDestroyed;
	private bool flyUp;
	public bool canFloat = true;
	public GameObject soundEx;

	/// <summary>
	/// The handlers are attached to static events, so they are removed on disable to keep a
	/// disabled or destroyed jet from still receiving them.
	/// </summary>
	void OnEnable(){
		LevelManagerScr.OnSword += OnSword;
		LevelManagerScr.OnSpawnStop += OnSpawnStop;
	}

	void OnDisable(){
		LevelManagerScr.OnSword -= OnSword;
		LevelManagerScr.OnSpawnStop -= OnSpawnStop;
	}

	void OnSpawnStop(int eventId){
		if (canFloat) {
			flyUp = true;
		}
	}


	IEnumerator DestroyExplo(GameObject explo){
		
		yield return new WaitForSeconds(1f);
		Destroy (explo);
	}


	IEnumerator SwordCor (int eventId){

		yield return new WaitForSeconds (1f);
		// The hit counts only if, one second after the sword, the jet is still between -8 and 18
		// on x and not already destroyed.
		if (!isDestroyed && this.transform.position.x <= 18f && this.transform.position.x >= -8f) {
		
			// Set first so later sword events, the charge check and the x -8 check in Update no
			// longer act on this jet.
			isDestroyed = true;
			levelMan.GetComponent<LevelManagerScr>().UpdateScore(20);
			levelMan.GetComponent<LevelManagerScr>().ScoreEffNow(20);
			this.rigidbody.isKinematic = false;
			GameObject exploTemp = Instantiate(explosiveFab, this.transform.position, Quaternion.identity) as GameObject;
			StartCoroutine(DestroyExplo(exploTemp));
			soundEx.audio.Play();
		}
	}

	void OnSword(int eventId){

		StartCoroutine (SwordCor (eventId));
	}

	IEnumerator DestroyCor (int delayTime){
		yield return new WaitForSeconds (delayTime);
		Destroy (gameObject);
	}

	public void DestroyLater(int delayPass){
		StartCoroutine (DestroyCor (delayPass));
	}

	// Use this for initialization
	void Start () {
	
	}

	IEnumerator MoveBackCor(){
		yield return new WaitForSeconds(3f);
		// Translate works in local space, so after this 180° turn the same negative x step in
		// Update moves the jet the opposite way in world space.
		this.transform.Rotate(0, 180f, 0);
		moveNow = false;
		moveBack = true;

	}

	IEnumerator ExResistCor(){

		// Set before the 0.3 s wait because Update runs the charge check every frame and would
		// otherwise start this coroutine again.
		isDestroyed = true;
		yield return new WaitForSeconds(0.3f);
		levelMan.GetComponent<LevelManagerScr>().UpdateScore(20);
		levelMan.GetComponent<LevelManagerScr>().ScoreEffNow(20);
		this.rigidbody.isKinematic = false;
		GameObject exploTemp = Instantiate(explosiveFab, this.transform.position, Quaternion.identity) as GameObject;
		StartCoroutine(DestroyExplo(exploTemp));
		soundEx.audio.Play();
	}
	
	// Update is called once per frame
	void Update () {
		if (moveNow) {

			// Written every frame while moving; the bounds are strict, so at exactly x 18 or -8
			// hasJet is false.
			if (this.transform.position.x < 18f && this.transform.position.x > -8f) {
				
				levelMan.GetComponent<LevelManagerScr>().hasJet = true;
			} else {

				levelMan.GetComponent<LevelManagerScr>().hasJet = false;
			}
		
			this.transform.Translate (carSpeed * -1f * Time.deltaTime, 0, 0);

			if (this.transform.position.x <= 15f && !isDestroyed && levelMan.GetComponent<LevelManagerScr>().isCharging){
				levelMan.GetComponent<LevelManagerScr>().ResistNow();
				StartCoroutine(ExResistCor());
			}

			if (this.transform.position.x < -8f && !isDestroyed && !levelMan.GetComponent<LevelManagerScr>().isDead) {
				// Stops a later spawn-stop event from lifting this jet.
				canFloat = false;
				levelMan.GetComponent<LevelManagerScr>().DiePlane();
				StartCoroutine(MoveBackCor());
			}
		}

		if (moveBack) {
			
			this.transform.Translate (carSpeed * -1f * Time.deltaTime, 0, 0);
		}

		if (flyUp) {
				// Climbs at five times carSpeed, e.g. 5 units per second when carSpeed is 1.
				this.transform.Translate(0, carSpeed * Time.deltaTime * 5f, 0);
		}
	}
}
