/*
 * Runs one level of a lane-based runner: it spawns traffic and pickups, scrolls the scenery,
 * handles touch input and the hero's animations, and keeps score, distance, level progress and the
 * end-of-run screens. GameStart, from the start button, launches repeating coroutines for
 * spawning, level-up and scoring, and each of these reschedules itself. The integer curStat drives
 * most of the code: 0 before the start, 1 walking, 2 and 3 running, 5 after death. The bools
 * isDead and stopEnv gate spawning, input and scrolling. Time.timeScale is shared by level-ups,
 * charging and pausing, each saving and restoring it on its own terms.
 */
using UnityEngine;
using System.Collections;

public class LevelManagerScr : MonoBehaviour {
	/// <summary>
	/// Only its animations are driven here, while spartanParent is the object that is moved between
	/// lanes and used as the origin of the shots.
	/// </summary>
	public GameObject spartan;
	public GameObject spartanParent;
	public GameObject env1;
	public GameObject env2;
	public GameObject env3;
	public GameObject build1;
	public GameObject build2;
	public GameObject car;
	public GameObject jet;
	public GameObject shotFab;
	public GameObject powerFab;
	/// <summary>
	/// Actual scroll speed of the scenery: envSpeed while walking or after a level is completed,
	/// envSpeed * 4 once running.
	/// </summary>
	public float envSpeedX;
	public GameObject car2;
	public GameObject car3;
	public GameObject shockFab;
	public GameObject pudObj;
	public GameObject myAds;
	public GameObject fbObj;

	public float strifeSpeed = 1.0f;
	
	/// <summary>
	/// Set while a lane change is in progress; Update moves the hero along z until the target lane
	/// is reached, then clears it.
	/// </summary>
	public bool strife = false;
	/// <summary>
	/// Tracks which lane the hero is in; it chooses the swipe direction that starts a lane change
	/// and the id passed to OnAttack and OnSword.
	/// </summary>
	public bool belowRoad = false;
	
	public int levelNum = 1;
	public int curLevel = 1;
	public int maxLevel = 9;
	/// <summary>
	/// 0 before start, 1 walking, 2 and 3 running, 5 after GameOver; scrolling and the pause button
	/// need 1 to 3, and input needs at least 2.
	/// </summary>
	public int curStat = 0;
		
	public bool isCharging = false;
	public bool isAttacking = false;
	public bool isResisting = false;
	public bool isSwordUp = false;
	public bool stopEnv = false;
	public bool isStrifing = false;
	public bool isDrag = false;
	public bool isDead = false;
	
	public int shotCtr = 0;
	
	public float envSpeed = 1;
	/// <summary>
	/// Time scale saved by ChargeNow and restored by BackToStat when the charge ends.
	/// </summary>
	public float origTimeScale;
	public bool timeChanged = false;
	public bool pauseSw = false;
	private float pauseTimeScale;
	public Texture2D pauseTex;
	
	public delegate void	EventDelegate( int eventId );
	public static event		EventDelegate OnGameOver;
	public static event		EventDelegate OnGameStart;
	public static event		EventDelegate OnAttack;
	public static event		EventDelegate OnSword;
	public static event		EventDelegate OnSpawnStop;	
	
	public string debugStr = "debug";
	
	public int speedInc = 3;
	public int score = 0;
	public int dis = 0;
	/// <summary>
	/// Distance that completes the level; 0 means ScoreInc never completes it.
	/// </summary>
	public int disGoal = 0;
	public int hiScore;
	public bool hasJet = false;
	
	/// <summary>
	/// Minimum vertical touch movement, in pixels per frame, that counts as a swipe.
	/// </summary>
	public int deltaPosLimit = 3;
	
	public bool carEn = true;
	public bool jetEn = true;
	public bool powerEn = true;
	public bool pudEn = true;
	public bool attackEn = true;
	public bool shockEn = true;
	public bool strifeEn = true;
	public int powerAddSpeedMax = 3;
	public int carAddSpeedMax = 3;
	public int jetAddSpeedMax = 3;
	
	public bool pudOnly = false;
	public bool helpOn = false;
	public bool alwaysCarTop;
	
	public int rainProb = 5;
	public int planeProb = 5;
	
	public int fbButtSize = 50;
	public int fbFontSize = 14;
	
