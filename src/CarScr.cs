using UnityEngine;
using System.Collections;

public class CarScr : MonoBehaviour {

	public float carSpeed = 1f;
	public bool moveNow;
	public bool belowRoad;
	public GameObject levelMan;
	public GameObject explosiveFab;
	public GameObject soundEx;
	public bool isDestroyed;

	void OnEnable(){
		LevelManagerScr.OnAttack += OnAttack;
	}

	void OnDisable(){
		LevelManagerScr.OnAttack -= OnAttack;
	}

	/// <summary>
	/// Event id 2 is an attack in the lower lane, 1 in the upper. Only cars within reach ahead of
	/// the hero are hit; puddles can't be attacked.
	/// </summary>
	void OnAttack(int eventId){
		if (tag == "car" && !isDestroyed && (eventId == 2) == belowRoad && transform.position.x >= 0f && transform.position.x <= 6f) {
			Explode();
		}
	}

	// Sent by SpartanScr when the charging hero meets the car.
	void ExplodeResist(){
		if (!isDestroyed) {
			Explode();
		}
	}

	void Explode(){
		isDestroyed = true;
		collider.enabled = false;
		levelMan.GetComponent<LevelManagerScr>().UpdateScore(20);
		levelMan.GetComponent<LevelManagerScr>().ScoreEffNow(20);
		GameObject exploTemp = Instantiate(explosiveFab, transform.position, Quaternion.identity) as GameObject;
		StartCoroutine(DestroyExplo(exploTemp));
		soundEx.audio.Play();
	}

	// The car goes with its explosion.
	IEnumerator DestroyExplo(GameObject explo){
		yield return new WaitForSeconds(1f);
		Destroy(explo);
		Destroy(gameObject);
	}

	IEnumerator DestroyCor(int delayTime){
		yield return new WaitForSeconds(delayTime);
		Destroy(gameObject);
	}

	public void DestroyLater(int delayPass){
		StartCoroutine(DestroyCor(delayPass));
	}

	// Update is called once per frame
	void Update () {
		if (moveNow) {
			// Moves toward -x at carSpeed units per second.
			transform.Translate(carSpeed * -1f * Time.deltaTime, 0, 0);
		}
	}
}
