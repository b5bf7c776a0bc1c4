// The game's three scenes, wired in code as the scene files would wire them. Only the objects that
// carry components are wired by hand; a field that the code only shows, hides or labels gets an
// empty placeholder object named after it, and missing art is a blank sprite.
using System;
using System.Linq;
using System.Reflection;
using RAIN.Core;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Host.Load calls this and then runs one frame, and Host.Start makes Load the engine's loader,
	/// so the game's Application.LoadLevel("FailedLevel") arrives here at the end of that frame. An
	/// unknown name throws ArgumentException before any object is made.
	/// </summary>
	public static void Build(string name)
	{
		switch (name)
		{
			case "Simple": Simple(); break;
			case "FailedLevel": FailedLevel(); break;
			case "MainMenu": MainMenu(); break;
			default: throw new ArgumentException("No scene named " + name);
		}
	}

	static void Simple()
	{
		// The prefab holder is inactive, so the engine never wakes the scripts of the shots and
		// effects under it, and Host.Find skips them. Instantiate copies only the shot's own
		// active flag and gives the clone no parent, so each fired clone is live.
		GameObject prefabs = Obj("Prefabs", active: false);
		GameObject effect = Obj("ChangeEffect", prefabs);
		GameObject impact = Obj("Impact", prefabs), trail = Obj("Trail", prefabs);
		impact.AddComponent<AudioSource>();
		trail.AddComponent<AudioSource>();
		Rigidbody playerShot = Shot("PlayerShot", prefabs, true, impact, trail);
		Rigidbody enemyShot = Shot("EnemyShot", prefabs, false, impact, trail);

		GamePlay play = Obj("GamePlay").AddComponent<GamePlay>();
		// Both arrays are set before Wire runs on GamePlay, and Wire fills only null fields, so
		// these two entries per side are kept.
		play.CarPlayer = new GameObject[2];
		play.RobotsPlayers = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject car = Obj("Car" + (i + 1), tag: "Player");
			// A 90 degree turn about y takes the car's forward (0, 0, 1) to (1, 0, 0). Its guns at
			// local x of -1 and 1 therefore sit at (0, 1, 1) and (0, 1, -1), and a shot at the
			// default speed of 20 leaves with velocity (20, 0, 0).
			car.transform.position = new Vector3(0, 1, 0);
			car.transform.rotation = Quaternion.Euler(0, 90, 0);
			car.AddComponent<Rigidbody>();
			car.AddComponent<Collider>();
			car.AddComponent<CollisonController>();
			car.AddComponent<RCCCarControllerV2>();
			car.AddComponent<Anim>().changeEffect = effect;
			car.AddComponent<AirCraftWing>().wings = Obj("Wings", car, false);
			car.AddComponent<fireButton>().bullets = Guns(car, playerShot);
			GameObject robot = Obj("Robot" + (i + 1), tag: "Player");
			robot.AddComponent<Collider>();
			robot.AddComponent<CollisonController>();
			robot.AddComponent<Anim>().changeEffect = effect;
			robot.AddComponent<RobotHit>().bullets = Guns(robot, playerShot);
			play.CarPlayer[i] = car;
			play.RobotsPlayers[i] = robot;
		}
		play.cm = Obj("CarCamera").AddComponent<RCCCarCamera>();
		play.CarCamera = play.cm.gameObject;
		play.fw = Obj("FlightCamera").AddComponent<FlightView>();
		Wire(play, "PauseScreen Loading coin Left Right Race Brake FlyingButton RobotButton CarBullet",
			"RobotBullet AntiRobotButton JoyStick AntiFlyingButton");

		// Turned 180 degrees, the enemy faces -z toward the cars 30 units away, so its guns' shots
		// leave with velocity (0, 0, -20).
		GameObject enemy = Obj("EnemyRobot", tag: "joy3");
		enemy.transform.position = new Vector3(0, 0, 30);
		enemy.transform.rotation = Quaternion.Euler(0, 180, 0);
		enemy.AddComponent<Collider>();
		enemy.AddComponent<EnemyHeathManager>();
		RobotAI ai = enemy.AddComponent<RobotAI>();
		GameObject[] enemyGuns = Guns(enemy, enemyShot);
		ai.EnemyBullet1 = enemyGuns[0];
		ai.EnemyBullet2 = enemyGuns[1];
		// The rig is a child of the enemy, and its working memory holds attackonplayer as true
		// from the first frame on.
		Obj("Rig", enemy).AddComponent<AIRig>().AI.WorkingMemory.SetItem("attackonplayer", true);

		PlayerHit turret = Obj("TurretZone").AddComponent<PlayerHit>();
		turret.S = Guns(turret.gameObject, enemyShot);
		Obj("Obstacle").AddComponent<ObjectFinish>();

		GameObject box = Obj("FloatingBox");
		box.transform.position = new Vector3(10, 60, 0);
		box.AddComponent<Rigidbody>();
		box.AddComponent<FloatingObjects>();
		GameObject buoy = Obj("Buoy");
		buoy.transform.position = new Vector3(20, 1, 0);
		buoy.AddComponent<Rigidbody>();
		floatwater water = buoy.AddComponent<floatwater>();
		water.floatHeight = 2;
		water.bounceDamp = 0.05f;

		Obj("Shooter").AddComponent<shoot>().projectile = playerShot;
		Obj("ShootButton").AddComponent<shootbuttonpressed>();
	}

	static void FailedLevel()
	{
		LevelFail fail = Obj("LevelFail").AddComponent<LevelFail>();
		// This must run before the next line: fail.replay stays null until Wire gives it a
		// placeholder, and RateUs then shares that same object, which its own Wire leaves alone
		// because the field is no longer null.
		Wire(fail, "Loading replay");
		RateUs rate = Obj("RateUs").AddComponent<RateUs>();
		rate.Replay = fail.replay;
		Wire(rate, "", "rateusDailog");
		for (int i = 1; i <= 3; i++)
		{
			GameObject icon = Obj("MoreGames" + i);
			icon.AddComponent<Image>();
			icon.AddComponent<MoreGamesForEnd>().itemNumber = i;
		}
	}

	static void MainMenu()
	{
		Camera cam = Obj("MainCamera", tag: "MainCamera").AddComponent<Camera>();
		Obj("Vungle").AddComponent<InitializeVungle>();
		Obj("Rating").AddComponent<Rating>().serverUrl = "https://promo.example/rating.plist";
		CheckRating check = Obj("CheckRating").AddComponent<CheckRating>();
		// The prompt is made inactive before IncentiveRate is added, so that script is not woken
		// until something shows the prompt.
		check.incentiveRating = Obj("RatePrompt", active: false);
		check.incentiveRating.AddComponent<IncentiveRate>();

		TimerForEnergy energy = Obj("Energy").AddComponent<TimerForEnergy>();
		energy.gameObject.AddComponent<Image>();
		energy.hoursBetweenCollection = 3;
		energy.fontSize = 30;
		energy.cam = cam;
		Wire(energy, "child posi unlimited");
		TimerInVIP spin = Obj("FreeSpin").AddComponent<TimerInVIP>();
		spin.gameObject.AddComponent<SpriteRenderer>();
		spin.hoursBetweenCollection = 4;
		spin.fontSize = 30;
		Wire(spin, "spin timerChild");
		DailyBonus bonus = Obj("DailyBonus").AddComponent<DailyBonus>();
		bonus.dailyPrizes = new[] { 100, 200, 300, 400, 500, 600, 1000 };
		Wire(bonus, "", "dailyBonus");

		GameObject icon = Obj("MoreGamesIcon");
		icon.AddComponent<Image>();
		icon.AddComponent<MoreGamesForMenu>();
		for (int i = 0; i < 3; i++)
		{
			GameObject slot = Obj("Slot" + i);
			slot.AddComponent<Image>();
			slot.AddComponent<GenericMoreGames>().myNumber = i;
		}
	}

	/// <summary>
	/// Setting a parent keeps the world place, so a new object at the origin would get a local
	/// offset of minus the parent's position. Zeroing the local position and rotation afterwards
	/// puts it on its parent. Activity is set last, when the object has no script yet to be told.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		GameObject o = new GameObject(name) { tag = tag };
		if (parent != null)
		{
			o.transform.parent = parent.transform;
			o.transform.localPosition = Vector3.zero;
			o.transform.localRotation = Quaternion.Euler(0, 0, 0);
		}
		o.SetActive(active);
		return o;
	}

	// A projectile prefab: its script, the particles it spawns, and its body.
	static Rigidbody Shot(string name, GameObject prefabs, bool player, GameObject impact, GameObject trail)
	{
		// Player and Enemy are always opposite. The Rigidbody is returned because bullet
		// instantiates it: Instantiate given a component clones that component's whole object and
		// returns the clone's matching component.
		GameObject shot = Obj(name, prefabs);
		ProjectileScript script = shot.AddComponent<ProjectileScript>();
		script.Player = player;
		script.Enemy = !player;
		script.impactParticle = impact;
		script.projectileParticle = trail;
		script.trailParticles = new GameObject[0];
		return shot.AddComponent<Rigidbody>();
	}

	static GameObject[] Guns(GameObject owner, Rigidbody shot)
	{
		GameObject[] guns = { Obj("LeftGun", owner), Obj("RightGun", owner) };
		guns[0].transform.localPosition = new Vector3(-1, 0, 0);
		guns[1].transform.localPosition = new Vector3(1, 0, 0);
		foreach (GameObject gun in guns) gun.AddComponent<bullet>().projectile = shot;
		return guns;
	}

	// What Unity's serialisation gives (empty arrays, styles; blank sprites for missing art), and
	// a placeholder child for each named field, the hidden ones inactive.
	static void Wire(MonoBehaviour script, string shown, string hidden = "")
	{
		// Only null public fields are touched here. Arrays become empty arrays of their element
		// type, a GUIStyle becomes a new style, and a Sprite becomes a blank 64 by 64 sprite named
		// after the field. Other null fields stay null, and value-type fields are never null, so
		// they keep their values.
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.GetValue(script) != null) continue;
			if (field.FieldType.IsArray) field.SetValue(script, Array.CreateInstance(field.FieldType.GetElementType(), 0));
			else if (field.FieldType == typeof(GUIStyle)) field.SetValue(script, new GUIStyle());
			else if (field.FieldType == typeof(Sprite))
			{
				Sprite blank = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
				blank.name = field.Name;
				field.SetValue(script, blank);
			}
		}
		// Names from the first list get active placeholder children and names from the second get
		// inactive ones; an empty list names nothing.
		string[] hiddenNames = hidden.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		foreach (string name in shown.Split(' ', StringSplitOptions.RemoveEmptyEntries).Concat(hiddenNames))
		{
			// Each name must be a public field of the script, or GetField gives null and the next
			// lines throw. A GameObject field gets the placeholder itself; any other field gets a
			// new component of the field's type added to the placeholder.
			FieldInfo field = script.GetType().GetField(name);
			GameObject placeholder = Obj(name, script.gameObject, !hiddenNames.Contains(name));
			field.SetValue(script, field.FieldType == typeof(GameObject) ? placeholder : placeholder.AddComponent(field.FieldType));
		}
	}
}
