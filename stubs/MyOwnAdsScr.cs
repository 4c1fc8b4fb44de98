// Stand-in for the ad service: it only holds whether an ad is shown.
using UnityEngine;

public class MyOwnAdsScr : MonoBehaviour {
	public bool adShow;
}