	/// <summary>
	/// Sets button size 100 and font size 24 when the relevant side is at least 640 pixels: the
	/// width in Portrait, the height in any other orientation.
	/// </summary>
	void CheckHD () {
		if (Screen.orientation == ScreenOrientation.Portrait) {
			if (Screen.width >= 640) {
				fbButtSize = 100;
				fbFontSize = 24;
			}
		} else {
			if (Screen.height >= 640) {
				fbButtSize = 100;
				fbFontSize = 24;
			}
		}
	}
	
	/// <summary>
	/// Creates the "score" key with 0 on first run so later reads of it have a stored value.
	/// </summary>
	void IniPrefs () {
		if (PlayerPrefs.HasKey( "score" )) {
			hiScore = PlayerPrefs.GetInt( "score" );
		} else {
			PlayerPrefs.SetInt( "score" , 0 );
			hiScore = 0;
		}
	}
	
	void Awake () {
		// Time.timeScale carries over scene loads, so a speed raised by level-ups or a charge in
		// an earlier run is reset here.
		Time.timeScale = 1;
		IniPrefs();
		fbObj = GameObject.FindGameObjectWithTag( "fbtag" );
	}
		
	/// <summary>
	/// Waits curLevel * speedInc seconds, in scaled time, before each step: with speedInc 3 the
	/// steps come after 3, 6, 9 seconds and so on. At step one curLevel becomes 2 and curStat 2,
	/// which starts the run.
	/// </summary>
	IEnumerator	LevelInc () {
		yield return new WaitForSeconds( (curLevel * speedInc) );
		if (!isDead) {
			if (curLevel < maxLevel) {
				curLevel += 1;
				// From level 3 on each level adds 0.2 to the time scale. During a charge the boost
				// goes into the saved scale instead, because the charge's 2.2 would otherwise
				// overwrite it when BackToStat restores origTimeScale.
				if (curLevel >= 3) {
					if (isCharging) {
						origTimeScale = origTimeScale + 0.2f;
					} else {
						Time.timeScale += 0.2f;	
					}
				}
			}
			// curStat climbs 1, 2, 3 and stops there; RunNow fires only on the step that reaches
			// 2.
			if (curStat < 3) {
				curStat += 1;
				if (curStat == 2) {
					RunNow();	
				}
			}
			StartCoroutine( LevelInc() );
		}
	}
	
	IEnumerator	PowerSpawnCor () {
		// Random.Range with ints excludes the maximum, so the wait is 3 to 6 whole seconds.
		yield return new WaitForSeconds( Random.Range(3,7) );
		if (!isDead) {
			if (!isCharging) {
				PowerSpawn();
			}
			StartCoroutine( PowerSpawnCor() );
		}
	}
	
	void PowerSpawn () {
		// Half of the attempts spawn nothing; the rest pick one of the two lanes by a second coin
		// flip, at a random x from 24 to 29.
		if (Random.Range(0,2) == 1) {
			GameObject powerTemp;
			if (Random.Range(0,2) == 1) {
				powerTemp = Instantiate( powerFab , new Vector3( Random.Range(24,30), 1.8f, 2.0f ), Quaternion.identity ) as GameObject;
			} else {
				powerTemp = Instantiate( powerFab , new Vector3( Random.Range(24,30), 1.8f, -2.5f ), Quaternion.identity ) as GameObject;	
			}
			powerTemp.GetComponent<PowerScr>().DestroyLater( 10 );
			// curLevel / 2 is integer division: at curLevel 5, curStat 3 and powerAddSpeedMax 3
			// the added speed is 2 + 3 + 0..2, so 5 to 7.
			powerTemp.GetComponent<PowerScr>().carSpeed += ((curLevel/2) + curStat) + Random.Range( 0, powerAddSpeedMax );
			powerTemp.GetComponent<PowerScr>().moveNow = true;
		}
	}
	
	IEnumerator	CarSpawnCor () {
		yield return new WaitForSeconds( Random.Range(3,7) );
		if (!isDead) {
			if ((carEn)||(jetEn)) {
				CarSpawn();
			}
			StartCoroutine( CarSpawnCor() );
		}
	}
	
