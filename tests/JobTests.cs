/*
 * Drives the game through the example's scene builders and commands. Each test then checks what
 * the steps leave behind: captions, drawn GUI text, playing clips, positions, time scale and
 * PlayerPrefs. Engine state is static and shared, so the assembly attribute runs tests one at a
 * time. The constructor, which xUnit runs before each test, clears saved prefs and restores time
 * scale and volume. Most cases place their own traffic rather than wait for spawns.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays each thing the game does through the example's scenes and commands.
public class JobTests {
	public JobTests() {
		// Without this, a pause (scale 0) or a charge (2.2) left by an earlier test would carry
		// into the next one.
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		AudioListener.volume = 1;
	}

	static T Get<T>(string name) where T : Component {
		return Example.Find(name).GetComponent<T>();
	}

	static string Text(string name) {
		return Get<TextMesh>(name).text;
	}

	static bool Drawn(string text) {
		return Engine.gui.Exists(c => c.text == text);
	}

	static string Playing(string name) {
		return Get<Animation>(name).playing;
	}

	// Starts a level with its spawns off, as the Inspector could set them, taps "Charge!" and
	// waits for the run.
	static LevelManagerScr Play(int levelNum, float wait = 3, int disGoal = 100) {
		// The tap at (400, 240) presses Charge!, and the default 3 s is 150 frames. pudEn is left
		// as it is, and disGoal 100 replaces the scene's 100 × levelNum.
		Example.Start("Level" + levelNum);
		LevelManagerScr level = Get<LevelManagerScr>("levelManager");
		level.carEn = level.jetEn = level.powerEn = false;
		level.disGoal = disGoal;
		Example.Tap(400, 240);
		Example.Wait(wait);
		return level;
	}

	// Places a spawn as LevelManagerScr's spawn does.
	static GameObject Spawn(GameObject template, float x, float y, float z) {
		GameObject o = Object.Instantiate(template, new Vector3(x, y, z), Quaternion.identity) as GameObject;
		CarScr car = o.GetComponent<CarScr>();
		if (car != null) {
			// The lane follows the sign of z: 2.13 is the upper lane and -2.2 the lower one
			// (belowRoad).
			car.belowRoad = z < 0;
			car.moveNow = true;
		}
		JetScr jet = o.GetComponent<JetScr>();
		if (jet != null) {
			jet.belowRoad = z < 0;
			jet.moveNow = true;
		}
		PowerScr power = o.GetComponent<PowerScr>();
		if (power != null) power.moveNow = true;
		return o;
	}

	[Fact]
	public void IntroShowsThreeCaptionsSixSecondsApartThenMap() {
		Example.Start("Main");
		Assert.Contains("overslept", Text("storyText"));
		Example.Wait(5.9f);
		Assert.Contains("overslept", Text("storyText"));
		Example.Wait(0.1f);
		Assert.Contains("299 comrades", Text("storyText"));
		Example.Wait(6);
		Assert.Contains("glowing light", Text("storyText"));
		Example.Wait(6);
		Assert.Equal("Map", Engine.scene);
	}

	[Fact]
	public void EndingShowsTheDeadSpartansThenMap() {
		Example.Start("End");
		Assert.Contains("another", Text("storyText"));
		Example.Wait(6);
		Assert.Contains("raised his sword", Text("storyText"));
		Assert.Equal("", Playing("spartandead1"));
		Example.Wait(6);
		Assert.Contains("already dead", Text("storyText"));
		Assert.Equal("die", Playing("spartandead1"));
		Assert.Equal("diehard", Playing("spartandead2"));
		Example.Wait(6);
		Assert.Equal("Map", Engine.scene);
	}

	[Fact]
	public void MapOnAFirstRunOpensLevelOneOnly() {
		Example.Start("Map");
		// With prefs cleared, the map starts at score 0, level 1 and active 1, with its camera on
		// node 1 at x -7.
		Assert.Equal(0, PlayerPrefs.GetInt("score"));
		Assert.Equal(1, PlayerPrefs.GetInt("level"));
		Assert.Equal(1, PlayerPrefs.GetInt("active"));
		Assert.Equal("red", Get<Renderer>("nodeImg1").material.mainTexture.name);
		Assert.Equal(-7, Camera.main.transform.position.x);
		Assert.False(Get<Renderer>("padlock1").enabled);
		for (int n = 2; n <= 8; n++) {
			Assert.True(Get<Renderer>("padlock" + n).enabled);
			Assert.False(Get<Renderer>("nodeImg" + n).enabled);
		}
		Example.Tap(496, 240);
		Assert.False(Drawn("LEVEL 2"));
	}

	[Fact]
	public void ChoosingALevelOpensItsDialog() {
		Example.Start("Map");
		Example.Tap(400, 240);
		Assert.True(Get<AudioSource>("soundSelect").isPlaying);
		Assert.True(Drawn("LEVEL 1") && Drawn("Let's Go!") && Drawn("CANCEL"));
		// An open dialog moves the map to z -15; CANCEL puts it back to 0 within a frame.
		Assert.Equal(-15, Example.Find("map").transform.position.z);
		Example.Tap(400, 315);
		Example.Wait(0.02f);
		Assert.False(Drawn("LEVEL 1"));
		Assert.Equal(0, Example.Find("map").transform.position.z);
		Example.Tap(400, 240);
		Example.Tap(400, 215);
		Assert.Equal("Level1", Engine.scene);

		// With level 3 saved, node 1 shows green and node 3 red, active becomes 3, and the camera
		// ends at node 3's x, -7 + 2 × 2 = -3.
		PlayerPrefs.SetInt("level", 3);
		Example.Start("Map");
		Example.Tap(592, 240);
		Assert.True(Drawn("LEVEL 3"));
		Assert.Equal("green", Get<Renderer>("nodeImg1").material.mainTexture.name);
		Assert.Equal("red", Get<Renderer>("nodeImg3").material.mainTexture.name);
		Assert.Equal(3, PlayerPrefs.GetInt("active"));
		Assert.Equal(-3, Camera.main.transform.position.x);
	}

	[Fact]
	public void PanningMovesTheCameraWithinBoundsAndIsNoTap() {
		Example.Start("Map");
		// A leftward drag of 200 takes the camera from -7 to -3. Drags of 1000 stop at the pan
		// limits 8 and -8, and a drag of 10 is not a tap.
		Example.Swipe(400, 240, -200, 0);
		Assert.Equal(-3, Camera.main.transform.position.x, 3);
		Example.Swipe(400, 240, -1000, 0);
		Assert.Equal(8, Camera.main.transform.position.x);
		Example.Swipe(400, 240, 1000, 0);
		Assert.Equal(-8, Camera.main.transform.position.x);
		Example.Swipe(400, 240, 10, 0);
		Assert.False(Drawn("LEVEL 1"));
	}

	[Fact]
	public void LevelStartCountsScoreAndDistance() {
		PlayerPrefs.SetInt("score", 42);
		Example.Start("Level1");
		Assert.Equal("Hi Score: 42", Text("score"));
		Assert.True(Drawn("Charge!"));
		Play(1, 1);
		Assert.Equal("walk", Playing("spartan"));
		Assert.Equal("Score: 1", Text("score"));
		// One second into the run, score and distance are both 1, and distance then gains a metre
		// a second.
		Assert.Equal("Distance: 1 m", Text("distance"));
		Example.Wait(1);
		Assert.Equal("Distance: 2 m", Text("distance"));

		Example.Start("Level1");
		// Before the run starts, the top-left tap returns to the map; during a run, the same tap
		// pauses.
		Example.Tap(30, 30);
		Assert.Equal("Map", Engine.scene);
	}

	[Fact]
	public void RunningSpeedsUpByStage() {
		LevelManagerScr level = Play(1);
		Assert.Equal(2, level.curStat);
		Assert.Equal("run", Playing("spartan"));
		float x = level.env1.transform.position.x;
		Example.Wait(1);
		// At curStat 2 a road piece moves 4 units in a second. By 9 s after the tap (3 + 1 + 5),
		// curLevel is 3 and the scale is 1.2.
		Assert.Equal(x - 4, level.env1.transform.position.x, 2);
		Assert.Equal(1, Time.timeScale);
		Example.Wait(5);
		Assert.Equal(3, level.curLevel);
		Assert.Equal(1.2f, Time.timeScale, 3);
	}

	[Fact]
	public void TrafficComesTowardTheHeroInItsLane() {
		Example.Start("Level1");
		LevelManagerScr level = Get<LevelManagerScr>("levelManager");
		level.jetEn = level.powerEn = level.pudEn = false;
		Example.Tap(400, 240);
		// Only cars stay on. By 6.1 s a cloned car has come in below x 25, in the lane its z
		// gives.
		Example.Wait(6.1f);
		CarScr car = Engine.objects.Find(o => o.name.EndsWith("(Clone)")).GetComponent<CarScr>();
		Assert.True(car.transform.position.x < 25);
		Assert.Equal(car.belowRoad, car.transform.position.z < 0);

		GameObject power = Spawn(level.powerFab, 27, 1.8f, 2);
		// After HitBy, a power-up far ahead at x 27 is gone within one frame.
		level.HitBy();
		Example.Wait(0.02f);
		Assert.DoesNotContain(power, Engine.objects);
	}

	[Fact]
	public void SwipesChangeLanes() {
		LevelManagerScr level = Play(1);
		Transform hero = level.spartanParent.transform;
		// y counts from the top, so dy 100 is a downward drag to the lower lane at z -2.33, and dy
		// -100 returns to 2.23.
		Example.Swipe(400, 300, 0, 100);
		Example.Wait(2);
		Assert.Equal(-2.33f, hero.position.z);
		Assert.True(level.belowRoad);
		Example.Swipe(400, 300, 0, -100);
		Example.Wait(2);
		Assert.Equal(2.23f, hero.position.z);
		Assert.False(level.belowRoad);
		Example.Swipe(400, 10, 0, 30);
		Example.Swipe(400, 300, 0, -100);
		Example.Wait(2);
		Assert.Equal(2.23f, hero.position.z);
	}

	[Fact]
	public void AttackExplodesACarInTheHerosLane() {
		LevelManagerScr level = Play(1);
		// A tap low on the screen attacks. Only the car in the hero's upper lane within x 0 to 6
		// explodes; the score becomes dis + 20, and the wreck goes after CarScr's 1 s delay.
		CarScr near = Spawn(level.car, 4, 1.53f, 2.13f).GetComponent<CarScr>();
		CarScr other = Spawn(level.car2, 4, 1.53f, -2.2f).GetComponent<CarScr>();
		Example.Tap(400, 400);
		Assert.True(near.isDestroyed);
		Assert.False(near.collider.enabled);
		Assert.False(other.isDestroyed);
		Assert.Equal("+20", Text("scoreEff"));
		Assert.Equal(level.dis + 20, level.score);
		Assert.Equal("attack", Playing("spartan"));
		Example.Wait(1);
		Assert.DoesNotContain(near.gameObject, Engine.objects);
	}

	[Fact]
	public void SwordDestroysAJetOverTheRoad() {
		LevelManagerScr level = Play(1);
		// The jet is noticed one frame after spawning. The sword destroys it only after a second,
		// and a second swing 0.1 s later scores nothing more.
		JetScr jet = Spawn(level.jet, 16, 5.4f, 2.13f).GetComponent<JetScr>();
		Example.Wait(0.02f);
		Assert.True(level.hasJet);
		Example.Tap(400, 400);
		Assert.Equal("victory", Playing("spartan"));
		Assert.False(jet.isDestroyed);
		Example.Wait(1);
		Assert.True(jet.isDestroyed);
		Assert.Equal(level.dis + 20, level.score);
		Assert.NotNull(Example.Find("shock(Clone)"));
		// A second sword does not score the destroyed jet again.
		Example.Wait(0.1f);
		Example.Tap(400, 400);
		Example.Wait(1.1f);
		Assert.Equal(level.dis + 20, level.score);
	}

	[Fact]
	public void ChargeResistsCarsAndEnds() {
		LevelManagerScr level = Play(1);
		// The power-up at x 1.5 reaches the hero within a second and sets the scale to 2.2; a car
		// met while charging explodes without killing the hero.
		Spawn(level.powerFab, 1.5f, 1.8f, 2);
		Example.Wait(1);
		Assert.True(level.isCharging);
		Assert.Equal(2.2f, Time.timeScale);
		CarScr car = Spawn(level.car, 4, 1.53f, 2.13f).GetComponent<CarScr>();
		Example.Wait(1);
		Assert.True(car.isDestroyed);
		Assert.False(level.isDead);
		Assert.Equal(level.dis + 20, level.score);
		// A stage reached during the charge goes into the scale that comes back.
		Example.Wait(4);
		Assert.False(level.isCharging);
		Assert.Equal(1.2f, Time.timeScale, 3);
	}

	[Fact]
	public void CarOrPuddleKillsTheHero() {
		LevelManagerScr level = Play(1);
		// A car at x 3 in the hero's lane kills within a second. YOU DIED! is not drawn at 1 s but
		// is by 4 s.
		Spawn(level.car, 3, 1.53f, 2.13f);
		Example.Wait(1);
		Assert.True(level.isDead);
		Assert.Equal("diehard", Playing("spartan"));
		Assert.False(Drawn("YOU DIED!"));
		Example.Wait(3);
		Assert.True(Drawn("YOU DIED!") && Drawn("RESTART") && Drawn("TO MAP"));
		Assert.Equal(level.score, PlayerPrefs.GetInt("score"));
		Assert.True(Get<MyOwnAdsScr>("myAds").adShow);
		Assert.Equal(1, PlayerPrefs.GetInt("synclater"));
		Example.Tap(350, 115);
		Assert.Equal("Level1", Engine.scene);
		Assert.False(Get<LevelManagerScr>("levelManager").isDead);

		PlayerPrefs.SetInt("score", 999);
		level = Play(1);
		Spawn(level.pudObj, 3, 0.08f, 2.2f);
		Example.Wait(2);
		Assert.True(level.isDead);
		Assert.InRange(level.spartanParent.transform.position.x, 3.9f, 4.1f);
		Example.Wait(3);
		Assert.Equal(999, PlayerPrefs.GetInt("score"));
		Example.Tap(450, 115);
		Assert.Equal("Map", Engine.scene);
	}

	[Fact]
	public void JetPassingKillsTheHeroByGunfire() {
		LevelManagerScr level = Play(1);
		// A jet passing at x -7.9 kills within 0.2 s. The test expects idlebattle first, then die
		// by 5.2 s, six shots by 6.2 s and the dialog by 8.2 s.
		Spawn(level.jet, -7.9f, 5.4f, 2.13f);
		Example.Wait(0.2f);
		Assert.True(level.isDead);
		Assert.Equal("idlebattle", Playing("spartan"));
		Example.Wait(5);
		Assert.Equal("die", Playing("spartan"));
		Example.Wait(1);
		Assert.Equal(6, Engine.objects.FindAll(o => o.name == "shot(Clone)").Count);
		Example.Wait(2);
		Assert.True(Drawn("YOU DIED!"));
	}

	[Fact]
	public void ReachingTheGoalUnlocksTheNextLevel() {
		// With a goal of 2 on level 8, the level pref goes to 9 and the score to 2, and five
		// seconds later the End scene follows.
		Play(8, 2, 2);
		Assert.Equal(9, PlayerPrefs.GetInt("level"));
		Assert.Equal(2, PlayerPrefs.GetInt("score"));
		Example.Wait(5);
		Assert.Equal("End", Engine.scene);

		Play(2, 2, 2);
		// A later win on level 2 keeps level at 9, and Complete loads between 4.9 and 5 s later.
		Assert.Equal(9, PlayerPrefs.GetInt("level"));
		Example.Wait(4.9f);
		Assert.Equal("Level2", Engine.scene);
		Example.Wait(0.1f);
		Assert.Equal("Complete", Engine.scene);
	}

	[Fact]
	public void PauseHoldsTimeAndSound() {
		LevelManagerScr level = Play(1);
		Example.Tap(30, 30);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		int dis = level.dis;
		Example.Wait(2);
		Assert.Equal(dis, level.dis);
		Example.Tap(30, 30);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, AudioListener.volume);
		// A pause during a charge keeps the scale that comes back when it ends.
		Spawn(level.powerFab, 1.5f, 1.8f, 2);
		Example.Wait(1);
		Example.Tap(30, 30);
		Example.Tap(30, 30);
		Assert.Equal(2.2f, Time.timeScale);
		Example.Wait(5);
		Assert.False(level.isCharging);
		Assert.Equal(1.2f, Time.timeScale, 3);
	}

	[Fact]
	public void EscapeQuits() {
		Example.Start("Map");
		Example.Key("Escape");
		Assert.True(Engine.quit);
		Example.Start("Level1");
		Assert.False(Engine.quit);
		Example.Key("Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void DebugPanelActsAsTheGame() {
		// With no wait the hero is still walking. On the panel at x 60, y 95 attacks and y 155
		// moves down a lane.
		LevelManagerScr level = Play(1, 0);
		Example.Tap(60, 95);
		Assert.Equal("attack", Playing("spartan"));
		Example.Wait(1.1f);
		Assert.Equal("walk", Playing("spartan"));
		Example.Tap(60, 155);
		Example.Wait(3);
		Assert.Equal(-2.33f, level.spartanParent.transform.position.z);
	}

	[Fact]
	public void AttackSparesCarsOutOfReachAndPuddles() {
		LevelManagerScr level = Play(1);
		// x -3 is behind the hero, x 9 is beyond the reach of 6, and the puddle has no car tag.
		CarScr behind = Spawn(level.car, -3, 1.53f, 2.13f).GetComponent<CarScr>();
		CarScr far = Spawn(level.car, 9, 1.53f, 2.13f).GetComponent<CarScr>();
		CarScr puddle = Spawn(level.pudObj, 4, 0.08f, 2.2f).GetComponent<CarScr>();
		Example.Tap(400, 400);
		Assert.Equal("attack", Playing("spartan"));
		Assert.False(behind.isDestroyed || far.isDestroyed || puddle.isDestroyed);
	}

	[Fact]
	public void PowerUpChargesOnlyARunningLivingHero() {
		// A power-up met right after Charge!, or after HitBy, is removed without starting a
		// charge.
		LevelManagerScr level = Play(1, 0);
		GameObject power = Spawn(level.powerFab, 0, 1.8f, 2);
		Example.Wait(0.1f);
		Assert.DoesNotContain(power, Engine.objects);
		Assert.False(level.isCharging);

		level = Play(1);
		level.HitBy();
		power = Spawn(level.powerFab, 0, 1.8f, 2);
		Example.Wait(0.1f);
		Assert.DoesNotContain(power, Engine.objects);
		Assert.False(level.isCharging);
	}

	[Fact]
	public void AnOpenDialogTakesNoOtherNode() {
		PlayerPrefs.SetInt("level", 8);
		Example.Start("Map");
		// Level 8 unlocks every node; with LEVEL 1's dialog open, node 2 takes no tap.
		Example.Tap(400, 240);
		Example.Tap(496, 240);
		Assert.True(Drawn("LEVEL 1"));
		Assert.False(Drawn("LEVEL 2"));
	}
}
