// The scenes the engine would load from its scene files: only the objects, names, tags,
// components and inspector values that the game's scripts look up or read.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		// Clearing first lets Register run again without duplicates; the adding order fixes the
		// load indices: MainMenu 0, WeaponSelectionScene 1, Level1 to Level3 2 to 4.
		Engine.scenes.Clear();
		Action<string, Action> add = (name, build) => Engine.scenes.Add(new KeyValuePair<string, Action>(name, build));
		add("MainMenu", MainMenu);
		add("WeaponSelectionScene", WeaponSelectionScene);
		for (int i = 1; i <= 3; i++) add("Level" + i, Level);
	}

	/// <summary>
	/// The active flag is set before any component is added, and AddComponent runs Awake only on an
	/// object active in its hierarchy, so scripts put on an inactive object or under an inactive
	/// parent get no Awake here.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
	{
		var g = new GameObject(name) { tag = tag };
		// Parenting before At matters: the stub's Transform keeps local values, so At's
		// coordinates are relative to the parent.
		g.transform.parent = parent == null ? null : parent.transform;
		g.SetActive(active);
		return g;
	}

	static GameObject At(this GameObject g, float x, float y, float z)
	{
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// The collider is centred on the object; for example Box(4, 3, 6) spans 4 units across, 3 up
	/// and 6 along z.
	/// </summary>
	static GameObject Box(this GameObject g, float x, float y, float z)
	{
		g.AddComponent<BoxCollider>().size = new Vector3(x, y, z);
		return g;
	}

	static DialogButton Button(string name, GameObject parent, string tag = "Untagged", int tagging = 0)
	{
		DialogButton b = Make(name, parent, tag).AddComponent<DialogButton>();
		b.Tagging = tagging;
		return b;
	}

	static void MainMenu()
	{
		// MainMenuScript is added while no other object of this scene exists yet; only its Start,
		// run in the first frame, comes after the whole scene is built.
		MainMenuScript menu = Make("MainMenu").AddComponent<MainMenuScript>();
		GameObject menuGui = Make("MenuSelectionGUI");
		foreach (string name in new[] { "PlayButton", "MoreButton", "StatsButton", "AchievementButton", "RateUsButton", "StoreButton" })
			Button(name, menuGui, "Button");
		GameObject levelGui = Make("WeaponSelectionGUI");
		Button("GameStartButton", levelGui, "Button");
		Button("BackButton", levelGui, "Button");
		menu.levelArray = new GameObject[3];
		menu.briefArray = new GameObject[3];
		for (int i = 1; i <= 3; i++)
		{
			// levelArray[i - 1] holds the group object of level i, with a normal button and a
			// hidden selected one, both carrying the level number as Tagging.
			GameObject level = menu.levelArray[i - 1] = Make("level" + i, levelGui);
			Button("level" + i + "_button", level, "Button", i);
			Button("level" + i + "_selected", level, "Button", i).gameObject.SetActive(false);
			// Only level 1's mission row and brief start active; those of levels 2 and 3 are made
			// inactive.
			GameObject missions = Make("level" + i + "_missions", level, "Untagged", i == 1);
			for (int j = 1; j <= 3; j++)
				Button("l" + i + "m" + j, missions, "Button", j).gameObject.AddComponent<SpriteRenderer>();
			menu.briefArray[i - 1] = Make("brief" + i, levelGui, "Untagged", i == 1);
		}
		Button("lockedMissionOkButton", Make("LockedMissionDialog"));
		GameObject rating = Make("RatingDialog");
		foreach (string name in new[] { "button_likeit", "button_notnow", "button_bug" })
			Button(name, rating);
		menu.LoadingBg = Make("LoadingBg", null, "Untagged", false);
	}

	static void WeaponSelectionScene()
	{
		Make("WeaponSelection").AddComponent<WeaponSelectionScript>();
		foreach (string name in Enum.GetNames(typeof(WeaponSelectionScript.WeaponType)).Concat(new[] { "StartButton" }))
			Button(name, null, "Button");
	}

	static AnimationClip Clip(float length) { return new AnimationClip { length = length }; }

	/// <summary>
	/// The returned prefab is out of Engine's object list, so Find never sees it and it takes part
	/// in the scene only through clones.
	/// </summary>
	static GameObject Detonator(int i)
	{
		GameObject d = Make("Detonator" + i);
		d.AddComponent<DetonatorForce>();
		return Engine.Prefab(d);
	}

	/// <summary>One level scene for Level1..Level3: the helicopter with its gun rig and weapons
	/// at the start of helipath, enemies in a column ahead of it, a jet to the right, a barrel to
	/// the left, a vehicle half right, the ground below, the dialogs and the prefabs.</summary>
	static void Level()
	{
		// Four detonator prefabs, index 0 to 3; the missile explodes with index 1 and every weapon
		// gets the whole array.
		GameObject[] detonators = Enumerable.Range(0, 4).Select(Detonator).ToArray();

		// The bullet prefab and its camera child both start inactive; Bullet.showCamera turns the
		// camera on in a fired copy.
		GameObject bullet = Make("Bullet", null, "Untagged", false);
		bullet.AddComponent<Rigidbody>().isKinematic = true;
		Make("BulletCamera", bullet, "Untagged", false).AddComponent<Camera>();
		Engine.Prefab(bullet);

		GameObject missile = Make("Missile", null, "Untagged", false).Box(1, 1, 1);
		missile.AddComponent<Rigidbody>().isKinematic = true;
		Missile missileScript = missile.AddComponent<Missile>();
		missileScript.prefab_detonator = detonators[1];
		missileScript.smoke_trail = Make("SmokeTrail", missile, "Untagged", false);
		Make("MissileCamera", missile, "Untagged", false).AddComponent<Camera>();
		Make("MissileBody", missile).AddComponent<MeshRenderer>();
		Engine.Prefab(missile);

		iTweenPath path = Make("HeliPath").AddComponent<iTweenPath>();
		path.pathName = "helipath";
		// Two nodes, (0,20,0) to (0,20,20), a straight 20-unit run whose start is where the
		// helicopter is placed.
		path.nodes.AddRange(new[] { new Vector3(0, 20, 0), new Vector3(0, 20, 20) });

		GameObject heli = Make("Helicopter").At(0, 20, 0).Box(4, 3, 6);
		heli.AddComponent<Rigidbody>().isKinematic = true;
		heli.AddComponent<ItweenMoveTest>();
		heli.AddComponent<AudioSource>();
		Make("PlayerCollider", heli, "PlayerCollider").Box(3, 3, 3);
		GameObject rig = Make("GunRig", heli);
		rig.AddComponent<AudioSource>().Play();
		// Hierarchy: weapon under Main Camera under GunRig under Helicopter, so a weapon's FPS has
		// the camera as transform.parent and an enemy's missile homes on GunRig.
		GameObject cam = Make("Main Camera", rig, "MainCamera");
		cam.AddComponent<Camera>();
		GameObject loading = Make("LoadingBg", null, "Untagged", false);
		var weapons = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// Casting 0 to 3 names each weapon after its WeaponType value, so weapons[i] and
			// WeaponType i line up for GamePlay.
			GameObject w = weapons[i] = Make(((WeaponSelectionScript.WeaponType)i).ToString(), cam, "Untagged", false);
			w.AddComponent<AudioSource>();
			Animation a = w.AddComponent<Animation>();
			a.AddClip(Clip(1.2f), "Show");
			a.AddClip(Clip(3.2f), "Reload");
			a.AddClip(Clip(0.1f), "Single_Shot");
			FPS fps = w.AddComponent<FPS>();
			fps.nosel = Make("nosel", w).At(0, -0.3f, 1).transform;
			Make("muzzle_flash", w).AddComponent<Animation>().AddClip(Clip(0.05f), "Flash");
			Make("Sparks", w).AddComponent<ParticleAnimator>();
			fps.LoadingBackground = loading;
			fps.prefab_bullet = bullet;
			fps.Detonators = detonators;
			fps.crosshair = new Texture2D(64, 64) { name = "crosshair" };
			fps.crosshair2 = new Texture2D(64, 64) { name = "crosshair2" };
		}
		Make("GamePlay").AddComponent<GamePlay>().playerWeaponsArray = weapons;
		Make("Timer").AddComponent<GameTimer>();

		var enemies = new GameObject[40];
		for (int i = 0; i < enemies.Length; i++)
		{
			// Enemies stand in one column at x 0, y 20: Enemy1 at z 40, Enemy40 at z 118.
			// Intervals cycle from 10 to 17 seconds, so Enemy1 and Enemy9 both attack every 10.
			GameObject e = enemies[i] = Make("Enemy" + (i + 1), null, "Enemy").At(0, 20, 40 + 2 * i);
			e.AddComponent<Enemy>().attackInterval = 10 + i % 8;
			Make("Head", e).At(0, 1.5f, 0).Box(0.6f, 0.6f, 0.6f);
			Make("Body", e).Box(1, 2, 1);
		}
		GameObject launcher = Make("MissileLauncher", null, "Enemy").At(30, 20, 40);
		Enemy launcherEnemy = launcher.AddComponent<Enemy>();
		// Only the launcher has prefab_missile, so it fires missiles every 6 seconds where the
		// others damage the player directly.
		launcherEnemy.attackInterval = 6;
		launcherEnemy.prefab_missile = missile;
		Make("Body", launcher).Box(1, 2, 1);
		// Area1 gets Enemy1 to Enemy20 plus the launcher, 21 in all; Area2 gets Enemy21 to
		// Enemy40.
		Make("Area1", null, "Area").AddComponent<Area>().enemies = enemies.Take(20).Concat(new[] { launcher }).ToArray();
		Make("Area2", null, "Area").AddComponent<Area>().enemies = enemies.Skip(20).ToArray();

		Make("JetF16", null, "Plane").At(40, 20, 0).Box(4, 2, 6).AddComponent<JetF16>();
		Make("Barrel", null, "Barrel").At(-40, 20, 0).Box(2, 2, 2).AddComponent<OilTank>();
		Make("Vehicle", null, "Vehicle").At(30, 20, 30).Box(3, 2, 3).AddComponent<Vehicle>();
		// A centre at -0.5 with height 1 puts the ground's top face at y 0.
		Make("Ground", null, "Dirt").At(0, -0.5f, 0).Box(1000, 1, 1000);

		Make("HeadshotText").AddComponent<TextMesh>().text = "Headshot";
		Make("Damage").AddComponent<MeshRenderer>();
		GameObject objective = Make("ObjectiveText").At(0, 10, 5);
		objective.AddComponent<TextMesh>();
		Make("ObjectiveBg", objective).AddComponent<MeshRenderer>();
		for (int i = 1; i <= 10; i++) Make("HealthBar" + i);
		GameObject panel = Make("Scoring Panel");
		Button("PauseButton", panel);
		foreach (string name in new[] { "ScoreKillText", "ScoreTimeText", "ScorePointsText" })
			Make(name, panel).AddComponent<TextMesh>();
		GameObject pause = Make("GamePauseDialog");
		foreach (string name in new[] { "ResumeButton", "HomeButton", "RestartButton" })
			Button(name, pause);
		GameObject over = Make("GameOverDialog");
		foreach (string name in new[] { "gameover_button_restart", "gameover_button_home", "SubmitScoreButton", "gameover_button_nextMission" })
			Button(name, over);
		foreach (string name in new[] { "text_time", "text_points", "text_kills" })
			Make(name, over).AddComponent<TextMesh>();
		GameObject inset = Make("TimeBarInset");
		inset.AddComponent<GUITexture>().pixelInset = new Rect(10, 10, 160, 48);
		inset.AddComponent<MultiresolutionObject>();
	}
}