	void CarSpawn () {
		GameObject carTemp;
		// A 1 chooses a jet, so with planeProb 5 about one spawn in five is a jet. A disabled jet
		// forces 0 and a disabled car forces 1. CarSpawnCor calls this only when at least one of
		// them is enabled.
		int planeTemp = Random.Range( 0, planeProb );
		if (!jetEn) {
			planeTemp = 0;	
		}
		if (!carEn) {
			planeTemp = 1;	
		}
		if (planeTemp == 1) {
			if (Random.Range(0,2) == 1) {
				carTemp = Instantiate( jet , new Vector3( 25, 5.4f, 2.13f ), Quaternion.identity ) as GameObject;
				carTemp.GetComponent<JetScr>().belowRoad = false;
			} else {
				carTemp = Instantiate( jet , new Vector3( 25, 5.4f, -2.20f ), Quaternion.identity ) as GameObject;
				carTemp.GetComponent<JetScr>().belowRoad = true;
			}
			carTemp.GetComponent<JetScr>().DestroyLater( 20 );
			carTemp.GetComponent<JetScr>().carSpeed += ((curLevel/2) + curStat) + Random.Range( 0, jetAddSpeedMax );
			carTemp.GetComponent<JetScr>().moveNow = true;
			soundJet.audio.Play();
		} else {
			// Puddle when the roll is 1, about one in rainProb; pudEn false forces 2 so no puddle
			// appears, and pudOnly is checked last so it wins over pudEn.
			int pudTemp = Random.Range( 0, rainProb );
			if (!pudEn) {
				pudTemp = 2;	
			}
			if (pudOnly) {
				pudTemp = 1;	
			}
			if (pudTemp == 1) {
				if (Random.Range(0,2) == 1) {
					carTemp = Instantiate( pudObj , new Vector3( 25, 0.08f, 2.20f ), Quaternion.identity ) as GameObject;
					carTemp.GetComponent<CarScr>().belowRoad = false;
				} else {
					carTemp = Instantiate( pudObj , new Vector3( 25, 0.08f, -2.11f ), Quaternion.identity ) as GameObject;
					carTemp.GetComponent<CarScr>().belowRoad = true;
				}
				carTemp.GetComponent<CarScr>().DestroyLater( 10 );
				// Unlike the vehicles the puddle gets a fixed speed of envSpeed * 4, the same as
				// the running scroll speed set in RunNow.
				carTemp.GetComponent<CarScr>().carSpeed = envSpeed * 4;
				carTemp.GetComponent<CarScr>().moveNow = true;
			} else {
				// Roll 1 spawns car, roll 2 spawns car3, and roll 0 spawns car2; alwaysCarTop puts
				// each of them in the upper lane.
				int	carTemp2 = Random.Range( 0, 3 );
				if (carTemp2 == 1) {
					if ((Random.Range(0,2) == 1)||(alwaysCarTop)) {
						carTemp = Instantiate( car , new Vector3( 25, 1.53f, 2.13f ), Quaternion.identity ) as GameObject;
						carTemp.GetComponent<CarScr>().belowRoad = false;
					} else {
						carTemp = Instantiate( car , new Vector3( 25, 1.53f, -2.20f ), Quaternion.identity ) as GameObject;
						carTemp.GetComponent<CarScr>().belowRoad = true;
					}
				} else if (carTemp2 == 2) {
					if ((Random.Range(0,2) == 1)||(alwaysCarTop)) {
						carTemp = Instantiate( car3 , new Vector3( 25, 1.53f, 2.13f ), Quaternion.identity ) as GameObject;
						carTemp.GetComponent<CarScr>().belowRoad = false;
					} else {
						carTemp = Instantiate( car3 , new Vector3( 25, 1.53f, -2.20f ), Quaternion.identity ) as GameObject;
						carTemp.GetComponent<CarScr>().belowRoad = true;
					}

				} else {
					if ((Random.Range(0,2) == 1)||(alwaysCarTop)) {
						carTemp = Instantiate( car2 , new Vector3( 25, 1.53f, 2.13f ), Quaternion.identity ) as GameObject;
						carTemp.GetComponent<CarScr>().belowRoad = false;
					} else {
						carTemp = Instantiate( car2 , new Vector3( 25, 1.53f, -2.20f ), Quaternion.identity ) as GameObject;	
						carTemp.GetComponent<CarScr>().belowRoad = true;
					}
				}
				carTemp.GetComponent<CarScr>().DestroyLater( 10 );
				carTemp.GetComponent<CarScr>().carSpeed += ((curLevel/2) + curStat) + Random.Range( 0, carAddSpeedMax );
				carTemp.GetComponent<CarScr>().moveNow = true;
				soundCar.audio.Play();
			}
		}
	}
		
