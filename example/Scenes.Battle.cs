/*
 * Builds the battle scene, and the prefabs it draws on, entirely in code. Prefabs creates template
 * objects with EngineHost.Prefab and wires their components. It registers most of them under
 * Resources-style paths and keeps the rest in the static fields. Battle then places terrain,
 * controllers, spawners, quest points, pickups and the HUD canvas, and hands them those fields and
 * paths. Prefabs therefore has to run before Battle; otherwise the arrays still hold nulls and
 * reading effects[i].name throws. Settings throughout are written as short strings that S parses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	// Assets the battle scene refers to without loading them from Resources.
	static GameObject single, hpBar, rocket, bomb;
	/// <summary>
	/// Each entry's index is the id Battle gives it. Effect ids used elsewhere point into effects:
	/// a shell's 2, a pickup's 4, and the buffs' 6 to 11. The module ids 0 to 6 are the same
	/// numbers the hangar gives its ZRModuleStaff entries.
	/// </summary>
	static GameObject[] effects = new GameObject[13], modules = new GameObject[7];

	static void Battle()
	{
		// A 400 by 400 box one unit thick, whose top face lies at y 0.
		Build.Box(Build.Obj("Terrain", null, 0, -0.5f, 0), new Vector3(400, 1, 400));
		var road = Build.Obj("Road", null, 0, 2, 0);
		road.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { new Vector3(-3, 0, -60), new Vector3(3, 0, -60), new Vector3(-3, 0, 60), new Vector3(3, 0, 60) } };
		road.AddComponent<ZRRoad>();

		var gc = Build.Obj("GameController").AddComponent<ZRGameController>();
		gc.single = single;
		// Loads the prefab that Prefabs registered as System/Connector, so registration has to
		// come first.
		gc.multiplayer = (GameObject)Resources.Load("System/Connector");
		gc.laserMaterial = Build.Material("Laser");
		gc.respawnTime = 5;
		gc.hellTime = 3;

		// The camera sits 25 up and 20 behind its rig, pitched down 50 degrees; ZRCamera goes on
		// the rig, the camera's parent.
		var cam = Build.Obj("MainCamera", Build.Obj("CameraRig").transform, 0, 25, -20);
		cam.tag = "MainCamera";
		cam.transform.localRotation = Quaternion.Euler(50, 0, 0);
		cam.AddComponent<Camera>();
		cam.transform.parent.gameObject.AddComponent<ZRCamera>();

		Build.Obj("Input").AddComponent<ZRInput>();
		var ui = Build.Obj("UIDispatcher").AddComponent<ZRUIDispatcher>();
		ui.respawnTimer = new ZRValue(10);
		var sounds = Build.Obj("Sounds");
		sounds.AddComponent<AudioSource>();
		var zs = sounds.AddComponent<ZRSounds>();
		foreach (var s in new[] { "Rifle", "Ricochet", "Explosion", "Beep" }) zs.clips.Add(new ZRClipReference { name = s, clips = new[] { Build.Clip(s) } });
		var fx = Build.Obj("Effects").AddComponent<ZREffects>();
		// Each effect keeps its prefab's name and gets its array index as its id.
		for (int i = 0; i < effects.Length; i++) fx.effects.Add(new ZREffect { name = effects[i].name, id = i, variants = new[] { effects[i] } });
		var refs = Build.Obj("References").AddComponent<ZRReferenceContainer>();
		// "Rocket" and "Bomb" are the names the launchers' bullet fields ask for in Prefabs.
		refs.references = new List<ZRReference>
		{
			new ZRReference { name = "hpBar", prefabs = new[] { hpBar } },
			new ZRReference { name = "Rocket", prefabs = new[] { rocket } },
			new ZRReference { name = "Bomb", prefabs = new[] { bomb } }
		};
		var mc = Build.Obj("Modules").AddComponent<ZRModulesContainer>();
		// Module id i is modules[i], named after its prefab.
		for (int i = 0; i < modules.Length; i++) mc.modules.Add(new ZRSyncItem { id = i, prefab = modules[i], name = modules[i].name });
		// 0 faster, 1 armor, 2 double damage, 3 fire (-5% HP a second), 4 slower, 5 repair (+10% HP a second)
		var bc = Build.Obj("Buffs").AddComponent<ZRBuffController>();
		string[] buffs = { "Speed 1.5 1.5", "Armor 0.5 0.5", "Damage 2 2", "HP -0.05 -0.05", "Speed 0.5 0.5", "HP 0.1 0.1" };
		// Each spec goes through S. Buff 3, "HP -0.05 -0.05", becomes one HP setting with min and
		// max both -0.05; it is Periodic for 5 seconds and uses effect 9. The Constant buffs last
		// 10 seconds.
		for (int i = 0; i < buffs.Length; i++)
			bc.buffs.Add(new ZRBuff { id = i, name = "Buff" + i, type = i == 3 || i == 5 ? ZRBuffType.Periodic : ZRBuffType.Constant, duration = i == 3 || i == 5 ? 5 : 10, settings = S(buffs[i]), effect = 6 + i });

		var spawn = Build.Obj("Spawner", null, 0, 0, 80).AddComponent<ZRSpawn>();
		// The first wave sets only its count of 2. The second brings 3 more on a 10-second timer,
		// without waiting for deaths and with checkDistance 0.
		spawn.waves.Add(new ZRWave { count = new ZRValue(2) });
		spawn.waves.Add(new ZRWave { count = new ZRValue(3), timer = 10, waitForDeath = false, checkDistance = 0 });
		spawn = Build.Obj("QuestSpawner", null, -60, 0, 40).AddComponent<ZRSpawn>();
		// This wave carries taskId 2, the id of the hangar's Destroy quest.
		spawn.waves.Add(new ZRWave { count = new ZRValue(1), taskId = 2, waitForDeath = false });
		// Team -1 respawns at the origin; teams 0 and 1 respawn 30 to either side, 60 south.
		foreach (var r in new[] { (-1, V(0, 0)), (0, V(-30, -60)), (1, V(30, -60)) })
			Place(Build.Obj("Respawn" + r.Item1), r.Item2).AddComponent<ZRNetRespawn>().team = r.Item1;
		for (int i = 1; i <= 2; i++)
		{
			// Point1 stands at (0, 40) on the road and Point2 at (-30, 40). Each is a 10 by 4 by
			// 10 trigger of task 1, whose hangar quest needs two targets.
			var point = Place(Build.Obj("Point" + i), V(i == 1 ? 0 : -30, 40));
			Build.Box(point, new Vector3(10, 4, 10), true);
			var target = point.AddComponent<ZRTaskTarget>();
			target.taskId = 1;
			target.action = ZRTaskActionType.Reach;
			target.title = point.name;
		}
		var gate = Build.Obj("Gate", null, -40, 1.5f, 0);
		Build.Box(gate, new Vector3(1, 3, 12));
		// The gate reacts to task 1, the same task the two points serve.
		gate.AddComponent<ZRTaskReactor>().tasks.Add(1);
		Build.Box(Build.Obj("Wall", null, 0, 1.5f, 100), new Vector3(30, 3, 1));
		// Along the road north of the start, as is the first quest point; the generator east of it.
		foreach (var b in new[] { ("BonusBomb", V(0, 12)), ("BonusSpeed", V(0, 20)), ("BonusDamage", V(0, 28)), ("BonusHP", V(0, 52)), ("ExplosionGenerator", V(12, 16)) })
			((GameObject)Object.Instantiate(Resources.Load("BonusesSingle/" + b.Item1), b.Item2, Quaternion.identity)).name = b.Item1;
		var water = Build.Obj("Water", null, 30, -1, 30);
		// A 20 by 4 by 20 trigger centred at y -1, so it spans y -3 to 1; the kinematic Rigidbody
		// keeps physics from moving it.
		Build.Box(water, new Vector3(20, 4, 20), true);
		water.AddComponent<Rigidbody>().isKinematic = true;
		var zw = water.AddComponent<ZRWater>();
		zw.force = -5;
		zw.offset = 0.5f;
		Build.Obj("Tree", null, -20, 5, 20).AddComponent<ZRTree>();
		Build.Obj("FPS").AddComponent<FPSCounter>();

		// The canvas is 1280 by 720, and every HUD element below is its child.
		var canvas = Build.UI("Canvas", null, 1280, 720);
		canvas.AddComponent<Canvas>();
		var c = canvas.transform;
		Build.UI("InfoPlayer", c);
		Build.UI("HPBars", c);
		Build.Label(c, "Timer");
		var respawn = Build.Button(c, "BtnRespawn", ui.Respawn);
		var rb = respawn.gameObject.AddComponent<ZRRespawnButton>();
		rb.btn = respawn;
		rb.bar = Build.Image(respawn.transform, "RespawnBar");
		string[] acts = { "Shoot", "Alt", "Ability" };
		for (int i = 0; i < acts.Length; i++)
		{
			// A fresh copy for each pass. The lambdas below would otherwise share the loop
			// variable and all see its final value, 3.
			int id = i;
			var bar = Build.UI("Status" + acts[i], c).AddComponent<ZRStatusBar>();
			// The slot steps through the enum from Main by the action's index.
			bar.slot = ZRBattleSlot.Main + i;
			var btn = Build.Button(bar.transform, "Btn" + acts[i], () => ui.OnButton(id));
			// The Up button sits inside its action's button and calls OnButtonUp with the same
			// index.
			Build.Button(btn.transform, "Btn" + acts[i] + "Up", () => ui.OnButtonUp(id));
			bar.button = btn.gameObject;
			bar.image = Build.Image(btn.transform, "Cage" + acts[i]);
			bar.icon = Build.Image(btn.transform, "Icon" + acts[i]);
			bar.label = Build.Label(btn.transform, "Ammo" + acts[i]);
		}
		var timer = Build.Label(c, "RespawnTimer");
		timer.gameObject.AddComponent<ZRRespawnTimer>().label = timer;
		var stats = Build.UI("NetStatistic", c, 600, 400).AddComponent<ZRWindowNetStatistic>();
		// The close button hides the statistics window.
		Build.Button(stats.transform, "BtnCloseStats", () => stats.Show(false));
		Build.Button(c, "BtnToHangar", ui.ToHangar);
	}

	static void Prefabs()
	{
		for (int i = 0; i < effects.Length; i++)
		{
			effects[i] = EngineHost.Prefab("Effect" + i);
			effects[i].AddComponent<ParticleSystem>();
		}
		single = EngineHost.Prefab("Single");
		single.AddComponent<ZRSingle>();

		var statistic = EngineHost.Prefab("Statistic").AddComponent<ZRStatistic>();
		// The statistic system takes its rewards and coefficients as fixed numbers here.
		statistic.statistic = new ZRStatisticSystem { expa = 50, money = 100, fKoef = new ZRValue(10), dKoef = new ZRValue(0.1f), singleFragMoney = 100, multyFragMoney = 200 };
		Register("System/Statistic", statistic);
		var connector = EngineHost.Prefab("Connector").AddComponent<ZRConnector>();
		connector.mode = ZRGameMode.TeamDeathMatch;
		// The connector starts with an empty array of respawns.
		connector.startResps = new ZRNetRespawn[0];
		Register("System/Connector", connector);
		var stage = EngineHost.Prefab("StageController");
		stage.AddComponent<PhotonView>();
		Register("System/StageController", stage.AddComponent<ZRStageController>());

		var tv = UIPrefab("TaskVisualizer").AddComponent<ZRTaskVisualizer>();
		var t = tv.transform;
		tv.toggle = Build.Toggle(t, "TaskDone");
		tv.failed = Build.Image(t, "TaskFailed");
		tv.icon = Build.Image(t, "TaskIcon");
		tv.description = Build.Label(t, "TaskDescription");
		tv.need = Build.Label(t, "TaskNeed");
		tv.point = Build.Label(t, "TaskPoint");
		tv.distanceToPoint = Build.Label(t, "TaskDistance");
		// The thresholds are listed from the farthest down: 100 Cold, 30 Warm, 0 Hot.
		tv.distanceSettings.Add(new ZRDistanceVisualSetting { text = "Cold", distance = 100, color = Color.white });
		tv.distanceSettings.Add(new ZRDistanceVisualSetting { text = "Warm", distance = 30, color = Color.yellow });
		tv.distanceSettings.Add(new ZRDistanceVisualSetting { text = "Hot", distance = 0, color = Color.red });
		Register("System/TaskVisualizer", tv);

		var story = UIPrefab("StoryScreen").AddComponent<ZRScreenStory>();
		t = story.transform;
		story.title = Build.Label(t, "StoryTitle");
		story.part = Build.Label(t, "StoryPart");
		story.text = Build.Label(t, "StoryText");
		// The last argument sets the label's text, here the key lblTapToStart from the hangar's
		// localization table.
		story.hint = Build.Label(t, "StoryHint", "lblTapToStart");
		story.image = Build.Image(t, "StoryImage");
		Register("UI/StoryScreen", story);
		foreach (var name in new[] { "UI/UIArrowMap", "UI/UITargetMap" })
			Register(name, EngineHost.Prefab(name.Substring(3)).AddComponent<MeshRenderer>());
		var np = UIPrefab("NetPlayer").AddComponent<ZRNetPlayer>();
		t = np.transform;
		np.id = Build.Label(t, "NetId");
		np.login = Build.Label(t, "NetLogin");
		np.rank = Build.Label(t, "NetRank");
		np.frags = Build.Label(t, "NetFrags");
		np.deaths = Build.Label(t, "NetDeaths");
		Register("UI/UINetPlayer", np);

		var bar = UIPrefab("HPBar").AddComponent<ZRHPBar>();
		t = bar.transform;
		bar.bar = Build.Image(t, "HPFrame");
		bar.sprite = Build.Image(t, "HPFill");
		bar.textBack = Build.Image(t, "HPDamageBack");
		bar.text = Build.Label(t, "HPDamage");
		// The HP bar is not registered; Battle hands it over by reference under the name "hpBar".
		hpBar = bar.gameObject;
		// Rockets have no drag and apply buff 3; bombs have drag 3 and apply buff 4. Both numbers
		// index the Buffs list Battle fills.
		rocket = Shell<ZRRocket>("Rocket", 0, 3);
		bomb = Shell<ZRBomb>("Bomb", 3, 4);

		// Module ids equal their array slots. In the settings string, "Damage 8 12" becomes a
		// range and "RPM 300" a single value.
		modules[0] = Module<ZRMachineGun>(null, "MachineGun", 0, ZRBattleSlot.Main, "Damage 8 12, CriticalStrike 0.2, RPM 300, Cage 100, Spending 2, Reduction 10", 2).gameObject;
		var launcher = Module<ZRLauncer>(null, "RocketLauncher", 1, ZRBattleSlot.Main, "Damage 20 30, Scope 4, Speed 40, AngularSpeed 3, RPM 60, Cage 6, Spending 1, Reduction 5", 2);
		// Matches the "Rocket" reference Battle puts in ZRReferenceContainer.
		launcher.bullet = "Rocket";
		launcher.pointsMode = PointsMode.Random;
		modules[1] = launcher.gameObject;
		var laser = Module<ZRLaser>(null, "Laser", 2, ZRBattleSlot.Main, "Damage 3 5, RPM 600, Cage 100, Spending 1, Reduction 20", 1);
		var beam = laser.laserEffect = Build.Obj("Beam", laser.transform).AddComponent<ZRLaserEffect>();
		// The beam starts from the laser's only firing point and begins inactive.
		beam.shootPoint = laser.points[0];
		beam.InnerLaserLineRender = Build.Obj("Inner", beam.transform).AddComponent<LineRenderer>();
		beam.OuterLaserLineRender = Build.Obj("Outer", beam.transform).AddComponent<LineRenderer>();
		beam.LaserBeamColor = Color.red;
		beam.activated = true;
		beam.gameObject.SetActive(false);
		modules[2] = laser.gameObject;
		// The Additional slot gives this launcher the Alternative action. Pickup also registers it
		// as BonusesSingle/BonusBomb, so the pickup Battle places at (0, 12) is this launcher.
		launcher = Module<ZRLauncer>(null, "BonusBomb", 3, ZRBattleSlot.Additional, "Damage 40 60, Scope 6, Speed 100, RPM 30, Cage 3, Spending 1, Reduction 3", 1);
		launcher.bullet = "Bomb";
		launcher.effect = 4;
		modules[3] = launcher.gameObject;
		Pickup(launcher);
		var shield = Module<ZRShield>(null, "Shield", 4, ZRBattleSlot.Unique, "Armor 0.5 0.5, Damage 0.5 0.5, Duration 5, RPM 60, Cage 100, Spending 100, Reduction 10", 1);
		shield.useEffect = 1;
		modules[4] = shield.gameObject;
		modules[5] = Module<ZRStorm>(null, "Storm", 5, ZRBattleSlot.Unique, "Damage 10 20, AttackLength 25, RPM 120, Cage 100, Spending 100, Reduction 10", 1).gameObject;
		var gen = Module<ZRExplosionGenerator>(null, "ExplosionGenerator", 6, ZRBattleSlot.Unique, "Damage 20 30, Scope 10, Count 3, Duration 1, RPM 60, Cage 100, Spending 100, Reduction 10", 1);
		gen.buffId = 3;
		gen.useEffect = 2;
		modules[6] = gen.gameObject;
		// Registered as a pickup too, so Battle can place it at (12, 16) by name.
		Pickup(gen);

		Bonus("BonusHP", ZRInfluence.Vehicle, "HP 50 50", ZRSetMode.Addition, -1);
		Bonus("BonusDamage", ZRInfluence.Weapons, "Damage 2 2", ZRSetMode.Multyply, -1);
		// An empty spec gives S no parts, so this bonus carries no settings of its own and works
		// through buff 0.
		Bonus("BonusSpeed", ZRInfluence.Vehicle, "", ZRSetMode.Multyply, 0);
		for (int n = 0; n < 2; n++)
		{
			// Pass 0 registers the single-player vehicles and bot, pass 1 the networked ones that
			// Body gives PhotonView and ZRNetworkSync. The vehicle paths use JNVehicle's names for
			// ids 0 to 3.
			for (int id = 0; id < 4; id++) Register((n == 0 ? "VehiclesSingle/" : "Vehicles/") + (JNVehicle)id, Vehicle(id, n == 1));
			Register(n == 0 ? "EnemiesSingle/Bot01" : "Enemies/Bot01", Bot(n == 1));
		}
	}

	static Vector3 V(float x, float z)
	{
		// A point on the ground plane: x and z as given, y 0.
		return new Vector3(x, 0, z);
	}

	static GameObject Place(GameObject go, Vector3 at)
	{
		go.transform.position = at;
		return go;
	}

	static void Register(string path, Component c)
	{
		// Registers the component's GameObject, not the component itself.
		EngineHost.RegisterResource(path, c.gameObject);
	}

	static GameObject UIPrefab(string name)
	{
		var go = EngineHost.Prefab(name);
		// UI prefabs get a RectTransform so they can lay out like the canvas children.
		go.AddComponent<RectTransform>();
		return go;
	}

	// Settings written as "Name max" or "Name min max", comma separated.
	static ZRSettings S(string spec)
	{
		var s = new ZRSettings();
		// Trace: "Damage 8 12, CriticalStrike 0.2" splits at the comma. "Damage 8 12" gives Damage
		// with the range 8 to 12; " CriticalStrike 0.2", once trimmed, gets the single value 0.2.
		// An empty spec yields no settings. Each name must match a ZRSetting exactly, and each
		// part needs a name and at least one number, or parsing throws.
		foreach (var part in spec.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			var w = part.Trim().Split(' ');
			float a = float.Parse(w[1], CultureInfo.InvariantCulture);
			s.names.Add((ZRSetting)Enum.Parse(typeof(ZRSetting), w[0]));
			s.values.Add(w.Length > 2 ? new ZRValue(a, float.Parse(w[2], CultureInfo.InvariantCulture)) : new ZRValue(a));
		}
		return s;
	}

	static GameObject Shell<T>(string name, float drag, int buffId) where T : ZRShell
	{
		var go = EngineHost.Prefab(name);
		go.AddComponent<Rigidbody>().drag = drag;
		Build.Box(go, Vector3.one * 0.5f, true);
		go.AddComponent<AudioSource>();
		var shell = go.AddComponent<T>();
		shell.effect = 2;
		shell.buffId = buffId;
		return go;
	}

	// A module: its firing points sit on a cannon, which a guidance system aims (the module turns as
	// the turret); the slot gives its action. parent null makes it a prefab of its own.
	static T Module<T>(Transform parent, string name, int id, ZRBattleSlot slot, string settings, int points) where T : ZRModule
	{
		// With a null parent the module is a prefab of its own; otherwise it is a child placed 2
		// above its parent.
		var go = parent == null ? EngineHost.Prefab(name) : Build.Obj(name, parent, 0, 2, 0);
		var m = go.AddComponent<T>();
		m.id = id;
		m.slot = slot;
		// Additional maps to Alternative and Unique to Ability; every other slot, Default
		// included, maps to Shoot.
		m.action = slot == ZRBattleSlot.Additional ? ZRAction.Alternative : slot == ZRBattleSlot.Unique ? ZRAction.Ability : ZRAction.Shoot;
		m.settings = S(settings);
		m.icon = Build.Blank(name);
		var cannon = Build.Obj("Cannon", go.transform);
		m.points = new Transform[points];
		// Points sit 0.5 apart, centred on the cannon and 1 ahead of it: two points at x -0.25 and
		// 0.25, a single one at 0.
		for (int i = 0; i < points; i++) m.points[i] = Build.Obj("Point" + i, cannon.transform, (i - (points - 1) / 2f) * 0.5f, 0, 1).transform;
		// Callers wanting another mode set it after this call, as the rocket launcher and the
		// vehicle turret do.
		m.pointsMode = PointsMode.Alternately;
		var g = m.guidanceSystem = go.AddComponent<ZRGuidanceSystem>();
		g.turret = go.transform;
		g.cannon = cannon.transform;
		return m;
	}

	static void Bonus(string name, ZRInfluence influence, string settings, ZRSetMode mode, int buffId)
	{
		var b = EngineHost.Prefab(name).AddComponent<ZRBonus>();
		b.influence = influence;
		b.settings = S(settings);
		b.mode = mode;
		b.buffId = buffId;
		// Every bonus uses effect 4, the same as the bomb launcher.
		b.effect = 4;
		Pickup(b);
	}

	// A pickup lying on the map: a trigger box over the ground, loaded from BonusesSingle by its name.
	static void Pickup(Component c)
	{
		// A 2 by 2 by 2 trigger raised by 1, so it spans y 0 to 2 above the pivot.
		Build.Box(c.gameObject, new Vector3(2, 2, 2), true).center = Vector3.up;
		// The path uses the object's name, which is the name the prefab was created with, so
		// Battle can load it back by that name.
		Register("BonusesSingle/" + c.name, c);
	}

	// What vehicles and bots share: body, sound, settings, detachable plates, the ram.
	static GameObject Body(string name, string settings, float mass, float drag, bool net)
	{
		var go = EngineHost.Prefab(name);
		var body = go.AddComponent<Rigidbody>();
		body.mass = mass;
		body.drag = drag;
		// A 2 by 2 by 4 collider raised 1.25.
		Build.Box(go, new Vector3(2, 2, 4)).center = Vector3.up * 1.25f;
		go.AddComponent<AudioSource>();
		// Mass and a base Damage 1 are appended to the caller's settings. Vehicle 0 ends up with
		// "HP 100, Armor 0.6 1, Speed 14, Accelerate 10, Mass 800, Damage 1".
		go.AddComponent<ZRCommonSettings>().settings = S(settings + ", Mass " + mass + ", Damage 1");
		var ex = go.AddComponent<ZRExploder>();
		for (int i = 0; i < 2; i++)
		{
			// Two plates, at x -1 and 1, with their colliders off; ZRExploder lists both.
			var plate = Build.Obj("Plate" + i, go.transform, i * 2 - 1, 1.5f, 0);
			Build.Box(plate, new Vector3(0.2f, 1, 3)).enabled = false;
			plate.AddComponent<MeshRenderer>();
			ex.explodableObjects.Add(plate);
		}
		var ram = go.AddComponent<ZRRam>();
		ram.settings = S("Damage 5 10");
		ram.damageType = ZRDamageType.Ram;
		ram.action = ZRAction.Respawn; // no fire button reaches the ram
		if (net)
		{
			go.AddComponent<PhotonView>();
			go.AddComponent<ZRNetworkSync>();
		}
		return go;
	}

	/// <summary>
	/// Indexed by vehicle id 0 to 3, so each array needs four entries.
	/// </summary>
	static readonly float[] hp = { 100, 120, 160, 220 }, speed = { 14, 12, 10, 8 }, mass = { 800, 1000, 1500, 2200 };

	static ZRCar Vehicle(int id, bool net)
	{
		var go = Body(((JNVehicle)id).ToString(), "HP " + hp[id] + ", Armor 0.6 1, Speed " + speed[id] + ", Accelerate 10", mass[id], 1, net);
		var t = go.transform;
		var car = go.AddComponent<ZRCar>();
		car.id = id;
		car.CoM = Build.Obj("CoM", t, 0, 0.5f, 0).transform;
		car.rayPoint = Build.Obj("RayPoint", t, 0, 1, 1.9f).transform;
		car.bodyAngularForce = 20;
		// Vehicles 2 and 3 carry two main mounts.
		for (int i = 0; i < (id < 2 ? 1 : 2); i++) Build.Obj("SlotMain", t, id < 2 ? 0 : i * 1.2f - 0.6f, 1.5f, 0.5f).AddComponent<ZRSlot>().slot = ZRBattleSlot.Main;
		Build.Obj("SlotAdditional", t, 0, 1.5f, -1.5f).AddComponent<ZRSlot>().slot = ZRBattleSlot.Additional;
		Build.Obj("SlotUnique", t, 0, 2, 1).AddComponent<ZRSlot>().slot = ZRBattleSlot.Unique;
		for (int i = 0; i < 4; i++)
		{
			// Wheel i sits on the left at x -0.9 when i is even and on the right when odd. Wheels
			// 0 and 1 are in front at z 1.4 and become castor wheels; 2 and 3 sit behind and
			// become driving wheels.
			var wheel = Build.Obj("Wheel" + i, t, i % 2 == 0 ? -0.9f : 0.9f, 0.5f, i < 2 ? 1.4f : -1.4f).AddComponent<WheelCollider>();
			Build.Obj("Tyre", wheel.transform).AddComponent<ZRWheel>().wheel = wheel;
			(i < 2 ? car.castorWheels : car.drivingWheels).Add(wheel);
		}
		// The built-in twin turret gun (slot Default) aims at enemies and draws the sight line.
		Module<ZRMachineGun>(t, "Turret", 0, ZRBattleSlot.Default, "Damage 2 4, RPM 120, Cage 50, Spending 2, Reduction 10", 2).pointsMode = PointsMode.Together;
		// Only vehicle 0 gets the animated model.
		if (id == 0) Animated(go);
		return car;
	}

	static ZRBot Bot(bool net)
	{
		// With what Body appends, the bot's settings read "HP 60, Armor 1 1, Speed 0.3, Mass 500,
		// Damage 1", and its drag is 5.
		var go = Body("Bot01", "HP 60, Armor 1 1, Speed 0.3", 500, 5, net);
		var bot = go.AddComponent<ZRBot>();
		bot.ai = true;
		// On the bots' team from the start, so their guns never aim at each other.
		bot.team = go.GetComponent<ZRCommonSettings>().team = 999;
		var ai = go.AddComponent<ZRAIMover>();
		ai.minDistance = 8;
		var bs = go.AddComponent<ZRBonusSystem>();
		// Each drop entry names a registered pickup prefab and gives it a probability.
		foreach (var b in new[] { ("BonusHP", 0.4f), ("BonusDamage", 0.3f), ("BonusSpeed", 0.3f), ("BonusBomb", 0.2f) })
			bs.bonuses.Add(new ZRBonusSettings { name = b.Item1, probability = b.Item2 });
		// A single firing point, so the gun fires from x 0 on its cannon.
		Module<ZRMachineGun>(go.transform, "Gun", 0, ZRBattleSlot.Default, "Damage 4 6, RPM 60, Cage 30, Spending 1, Reduction 10", 1);
		Animated(go);
		return bot;
	}

	static void Animated(GameObject go)
	{
		// The Animation sits on a Model child, while ZRAnimation goes on the root.
		Build.Obj("Model", go.transform).AddComponent<Animation>();
		go.AddComponent<ZRAnimation>();
	}
}
