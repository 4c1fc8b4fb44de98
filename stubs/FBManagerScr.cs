// Stand-in for the Facebook score service: there is no session here, so a score stays waiting to sync.
using UnityEngine;

public class FBManagerScr : MonoBehaviour {
	public void CallFBAPIScore(int score) {
		PlayerPrefs.SetInt("synclater", 1);
	}
}