	/// <summary>
	/// Ends an attack, sword or charge after delayPass seconds; it does nothing once the hero is
	/// dead. It restores the saved time scale if a charge changed it, goes back to the animation
	/// for curStat, and clears every action flag so input is accepted again.
	/// </summary>
	IEnumerator	BackToStat ( int delayPass ) {
		yield return new WaitForSeconds(delayPass);
		if (!isDead) {
			isCharging = false;
			if (timeChanged) {
				Time.timeScale = origTimeScale;
				timeChanged = false;
			}
			if (curStat == 0) {
				spartan.animation.Play("idle");
				spartan.animation.wrapMode = WrapMode.Loop;
			} else if (curStat == 1) {
				spartan.animation.Play("walk");
				spartan.animation.wrapMode = WrapMode.Loop;
			} else if (curStat >= 2) {	
				spartan.animation.Play("run");
				spartan.animation.wrapMode = WrapMode.Loop;
			}
			isAttacking = false;
			isResisting = false;
			isSwordUp = false;
			stopEnv = false;
		}
	}

	IEnumerator ShowEndGui () {
		yield return new WaitForSeconds( 3.0f );
		// guiSW 2 makes OnGUI draw the death box with the restart and map buttons.
		guiSW = 2;
		myAds.GetComponent<MyOwnAdsScr>().adShow = true;
	}
	
	/// <summary>
	/// Level-complete sequence: the hero walks at base scroll speed for 5 seconds before the next
	/// scene loads; levelNum 8 leads to "End", any other level to "Complete".
	/// </summary>
	IEnumerator LoadCom () {
		envSpeedX = envSpeed;
		spartan.animation.Play("walk");
		spartan.animation.wrapMode = WrapMode.Loop;
		isDead = true;
		yield return new WaitForSeconds( 5.0f );
		if (levelNum == 8) {
			Application.LoadLevel ("End");				
		} else {
			Application.LoadLevel ("Complete");					
		}
	}
	
	/// <summary>
	/// curStat 2 keeps the scenery scrolling while isDead stops input, spawning and scoring.
	/// </summary>
	void LevelCom () {
		curStat = 2;
		isDead = true;
		OnSpawnStop(1);
		soundFoot.audio.Stop();
		// Raises the stored "level" to the next level only if it is higher, so replaying an
		// earlier level never lowers it.
		if ((levelNum + 1) > PlayerPrefs.GetInt("level")) {
			PlayerPrefs.SetInt( "level" , (levelNum+1));	
		}
		if ( OnGameOver != null ) {
			OnGameOver( 1 );
		}
		// When this run is below the stored best and "synclater" is 1, the stored best is sent
		// again; a new best is saved and sent instead.
		if ((score < PlayerPrefs.GetInt("score"))&& (PlayerPrefs.GetInt("synclater") == 1)) {
			fbObj.GetComponent<FBManagerScr>().CallFBAPIScore( PlayerPrefs.GetInt("score") );
		}
		if (score > PlayerPrefs.GetInt("score")) {
			PlayerPrefs.SetInt( "score" , score );
			fbObj.GetComponent<FBManagerScr>().CallFBAPIScore( score );
		}
		StartCoroutine( LoadCom() );
	}
	
	void GameOver () {
		// curStat 5 stops scrolling, hides the pause button and blocks touch input.
		curStat = 5;
		if ( OnGameOver != null ) {
			OnGameOver( 1 );
		}
		if ((score < PlayerPrefs.GetInt("score"))&& (PlayerPrefs.GetInt("synclater") == 1)) {
			fbObj.GetComponent<FBManagerScr>().CallFBAPIScore( PlayerPrefs.GetInt("score") );
		}
		if (score > PlayerPrefs.GetInt("score")) {
			PlayerPrefs.SetInt( "score" , score );		
			fbObj.GetComponent<FBManagerScr>().CallFBAPIScore( score );
		}
		StartCoroutine( ShowEndGui() );
	}

	/// <summary>
	/// Death by collision: everything stops at once and the death box follows after ShowEndGui's 3
	/// seconds.
	/// </summary>
	public void	HitBy () {
		OnSpawnStop(1);
		stopEnv = true;
		isDead = true;
		soundFoot.audio.Stop();
		soundHit.audio.Play();
		spartan.animation.Play("diehard");
		spartan.animation.wrapMode = WrapMode.Once;
		GameOver();
	}

