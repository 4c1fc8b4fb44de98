/*
 * Fills Engine.scenes with a parameterless builder for each scene name. Each builder creates
 * GameObjects and sets the script fields that link them. Objects come from small helpers that
 * place a GameObject and add one more component each, so the helper that made an object tells you
 * its parts. Parenting makes the map nodes ride on the map, and makes the hero's model and the
 * buildings follow their holders.
 */
using UnityEngine;

// Builds the scenes that the scripts name, setting what the Inspector would. Art is left blank.
public static class Scenes {
	public static void Register() {
		// Main and End share one builder and differ only in the animStat the story script starts
		// from.
		Engine.scenes["Main"] = () => Story(0);
		Engine.scenes["End"] = () => Story(4);
		Engine.scenes["Map"] = Map;
		for (int n = 1; n <= 8; n++) {
			// Each builder captures its own copy; if they captured n, every builder would see its
			// value after the loop, 9.
			int levelNum = n;
			Engine.scenes["Level" + n] = () => Level(levelNum);
		}
		Engine.scenes["Complete"] = () => { };
	}

	static GameObject Make(string name, float x, float y, float z) {
		// The GameObject constructor already adds the object to Engine.objects, so whatever a
		// helper returns is already in the scene.
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, z);
		return o;
	}

	static GameObject Shown(string name, float x, float y, float z) {
		GameObject o = Make(name, x, y, z);
		o.AddComponent<Renderer>();
		return o;
	}

	static GameObject Animated(string name, float x, float y, float z) {
		GameObject o = Shown(name, x, y, z);
		o.AddComponent<Animation>();
		return o;
	}

	static GameObject Text(string name, float x, float y, float z) {
		GameObject o = Make(name, x, y, z);
		o.AddComponent<TextMesh>();
		return o;
	}

	static GameObject Sound(string name) {
		GameObject o = Make(name, 0, 0, 0);
		o.AddComponent<AudioSource>();
		return o;
	}

	/// <summary>
	/// Sizes the box per axis around the object's position and returns the same object, so helper
	/// calls can nest.
	/// </summary>
	static GameObject Box(GameObject o, float x, float y, float z) {
		o.AddComponent<Collider>().size = new Vector3(x, y, z);
		return o;
	}

	static void Camera(float x, float y, float z) {
		GameObject cam = Make("Main Camera", x, y, z);
		// Camera.main looks for this tag together with a Camera component.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
	}

	static Texture2D Tex(string name) {
		return new Texture2D { name = name };
	}

	static void Story(int animStat) {
		Camera(0, 2.5f, -5);
		StoryScr story = Make("story", 0, 0, 0).AddComponent<StoryScr>();
		story.animStat = animStat;
		story.storyText = Text("storyText", 0, 4, 0);
		story.spartan = Animated("spartan", 1.8f, 0, 0);
		story.spartandead1 = Animated("spartandead1", 24, 0, 1);
		story.spartandead2 = Animated("spartandead2", 26, 0, -1);
		story.lyt = Make("lyt", 12.8f, 10, 0);
	}

	// Eight nodes along x inside the map's pan of -8..8; each node's image and padlock ride on it.
	static void Map() {
		Camera(0, 0, -10);
		GameObject map = Make("map", 0, 0, 0);
		MapScr mapScr = map.AddComponent<MapScr>();
		mapScr.soundSelect = Sound("soundSelect");
		mapScr.nodeObjs = new GameObject[8];
		Texture2D green = Tex("green");
		Texture2D red = Tex("red");
		for (int i = 0; i < 8; i++) {
			// Nodes sit at -7, -5, ... 7, two units apart.
			float x = -7 + 2 * i;
			GameObject node = Box(Make("node" + (i + 1), x, 0, 0), 1, 1, 1);
			// Each node is placed before it is parented, because setting a parent doesn't move the
			// child; after that, moving the map moves every node.
			node.transform.parent = map.transform;
			MapNodeScr nodeScr = node.AddComponent<MapNodeScr>();
			nodeScr.levelNum = i + 1;
			nodeScr.mapObj = map;
			nodeScr.greenTex = green;
			nodeScr.redTex = red;
			nodeScr.nodeImgObj = Shown("nodeImg" + (i + 1), x, 0, 0);
			nodeScr.nodeImgObj.renderer.material.mainTexture = green;
			nodeScr.nodeImgObj.transform.parent = node.transform;
			// At z -0.1 the padlock sits in front of the node image, nearer the camera at z -10.
			nodeScr.padlock = Shown("padlock" + (i + 1), x, 0, -0.1f);
			nodeScr.padlock.transform.parent = node.transform;
			mapScr.nodeObjs[i] = node;
		}
	}

	// Templates are parked off the road at x -100, as prefabs that the level clones.
	static void Level(int levelNum) {
		Camera(0, 5, -12);
		GameObject manager = Make("levelManager", 0, 0, 0);
		LevelManagerScr level = manager.AddComponent<LevelManagerScr>();
		level.levelNum = levelNum;
		// The goal grows by 100 a level, so Level3 gets 300.
		level.disGoal = 100 * levelNum;
		level.pauseTex = Tex("pause");

		GameObject hero = Box(Make("spartanParent", 0, 1.7465f, 2.23f), 1, 3.4f, 1);
		SpartanScr spartanScr = hero.AddComponent<SpartanScr>();
		spartanScr.levelMan = manager;
		spartanScr.powerEff = Shown("powerEff", -100, 0, 0);
		level.spartanParent = hero;
		// Built at the holder's spot before parenting, because parenting doesn't move it; after
		// that it follows every move of the holder.
		level.spartan = Animated("spartan", 0, 1.7465f, 2.23f);
		level.spartan.transform.parent = hero.transform;

		level.env1 = Shown("env1", 0, 0, 0);
		level.env2 = Shown("env2", 30, 0, 0);
		level.env3 = Shown("env3", 60, 0, 0);
		// Buildings at z 6 ride with the first two road pieces; env3 has none.
		level.build1 = Shown("build1", 0, 0, 6);
		level.build1.transform.parent = level.env1.transform;
		level.build2 = Shown("build2", 30, 0, 6);
		level.build2.transform.parent = level.env2.transform;

		level.shotFab = Shown("shot", -100, 0, 0);
		level.shockFab = Shown("shock", -100, 0, 0);
		GameObject explosion = Shown("explosion", -100, 0, 0);
		GameObject soundEx = Sound("soundEx");
		// The three cars and the puddle share one explosion template and one explosion sound.
		level.car = Car("car", "car", 1.5f, manager, explosion, soundEx);
		level.car2 = Car("car2", "car", 1.5f, manager, explosion, soundEx);
		level.car3 = Car("car3", "car", 1.5f, manager, explosion, soundEx);
		level.pudObj = Car("puddle", "puddle", 0.1f, manager, explosion, soundEx);

		level.jet = Box(Shown("jet", -100, 5.4f, 0), 2, 1, 1);
		level.jet.AddComponent<Rigidbody>();
		JetScr jetScr = level.jet.AddComponent<JetScr>();
		jetScr.levelMan = manager;
		jetScr.explosiveFab = explosion;
		jetScr.soundEx = soundEx;
		level.powerFab = Box(Shown("power", -100, 1.8f, 0), 1, 1, 1);
		level.powerFab.tag = "power";
		level.powerFab.AddComponent<PowerScr>();

		level.scoreObj = Text("score", -6, 8, 0);
		// Each text has a twin at the same spot, 0.1 further from the camera.
		level.scoreObj2 = Text("score2", -6, 8, 0.1f);
		level.scoreEff = Text("scoreEff", 0, 5, 0);
		level.scoreEff.AddComponent<Animation>();
		level.disObj = Text("distance", 6, 8, 0);
		level.disObj2 = Text("distance2", 6, 8, 0.1f);
		level.helpObj = Shown("help", 0, 4, 0);

		level.soundJet = Sound("soundJet");
		level.soundCar = Sound("soundCar");
		level.soundFoot = Sound("soundFoot");
		level.soundHit = Sound("soundHit");
		level.soundGun = Sound("soundGun");
		level.soundScream = Sound("soundScream");
		level.myAds = Make("myAds", 0, 0, 0);
		level.myAds.AddComponent<MyOwnAdsScr>();
		GameObject fb = Make("fb", 0, 0, 0);
		fb.tag = "fbtag";
		fb.AddComponent<FBManagerScr>();
	}

	static GameObject Car(string name, string tag, float height, GameObject manager, GameObject explosion, GameObject soundEx) {
		// Height sets the collider's y size: 1.5 for cars, 0.1 for the flat puddle. The puddle's
		// tag is puddle, which CarScr's attack handler passes over because it needs the tag car.
		GameObject o = Box(Shown(name, -100, 0, 0), 2, height, 1);
		o.tag = tag;
		CarScr carScr = o.AddComponent<CarScr>();
		// As set in the Inspector, so that a car reaches the hero within its 10 s.
		carScr.carSpeed = 3;
		carScr.levelMan = manager;
		carScr.explosiveFab = explosion;
		carScr.soundEx = soundEx;
		return o;
	}
}