	IEnumerator DelayDie () {
		yield return new WaitForSeconds(5.0f);
		DieBy();
	}
	
	/// <summary>
	/// Death by a jet in two stages: spawning and scrolling stop now, and DelayDie calls DieBy 5
	/// seconds later for the shots and the death animation.
	/// </summary>
	public void DiePlane () {
		isDead = true;
		// The hero stops and idles while the jet turns back.
		stopEnv = true;
		spartan.animation.Play("idlebattle");
		spartan.animation.wrapMode = WrapMode.Loop;
		OnSpawnStop(1);
		StartCoroutine( DelayDie() );
	}

	/// <summary>
	/// Spawns a shot 0.1 seconds apart at the hero's position plus 0 or 1 on each axis; shotCtr
	/// starts at 0 and the chain stops after it passes 5, so six shots come in all.
	/// </summary>
	IEnumerator PlaneShot () {
		yield return new WaitForSeconds(0.1f);
		Instantiate( shotFab , new Vector3( spartanParent.transform.position.x+Random.Range(0,2), spartanParent.transform.position.y+Random.Range(0,2), spartanParent.transform.position.z+Random.Range(0,2) ), Quaternion.identity );
		shotCtr += 1;
		if (shotCtr <= 5) {
			StartCoroutine( PlaneShot() );
		}
	}
	
	public void	DieBy () {
		stopEnv = true;
		soundFoot.audio.Stop();
		soundGun.audio.Play();
		spartan.animation.Play("die");
		spartan.animation.wrapMode = WrapMode.Once;
		StartCoroutine( PlaneShot() );
		GameOver();
	}
	
	/// <summary>
	/// A resist triggered during a charge resumes the charge after 1 second; without an active
	/// charge this changes nothing.
	/// </summary>
	IEnumerator BackToCharge () {
		yield return new WaitForSeconds( 1.0f );
		if (isCharging) {
			soundFoot.audio.Play();
			stopEnv = false;
			isResisting = false;
			spartan.animation.Play("charge");
			spartan.animation.wrapMode = WrapMode.Loop;
		}
	}
	
	/// <summary>
	/// Unlike the attack and the sword, a resist is allowed while charging, and it is followed by
	/// BackToCharge rather than BackToStat.
	/// </summary>
	public void	ResistNow () {
		if ((!isAttacking)&&(!isResisting)&&(!isSwordUp)&&(!isStrifing)&&(!isDead)) {
			soundFoot.audio.Stop();
			stopEnv = true;
			isResisting = true;
			spartan.animation.Play("resist");
			spartan.animation.wrapMode = WrapMode.Once;
			StartCoroutine( ShockDelay( 0.5f ) );
			StartCoroutine( BackToCharge() );
		}
	}
	
	void AttackNow () {
		// Every action is refused while another is running, while changing lanes or while dead;
		// this one is also refused while charging or when attackEn is off.
		if ((!isAttacking)&&(!isResisting)&&(!isSwordUp)&&(!isStrifing)&&(!isDead)&&(!isCharging)&&(attackEn)) {
			soundFoot.audio.Stop();
			stopEnv = true;
			isAttacking = true;
			spartan.animation.Play("attack");
			spartan.animation.wrapMode = WrapMode.Once;
			StartCoroutine( "BackToStat" , 1 );
			// Listeners get 2 for the lower lane and 1 for the upper lane.
			if (OnAttack != null) {
				if (belowRoad) {
					OnAttack(2);
				} else {
					OnAttack(1);
				}
			}
		}
	}
	
	IEnumerator DestroyLater ( GameObject objPass ) {
		yield return new WaitForSeconds(8.0f);
		Destroy( objPass );
	}
	
	IEnumerator ShockDelay ( float delayT ) {
		yield return new WaitForSeconds(delayT);
		// The shockwave object is removed by DestroyLater 8 seconds after it appears.
		GameObject shockTemp = Instantiate( shockFab , new Vector3(0,7,0), Quaternion.identity ) as GameObject;
		StartCoroutine( DestroyLater( shockTemp ) );
	}
	
	void SwordUp () {
		// Same guards as AttackNow, with shockEn as the switch; the shockwave follows after 1
		// second, where ResistNow waits 0.5.
		if ((!isAttacking)&&(!isResisting)&&(!isSwordUp)&&(!isStrifing)&&(!isDead)&&(!isCharging)&&(shockEn)) {
			soundFoot.audio.Stop();
			stopEnv = true;
			isSwordUp = true;
			spartan.animation["victory"].speed = 1.0f;
			spartan.animation.Play("victory");
			spartan.animation.wrapMode = WrapMode.Once;
			StartCoroutine( "BackToStat" , 1 );
			StartCoroutine( ShockDelay( 1.0f ) );
			if (OnSword != null) {
				if (belowRoad) {
					OnSword(2);
				} else {
					OnSword(1);
				}
			}
		}
	}
	
	void RunNow () {
		if (helpOn) {
			helpObj.renderer.enabled = false;
		}
		soundFoot.audio.Play();
		// Running scrolls four times faster than walking.
		envSpeedX = envSpeed * 4;
		spartan.animation.Play("run");
		spartan.animation.wrapMode = WrapMode.Loop;
	}
	
	/// <summary>
	/// Needs curStat 2 or more. For 10 seconds the time scale is set to 2.2 and power-ups stop
	/// spawning; BackToStat then puts back the scale saved here.
	/// </summary>
	public void ChargeNow () {
		if (curStat >= 2) {
			origTimeScale = Time.timeScale;
			Time.timeScale = 2.2f;
			timeChanged = true;
			isCharging = true;
			soundScream.audio.Play();
			spartan.animation.Play("charge");
			spartan.animation.wrapMode = WrapMode.Loop;
			StartCoroutine( "BackToStat" , 10 );
		}
	}
	
	/// <summary>
	/// Starts the run: spawning, level-up and score coroutines begin and the hero walks. RunNow
	/// follows later, from LevelInc.
	/// </summary>
	void GameStart () {
		
		if ( OnGameStart != null ) {
			OnGameStart( 1 );
		}		
		StartCoroutine( CarSpawnCor() );
		if (powerEn) {
			StartCoroutine( PowerSpawnCor() );
		}
		StartCoroutine( LevelInc() );
		StartCoroutine( ScoreInc() );
		curStat = 1;
		guiSW = 0;
		envSpeedX = envSpeed;
		spartan.animation.Play("walk");
		spartan.animation.wrapMode = WrapMode.Loop;
		if (helpOn) {
			helpObj.renderer.enabled = true;
		}
	}
	
	public GameObject			helpObj;
	public GameObject			scoreObj;
	public GameObject			scoreObj2;
	public TextMesh			scoreMesh;
	public TextMesh			scoreMesh2;
	
	public GameObject			scoreEff;
	public TextMesh			scoreMeshEff;
	
	public GameObject			disObj;
	public TextMesh			disMesh;
	public GameObject			disObj2;
	public TextMesh			disMesh2;
	
	/// <summary>
	/// 1 shows the start button, 2 the death box, 0 neither.
	/// </summary>
	public int guiSW = 1;
	
	public bool debugOn = true;
	
	public GameObject soundJet;
	public GameObject soundCar;
	public GameObject soundFoot;
	public GameObject soundHit;
	public GameObject soundGun;
	public GameObject soundScream;
	
	void Start () {	
		CheckHD();
		spartan.animation.Play("idle");
		spartan.animation.wrapMode = WrapMode.Loop;
		scoreMesh = scoreObj.GetComponent<TextMesh>();
		scoreMesh2 = scoreObj2.GetComponent<TextMesh>();
		scoreMeshEff = scoreEff.GetComponent<TextMesh>();
		disMesh = disObj.GetComponent<TextMesh>();
		disMesh2 = disObj2.GetComponent<TextMesh>();
		score = 0;
		dis = 0;
		// Until the first point is scored both score meshes show the stored best; UpdateScore then
		// replaces it with the running score.
		scoreMesh.text = "Hi Score: " + hiScore;
		scoreMesh2.text = "Hi Score: " + hiScore;
		if (helpOn) {
			helpObj.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Shows the points just gained by playing the score mesh's own animation.
	/// </summary>
	public void	ScoreEffNow ( int plusVal ) {
		scoreMeshEff.text = "+" + plusVal;
		scoreEff.animation.Play();
	}
	
	/// <summary>
	/// Ignored while a lane change is already under way; the movement itself happens in Update.
	/// </summary>
	void StrifeNow () {
		if ((!isStrifing)&&(strifeEn)) {
			isStrifing = true;
			strife = true;		
		}
	}
	
	public GUISkin		guiSkin ;
		
	public void UpdateScore ( int plusVal ) {
		if (!isDead) {
			score = score + plusVal;
			scoreMesh.text = "Score: " + score;
			scoreMesh2.text = "Score: " + score;
		}
	}
	
	/// <summary>
	/// One point and one metre per second of scaled time. The coroutine keeps rescheduling itself
	/// after death, but it counts only while alive.
	/// </summary>
	IEnumerator	ScoreInc () {
		yield return new WaitForSeconds( 1.0f );
		if (!isDead) {
			UpdateScore( 1 );
			dis += 1;
			disMesh.text = "Distance: " + dis + " m";
			disMesh2.text = "Distance: " + dis + " m";
			// LevelCom sets isDead, so the goal is handled once even though the loop goes on.
			if ((dis >= disGoal)&&(disGoal != 0)) {
				LevelCom();					
			}
		}
		StartCoroutine( ScoreInc() );
	}
	
	void Update () {
		if (curStat >= 2) {
			if (!isDead) {
				if (Input.touchCount == 1) {
					if (Input.GetTouch(0).phase == TouchPhase.Began) {
						isDrag = false;
					}
				}
				
				if (Input.touchCount == 1) {
					if (Input.GetTouch(0).phase == TouchPhase.Moved) {
						// Touch y counts from the bottom of the screen, so touches in the top
						// strip, fbButtSize pixels high, are ignored here; the pause and map
						// buttons sit in that strip.
						if (Input.GetTouch(0).position.y < (Screen.height - fbButtSize)) {
							Vector2 deltaTemp = Input.GetTouch(0).deltaPosition;
						debugStr = "delat y= " + deltaTemp.y;
							// A lane change needs a swipe toward the other lane, up from the lower
							// lane or down from the upper one; a swipe the other way is not
							// treated as a drag, so it still acts as a tap when it ends.
							if ((deltaTemp.y >= deltaPosLimit)&&(belowRoad)) {
								StrifeNow();
								isDrag = true;
							}
							if ((deltaTemp.y <= (-1 * deltaPosLimit))&&(!belowRoad)) {
								StrifeNow();
								isDrag = true;
							}
						}
					}
				}
				
				if (Input.touchCount == 1) {
					if (Input.GetTouch(0).phase == TouchPhase.Ended) {
						if (Input.GetTouch(0).position.y < (Screen.height - fbButtSize)) {
							// A touch that ended without triggering a lane change counts as a tap:
							// with hasJet it raises the sword, otherwise it attacks.
							if (!isDrag) {
								if (hasJet) {
									SwordUp();
								} else {
									AttackNow();
								}
							}
						}
					}		
				}
				
				if (Input.touchCount >= 2) {
					if (Input.GetTouch(0).phase == TouchPhase.Began) {
						if (Input.GetTouch(0).position.y < (Screen.height - fbButtSize)) {
						}
					}
				}
			}
			
		}
		if (Input.GetKeyDown( KeyCode.Escape)) {
			Application.Quit();
		}
		
		if (!stopEnv) {
			if ((curStat == 1)||(curStat == 2)||(curStat == 3)) {
				env1.transform.Translate( envSpeedX * -1 * Time.deltaTime, 0, 0 );
				env2.transform.Translate( envSpeedX * -1 * Time.deltaTime, 0, 0 );
				env3.transform.Translate( envSpeedX * -1 * Time.deltaTime, 0, 0 );
				// Each tile that passes x -30 jumps to x 60, so the scenery repeats without end;
				// build1 and build2 are flipped 180 degrees on each wrap.
				if (env1.transform.position.x <= -30) {	
					env1.transform.position = new Vector3( 60, 0, 0 );
					build1.transform.Rotate( 0, 180, 0 );
				}
				if (env2.transform.position.x <= -30) {	
					env2.transform.position = new Vector3( 60, 0, 0 );	
					build2.transform.Rotate( 0, 180, 0 );
				}		
				if (env3.transform.position.x <= -30) {	
					env3.transform.position = new Vector3( 60, 0, 0 );	
				}		
			}
		}
		
		if (strife) {
			if (belowRoad) {
				if (spartanParent.transform.position.z < 2.23f) {
					// Lane change speed grows with curStat: with strifeSpeed 1 and curStat 3 it is
					// 6 units per second, covering the 4.56 units between lanes in about 0.76
					// seconds.
					spartanParent.transform.Translate( 0, 0, strifeSpeed * curStat * 2 *  Time.deltaTime );
				} else {
					// Snaps to the exact lane position before clearing the flags, since a frame's
					// step can overshoot the limit.
					spartanParent.transform.position = new Vector3( 0, 1.7465f, 2.230f );
					strife = false;
					belowRoad = false;
					isStrifing = false;
				}
			} else {
				if (spartanParent.transform.position.z > -2.33f) {
					spartanParent.transform.Translate( 0, 0, strifeSpeed * curStat * 2 *  Time.deltaTime * -1 );
				} else {
					spartanParent.transform.position = new Vector3( 0, 1.7465f, -2.33f );
					strife = false;
					belowRoad = true;
					isStrifing = false;
				}
			}
		}
	}
	
	void PauseToggle () {
		if (pauseSw) {
			pauseSw = false;
			// Pausing keeps its own saved scale, so the one that a charge restores stays as it was.
			Time.timeScale = pauseTimeScale;
			AudioListener.volume = 1;
		} else {
			pauseSw = true;
			pauseTimeScale = Time.timeScale;
			// With time scale 0 every WaitForSeconds coroutine is held as well, so spawning,
			// scoring and level-ups stop until the pause ends.
			Time.timeScale = 0;
			AudioListener.volume = 0;
		}
	}
	
	void OnGUI () {
		if (guiSkin != null) {
			GUI.skin = guiSkin;
		}
		
		GUI.skin.button.fontSize = fbFontSize;
		GUI.skin.label.fontSize = fbFontSize;
		GUI.skin.box.fontSize = fbFontSize;
		
		if (guiSW == 1) {
			// The centred start button is two button-units wide; fbButtSize scales it, like the
			// other buttons, with the checks in CheckHD.
			if (GUI.Button( new Rect( ((Screen.width/2) - fbButtSize), ((Screen.height/2) - (fbButtSize/2)), (fbButtSize*2), fbButtSize ), "Charge!" )) {
				GameStart();
			}
		} else if (guiSW == 2) {
			GUI.Box( new Rect( ((Screen.width/2) - (fbButtSize*2) - 15), (5 + fbButtSize), (fbButtSize*4 + 30), (fbButtSize + 50) ), "YOU DIED!" );
			if (GUI.Button( new Rect( ((Screen.width/2) - (fbButtSize*2)), (40 + fbButtSize), (fbButtSize*2), fbButtSize ), "RESTART" )) {
				Application.LoadLevel( "Level" + levelNum );
			}
			if (GUI.Button( new Rect( (Screen.width/2), (40 + fbButtSize), (fbButtSize*2), fbButtSize ), "TO MAP" )) {
				Application.LoadLevel( "Map" );
			}
		}
		// The pause button shows only while the run is active, curStat 1 to 3, and the map button
		// only before it starts.
		if ((curStat == 1)||(curStat == 2)||(curStat == 3)) {				
			if (GUI.Button( new Rect( 5, 5, fbButtSize, fbButtSize ), pauseTex )) {
				PauseToggle();
			}
		}
		if (curStat == 0) {
			if (GUI.Button( new Rect( 5, 5, fbButtSize, fbButtSize ), "MAP" )) {
				Application.LoadLevel( "Map" );
			}			
		}
		
		
		// With debugOn, fixed-size buttons trigger the actions directly, without the touch guards
		// in Update.
		if (debugOn) {
			if (GUI.Button( new Rect( 10, 10, 100, 50), "start" )) {
				GameStart();
			}
			
			if (GUI.Button( new Rect( 10, 70, 100, 50), "attack" )) {
				AttackNow();
			}
			
			if (GUI.Button( new Rect( 10, 130, 100, 50), "strife" )) {
				StrifeNow();
			}
			
			if (GUI.Button( new Rect( 10, 200, 100, 50), "sword" )) {
				SwordUp();
			}
			
			if (GUI.Button( new Rect( 10, 270, 100, 50), "restart" )) {
				Application.LoadLevel( "Main" );
			}
			
			GUI.Label( new Rect( 10, 270, 500, 50), debugStr );
		}
	}
	
}
